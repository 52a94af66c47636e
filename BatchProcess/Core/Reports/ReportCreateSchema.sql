CREATE TABLE [Reports] ([ID] uniqueidentifier NOT NULL PRIMARY KEY, [CreationDate] datetime NOT NULL, [User] nvarchar(256) NOT NULL, [MachineName] nvarchar(256) NOT NULL, [Report] ntext NOT NULL, [Location] nvarchar(4000) NOT NULL, [AssemblyPath] nvarchar(4000) NOT NULL, [Type] nvarchar(16) NOT NULL);
CREATE TABLE [Prompts] ([ID] uniqueidentifier NOT NULL PRIMARY KEY, [ReportID] uniqueidentifier NOT NULL, [Name] nvarchar(256) NOT NULL, [Value] nvarchar(4000) NOT NULL, [Reason] ntext NOT NULL);
CREATE TABLE [SchemaSettings] ([MajorVersion] int NOT NULL, [MinorVersion] int NOT NULL);
INSERT [SchemaSettings] ([MajorVersion], [MinorVersion]) VALUES (1, 1);
