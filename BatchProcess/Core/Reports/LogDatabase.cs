/*
 * Stores report results and their prompts in a SQL Server Compact file beside a report, with a
 * .rep extension. Each public method first calls Access, which opens or creates the database. When
 * opening fails with the shared-region error, Access copies the file into a local Temp folder
 * while holding a lock file next to the network file. The method then works on that copy and ends
 * with Release, which copies it back, deletes it and points mDatabaseLocation and the connection
 * string at the network file again. Because these fields change between and during calls, each
 * call relies on the previous one having released.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Threading;
using System.Data.SqlClient;
#region Using Directives
#endregion

namespace BatchProcess.Core.Reports
{
    internal class LogDatabase
    {
        /// <summary>
        /// Original path of the database while a local copy is in use; Release copies the copy back
        /// here and restores mDatabaseLocation from it.
        /// </summary>
        private string mNetworkLocation;
        /// <summary>
        /// Path of the lock file last set by EnsureDatabase or LockFile; ClearLock deletes
        /// whichever path this holds.
        /// </summary>
        private string mLockFile;

        /// <summary>
        /// Version CheckDatabaseStructure upgrades a database to; reaching 1.1 is what adds the
        /// Reason column to Prompts.
        /// </summary>
        private const int LATEST_SCHEMA_VERSION_MAJOR = 1;
        private const int LATEST_SCHEMA_VERSION_MINOR = 1;

        /// <summary>
        /// Gets if the database cannot be opened because it is in a shared section of the file system.
        /// </summary>
        public bool SharedRegion { get; private set; }
        /// <summary>
        /// Gets if the database cannot be opened because it has a lockfile.
        /// </summary>
        public bool DatabaseLocked { get; private set; }

        /// <summary>
        /// Path of the .rep file in use: the network file normally, the local Temp copy between
        /// AquireShared and Release.
        /// </summary>
        string mDatabaseLocation;
        /// <summary>
        /// Rebuilt by CreateConnection whenever mDatabaseLocation changes; every connection and
        /// engine in the class is opened from it.
        /// </summary>
        string mConnectionString;
        /// <summary>
        /// Set once the schema check has run against the current file, so EnsureDatabase checks it
        /// only once; Release clears it.
        /// </summary>
        bool mInitialized;

        /// <summary>
        /// Creates a new <see cref="LogDatabase"/> at the specified location.
        /// </summary>
        /// <param name="reportLocation">The location of the database to be created.</param>
        public LogDatabase(string reportLocation)
        {
            // Example: C:\Reports\Sales.xlsx becomes C:\Reports\Sales.rep, and the lock file
            // derived later is C:\Reports\Sales.~rep.
            mDatabaseLocation = Path.Combine(Path.GetDirectoryName(reportLocation), Path.GetFileNameWithoutExtension(reportLocation) + ".rep");            
            CreateConnection();
        }

        private void CreateConnection()
        {
            // The builder formats the path as a Data Source entry, and the size setting is then
            // appended as raw text to that string.
            SqlConnectionStringBuilder sb = new SqlConnectionStringBuilder();
            sb.DataSource = mDatabaseLocation;
            mConnectionString = sb.ToString();
            mConnectionString += ";Max Database Size=4091";
        }

        private void AddParameterByType(SqlCeCommand command, string name, Type type)
        {
            AddParameterCore(command, name, type, DBNull.Value);
        }

        /// <summary>
        /// Takes the type from the value itself, so value must be non-null; AddParameterByType
        /// covers the null case by sending DBNull with an explicit type.
        /// </summary>
        private void AddParameter(SqlCeCommand command, string name, object value)
        {
            AddParameterCore(command, name, value.GetType(), value);
        }

        /// <summary>
        /// Maps the CLR type to a column type: Guid to UniqueIdentifier, bool to Bit, and every
        /// other type, ints included, to NVarChar, so the schema version numbers go in as NVarChar.
        /// </summary>
        private void AddParameterCore(SqlCeCommand command, string name, Type type, object value)
        {
            SqlCeParameter parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.SqlDbType = type == typeof(Guid) ? System.Data.SqlDbType.UniqueIdentifier : (type == typeof(bool) ? System.Data.SqlDbType.Bit : System.Data.SqlDbType.NVarChar);
            parameter.Value = value;

            command.Parameters.Add(parameter);
        }

        public void WriteReport(ReportResult report)
        {
            // Passing true lets Access create the file and schema when missing, so the first
            // report written creates the database.
            if (!Access(true))
                return;

            try
            {
                using (SqlCeConnection connection = new SqlCeConnection(mConnectionString))
                {
                    connection.Open();

                    using (SqlCeCommand command = new SqlCeCommand("INSERT [Reports] ([ID], [CreationDate], [User], [MachineName], [Report], [Location], [AssemblyPath], [Type]) VALUES(@ID, @CreationDate, @User, @MachineName, @Report, @Location, @AssemblyPath, @Type)", connection))
                    {
                        command.Parameters.AddWithValue("ID", report.ID);
                        command.Parameters.AddWithValue("CreationDate", report.CreationDate);
                        command.Parameters.AddWithValue("User", report.UserName);
                        command.Parameters.AddWithValue("MachineName", report.MachineName);
                        command.Parameters.AddWithValue("Report", report.Value);
                        command.Parameters.AddWithValue("Location", report.Location);
                        command.Parameters.AddWithValue("AssemblyPath", report.AssemblyPath);
                        command.Parameters.AddWithValue("Type", report.Type.ToString());
                        command.ExecuteNonQuery();
                    }

                    // The report row is inserted first so each prompt row can carry its ID as
                    // ReportID.
                    if (report.Prompts != null && report.Prompts.Count > 0)
                    {
                        using (SqlCeCommand command = new SqlCeCommand("INSERT [Prompts] ([ID], [ReportID], [Name], [Value], [Reason]) VALUES(@ID, @ReportID, @Name, @Value, @Reason)", connection))
                        {
                            // Parameters are added once with placeholder values and reused by
                            // position: 0 ID, 1 ReportID, 2 Name, 3 Value, 4 Reason, so this order
                            // must match the indexes set in the loop.
                            command.Parameters.AddWithValue("ID", Guid.Empty);
                            command.Parameters.AddWithValue("ReportID", report.ID);
                            command.Parameters.AddWithValue("Name", string.Empty);
                            command.Parameters.AddWithValue("Value", string.Empty);
                            command.Parameters.AddWithValue("Reason", string.Empty);
                            foreach (ReportPromptResult prompt in report.Prompts)
                            {
                                // Each prompt gets a fresh Guid, while ReportID at index 1 keeps
                                // the report's ID for every row.
                                command.Parameters[0].Value = Guid.NewGuid();
                                command.Parameters[2].Value = prompt.Name;
                                command.Parameters[3].Value = prompt.Value;
                                command.Parameters[4].Value = prompt.Reason;
                                command.ExecuteNonQuery();
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
            finally
            {
                // Runs after a failed insert too, so a local copy taken by AquireShared is written
                // back and its lock cleared; errors from the inserts are dropped by the empty
                // catch.
                Release();
            }
        }

        public ReportResult[] GetReports(string assemblyPath)
        {
            // False means a missing database is not created; the caller just gets an empty array.
            if (!Access(false))
                return new ReportResult[0];
            try
            {
                List<ReportResult> results = new List<ReportResult>();
                try
                {
                    using (SqlCeConnection connection = new SqlCeConnection(mConnectionString))
                    {
                        connection.Open();

                        // A null assemblyPath drops the WHERE clause and returns every report.
                        using (SqlCeCommand command = new SqlCeCommand("SELECT [ID], [CreationDate], [User], [MachineName], [Report], [Location], [AssemblyPath], [Type] FROM [Reports] " + (assemblyPath == null ? string.Empty : " WHERE [AssemblyPath] = @AssemblyPath"), connection))
                        {
                            if (assemblyPath != null)
                                command.Parameters.AddWithValue("AssemblyPath", assemblyPath);

                            using (SqlCeDataReader reader = command.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    // Ordinals follow the SELECT list: 0 ID, 7 Type parsed
                                    // case-insensitively into ReportType, 1 CreationDate, 4
                                    // Report, 5 Location, 6 AssemblyPath, then 2 User and 3
                                    // MachineName after the empty prompt list.
                                    ReportResult result = new ReportResult(reader.GetGuid(0), (ReportType)Enum.Parse(typeof(ReportType), reader.GetString(7), true), reader.GetDateTime(1), reader.GetString(4), reader.GetString(5), reader.GetString(6), new List<ReportPromptResult>(), reader.GetString(2), reader.GetString(3));
                                    // A second query per report runs on the same connection while
                                    // the outer reader is still open, filling the prompt list
                                    // before the result is added.
                                    using (SqlCeCommand promptCommand = new SqlCeCommand("SELECT [Name], [Value], [Reason] FROM Prompts WHERE [ReportID] = @ReportID", connection))
                                    {
                                        promptCommand.Parameters.AddWithValue("ReportID", result.ID);

                                        using (SqlCeDataReader promptReader = promptCommand.ExecuteReader())
                                        {
                                            while (promptReader.Read())
                                                result.Prompts.Add(new ReportPromptResult(promptReader.GetString(0), promptReader.GetString(1), promptReader.GetString(2)));
                                        }
                                    }
                                    results.Add(result);
                                }
                            }
                        }
                    }
                }
                catch (Exception) { }
                // The inner catch swallows errors, so rows read before a failure are still
                // returned.
                return results.ToArray();
            }
            finally
            {
                Release();
            }
        }

        public string GetLastPrompt(string assemblyPath, string name, ReportType? type)
        {
            if (!Access(false))
                return string.Empty;

            try
            {
                using (SqlCeConnection connection = new SqlCeConnection(mConnectionString))
                {
                    connection.Open();

                    // First pass collects every prompt with this name, keyed by the ID of the
                    // report that holds it.
                    using (SqlCeCommand command = new SqlCeCommand("SELECT [ReportID], [Value] FROM [Prompts] WHERE [Name]=@Name", connection))
                    {
                        command.Parameters.AddWithValue("Name", name);

                        Dictionary<Guid, string> ids = new Dictionary<Guid, string>();
                        using (SqlCeDataReader reader = command.ExecuteReader())
                        {
                            // Dictionary.Add throws on a repeated ReportID, so a report holding
                            // two prompts of this name ends in the outer catch with an empty
                            // string.
                            while (reader.Read())
                                ids.Add(reader.GetGuid(0), reader.GetString(1));
                        }

                        string value = string.Empty;

                        DateTime current = DateTime.MinValue;
                        
                        // The same command is reused for the second pass; ID is added first so it
                        // is index 0, the one set in the loop.
                        command.Parameters.Clear();
                        command.Parameters.AddWithValue("ID", Guid.Empty);
                        if (type.HasValue)
                            command.Parameters.AddWithValue("Type", type.ToString());
                        if (assemblyPath != null)
                            command.Parameters.AddWithValue("AssemblyPath", assemblyPath);

                        // The Type and AssemblyPath filters are appended only when given, matching
                        // the parameters added just above.
                        command.CommandText = "SELECT [CreationDate], [AssemblyPath] FROM [Reports] WHERE [ID]=@ID" + (!type.HasValue ? string.Empty : " AND [Type]=@Type") + (assemblyPath == null ? string.Empty : " AND [AssemblyPath]=@AssemblyPath");

                        foreach (KeyValuePair<Guid, string> entry in ids)
                        {
                            command.Parameters[0].Value = entry.Key;
                            using (SqlCeDataReader reader = command.ExecuteReader())
                            {
                                if (reader.Read())
                                {
                                    DateTime creationDate = reader.GetDateTime(0);
                                    string reportAssemblyPath = reader.GetString(1);
                                    // Keeps the value of the newest matching report: prompts in
                                    // report A created on the 1st with East and report B on the
                                    // 3rd with West give West. An equal date does not replace the
                                    // held value, reports the filters exclude return no row, and
                                    // the path is compared case-insensitively.
                                    if (creationDate > current && (assemblyPath == null || string.Equals(assemblyPath, reportAssemblyPath, StringComparison.InvariantCultureIgnoreCase)))
                                    {
                                        value = entry.Value;
                                        current = creationDate;
                                    }
                                }
                            }
                        }
                        return value;
                    }
                }
            }
            catch
            {
                // Any error while querying gives an empty string, the same result as no matching
                // prompt.
                return string.Empty;
            }
            finally
            {
                Release();
            }
        }

        /// <summary>
        /// Copies the network database into localFolder and points the connection at the copy,
        /// holding the lock beside the network file until Release. The lock is cleared whenever it
        /// returns false: lock already present, old local copy not deletable, copy failing, or no
        /// network file and no database created.
        /// </summary>
        bool AquireShared(string localFolder, bool forceCreate)
        {
            this.mNetworkLocation = this.mDatabaseLocation;
            // CreateNew fails when the lock file exists, so only one instance at a time gets past
            // here for a given database.
            if (!LockFile(Path.ChangeExtension(mDatabaseLocation, ".~rep")))
                return false;

            string newLocation = Path.Combine(localFolder, Path.GetFileName(mDatabaseLocation));
            // An old local copy is removed first; if it still exists after the delete, the lock is
            // cleared and false returned.
            if (File.Exists(newLocation))
            {
                try
                {
                    File.Delete(newLocation);
                }
                catch { }
            }

            if (File.Exists(newLocation))
            {
                ClearLock();
                return false;
            }
            else
            {
                // From here mDatabaseLocation and the connection string point at the local path,
                // while mNetworkLocation keeps the original.
                mDatabaseLocation = newLocation;
                CreateConnection();

                if (File.Exists(mNetworkLocation))
                {
                    try
                    {
                        if (!Directory.Exists(Path.GetDirectoryName(newLocation)))
                            Directory.CreateDirectory(Path.GetDirectoryName(newLocation));

                        File.Copy(mNetworkLocation, newLocation, true);
                        return true;
                    }
                    catch
                    {
                        ClearLock();
                        return false;
                    }
                }
                else
                {
                    // With no network file the database is created locally only when forceCreate
                    // is set, using the connection just rebuilt; Release later copies it to the
                    // network path.
                    if (!forceCreate || !CreateDatabase(newLocation))
                    {
                        ClearLock();
                        return false;
                    }
                    return true;
                }
            }

        }

        /// <summary>
        /// Returns true when the caller may use the database at mDatabaseLocation; only a
        /// shared-region failure gets the local-copy route, while a held lock or missing file just
        /// gives false.
        /// </summary>
        private bool Access(bool forceCreate)
        {
            if (!EnsureDatabase(forceCreate))
            {
                // We should fail as the file is possibly in a shared section on the file system.
                // We need to open it locally and clear after closed.
                if (SharedRegion)
                {
                    // SharedRegion stays true on success, which is what makes Release copy the
                    // file back afterwards.
                    if (AquireShared(Path.Combine(BPTaskpane.EXTERNAL_REPORT_TEMPLATE_FOLDER, "Temp"), forceCreate))
                        return true;
                    // A failed local copy points the log back at the network file, as Release does.
                    SharedRegion = false;
                    mDatabaseLocation = mNetworkLocation;
                    CreateConnection();
                    return false;
                }
                else 
                {
                    return false;                
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true when the database exists or was just created and its schema has been
        /// checked; sets DatabaseLocked when a recent lock file remains and SharedRegion when
        /// opening fails with native error 25118.
        /// </summary>
        private bool EnsureDatabase(bool forceCreate)
        {
            // The lock path follows the current location, so the lock is looked for beside the
            // file at mDatabaseLocation.
            mLockFile = Path.ChangeExtension(mDatabaseLocation, ".~rep");
            //Before we get stuck creating the database, try Clearing the lock if
            if (File.Exists(mLockFile))
            {
                // A lock older than two minutes is treated as left over and deleted; a newer one
                // is waited on.
                if (DateTime.Now.Subtract(new FileInfo(mLockFile).CreationTime).TotalMinutes > 2)
                {
                    ClearLock();
                }
                else
                {
                    // The loop tests seconds-- >= 0 for 20 down to 0, giving 21 one-second sleeps;
                    // Join blocks the caller for all of it, and the lock is not checked during the
                    // wait.
                    int seconds = 20;
                    Thread lockThread = new Thread(delegate()
                    {
                        while (seconds-- >= 0)
                        {
                            Thread.Sleep(1000);
                        }
                    });
                    lockThread.Start();
                    lockThread.Join();
                }
            }
            // The lock is checked again only after the wait; if it is still present the call gives
            // up.
            if (File.Exists(mLockFile))
            {
                DatabaseLocked = true;
                return false;
            }
            try
            {
                // A missing file is created only when forceCreate is set; readers get false.
                if (!File.Exists(mDatabaseLocation))
                    return forceCreate ? CreateDatabase(mDatabaseLocation) : false;

                // An open that fails with native error 25118 lands in the SqlCeException catch
                // below before any schema check.
                if (!mInitialized)
                {
                    SqlCeConnection connection = new SqlCeConnection(mConnectionString);
                    connection.Open();

                    CheckDatabaseStructure();

                    connection.Close();

                    mInitialized = true;
                }
            }
            catch (SqlCeException ex)
            {
                // 25118 is the error this class treats as the shared-region case, which makes
                // Access try the local copy.
                if (ex.NativeError == 25118)
                    SharedRegion = true;
                return false;
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The engine and connections use mConnectionString, not databaseLocation, so
        /// CreateConnection must already point at databaseLocation; the parameter only drives
        /// folder creation and the cleanup delete.
        /// </summary>
        private bool CreateDatabase(string databaseLocation)
        {
            using (SqlCeEngine engine = new SqlCeEngine(mConnectionString))
            {
                try
                {
                    if (!Directory.Exists(Path.GetDirectoryName(databaseLocation)))
                        Directory.CreateDirectory(Path.GetDirectoryName(databaseLocation));

                    engine.CreateDatabase();

                    using (SqlCeConnection connection = new SqlCeConnection(mConnectionString))
                    {
                        connection.Open();
                        
                        using (SqlCeCommand command = new SqlCeCommand(LocalizedResources.ReportCreateSchema, connection))
                        {
                            // The schema resource is split on semicolons, and pieces holding only
                            // line breaks and spaces are skipped by the check below.
                            string[] commandText = LocalizedResources.ReportCreateSchema.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                            
                            // Reuse the same command object, but create different queries for each block
                            foreach (string text in commandText)
                            {
                                if (text.Replace("\r\n", "").Trim() == string.Empty)
                                    continue;
                                command.CommandText = text;
                                command.ExecuteNonQuery();
                            }
                        }
                    }
                    return true;
                }
                catch (SqlCeException ex)
                {
                    // Rethrown so the catch in EnsureDatabase can set SharedRegion; other engine
                    // errors return false and leave the file in place.
                    if (ex.NativeError == 25118) //Shared region
                        throw;
                    return false;
                }
                catch
                {
                    // Any other failure deletes the partly created file so a later call can create
                    // it again.
                    try
                    {
                        File.Delete(databaseLocation);
                    }
                    catch { }
                    return false;
                }
            }
        }

        /// <summary>
        /// Brings the schema to 1.1 and records the version in SchemaSettings; any error is
        /// swallowed, so EnsureDatabase still marks the database initialized after a failed
        /// upgrade.
        /// </summary>
        private void CheckDatabaseStructure()
        {
            try
            {
                int majorVersion = LATEST_SCHEMA_VERSION_MAJOR, minorVersion = LATEST_SCHEMA_VERSION_MINOR;
                using (SqlCeConnection connection = new SqlCeConnection(mConnectionString))
                {
                    connection.Open();

                    using (SqlCeCommand command = new SqlCeCommand("SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'SchemaSettings'", connection))
                    {
                        object result = command.ExecuteScalar();
                        // A row here means SchemaSettings exists; if that table is empty the
                        // versions stay at 1.1 and nothing is changed.
                        if (result != null)
                        {
                            command.CommandText = "SELECT MajorVersion, MinorVersion FROM SchemaSettings";
                            using (SqlCeDataReader reader = command.ExecuteReader())
                            {
                                if (reader.Read())
                                {
                                    majorVersion = reader.GetInt32(0);
                                    minorVersion = reader.GetInt32(1);
                                }
                            }
                        }
                        else
                        {
                            // A database without SchemaSettings is taken as 1.0: the table is made
                            // and 1, 0 stored so the upgrade below runs. Trace: no table, store
                            // 1.0, add Reason, update to 1.1.
                            command.CommandText = "CREATE TABLE [SchemaSettings] ([MajorVersion] int NOT NULL, [MinorVersion] int NOT NULL);";
                            command.ExecuteNonQuery();
                            majorVersion = LATEST_SCHEMA_VERSION_MAJOR;
                            minorVersion = LATEST_SCHEMA_VERSION_MINOR - 1;
                            command.CommandText = "INSERT [SchemaSettings] ([MajorVersion], [MinorVersion]) VALUES (@Major, @Minor)";
                            AddParameter(command, "@Major", majorVersion);
                            AddParameter(command, "@Minor", minorVersion);
                            command.ExecuteNonQuery();
                            command.Parameters.Clear();
                        }

                        // Only a stored version with major at most 1 and minor at most 0 gets the
                        // Reason column; any error adding it is ignored.
                        if (majorVersion <= 1 && minorVersion <= 0)
                        {
                            try
                            {
                                command.CommandText = "ALTER TABLE [Prompts] ADD Reason ntext";
                                command.ExecuteNonQuery();
                                // Existing prompts get an empty Reason so GetString(2) in
                                // GetReports reads text instead of null.
                                command.CommandText = "UPDATE [Prompts] SET [Reason] = '' ";
                                command.ExecuteNonQuery();
                            }
                            catch { }
                        }

                        // Writes only when the stored version differs from 1.1, so a current
                        // database is left untouched.
                        if (majorVersion != LATEST_SCHEMA_VERSION_MAJOR || minorVersion != LATEST_SCHEMA_VERSION_MINOR)
                        {
                            command.CommandText = "UPDATE [SchemaSettings] SET [MajorVersion]=@Major, [MinorVersion]=@Minor";
                            AddParameter(command, "@Major", LATEST_SCHEMA_VERSION_MAJOR);
                            AddParameter(command, "@Minor", LATEST_SCHEMA_VERSION_MINOR);
                            command.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Success means this instance created the lock file; the path is kept in mLockFile for
        /// ClearLock.
        /// </summary>
        private bool LockFile(string lockfile)
        {
            mLockFile = lockfile;
            try
            {
                new FileStream(mLockFile, FileMode.CreateNew).Dispose();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Errors such as the file already being gone are ignored, so this can run on any failure
        /// path.
        /// </summary>
        private void ClearLock()
        {
            try
            {
                File.Delete(mLockFile);
            }
            catch { }
        }

        /// <summary>
        /// Does work only while SharedRegion is set after AquireShared; otherwise returns at once.
        /// </summary>
        private void Release()
        {
            if (!SharedRegion)
                return;

            // Up to 10 copy attempts 500 ms apart, about 5 seconds at most; after the last failure
            // the loop ends and the steps below still run.
            int count = 10;
            while (count-- > 0)
            {
                try
                {
                    File.Copy(mDatabaseLocation, mNetworkLocation, true);
                }
                catch
                {
                    Thread.Sleep(500);// Wait 1/2 second
                    continue;
                }
                break;
            }
            
            try
            {
                // The local copy is deleted and the lock cleared whether or not the copy back
                // succeeded.
                File.Delete(mDatabaseLocation);
            }
            catch { }

            ClearLock();
            
            // Resetting these returns the instance to the network file, so the next call runs
            // EnsureDatabase against it and checks the schema again.
            mInitialized = false;
            SharedRegion = false;
            mDatabaseLocation = mNetworkLocation;
            CreateConnection();
        }
    }
}
