/*
 * Keeps the batch process settings in a local SQL Server Compact database: projects and their file
 * lists, saved job stores, jobs of each kind, custom property rules, drawing templates and printer
 * profiles. The constructor picks the store file, builds it from the CreateSchema script when it
 * is missing, opens one connection that every other method shares, and runs CheckDatabaseStructure
 * to bring older schemas up to the version in the constants. Each job is split over two tables: a
 * common Jobs row holding ID, Type, Name and Description, and a row in a per-type table linked to
 * it by JobID. The Add, Update and Delete methods change both rows inside one serializable
 * transaction. Almost every method catches its own exceptions, passes them to the task pane
 * through OnException and then returns null, false, or an empty or partial collection, so callers
 * see a failure only through these values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Data;
using BatchProcess.Core.Jobs;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using BatchProcess.Jobs;
using BatchProcess.Core.PDM;
using BatchProcess.Core.Project;
using System.ServiceModel;

namespace BatchProcess.Core.DataStore {

  /// <summary>
  /// A data store manager for getting and setting information from and to SQL Server CE.
  /// </summary>
  public class LocalDataStoreManager : IDisposable, IDataStoreManager {

    /// <summary>
    /// The latest schema version we use
    /// </summary>
    const int LATEST_SCHEMA_VERSION_MAJOR = 1;
    /// <summary>
    /// Each upgrade block below tests the stored minor against its own starting number, so a new
    /// schema step needs a new block and a higher value here. The closing UPDATE writes whatever
    /// these two constants hold.
    /// </summary>
    const int LATEST_SCHEMA_VERSION_MINOR = 8;

    /// <summary>
    /// Supplies the store locations read in the constructor and receives every reported exception
    /// through OnException. It is read before the constructor's try block, so a null task pane
    /// throws out of the constructor instead of being reported.
    /// </summary>
    private readonly IBatchProcessTaskpane mTaskpane;
    /// <summary>
    /// The one connection every query in this class runs on. It is created and opened only in the
    /// constructor and released only by Dispose. Commands, readers and transactions are created and
    /// disposed inside each call, so nothing else holds database resources between calls.
    /// </summary>
    private readonly SqlCeConnection mConnection;
    /// <summary>
    /// Path of the store file actually opened: the working store location, or the default store
    /// location when the store the user chose no longer exists.
    /// </summary>
    private readonly string mStoreLocation;

    /// <summary>
    /// vault is passed as ref because pdm store manager needs to be created in constructor
    /// </summary>
    private PDMVaultInformation mVault;

    #region Helpers

    /// <summary>
    /// Used to check the database information and upgrade as required
    /// </summary>
    private void CheckDatabaseStructure() {

      // Any exception that an upgrade step's own empty catch does not swallow lands in the outer
      // catch. There it is reported and SchemaSettings keeps its old version, so the remaining
      // steps run again the next time a manager is constructed.
      try {

        // Starting from the latest version matters when SchemaSettings exists but holds no row:
        // every upgrade block is then skipped, and the closing version check finds nothing to
        // write.
        int currentMajor = LATEST_SCHEMA_VERSION_MAJOR;
        int currentMinor = LATEST_SCHEMA_VERSION_MINOR;

        // ExecuteScalar on this catalog query returns null when the SchemaSettings table is
        // absent. The same command object is reused for every later statement in this method, with
        // only its text and parameters changing.
        using (SqlCeCommand command = new SqlCeCommand("SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'SchemaSettings'", mConnection)) {

          // New in v1.0, Schema versioning
          if (command.ExecuteScalar() != null) {
            command.CommandText = "SELECT MajorVersion, MinorVersion FROM SchemaSettings";
            using (SqlCeDataReader reader = command.ExecuteReader()) {

              // Only the first row is read. The closing UPDATE has no WHERE clause, so if several
              // rows existed, all of them would get the new version.
              if (reader.Read()) {
                currentMajor = reader.GetInt32(0);
                currentMinor = reader.GetInt32(1);
              }
            }

          }
          else {
            // A store without SchemaSettings is treated as version 1.0. The table is created and
            // seeded with that version, and then every upgrade block below runs in turn against
            // whatever tables the store already has.
            command.CommandText = "CREATE TABLE [SchemaSettings] ([MajorVersion] int NOT NULL, [MinorVersion] int NOT NULL);";
            command.ExecuteNonQuery();

            // default for when table is created
            currentMajor = 1;
            currentMinor = 0;

            command.CommandText = "INSERT [SchemaSettings] ([MajorVersion], [MinorVersion]) VALUES (@Major, @Minor)";
            // The version numbers go through the two-argument AddParameter. It derives the
            // parameter type from the value, the same way the closing UPDATE does.
            AddParameter(command, "@Major", currentMajor);
            AddParameter(command, "@Minor", currentMinor);
            command.ExecuteNonQuery();
            // Cleared because the closing UPDATE adds @Major and @Minor again on this same
            // command. Without the clear, the command would carry two parameters of each name.
            command.Parameters.Clear();
          }

          #region 1.0 -> 1.1

          // check printer orientation
          if (currentMajor <= 1 && currentMinor <= 0) {
            // A block runs when the stored minor is at most its starting minor. For example, a
            // store at 1.5 runs the 1.5, 1.6 and 1.7 blocks and is then stamped 1.8, while a store
            // at 1.0 runs all of them. This first block has no inner try, so if it fails the whole
            // upgrade stops and retries on the next start.
            command.CommandText = "ALTER TABLE [PrinterProfiles] ADD ASizePaper int NULL , " +
                "AVSizePaper int NULL , BSizePaper int NULL , CSizePaper int NULL , DSizePaper int NULL , " +
                "ESizePaper int NULL , A4SizePaper int NULL , A4VSizePaper int NULL , A3SizePaper int NULL , " +
                "A2SizePaper int NULL , A1SizePaper int NULL , A0SizePaper int NULL , UserSizePaper int NULL " +
                ", ASizeOrientation int NULL , AVSizeOrientation int NULL , BSizeOrientation int NULL , " +
                "CSizeOrientation int NULL , DSizeOrientation int NULL , ESizeOrientation int NULL , " +
                "A4SizeOrientation int NULL , A4VSizeOrientation int NULL , A3SizeOrientation int NULL , " +
                "A2SizeOrientation int NULL , A1SizeOrientation int NULL , A0SizeOrientation int NULL , " +
                "UserSizeOrientation int NULL " +
                ", ASizeTray int NULL , AVSizeTray int NULL , BSizeTray int NULL , CSizeTray int NULL , " +
                "DSizeTray int NULL , ESizeTray int NULL , A4SizeTray int NULL , A4VSizeTray int NULL , " +
                "A3SizeTray int NULL , A2SizeTray int NULL , A1SizeTray int NULL , A0SizeTray int NULL , " +
                "UserSizeTray int NULL " +
                "";
            command.ExecuteNonQuery();

            // The new columns start as NULL in rows that already exist. This sets every paper,
            // orientation and tray column to -1 for the profiles already stored, so none of them
            // stays NULL.
            command.CommandText = "UPDATE [PrinterProfiles] SET [ASizePaper] = -1 , [AVSizePaper] = -1 , " +
                "[BSizePaper] = -1 , [CSizePaper] = -1 , [DSizePaper] = -1 , [ESizePaper] = -1 , " +
                "[A4SizePaper] = -1 , [A4VSizePaper] = -1 , [A3SizePaper] = -1 , [A2SizePaper] = -1 , " +
                "[A1SizePaper] = -1 , [A0SizePaper] = -1 , [UserSizePaper] = -1 , [ASizeOrientation] = -1 , " +
                "[AVSizeOrientation] = -1 , [BSizeOrientation] = -1 , [CSizeOrientation] = -1 , " +
                "[DSizeOrientation] = -1 , [ESizeOrientation] = -1 , [A4SizeOrientation] = -1 , " +
                "[A4VSizeOrientation] = -1 , [A3SizeOrientation] = -1 , [A2SizeOrientation] = -1 , " +
                "[A1SizeOrientation] = -1 , [A0SizeOrientation] = -1 , [UserSizeOrientation] = -1 , " +
                "[ASizeTray] = -1 , [AVSizeTray] = -1 , [BSizeTray] = -1 , [CSizeTray] = -1 , " +
                "[DSizeTray] = -1 , [ESizeTray] = -1 , [A4SizeTray] = -1 , [A4VSizeTray] = -1 , " +
                "[A3SizeTray] = -1 , [A2SizeTray] = -1 , [A1SizeTray] = -1 , [A0SizeTray] = -1 , " +
                "[UserSizeTray] = -1 ";
            command.ExecuteNonQuery();
          }
          #endregion

          #region 1.1 -> 1.2

          // check printer color
          if (currentMajor <= 1 && currentMinor <= 1) {
            // From here on, each step sits in its own try with an empty catch. A statement that
            // fails, for example because the column is already there, ends that step silently and
            // the upgrade moves on to the next block.
            try {
              command.CommandText = "ALTER TABLE [PrinterProfiles] ADD ASizeColor int NULL , " +
                  "AVSizeColor int NULL , BSizeColor int NULL , CSizeColor int NULL , DSizeColor int NULL , " +
                  "ESizeColor int NULL , A4SizeColor int NULL , A4VSizeColor int NULL , A3SizeColor int NULL , " +
                  "A2SizeColor int NULL , A1SizeColor int NULL , A0SizeColor int NULL , UserSizeColor int NULL " +
                  "";
              command.ExecuteNonQuery();

              // The new color columns of existing profiles are filled with -1, the same value the
              // orientation step used for its columns.
              command.CommandText = "UPDATE [PrinterProfiles] SET [ASizeColor] = -1 , [AVSizeColor] = -1 , " +
                  "[BSizeColor] = -1 , [CSizeColor] = -1 , [DSizeColor] = -1 , [ESizeColor] = -1 , " +
                  "[A4SizeColor] = -1 , [A4VSizeColor] = -1 , [A3SizeColor] = -1 , [A2SizeColor] = -1 , " +
                  "[A1SizeColor] = -1 , [A0SizeColor] = -1 , [UserSizeColor] = -1 ";
              command.ExecuteNonQuery();
            }
            catch {
            }
          }
          #endregion

          #region 1.2 -> 1.3
          if (currentMajor <= 1 && currentMinor <= 2) {
            try {
              // Adds the named-configuration and where-clause columns. Existing rules then get 0
              // and empty strings, because the rule readers fetch these columns with GetBoolean
              // and GetString, which throw on NULL.
              command.CommandText = "ALTER TABLE [CustomPropertyRules] ADD   [SetNamedConfigProperty] bit NULL , " +
                  "[NamedConfiguration] nvarchar(1024) NULL , " +
                  "[WhereName] nvarchar(1024) NULL , " +
                  "[WhereValue] nvarchar(1024) NULL , " +
                  "[WhereConfiguration] nvarchar(1024) NULL ";
              command.ExecuteNonQuery();
              // If the ALTER above failed, this UPDATE is skipped as well, since both statements
              // share one try.
              command.CommandText = "UPDATE [CustomPropertyRules] SET [SetNamedConfigProperty] = 0 , " +
                  "[NamedConfiguration] = '' , " +
                  "[WhereName] = '' , " +
                  "[WhereValue] = '' , " +
                  "[WhereConfiguration] = '' " +
                  "";
              command.ExecuteNonQuery();
            }
            catch {
            }
          }
          #endregion

          #region 1.3 -> 1.4
          if (currentMajor <= 1 && currentMinor <= 3) {
            try {
              // Creates the table that the ImportFile job methods read and write. If the table
              // already exists the CREATE fails, and the empty catch moves on to the next step.
              command.CommandText = "CREATE TABLE [ImportFileJobs] ([ID] uniqueidentifier NOT NULL , [JobID] uniqueidentifier NOT NULL , [FilenameRule] ntext NULL , [SaveLocation] nvarchar(100) NOT NULL , [Arguments] nvarchar(100) NOT NULL );";
              command.ExecuteNonQuery();
            }
            catch {
            }
          }
          #endregion

          #region 1.4 -> 1.5
          if (currentMajor <= 1 && currentMinor <= 4) {
            try {
              // The new bit column gets 0 on every existing row, because GetImportFileJobItem
              // reads it with GetBoolean and that would throw on NULL.
              command.CommandText = "ALTER TABLE [ImportFileJobs] ADD [AddToProjectList] bit NULL";
              command.ExecuteNonQuery();

              command.CommandText = "UPDATE [ImportFileJobs] SET [AddToProjectList] = 0";
              command.ExecuteNonQuery();
            }
            catch {
            }
          }
          #endregion

          #region 1.5 -> 1.6
          // All of the drops share one try block, so the first missing column skips the remaining
          // drops. A failure to create PrinterPaperProfiles stops the upgrade, so the step runs
          // again on the next start.
          if (currentMajor <= 1 && currentMinor <= 5) {
            try {
              // The drops go in groups: per-size printer columns first, then paper, orientation,
              // tray, scale and color columns, each group in the same size order.
              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [ASizePrinter]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [AVSizePrinter]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [BSizePrinter]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [CSizePrinter]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [DSizePrinter]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [ESizePrinter]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [A4SizePrinter]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [A4VSizePrinter]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [A3SizePrinter]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [A2SizePrinter]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [A1SizePrinter]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [A0SizePrinter]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [UserSizePrinter]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [ASizePaper]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [AVSizePaper]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [BSizePaper]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [CSizePaper]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [DSizePaper]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [ESizePaper]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [A4SizePaper]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [A4VSizePaper]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [A3SizePaper]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [A2SizePaper]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [A1SizePaper]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [A0SizePaper]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [UserSizePaper]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [ASizeOrientation]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [AVSizeOrientation]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [BSizeOrientation]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [CSizeOrientation]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [DSizeOrientation]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [ESizeOrientation]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [A4SizeOrientation]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [A4VSizeOrientation]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [A3SizeOrientation]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [A2SizeOrientation]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [A1SizeOrientation]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [A0SizeOrientation]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [UserSizeOrientation]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [ASizeTray]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [AVSizeTray]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [BSizeTray]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [CSizeTray]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [DSizeTray]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [ESizeTray]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [A4SizeTray]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [A4VSizeTray]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [A3SizeTray]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [A2SizeTray]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [A1SizeTray]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [A0SizeTray]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [UserSizeTray]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [ASizeScale]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [AVSizeScale]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [BSizeScale]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [CSizeScale]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [DSizeScale]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [ESizeScale]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [A4SizeScale]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [A4VSizeScale]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [A3SizeScale]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [A2SizeScale]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [A1SizeScale]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [A0SizeScale]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [UserSizeScale]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [ASizeColor]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [AVSizeColor]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [BSizeColor]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [CSizeColor]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [DSizeColor]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [ESizeColor]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [A4SizeColor]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [A4VSizeColor]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [A3SizeColor]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [A2SizeColor]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [A1SizeColor]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [A0SizeColor]";
              command.ExecuteNonQuery();

              command.CommandText = "ALTER TABLE [PrinterProfiles] DROP COLUMN [UserSizeColor]";
              command.ExecuteNonQuery();
            }
            catch {
            }

            // After this step, per-size printer settings live as rows of this table instead of
            // columns of PrinterProfiles, each row linked to its profile by ProfileID.
            // GetPrintProfile and LoadPrinterProfiles read this table, and AddPrinterProfile and
            // UpdatePrinterProfile write it.
            command.CommandText = "CREATE TABLE [PrinterPaperProfiles] ([ID] uniqueidentifier NOT NULL,[ProfileID] uniqueidentifier NOT NULL, [Printer] nvarchar(255) NOT " +
                " NULL,[Paper] int NOT NULL, [Orientation] int NOT NULL, [Tray] int NOT NULL," +
                "[Scale] bit NOT NULL, [Color] int NOT NULL, [Width] float NOT NULL, [Height] float NOT NULL, " +
                "[Type] nvarchar(1024) NOT NULL, [EditableSize] bit NOT NULL);";
            command.ExecuteNonQuery();
          }
          #endregion

          #region 1.6 -> 1.7

          // add fileinfojobs table
          if (currentMajor <= 1 && currentMinor <= 6) {
            try {
              // Creates the table for FileInfo jobs. Its text columns allow NULL, which is why
              // GetFileInfoJobItem reads them through GetDBValue instead of GetString.
              command.CommandText = "CREATE TABLE [FileInfoJobs] ([ID] uniqueidentifier NOT NULL , [JobID] uniqueidentifier NOT NULL , [Title] ntext NULL , [Subject] ntext NULL , [Author] ntext NULL , [Keywords] ntext NULL , [Comments] ntext NULL );";
              command.ExecuteNonQuery();
            }
            catch {
            }
          }
          #endregion

          #region 1.7 -> 1.8
          // add where true field to custom property rules
          if (currentMajor <= 1 && currentMinor <= 7) {
            try {
              // Every existing rule gets WhereTrue = 1, so the GetBoolean reads in the rule
              // loaders never meet NULL in this column.
              command.CommandText = "ALTER TABLE [CustomPropertyRules] ADD   [WhereTrue] bit NULL ";
              command.ExecuteNonQuery();

              command.CommandText = "UPDATE [CustomPropertyRules] SET [WhereTrue] = 1 ";
              command.ExecuteNonQuery();
            }
            catch {
            }
          }
          #endregion

          // The version is written only when the stored version differed from the latest. A store
          // seeded at 1.0 above therefore always gets this update, even if some upgrade steps
          // failed silently on the way.
          if ((currentMajor != LATEST_SCHEMA_VERSION_MAJOR) || (currentMinor != LATEST_SCHEMA_VERSION_MINOR)) {
            // update schema version information
            command.CommandText = "UPDATE [SchemaSettings] SET [MajorVersion]=@Major, [MinorVersion]=@Minor";
            AddParameter(command, "@Major", LATEST_SCHEMA_VERSION_MAJOR);
            AddParameter(command, "@Minor", LATEST_SCHEMA_VERSION_MINOR);
            command.ExecuteNonQuery();
          }

        }
      }
      catch (Exception ex) {
        // The failure is reported, not thrown. The constructor goes on, and the store stays open
        // at whatever schema it reached.
        OnException(ex);
      }

    }

    /// <summary>
    /// Creates a SqlCeParameter object
    /// </summary>
    private void AddParameterByType(SqlCeCommand command, string name, Type type) {
      // Adds a parameter whose value stays DBNull until a loop assigns it. This suits statements
      // that run once per row with the same parameter set and only new values.
      AddParameterCore(command, name, type, DBNull.Value);
    }

    /// <summary>
    /// Creates a SqlCeParameter object
    /// </summary>
    private void AddParameter(SqlCeCommand command, string name, object value) {
      // A null value is written as an empty string: the readers take these columns with GetString.
      AddParameterCore(command, name, value == null ? typeof(string) : value.GetType(), value ?? string.Empty);
    }

    /// <summary>
    /// Creates a SqlCeParameter object
    /// </summary>
    private void AddParameter(SqlCeCommand command, string name, Type type, object value) {
      // Overload for values that may be null. The caller names the type, and AddParameterCore then
      // stores a null as DBNull. The two-argument overload instead turns a null into an empty
      // string.
      AddParameterCore(command, name, type, value);
    }

    /// <summary>
    /// Creates a SqlCeParameter object
    /// </summary>
    private void AddParameterCore(SqlCeCommand command, string name, Type type, object value) {
      // The database type comes from the CLR type: Guid maps to UniqueIdentifier, bool to Bit, and
      // every other type to NVarChar.
      SqlCeParameter p = command.CreateParameter();
      p.ParameterName = name;
      p.SqlDbType = type == typeof(Guid) ? SqlDbType.UniqueIdentifier
                  : type == typeof(bool) ? SqlDbType.Bit
                  : SqlDbType.NVarChar;
      // A null value becomes DBNull here. AddParameterByType already passes DBNull, and the
      // two-argument AddParameter never passes null.
      p.Value = value ?? DBNull.Value;
      command.Parameters.Add(p);
    }

    /// <summary>
    /// Creates a new empty database.
    /// </summary>
    /// <param name="connString"></param>
    /// <param name="storeLocation"></param>
    private void CreateNewDatabase(string connString, string storeLocation) {

      // The outer catch gets both setup errors and the rethrow below. It reports them and returns
      // normally, so the constructor then tries to open whatever file is at the location.
      try {

        // The engine is built from the connection string passed in, which carries an extra size
        // option. The connection opened below to run the script is built from the path alone.
        using (SqlCeEngine engine = new SqlCeEngine(connString)) {
          try {

            // Ensure the folder is there
            if (!Directory.Exists(Path.GetDirectoryName(storeLocation)))
              Directory.CreateDirectory(Path.GetDirectoryName(storeLocation));
            // CreateDatabase only makes an empty database file. Every table comes from the
            // CreateSchema script run below.
            engine.CreateDatabase();
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder() { DataSource = storeLocation };
            using (SqlCeConnection connection = new SqlCeConnection(builder.ToString())) {
              connection.Open();

              // The command starts with the whole script as its text, but each statement replaces
              // that text before anything runs.
              using (SqlCeCommand command = new SqlCeCommand(LocalizedResources.CreateSchema, connection)) {

                // The script is split on ';' and each statement is executed on its own. For
                // example, a script of two CREATE TABLE statements, each ending in ';' and a line
                // break, gives two statements plus a trailing line break, and the blank check
                // skips that last piece.
                string[] statements = LocalizedResources.CreateSchema.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string statement in statements) {
                  if (statement.Replace("\r\n", "").Trim() == string.Empty) {
                    continue;
                  }

                  command.CommandText = statement;
                  command.ExecuteNonQuery();

                }

              }

            }
          }
          catch {
            // there are lingering issues with the file not deleted, not released etc.
            try {
              // Removes the partly built file. Otherwise the next start would find a file, skip
              // creation and open a store without its tables. A failed delete is ignored, and the
              // original exception is rethrown to the outer catch.
              File.Delete(storeLocation);
            }
            catch {
            }
            throw;
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
      }

    }

    #endregion

    /// <summary>
    /// Creates an instance of the local data store manager.
    /// </summary>
    /// <param name="taskpane">Required batch process task pane</param>
    public LocalDataStoreManager(IBatchProcessTaskpane taskpane, ref PDMVaultInformation vault) {
      // All three fields that are set here are read by later methods. mTaskpane and mStoreLocation
      // are set before the try block, so they are assigned even when construction then fails.
      mTaskpane = taskpane;
      // Kept so LoadProject can pass it by ref to each ProjectStore it builds and use it to
      // resolve PDM file IDs.
      mVault = vault;
      // mStoreLocation starts as the working store path. It changes only when the store the user
      // chose is missing.
      mStoreLocation = mTaskpane.SettingsStore.WorkingStoreLocation();

      // Later failures in the constructor are reported, not thrown, so the object is always built.
      // If a failure happens before the connection object is created, mConnection stays null.
      try {
        // If the true store does not exist....revert to the default, give same warning
        if (mTaskpane.SettingsStore.StoreManager_StoreLocation != string.Empty && !File.Exists(mTaskpane.SettingsStore.StoreManager_StoreLocation)) {
          // The message box blocks until the user closes it. After that, the default store
          // location replaces the working location for this instance.
          MessageBox.Show(string.Format(LocalizedResources.MsgStoreMissing, mStoreLocation), LocalizedResources.MsgStoreMissingTitle,
            MessageBoxButtons.OK, MessageBoxIcon.Stop);
          mStoreLocation = mTaskpane.SettingsStore.General_DefaultStoreLocation;
        }

        // If the working store does not exist, create it, this is the one that is derived from the true store, which the user selects
        if (!File.Exists(mStoreLocation)) {
          // Runs only when the file is missing: on first use, or when the fallback above points at
          // a default store that has never been created.
          SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder() { DataSource = mStoreLocation };
          string connString = builder.ToString();
          connString += ";Max Database Size=4091"; // work around a SQL CE bug in the engine
          CreateNewDatabase(connString, mStoreLocation);
        }

        SqlConnectionStringBuilder connectionBuilder = new SqlConnectionStringBuilder() { DataSource = mStoreLocation };
        // CheckDatabaseStructure needs this connection open. It runs on every construction, so
        // each store is upgraded before any other method reads from it.
        mConnection = new SqlCeConnection(connectionBuilder.ToString());
        try {
          mConnection.Open();
          CheckDatabaseStructure();
        }
        catch {
          // A failed open only produces this message. The connection stays closed, and every later
          // query then fails inside its own method's try and is reported through OnException.
          MessageBox.Show("Connection attempt failed to connect to database '" + connectionBuilder.ToString() + "'");
        }

      }
      catch (Exception ex) {
        OnException(ex);
      }
    }

    /// <summary>
    /// Gets all projects in the store.
    /// </summary>
    /// <returns>All projects.</returns>
    public Dictionary<string, string> GetProjectNamesAndDescriptions() {
      // Keys compare without regard to case. Two stored names that differ only in case make Add
      // throw, and the entries read up to that point are returned after the report.
      Dictionary<string, string> result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
      try {
        using (SqlCeCommand command = new SqlCeCommand("SELECT [Name], [Description] FROM [Projects] ORDER BY [Name] ASC", mConnection)) {
          using (SqlCeDataReader reader = command.ExecuteReader()) {
            // Each row needs a non-NULL Name and Description, because GetString throws on NULL and
            // would end the read early.
            while (reader.Read())
              result.Add(reader.GetString(0), reader.GetString(1));
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
      }
      return result;
    }

    /// <summary>
    /// Saves the project.
    /// </summary>
    /// <param name="projectStore"></param>
    public void SaveProject(ProjectStore projectStore) {
      try {
        // Saving works as an upsert by name: the project row is looked up by Name, inserted or
        // updated, and then its whole file list is replaced.
        using (SqlCeCommand command = new SqlCeCommand("SELECT [ID] FROM [Projects] WHERE [Name]=@Name", mConnection)) {
          // The transaction is begun after the command is created and is then set on the command.
          using (SqlCeTransaction trans = mConnection.BeginTransaction(IsolationLevel.Serializable)) {
            command.Transaction = trans;

            // does the project already exist?
            AddParameter(command, "@Name", projectStore.ProjectName);
            // @Description is bound now even though the SELECT ignores it, so both the INSERT and
            // the UPDATE branch find it already on the command.
            AddParameter(command, "@Description", projectStore.ProjectDescription);
            object id = command.ExecuteScalar();
            // No row has this name, so the project is inserted under the ID the ProjectStore
            // already carries.
            if (id == null) {
              AddParameter(command, "@ID", projectStore.ProjectID);
              command.CommandText = "INSERT [Projects] ([ID], [Name], [Description]) VALUES (@ID, @Name, @Description)";
              command.ExecuteNonQuery();
            }
            else {
              // A project with this name already exists. Its stored ID is written back into the
              // caller's ProjectStore, so the description update and the file rows below use the
              // existing project.
              projectStore.ProjectID = (Guid)id;
              AddParameter(command, "@ID", projectStore.ProjectID);
              command.CommandText = "UPDATE [Projects] SET [Description]=@Description WHERE [ID]=@ID";
              command.ExecuteNonQuery();
            }

            // remove the list
            command.CommandText = "DELETE [ProjectLists] WHERE [ProjectID]=@ID";
            // The DELETE still uses @ID from the branch above. All old list rows go before the new
            // ones are inserted, so the saved list is exactly the current one and nothing is
            // merged.
            command.ExecuteNonQuery();

            // recreate the parameters
            command.Parameters.Clear();
            // The parameters are declared once, and the loop only changes their values. Each file
            // row gets a fresh ID.
            AddParameterByType(command, "@ID", typeof(Guid));
            AddParameterByType(command, "@ProjectID", typeof(Guid));
            AddParameterByType(command, "@Filename", typeof(string));

            command.CommandText = "INSERT [ProjectLists] ([ID], [ProjectID], [Filename]) VALUES (@ID, @ProjectID, @Filename)";

            foreach (ProjectStoreFile file in projectStore.ProjectFiles) {
              command.Parameters["@ID"].Value = Guid.NewGuid();
              command.Parameters["@ProjectID"].Value = projectStore.ProjectID;

              // PDM files are stored as ':PDM:' followed by the file ID, a colon and the file
              // name, without the folder. For example, ID 42 with path C:\Vault\Parts\bolt.prt is
              // stored as ':PDM:42:bolt.prt'. LoadProject parses this form back.
              if (!file.IsPDM)
                command.Parameters["@Filename"].Value = file.Path;
              else
                command.Parameters["@Filename"].Value = ":PDM:" + file.PDMFileID.ToString() + ":" + Path.GetFileName(file.Path);

              command.ExecuteNonQuery();
            }

            // Nothing is kept until this Commit. If any step throws, the transaction is disposed
            // without a commit, which rolls back the upsert and the list replacement together.
            trans.Commit();
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
      }
    }

    /// <summary>
    /// Loads a project.
    /// </summary>
    /// <param name="projectName">The project name.</param>
    /// <returns></returns>
    public ProjectStore LoadProject(Guid projectId, bool interactive) {
      try {

        ProjectStore projectStore = null;

        // Loading looks the project up by ID, while SaveProject and DeleteProject look it up by
        // name. The single @ID parameter is reused by all three queries below.
        using (SqlCeCommand command = new SqlCeCommand("SELECT [Name] FROM [Projects] WHERE [ID]=@ID", mConnection)) {

          AddParameter(command, "@ID", projectId);
          object objName = command.ExecuteScalar();
          // A missing ID is turned into an exception, so the catch reports it and the method
          // returns null.
          if (objName == null)
            throw new InvalidDataException("Failed to find project name in Projects");

          string projectName = (string)objName;

          command.CommandText = "SELECT [Description] FROM [Projects] WHERE [ID]=@ID";
          // The cast needs a string. A NULL description would come back as DBNull, make the cast
          // throw, and the method would return null.
          string projectDescription = (string)command.ExecuteScalar();

          projectStore = new ProjectStore(projectId, projectName, projectDescription, ref mVault);

          // The list has no ORDER BY, so the order of the files is whatever the database returns.
          command.CommandText = "SELECT [Filename] FROM [ProjectLists] WHERE [ProjectID]=@ID";
          using (SqlCeDataReader reader = command.ExecuteReader()) {

            while (reader.Read()) {
              string file = reader.GetString(0);
              bool isPDM = false;
              bool isCheckedOut = false;
              int pdmFileID = 0;

              // This decodes the form SaveProject writes. For ':PDM:42:bolt.prt', removing the
              // prefix leaves '42:bolt.prt', the colon is at index 2, pdmFileID becomes 42 and
              // file becomes 'bolt.prt'. A malformed entry throws, and the whole load returns
              // null.
              if (file.StartsWith(":PDM:")) {
                isPDM = true;

                file = file.Substring(":PDM:".Length);
                int index = file.IndexOf(':');
                pdmFileID = int.Parse(file.Substring(0, index));
                file = file.Substring(index + 1);
              }

              // PDM entries are checked against the vault only when a vault is connected.
              // Otherwise the name parsed from the stored text is kept as it is.
              if ((mVault.Vault != null) & isPDM) {
                PDMFileInformation pdmFile = mVault.FileFromID(pdmFileID);
                // A file no longer found in the vault is left out of the project. The message
                // appears only when interactive is true, so non-interactive loads drop such files
                // without notice.
                if (pdmFile == null) {
                  if (interactive)
                    MessageBox.Show(string.Format(LocalizedResources.PDMFileNotInVault, file, pdmFileID),
                      LocalizedResources.PDMVaultError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                  continue;
                }

                // A file the current vault user has checked out is listed by its SafeLockPath. Any
                // other file is listed by its vault file name.
                isCheckedOut = PDMHelpers.IsCheckedOutBy(pdmFile.EPDMFile, mVault.User);
                file = isCheckedOut ? pdmFile.SafeLockPath : pdmFile.EPDMFile.Name;

                // A null name, which the message links to a checked-out file with a bad lock path,
                // also drops the entry.
                if (file == null) {
                  if (interactive)
                    MessageBox.Show(string.Format(LocalizedResources.PDMCheckedOutBadLockPath, pdmFile.EPDMFile.Name),
                      LocalizedResources.PDMVaultError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                  continue;
                }

              }

              ProjectStoreFile projectFile = new ProjectStoreFile(isPDM, isCheckedOut, pdmFileID, file);
              // Every PDM entry that is kept is passed to the vault's ResyncPDMInformation before
              // it joins the project's file list.
              if (isPDM)
                mVault.ResyncPDMInformation(projectFile);

              projectStore.ProjectFiles.Add(projectFile);
            }
          }

        }

        return projectStore;
      }
      catch (Exception ex) {
        OnException(ex);
        return null;
      }
    }

    /// <summary>
    /// Deletes the project.
    /// </summary>
    /// <param name="ProjectName">Name of the project.</param>
    public void DeleteProject(string projectName) {
      try {
        // The ID is looked up first, because list rows are keyed by project ID while the caller
        // gives a name.
        using (SqlCeCommand command = new SqlCeCommand("SELECT [ID] FROM [Projects] WHERE [Name]=@Name", mConnection)) {
          using (SqlCeTransaction trans = mConnection.BeginTransaction(IsolationLevel.Serializable)) {
            command.Transaction = trans;

            AddParameter(command, "@Name", projectName);
            object id = command.ExecuteScalar();
            // For an unknown name this returns inside the using block. The transaction is disposed
            // without a commit, and nothing has been changed.
            if (id == null)
              return;

            // The project row is removed by name and its list rows by the ID found above, both in
            // the same transaction, so neither delete survives without the other.
            command.CommandText = "DELETE [Projects] WHERE [Name]=@Name";
            command.ExecuteNonQuery();

            AddParameter(command, "@ID", id);
            command.CommandText = "DELETE [ProjectLists] WHERE [ProjectID]=@ID";
            command.ExecuteNonQuery();

            trans.Commit();
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
      }
    }

    /// <summary>
    /// Gets the project id from the name
    /// </summary>
    /// <param name="projectName"></param>
    public Guid? ProjectIdFromName(string projectName) {
      try {
        using (SqlCeCommand command = new SqlCeCommand("SELECT [Id] FROM [Projects] WHERE [Name]=@Name", mConnection)) {

          AddParameter(command, "@Name", projectName);
          object objId = command.ExecuteScalar();
          if (objId == null)
            return null;

          // The Guid is built from the scalar's text form. An unknown name gives null, and so does
          // any failure after it is reported.
          return new Guid(objId.ToString());
        }
      }
      catch (Exception ex) {
        OnException(ex);
        return null;
      }
    }

    /// <summary>
    /// Gets all job store names.
    /// </summary>
    /// <returns>All job store names.</returns>
    public Dictionary<string, string> GetJobStoreNamesAndDescriptions() {
      // Works like the project list: keys ignore case, and names that differ only in case end the
      // read with a partial result.
      Dictionary<string, string> result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
      try {
        using (SqlCeCommand command = new SqlCeCommand("SELECT [Name], [Description] FROM [JobStores] ORDER BY [Name] ASC", mConnection)) {
          using (SqlCeDataReader reader = command.ExecuteReader()) {
            while (reader.Read())
              result.Add(reader.GetString(0), reader.GetString(1));
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
      }
      return result;
    }

    /// <summary>
    /// Saves the job store.
    /// </summary>
    /// <param name="jobStore"></param>
    public void SaveJobStore(JobStore jobStore) {
      try {
        // Same upsert shape as SaveProject: look the store up by name, insert it under the
        // JobStore's ID or copy the stored ID into the JobStore, then replace all of its
        // JobStoreJobs rows.
        using (SqlCeCommand command = new SqlCeCommand("SELECT [ID] FROM [JobStores] WHERE [Name]=@Name", mConnection)) {
          using (SqlCeTransaction trans = mConnection.BeginTransaction(IsolationLevel.Serializable)) {
            command.Transaction = trans;

            // does the job store already exist?
            AddParameter(command, "@Name", jobStore.JobStoreName);
            AddParameter(command, "@Description", jobStore.JobStoreDescription);
            object id = command.ExecuteScalar();
            if (id == null) {
              AddParameter(command, "@ID", jobStore.JobStoreID);
              command.CommandText = "INSERT [JobStores] ([ID], [Name], [Description]) VALUES (@ID, @Name, @Description)";
              command.ExecuteNonQuery();
            }
            else {
              // The caller's JobStore now carries the stored ID, so the job rows inserted below
              // and any later use of the object refer to the existing store.
              jobStore.JobStoreID = (Guid)id;
              AddParameter(command, "@ID", jobStore.JobStoreID);
              command.CommandText = "UPDATE [JobStores] SET [Description]=@Description WHERE [ID]=@ID";
              command.ExecuteNonQuery();
            }

            // remove the list
            command.CommandText = "DELETE [JobStoreJobs] WHERE [JobStoreID]=@ID";
            command.ExecuteNonQuery();

            // recreate the parameters
            command.Parameters.Clear();
            AddParameterByType(command, "@ID", typeof(Guid));
            AddParameterByType(command, "@JobStoreID", typeof(Guid));
            AddParameterByType(command, "@JobID", typeof(Guid));
            // @Order gets its value in the loop below; it is the job's position in the array.
            AddParameterByType(command, "@Order", typeof(int));

            command.CommandText = "INSERT [JobStoreJobs] ([ID], [JobStoreID], [JobID], [Order]) VALUES (@ID, @JobStoreID, @JobID, @Order)";

            // Each job's position in JobItemsInOrder becomes its Order, starting at 0.
            // LoadJobStore sorts on Order to rebuild the same sequence. For example, jobs A, B, C
            // are stored with orders 0, 1, 2.
            for (int i = 0; i < jobStore.JobItemsInOrder.Length; i++) {
              JobItem item = jobStore.JobItemsInOrder[i];

              command.Parameters["@ID"].Value = Guid.NewGuid();
              command.Parameters["@JobStoreID"].Value = jobStore.JobStoreID;
              command.Parameters["@JobID"].Value = item.JobID;
              command.Parameters["@Order"].Value = i;
              command.ExecuteNonQuery();
            }

            // As in SaveProject, a failure before this point rolls back the header change and the
            // job list together.
            trans.Commit();
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
      }
    }

    /// <summary>
    /// Deletes the job store.
    /// </summary>
    /// <param name="ProjectName">Name of the job store.</param>
    public void DeleteJobStore(string jobStoreName) {
      try {
        // Mirrors DeleteProject: the ID is found by name, then the store row is removed by name
        // and its job rows by that ID.
        using (SqlCeCommand command = new SqlCeCommand("SELECT [ID] FROM [JobStores] WHERE [Name]=@Name", mConnection)) {
          using (SqlCeTransaction trans = mConnection.BeginTransaction(IsolationLevel.Serializable)) {
            command.Transaction = trans;

            AddParameter(command, "@Name", jobStoreName);
            object id = command.ExecuteScalar();
            // For an unknown name this returns with the transaction uncommitted, and nothing has
            // been written.
            if (id == null)
              return;

            command.CommandText = "DELETE [JobStores] WHERE [Name]=@Name";
            command.ExecuteNonQuery();

            AddParameter(command, "@ID", id);
            command.CommandText = "DELETE [JobStoreJobs] WHERE [JobStoreID]=@ID";
            command.ExecuteNonQuery();

            trans.Commit();
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
      }
    }

    /// <summary>
    /// Loads a job store.
    /// </summary>
    /// <returns></returns>
    public JobStore LoadJobStore(Guid jobStoreID) {
      try {

        JobStore jobStore = null;

        // Reads the store's name and description, then its job IDs in saved order, and turns each
        // ID into a JobItem through GetJobItem.
        using (SqlCeCommand command = new SqlCeCommand("SELECT [Name] FROM [JobStores] WHERE [ID]=@ID", mConnection)) {

          AddParameter(command, "@ID", jobStoreID);
          object objName = command.ExecuteScalar();
          // An unknown ID ends in the catch, so the caller gets null.
          if (objName == null)
            throw new InvalidDataException("Failed to find job store");

          string jobStoreName = (string)objName;

          command.CommandText = "SELECT [Description] FROM [JobStores] WHERE [ID]=@ID";
          string jobStoreDescription = (string)command.ExecuteScalar();

          command.CommandText = "SELECT [JobID] FROM [JobStoreJobs] WHERE [JobStoreID]=@ID ORDER BY [Order] ASC";
          List<JobItem> items = new List<JobItem>();
          using (SqlCeDataReader reader = command.ExecuteReader()) {

            while (reader.Read()) {
              // GetJobItem runs its own query on the same connection while this reader is open. It
              // builds special items without a query and returns null for an ID with no Jobs row,
              // so the array passed to JobStore can contain nulls.
              items.Add(GetJobItem(reader.GetGuid(0)));
            }

          }

          jobStore = new JobStore(jobStoreID, jobStoreName, jobStoreDescription, items.ToArray());
        }


        return jobStore;
      }
      catch (Exception ex) {
        OnException(ex);
        return null;
      }
    }

    /// <summary>
    /// Gets the jobStore id from the name
    /// </summary>
    /// <param name="jobStoreName"></param>
    public Guid? JobStoreIdFromName(string jobStoreName) {
      try {
        using (SqlCeCommand command = new SqlCeCommand("SELECT [Id] FROM [JobStores] WHERE [Name]=@Name", mConnection)) {

          AddParameter(command, "@Name", jobStoreName);
          object objId = command.ExecuteScalar();
          if (objId == null)
            return null;

          // The result goes through the scalar's text form, as in ProjectIdFromName. An unknown
          // name gives null.
          return new Guid(objId.ToString());
        }
      }
      catch (Exception ex) {
        OnException(ex);
        return null;
      }
    }

    /// <summary>
    /// Delets a job
    /// </summary>
    public void DeleteJob(Guid jobID) {
      // no error checking done in this method, the user should not be deleting jobs that do not exist.
      try {
        // Removes the Jobs row, then any row with this JobID in each per-type table, then its
        // JobStoreJobs entries. This way a job of any type is deleted in one transaction without
        // the caller knowing its type.
        using (SqlCeCommand command = new SqlCeCommand("DELETE [Jobs] WHERE [ID]=@ID", mConnection)) {
          using (SqlCeTransaction trans = mConnection.BeginTransaction(IsolationLevel.Serializable)) {
            command.Transaction = trans;

            AddParameter(command, "@ID", jobID);
            command.ExecuteNonQuery();

            // The table names come from JobType member names, so each member used here must match
            // a table name exactly. A DELETE that fails on any table rolls back the whole delete.
            command.CommandText = "DELETE [" + JobType.CustomPropertyJobs.ToString() + "] WHERE [JobID]=@ID";
            command.ExecuteNonQuery();

            command.CommandText = "DELETE [" + JobType.DownloadJobs.ToString() + "] WHERE [JobID]=@ID";
            command.ExecuteNonQuery();

            command.CommandText = "DELETE [" + JobType.MacroJobs.ToString() + "] WHERE [JobID]=@ID";
            command.ExecuteNonQuery();

            command.CommandText = "DELETE [" + JobType.PrintJobs.ToString() + "] WHERE [JobID]=@ID";
            command.ExecuteNonQuery();

            command.CommandText = "DELETE [" + JobType.ReplaceTemplateJobs.ToString() + "] WHERE [JobID]=@ID";
            command.ExecuteNonQuery();

            command.CommandText = "DELETE [" + JobType.SaveDrawingJobs.ToString() + "] WHERE [JobID]=@ID";
            command.ExecuteNonQuery();

            command.CommandText = "DELETE [" + JobType.SaveModelJobs.ToString() + "] WHERE [JobID]=@ID";
            command.ExecuteNonQuery();

            command.CommandText = "DELETE [" + JobType.ImportFileJobs.ToString() + "] WHERE [JobID]=@ID";
            command.ExecuteNonQuery();

            command.CommandText = "DELETE [" + JobType.FileInfoJobs.ToString() + "] WHERE [JobID]=@ID";
            command.ExecuteNonQuery();

            // saved job stores no longer list the job
            command.CommandText = "DELETE [JobStoreJobs] WHERE [JobID]=@ID";
            command.ExecuteNonQuery();

            trans.Commit();
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
      }
    }

    /// <summary>
    /// Gets specific jobs, better for the job store manager, since it can get all at once, instead of one at a time.
    /// </summary>
    /// <param name="jobIDs"></param>
    /// <returns>An array of IJobItem items</returns>
    public object[] GetSpecificJobs(JobItem[] jobItems) {

      // The result follows the order of jobItems. It holds the JobItem itself for special items
      // and the typed item built from its table for the others.
      List<object> jobs = new List<object>();
      try {
        for (int i = 0; i < jobItems.Length; i++) {
          JobItem item = jobItems[i];
          // Special items need no table lookup and are passed through unchanged.
          if (item.IsSpecial) {
            jobs.Add(item);
            continue;
          }

          // Item.Type has to be the name of a JobType member, ignoring case. An unknown name
          // throws, and the catch then reports it and returns only the jobs gathered so far.
          JobType type = (JobType)Enum.Parse(typeof(JobType), item.Type, true);
          // Each typed getter returns null when its table has no row for the JobID, and that null
          // is added to the result as it is.
          switch (type) {
            case JobType.CustomPropertyJobs:
              jobs.Add(GetCustomPropertyJobItem(item));
              break;
            case JobType.DownloadJobs:
              // DownloadJobs items add nothing to the result, so the returned array can be shorter
              // than jobItems and positions may no longer line up.
              break;
            case JobType.MacroJobs:
              jobs.Add(GetMacroJobItem(item));
              break;
            case JobType.PrintJobs:
              jobs.Add(GetPrintJobItem(item));
              break;
            case JobType.ReplaceTemplateJobs:
              jobs.Add(GetReplaceTemplateJobItem(item));
              break;
            case JobType.SaveDrawingJobs:
              jobs.Add(GetSaveDrawingJobItem(item));
              break;
            case JobType.SaveModelJobs:
              jobs.Add(GetSaveModelJobItem(item));
              break;
            case JobType.ImportFileJobs:
              jobs.Add(GetImportFileJobItem(item));
              break;
            case JobType.FileInfoJobs:
              jobs.Add(GetFileInfoJobItem(item));
              break;
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
      }

      return jobs.ToArray();

    }

    #region IJobStoreDataManager Members

    /// <summary>
    /// Gets jobs of particular type.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <returns></returns>
    public JobItem[] GetJobsByType(string type) {
      List<JobItem> items = new List<JobItem>();
      try {
        // type must be the string stored in Jobs.Type, which the Add methods write as the JobType
        // member name, for example 'MacroJobs'. The items come back sorted by name.
        using (SqlCeCommand command = new SqlCeCommand("SELECT [ID], [Name], [Description], [IsSpecial] FROM [Jobs] WHERE [Type]=@Type ORDER BY [Name] ASC", mConnection)) {
          AddParameter(command, "@Type", type);
          using (SqlCeDataReader reader = command.ExecuteReader()) {
            // Each JobItem gets the type string that was passed in, not one read from the row.
            while (reader.Read())
              items.Add(new JobItem(reader.GetGuid(0), type, reader.GetString(1), reader.GetString(2), reader.GetBoolean(3)));
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
      }

      return items.ToArray();
    }

    /// <summary>
    /// Checks if job name already exists.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="name">The name.</param>
    public bool JobNameExists(string type, string name) {
      try {
        // Names only need to be unique within a type. The same name stored under another type does
        // not count.
        using (SqlCeCommand command = new SqlCeCommand("SELECT [Name] FROM [Jobs] WHERE [Type]=@Type AND [Name]=@Name", mConnection)) {
          AddParameter(command, "@Type", type);
          AddParameter(command, "@Name", name);
          return command.ExecuteScalar() != null;
        }
      }
      catch (Exception ex) {
        OnException(ex);
        return false;
      }
    }

    /// <summary>
    /// Gets the job item.
    /// </summary>
    /// <param name="jobID">The job ID.</param>
    /// <returns></returns>
    public JobItem GetJobItem(Guid jobID) {

      try {

        // check for job of type "special" first.
        string jobIDStr = jobID.ToString();
        // Special jobs are recognized from the ID alone and built in code, so they never need a
        // Jobs row.
        if (JobManager.IsSpecialJobItem(jobIDStr))
          return JobManager.CreateSpecialJobItem(jobIDStr);

        // get the other types from the db
        using (SqlCeCommand command = new SqlCeCommand("SELECT [Type], [Name], [Description], [IsSpecial] FROM [Jobs] WHERE [ID]=@ID", mConnection)) {
          AddParameter(command, "@ID", jobID);
          using (SqlCeDataReader reader = command.ExecuteReader()) {
            // A Jobs row with this ID gives a JobItem built from its Type, Name, Description and
            // IsSpecial; no row gives null.
            return reader.Read() ? new JobItem(jobID, reader.GetString(0), reader.GetString(1), reader.GetString(2), reader.GetBoolean(3)) : null;
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
        return null;
      }
    }

    /// <summary>
    /// Checks if job ID already exists.
    /// </summary>
    /// <param name="id">The id.</param>
    public bool JobIDExists(Guid id) {
      try {
        // Checks only the Jobs table, not any per-type table.
        using (SqlCeCommand command = new SqlCeCommand("SELECT [ID] FROM [Jobs] WHERE [ID]=@ID", mConnection)) {
          AddParameter(command, "@ID", id);
          return command.ExecuteScalar() != null;
        }
      }
      catch (Exception ex) {
        OnException(ex);
        return false;
      }
    }

    /// <summary>
    /// Checks if job name already exists.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="name">The name.</param>
    public bool JobNameExists(JobType type, string name) {
      try {
        using (SqlCeCommand command = new SqlCeCommand("SELECT [Name] FROM [Jobs] WHERE [Type]=@Type AND [Name]=@Name", mConnection)) {
          // Runs the same query as the string overload, with the type given as its member name,
          // which is the form the Add methods store.
          AddParameter(command, "@Type", type.ToString());
          AddParameter(command, "@Name", name);
          return command.ExecuteScalar() != null;
        }
      }
      catch (Exception ex) {
        OnException(ex);
        return false;
      }
    }

    #endregion

    #region ICustomPropertiesDataManager Members

    /// <summary>
    /// Gets the Custom Properties Rule.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <returns></returns>
    public CustomPropertyRule GetCustomPropertyRule(Guid ruleid) {
      try {
        // The order of this SELECT is the constructor's argument order. Group is read at ordinal
        // 14, between NamedConfiguration and WhereName, while GetCustomPropertyRules reads it
        // last. A new column must go in at the matching argument position here.
        using (SqlCeCommand command = new SqlCeCommand("SELECT [Name], [Description], [Action], [PropertyType], [FieldName]," +
          "[NewFieldName], [ValueRule], [ActOnPart], [ActOnDrawing], [ActOnAssembly], [SetCustomProperty], [SetConfigProperty], " +
            "[SetNamedConfigProperty], [NamedConfiguration], [Group], [WhereName], [WhereValue], [WhereConfiguration], [WhereTrue] FROM [CustomPropertyRules] " +
          " WHERE [ID]=@ID ORDER BY [Name] ASC", mConnection)) {

          // The ORDER BY has no effect here, because only one row is read.
          AddParameter(command, "@ID", ruleid);
          using (SqlCeDataReader reader = command.ExecuteReader()) {
            if (reader.Read()) {
              // Action and PropertyType are stored as enum member names and parsed ignoring case.
              // A value that names no member throws, and the caller gets null after the report.
              return new CustomPropertyRule(ruleid, reader.GetString(0), reader.GetString(1),
                (CustomPropertyAction)Enum.Parse(typeof(CustomPropertyAction), reader.GetString(2), true),
                (CustomPropertyType)Enum.Parse(typeof(CustomPropertyType), reader.GetString(3), true),
                reader.GetString(4), reader.GetString(5), reader.GetString(6), reader.GetBoolean(7), reader.GetBoolean(8), reader.GetBoolean(9),
                reader.GetBoolean(10), reader.GetBoolean(11), reader.GetBoolean(12), reader.GetString(13), reader.GetString(14), reader.GetString(15), reader.GetString(16), reader.GetString(17), reader.GetBoolean(18));
            }

            return null;
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
        return null;
      }
    }

    /// <summary>
    /// Gets the all the Custom Properties Rules.
    /// </summary>
    /// <returns></returns>
    public CustomPropertyRule[] GetCustomPropertyRules() {
      List<CustomPropertyRule> rules = new List<CustomPropertyRule>();
      try {
        // Reads every rule sorted by name. Ordinals 0 to 19 follow this SELECT list, not the one
        // in GetCustomPropertyRule.
        using (SqlCeCommand command = new SqlCeCommand("SELECT [ID], [Name], [Description], [Action], [PropertyType], [FieldName]," +
          "[NewFieldName], [ValueRule], [ActOnPart], [ActOnDrawing], [ActOnAssembly], [SetCustomProperty], [SetConfigProperty], [SetNamedConfigProperty], " +
          "[NamedConfiguration], [WhereName], [WhereValue], [WhereConfiguration], [WhereTrue], [Group] FROM [CustomPropertyRules] ORDER BY [Name] ASC", mConnection)) {
          using (SqlCeDataReader reader = command.ExecuteReader()) {

            while (reader.Read()) {
              CustomPropertyRule rule = new CustomPropertyRule {
                ID = reader.GetGuid(0),
                Name = reader.GetString(1),
                Description = reader.GetString(2),
              };

              string action = reader.GetString(3);
              // An unknown Action or PropertyType name throws and ends the loop. The rules read
              // before it are still returned.
              rule.Action = (CustomPropertyAction)Enum.Parse(typeof(CustomPropertyAction), action, true);
              string type = reader.GetString(4);
              rule.PropertyType = (CustomPropertyType)Enum.Parse(typeof(CustomPropertyType), type, true);
              rule.FieldName = reader.GetString(5);
              rule.NewFieldName = reader.GetString(6);
              rule.ValueRule = reader.GetString(7);
              rule.ActOnPart = reader.GetBoolean(8);
              rule.ActOnDrawing = reader.GetBoolean(9);
              rule.ActOnAssembly = reader.GetBoolean(10);
              rule.SetCustomProperty = reader.GetBoolean(11);
              rule.SetConfigProperty = reader.GetBoolean(12);
              rule.SetNamedConfigProperty = reader.GetBoolean(13);
              rule.NamedConfiguration = reader.GetString(14);
              rule.WhereName = reader.GetString(15);
              rule.WhereValue = reader.GetString(16);
              rule.WhereConfiguration = reader.GetString(17);
              rule.WhereTrue = reader.GetBoolean(18);
              rule.Group = reader.GetString(19);

              rules.Add(rule);

            }

          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
      }

      return rules.ToArray();
    }

    /// <summary>
    /// Saves the Custom Properties rules.
    /// </summary>
    /// <param name="rules">The rules.</param>
    public void SaveCustomPropertyRules(CustomPropertyRule[] rules) {
      try {
        // Replaces the whole rule table: every stored rule is deleted and the given array is
        // inserted. An empty array leaves no rules, and any rule missing from the array is gone.
        using (SqlCeCommand command = new SqlCeCommand("DELETE [CustomPropertyRules]", mConnection)) {
          using (SqlCeTransaction trans = mConnection.BeginTransaction(IsolationLevel.Serializable)) {
            command.Transaction = trans;

            // The DELETE runs in the same transaction as the inserts, so if an insert fails, the
            // old rules come back on rollback.
            command.ExecuteNonQuery();

            // we need each set of custom properties to have a lookup ID
            // we can then store with the job ID, in the lookup table

            command.Parameters.Clear();
            // The parameters are declared once with DBNull values, and the loop only assigns new
            // values. Enums are written as their member names so the readers can parse them back.
            AddParameterByType(command, "@ID", typeof(Guid));
            AddParameterByType(command, "@Name", typeof(string));
            AddParameterByType(command, "@Description", typeof(string));
            AddParameterByType(command, "@Action", typeof(string));
            AddParameterByType(command, "@PropertyType", typeof(string));
            AddParameterByType(command, "@FieldName", typeof(string));
            AddParameterByType(command, "@NewFieldName", typeof(string));
            AddParameterByType(command, "@ValueRule", typeof(string));
            AddParameterByType(command, "@ActOnPart", typeof(bool));
            AddParameterByType(command, "@ActOnDrawing", typeof(bool));
            AddParameterByType(command, "@ActOnAssembly", typeof(bool));
            AddParameterByType(command, "@SetCustomProperty", typeof(bool));
            AddParameterByType(command, "@SetConfigProperty", typeof(bool));
            AddParameterByType(command, "@SetNamedConfigProperty", typeof(bool));
            AddParameterByType(command, "@NamedConfiguration", typeof(string));
            AddParameterByType(command, "@WhereName", typeof(string));
            AddParameterByType(command, "@WhereValue", typeof(string));
            AddParameterByType(command, "@WhereTrue", typeof(bool));
            AddParameterByType(command, "@WhereConfiguration", typeof(string));
            AddParameterByType(command, "@Group", typeof(string));

            command.CommandText = "INSERT CustomPropertyRules ([ID], [Name], [Description], [Action], [PropertyType], [FieldName]," +
          "[NewFieldName], [ValueRule], [ActOnPart], [ActOnDrawing], [ActOnAssembly], [SetCustomProperty], [SetConfigProperty], " +
          "[SetNamedConfigProperty], [NamedConfiguration], [WhereName], [WhereValue], [WhereConfiguration], [WhereTrue], [Group]) " +
          "VALUES (@ID, @Name, @Description, @Action, @PropertyType, @FieldName, @NewFieldName, @ValueRule, @ActOnPart, @ActOnDrawing, @ActOnAssembly, @SetCustomProperty, @SetConfigProperty, @SetNamedConfigProperty, @NamedConfiguration, @WhereName, @WhereValue, @WhereConfiguration, @WhereTrue, @Group)";

            foreach (CustomPropertyRule rule in rules) {
              // Every rule keeps its own ID, so job RuleIDs lists that name it still resolve after
              // the table is rewritten.
              command.Parameters["@ID"].Value = rule.ID;
              command.Parameters["@Name"].Value = rule.Name;
              command.Parameters["@Description"].Value = rule.Description;
              command.Parameters["@Action"].Value = rule.Action.ToString();
              command.Parameters["@PropertyType"].Value = rule.PropertyType.ToString();
              command.Parameters["@FieldName"].Value = rule.FieldName;
              command.Parameters["@NewFieldName"].Value = rule.NewFieldName;
              command.Parameters["@ValueRule"].Value = rule.ValueRule;
              command.Parameters["@ActOnPart"].Value = rule.ActOnPart;
              command.Parameters["@ActOnDrawing"].Value = rule.ActOnDrawing;
              command.Parameters["@ActOnAssembly"].Value = rule.ActOnAssembly;
              command.Parameters["@SetCustomProperty"].Value = rule.SetCustomProperty;
              command.Parameters["@SetConfigProperty"].Value = rule.SetConfigProperty;
              command.Parameters["@SetNamedConfigProperty"].Value = rule.SetNamedConfigProperty;
              command.Parameters["@NamedConfiguration"].Value = rule.NamedConfiguration;
              command.Parameters["@WhereName"].Value = rule.WhereName;
              command.Parameters["@WhereValue"].Value = rule.WhereValue;
              command.Parameters["@WhereConfiguration"].Value = rule.WhereConfiguration;
              command.Parameters["@WhereTrue"].Value = rule.WhereTrue;
              command.Parameters["@Group"].Value = rule.Group;
              command.ExecuteNonQuery();
            }

            // Rules are replaced only if every insert succeeded.
            trans.Commit();
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
      }

    }

    /// <summary>
    /// Inserts one rule and leaves the others alone. Returns true after the commit, or false after
    /// a reported failure, in which case nothing is written.
    /// </summary>
    public bool AddCustomPropertyRule(CustomPropertyRule item) {
      try {

        using (SqlCeCommand cmd = new SqlCeCommand("INSERT CustomPropertyRules ([ID], [Name], [Description], [Action], [PropertyType], [FieldName]," +
          "[NewFieldName], [ValueRule], [ActOnPart], [ActOnDrawing], [ActOnAssembly], [SetCustomProperty], [SetConfigProperty], " +
          "[SetNamedConfigProperty], [NamedConfiguration], [WhereName], [WhereValue], [WhereConfiguration], [WhereTrue], [Group]) " +
          "VALUES (@ID, @Name, @Description, @Action, @PropertyType, @FieldName, @NewFieldName, @ValueRule, @ActOnPart, @ActOnDrawing, @ActOnAssembly, @SetCustomProperty, @SetConfigProperty, @SetNamedConfigProperty, @NamedConfiguration, @WhereName, @WhereValue, @WhereConfiguration, @WhereTrue, @Group)", mConnection)) {

          using (SqlCeTransaction trans = mConnection.BeginTransaction(IsolationLevel.Serializable)) {
            cmd.Transaction = trans;

            // The parameters are bound by name, so the order of the calls below need not follow
            // the column list.
            cmd.Parameters.Clear();

            AddParameter(cmd, "@ID", item.ID);
            AddParameter(cmd, "@Group", item.Group);
            AddParameter(cmd, "@Name", item.Name);
            AddParameter(cmd, "@Description", item.Description);
            AddParameter(cmd, "@Action", item.Action.ToString());
            AddParameter(cmd, "@PropertyType", item.PropertyType.ToString());
            AddParameter(cmd, "@FieldName", item.FieldName);
            AddParameter(cmd, "@NewFieldName", item.NewFieldName);
            AddParameter(cmd, "@ValueRule", item.ValueRule);
            AddParameter(cmd, "@ActOnPart", item.ActOnPart);
            AddParameter(cmd, "@ActOnDrawing", item.ActOnDrawing);
            AddParameter(cmd, "@ActOnAssembly", item.ActOnAssembly);
            AddParameter(cmd, "@SetCustomProperty", item.SetCustomProperty);
            AddParameter(cmd, "@SetConfigProperty", item.SetConfigProperty);
            AddParameter(cmd, "@SetNamedConfigProperty", item.SetNamedConfigProperty);
            AddParameter(cmd, "@NamedConfiguration", item.NamedConfiguration);
            AddParameter(cmd, "@WhereName", item.WhereName);
            AddParameter(cmd, "@WhereValue", item.WhereValue);
            AddParameter(cmd, "@WhereConfiguration", item.WhereConfiguration);
            AddParameter(cmd, "@WhereTrue", item.WhereTrue);
            cmd.ExecuteNonQuery();
            trans.Commit();
            return true;
          }
        }

      }
      catch (Exception ex) {
        OnException(ex);
        return false;
      }
    }

    /// <summary>
    /// Deletes the Custom Job Item.
    /// </summary>
    /// <param name="name">The name.</param>
    public void DeleteCustomPropertiesJobItem(string name) {
      // The name passed is both the per-type table and the Type value stored in Jobs for custom
      // property jobs; DeleteJobItem relies on both.
      DeleteJobItem("CustomPropertyJobs", name);
    }

    /// <summary>
    /// Updates the Custom Properties Job Item.
    /// </summary>
    /// <param name="item">The item.</param>
    public void UpdateCustomPropertiesJobItem(CustomPropertyItem item) {
      try {
        // Updates the per-type row by its own ID and the Jobs row by JobID. An UPDATE that matches
        // no row changes nothing and raises no error, so a wrong ID goes unnoticed.
        using (SqlCeCommand command = new SqlCeCommand("UPDATE [CustomPropertyJobs] SET [RuleIDs]=@RuleIDs WHERE [ID]=@ID", mConnection)) {
          using (SqlCeTransaction trans = mConnection.BeginTransaction(IsolationLevel.Serializable)) {
            command.Transaction = trans;
            AddParameter(command, "@ID", item.ID);
            // RuleIDs() must produce rule GUIDs separated by ';', the form
            // GetCustomPropertyJobItem splits when it reads the job back.
            AddParameter(command, "@RuleIDs", item.RuleIDs());
            command.ExecuteNonQuery();

            command.CommandText = "UPDATE [Jobs] SET [Name]=@Name, [Description]=@Description WHERE [ID]=@JobID";
            // Cleared because the second statement uses @JobID, @Name and @Description; otherwise
            // @ID and @RuleIDs would stay attached to the command.
            command.Parameters.Clear();
            AddParameter(command, "@JobID", item.JobID);
            AddParameter(command, "@Name", item.Name);
            AddParameter(command, "@Description", item.Description);
            command.ExecuteNonQuery();

            trans.Commit();
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
      }
    }

    /// <summary>
    /// Adds the Custom Properties job item.
    /// </summary>
    /// <param name="item">The item.</param>
    public bool AddCustomPropertiesJobItem(CustomPropertyItem item) {
      try {
        // Writes the per-type row first, then the Jobs row whose ID is the item's JobID and whose
        // Type is the JobType name. Both commit together or neither does, and the method returns
        // false on failure.
        using (SqlCeCommand cmd = new SqlCeCommand("INSERT [CustomPropertyJobs] ([ID], [JobID], [RuleIDs]) VALUES (@ID, @JobID, @RuleIDs)", mConnection)) {
          using (SqlCeTransaction trans = mConnection.BeginTransaction(IsolationLevel.Serializable)) {
            cmd.Transaction = trans;
            AddParameter(cmd, "@ID", item.ID);
            AddParameter(cmd, "@JobID", item.JobID);
            AddParameter(cmd, "@RuleIDs", item.RuleIDs());
            cmd.ExecuteNonQuery();

            cmd.CommandText = "INSERT [Jobs] ([ID], [Type], [Name], [Description], [IsSpecial]) VALUES (@ID, @Type, @Name, @Description, @IsSpecial)";
            cmd.Parameters.Clear();
            AddParameter(cmd, "@ID", item.JobID);
            AddParameter(cmd, "@Type", JobType.CustomPropertyJobs.ToString());
            AddParameter(cmd, "@Name", item.Name);
            AddParameter(cmd, "@Description", item.Description);
            // Jobs added here are never marked special. Special jobs are built in code, as
            // GetJobItem shows.
            AddParameter(cmd, "@IsSpecial", false);
            cmd.ExecuteNonQuery();

            trans.Commit();

            return true;
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
        return false;
      }
    }

    /// <summary>
    /// Gets the Custom Properties job item.
    /// </summary>
    /// <param name="jobItem">The job item.</param>
    /// <param name="type">The type.</param>
    /// <param name="name">The name.</param>
    /// <param name="description">The description.</param>
    /// <returns></returns>
    public CustomPropertyItem GetCustomPropertyJobItem(JobItem jobItem) {
      try {

        // get main row first.
        Guid id;
        string ruleids;
        // The per-type row gives the item's own ID and its ';'-separated rule IDs. The name and
        // description come from the JobItem passed in.
        using (SqlCeCommand command = new SqlCeCommand("SELECT [ID], [RuleIDs] FROM [CustomPropertyJobs] WHERE [JobID]=@JobID", mConnection)) {
          AddParameter(command, "@JobID", jobItem.JobID);
          using (SqlCeDataReader reader = command.ExecuteReader()) {
            if (reader.Read()) {
              id = reader.GetGuid(0);
              ruleids = reader.GetString(1);
            }
            else
              return null;
          }
        }

        // get the all the rules
        IEnumerable<Guid> guids = ruleids.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(n => new Guid(n));
        // IDs are split from ruleids and parsed as the loop runs. For example, 'g1;g2;' yields two
        // GUIDs because empty entries are dropped. Text that is not a GUID throws a
        // FormatException, and the method returns null. Each rule is fetched with its own query.
        List<CustomPropertyRule> rules = new List<CustomPropertyRule>();
        foreach (Guid ruleGuid in guids)
          rules.Add(GetCustomPropertyRule(ruleGuid));
        // a rule deleted from the library is left out of the job
        rules.RemoveAll(rule => rule == null);

        // return the CustomPropertyItem
        return new CustomPropertyItem(id, jobItem.JobID, jobItem.Name, jobItem.Description, rules.ToArray());
      }
      catch (Exception ex) {
        OnException(ex);
        return null;
      }
    }

    /// <summary>
    /// Checks if custom property rule exists.
    /// </summary>
    /// <param name="name">The name.</param>
    public bool CustomPropertyRuleNameExists(string name) {
      try {
        // Names are checked across all rules, whatever their group.
        using (SqlCeCommand command = new SqlCeCommand("SELECT [Name] FROM [CustomPropertyRules] WHERE [Name]=@Name", mConnection)) {
          AddParameter(command, "@Name", name);
          return command.ExecuteScalar() != null;
        }
      }
      catch (Exception ex) {
        OnException(ex);
        return false;
      }
    }

    /// <summary>
    /// Checks if custom property rule ID already exists.
    /// </summary>
    /// <param name="id">The ID.</param>
    public bool CustomPropertyRuleIDExists(Guid id) {
      try {
        // Checks only CustomPropertyRules. It says nothing about whether any job lists this ID.
        using (SqlCeCommand command = new SqlCeCommand("SELECT [ID] FROM [CustomPropertyRules] WHERE [ID]=@ID", mConnection)) {
          AddParameter(command, "@ID", id);
          return command.ExecuteScalar() != null;
        }
      }
      catch (Exception ex) {
        OnException(ex);
        return false;
      }
    }

    /// <summary>
    /// Deletes the specified Custom properties rules.
    /// </summary>
    /// <param name="id">The ID.</param>
    public void DeleteCustomPropertyRule(Guid id) {
      try {
        // Runs as a single statement without a transaction and does not edit any
        // CustomPropertyJobs row.
        using (SqlCeCommand command = new SqlCeCommand("DELETE CustomPropertyRules WHERE [ID]=@ID", mConnection)) {
          AddParameter(command, "@ID", id);
          command.ExecuteNonQuery();
        }
      }
      catch (Exception ex) {
        OnException(ex);
      }
    }

    #endregion

    #region IDrawingTemplate Members

    /// <summary>
    /// Gets the drawing templates.
    /// </summary>
    /// <param name="ids">The ids.</param>
    /// <returns></returns>
    public DrawingTemplateItem[] GetDrawingTemplates(string ids) {
      try {
        // ids is a ';'-separated list of GUIDs. Each one is looked up on its own, IDs with no row
        // are skipped, and the result follows the order of ids. For example, 'g1;g2' where only g2
        // exists gives one item.
        string[] templateIDs = ids.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        List<DrawingTemplateItem> templates = new List<DrawingTemplateItem>();
        foreach (string templateID in templateIDs) {
          // Text that is not a GUID throws, and the whole call then returns null rather than a
          // partial array.
          Guid id = new Guid(templateID);
          using (SqlCeCommand command = new SqlCeCommand("SELECT [ID], [Name], [Location] FROM [DrawingTemplateList] WHERE [ID]=@ID ORDER BY [Name] ASC", mConnection)) {
            AddParameter(command, "@ID", id);
            using (SqlCeDataReader reader = command.ExecuteReader()) {
              if (reader.Read())
                templates.Add(new DrawingTemplateItem(reader.GetGuid(0), reader.GetString(1), reader.GetString(2)));
            }
          }
        }

        return templates.ToArray();

      }
      catch (Exception ex) {
        OnException(ex);
        return null;
      }
    }

    /// <summary>
    /// Gets the drawing template.
    /// </summary>
    /// <param name="ids">The ids.</param>
    /// <returns></returns>
    public DrawingTemplateItem GetDrawingTemplate(Guid guid) {
      try {
        // Used by GetReplaceTemplateJobItem for both of a job's template IDs. An unknown ID gives
        // null.
        using (SqlCeCommand command = new SqlCeCommand("SELECT [ID], [Name], [Location] FROM [DrawingTemplateList] WHERE [ID]=@ID ORDER BY [Name] ASC", mConnection)) {
          AddParameter(command, "@ID", guid);
          using (SqlCeDataReader reader = command.ExecuteReader()) {
            return reader.Read() ? new DrawingTemplateItem(reader.GetGuid(0), reader.GetString(1), reader.GetString(2)) : null;
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
        return null;
      }
    }

    /// <summary>
    /// Gets all the drawing templates.
    /// </summary>
    /// <returns></returns>
    public DrawingTemplateItem[] GetDrawingTemplates() {
      List<DrawingTemplateItem> templates = new List<DrawingTemplateItem>();
      try {
        // Unlike the id-list overload, this one returns an empty or partial array on failure,
        // never null.
        using (SqlCeCommand command = new SqlCeCommand("SELECT [ID], [Name], [Location] FROM [DrawingTemplateList] ORDER BY [Name] ASC", mConnection)) {
          using (SqlCeDataReader reader = command.ExecuteReader()) {

            while (reader.Read()) {
              DrawingTemplateItem templ = new DrawingTemplateItem() {
                ID = reader.GetGuid(0),
                Name = reader.GetString(1),
                Location = reader.GetString(2)
              };

              templates.Add(templ);
            }

          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
      }

      return templates.ToArray();
    }
    /// <summary>
    /// Draws the template exists.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <returns></returns>
    public bool DrawingTemplateExists(string location) {
      try {
        // Matches on the stored Location, not on the Name derived from it.
        using (SqlCeCommand command = new SqlCeCommand("SELECT [Name] FROM [DrawingTemplateList] WHERE [Location]=@Location", mConnection)) {
          AddParameter(command, "@Location", location);
          return command.ExecuteScalar() != null;
        }
      }
      catch (Exception ex) {
        OnException(ex);
        return false;
      }
    }

    /// <summary>
    /// Adds the drawing template.
    /// </summary>
    /// <param name="id">The id.</param>
    /// <param name="location">The location.</param>
    /// <returns></returns>
    public bool AddDrawingTemplate(Guid id, string location) {
      try {
        // A single insert wrapped in a transaction. Returns true after the commit, or false after
        // a reported failure.
        using (SqlCeCommand cmd = new SqlCeCommand("INSERT [DrawingTemplateList] (ID, Name, Location) VALUES (@ID, @Name, @Location)", mConnection)) {
          using (SqlCeTransaction trans = mConnection.BeginTransaction(IsolationLevel.Serializable)) {
            cmd.Transaction = trans;
            cmd.Parameters.Clear();

            AddParameter(cmd, "@ID", id);
            // The display name is taken from the location. For example, C:\Templates\A3 Sheet.tpl
            // is stored with the name 'A3 Sheet'.
            AddParameter(cmd, "@Name", Path.GetFileNameWithoutExtension(location));
            AddParameter(cmd, "@Location", location);
            cmd.ExecuteNonQuery();
            trans.Commit();

            return true;
          }
        }

      }
      catch (Exception ex) {
        OnException(ex);
        return false;
      }
    }

    /// <summary>
    /// Adds the drawing template.
    /// </summary>
    /// <param name="id">The id.</param>
    /// <param name="location">The location.</param>
    /// <returns></returns>
    public bool AddDrawingTemplate(string location) {
      // Creates a fresh ID on every call. DrawingTemplateExists is the check for a location that
      // is already listed.
      return AddDrawingTemplate(Guid.NewGuid(), location);
    }

    /// <summary>
    /// Deletes the drawing template item.
    /// </summary>
    /// <param name="id">The id.</param>
    public void DeleteDrawingTemplateItem(Guid id) {
      try {
        using (SqlCeCommand command = new SqlCeCommand("DELETE [DrawingTemplateList] WHERE [ID]=@ID", mConnection)) {
          // ReplaceTemplateJobs rows that point at this ID are left as they are. When such a job
          // is read, GetDrawingTemplate returns null for the removed template.
          AddParameter(command, "@ID", id);
          command.ExecuteNonQuery();
        }
      }
      catch (Exception ex) {
        OnException(ex);
      }
    }

    /// <summary>
    /// Deletes the drawing template item.
    /// </summary>
    /// <param name="path">The path.</param>
    public void DeleteDrawingTemplateItem(string path) {
      try {
        // Removes every row with this location, whatever its ID.
        using (SqlCeCommand command = new SqlCeCommand("DELETE [DrawingTemplateList] WHERE [Location]=@Location", mConnection)) {
          AddParameter(command, "@Location", path);
          command.ExecuteNonQuery();
        }
      }
      catch (Exception ex) {
        OnException(ex);
      }
    }

    /// <summary>
    /// Checks if draw template ID exists.
    /// </summary>
    /// <param name="id">The id.</param>
    public bool DrawingTemplateIDExists(Guid id) {
      try {
        using (SqlCeCommand command = new SqlCeCommand("SELECT [ID] FROM [DrawingTemplateList] WHERE [ID]=@ID", mConnection)) {
          // Checks only the template list, not the template jobs that point at it.
          AddParameter(command, "@ID", id);
          return command.ExecuteScalar() != null;
        }
      }
      catch (Exception ex) {
        OnException(ex);
        return false;
      }
    }

    /// <summary>
    /// Checks if draw template name exists.
    /// </summary>
    /// <param name="name">The name.</param>
    public bool DrawingTemplateNameExists(string name) {
      try {
        using (SqlCeCommand command = new SqlCeCommand("SELECT [Name] FROM [DrawingTemplateList] WHERE [Name]=@Name", mConnection)) {
          // Matches the Name that AddDrawingTemplate derived from the file name, not the full
          // location.
          AddParameter(command, "@Name", name);
          return command.ExecuteScalar() != null;
        }
      }
      catch (Exception ex) {
        OnException(ex);
        return false;
      }
    }

    #endregion

    #region IMacroDataManager Members

    /// <summary>
    /// Gets the macro job item.
    /// </summary>
    /// <param name="jobItem">The job item.</param>
    /// <returns></returns>
    public RunMacroItem GetMacroJobItem(JobItem jobItem) {
      try {
        // Reads the macro row for the job. The JobItem supplies JobID, name and description, and a
        // missing row gives null.
        using (SqlCeCommand command = new SqlCeCommand("SELECT [ID], [Group], [MacroLocation], [Method], [ActOnPart], [ActOnDrawing], [ActOnAssembly] FROM [MacroJobs] WHERE [JobID]=@JobID", mConnection)) {
          AddParameter(command, "@JobID", jobItem.JobID);
          using (SqlCeDataReader reader = command.ExecuteReader()) {
            return reader.Read() ? new RunMacroItem(reader.GetGuid(0), jobItem.JobID, jobItem.Name, jobItem.Description, reader.GetString(1),
              reader.GetString(2), reader.GetString(3), reader.GetBoolean(4), reader.GetBoolean(5), reader.GetBoolean(6)) : null;
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
        return null;
      }
    }

    /// <summary>
    /// Gets all macro job items.
    /// </summary>
    /// <returns></returns>
    public RunMacroItem[] GetAllMacroJobItems() {
      try {
        List<RunMacroItem> items = new List<RunMacroItem>();
        // Joins MacroJobs to Jobs so each item gets its name and description in one query. Macro
        // rows without a Jobs row are left out. Ordinals 7 to 9 are the Jobs columns.
        using (SqlCeCommand command = new SqlCeCommand("SELECT [MacroJobs].[ID], [MacroJobs].[Group], [MacroJobs].[MacroLocation], " +
          "[MacroJobs].[Method], [MacroJobs].[ActOnPart], [MacroJobs].[ActOnDrawing], [MacroJobs].[ActOnAssembly], [Jobs].[ID], [Jobs].[Name], [Jobs].[Description] FROM [MacroJobs], [Jobs] WHERE [Jobs].[ID] = [MacroJobs].[JobID]", mConnection)) {
          using (SqlCeDataReader reader = command.ExecuteReader()) {
            while (reader.Read()) {
              items.Add(new RunMacroItem(reader.GetGuid(0), reader.GetGuid(7), reader.GetString(8), reader.GetString(9), reader.GetString(1),
              reader.GetString(2), reader.GetString(3), reader.GetBoolean(4), reader.GetBoolean(5), reader.GetBoolean(6)));
            }
          }
        }

        // Returns the full list only when every row was read. On failure this method returns null,
        // while GetMacroGroups returns an empty array.
        return items.ToArray();
      }
      catch (Exception ex) {
        OnException(ex);
        return null;
      }
    }

    /// <summary>
    /// Gets all the macro groups.
    /// </summary>
    /// <returns></returns>
    public string[] GetMacroGroups() {
      List<string> groups = new List<string>();
      try {
        // DISTINCT gives each group once, in sorted order. A NULL group would make GetString throw
        // and end the list early.
        using (SqlCeCommand command = new SqlCeCommand("SELECT DISTINCT [Group] FROM [MacroJobs] ORDER BY [Group] ASC", mConnection)) {
          using (SqlCeDataReader reader = command.ExecuteReader())
            while (reader.Read())
              groups.Add(reader.GetString(0));

        }
      }
      catch (Exception ex) {
        OnException(ex);
      }

      return groups.ToArray();
    }

    /// <summary>
    /// Deletes the run macro job item.
    /// </summary>
    /// <param name="name">The name.</param>
    public void DeleteRunMacroJobItem(string name) {
      // Passes the table name that is also the stored Type for macro jobs.
      DeleteJobItem("MacroJobs", name);
    }

    /// <summary>
    /// Updates the macro job item.
    /// </summary>
    /// <param name="item">The item.</param>
    public void UpdateMacroJobItem(RunMacroItem item) {
      try {
        // Same two-step update as the other job kinds: the MacroJobs row by its ID, then the Jobs
        // name and description by JobID, committed together.
        using (SqlCeCommand command = new SqlCeCommand("UPDATE [MacroJobs] SET [Group]=@Group, [MacroLocation]=@MacroLocation, [Method]=@Method, [ActOnPart]=@ActOnPart, [ActOnDrawing]=@ActOnDrawing, [ActOnAssembly]=@ActOnAssembly WHERE [ID]=@ID", mConnection)) {
          using (SqlCeTransaction trans = mConnection.BeginTransaction(IsolationLevel.Serializable)) {
            command.Transaction = trans;
            AddParameter(command, "@ID", item.ID);
            AddParameter(command, "@Group", item.Group);
            AddParameter(command, "@MacroLocation", item.Location);
            AddParameter(command, "@Method", item.Method);
            AddParameter(command, "@ActOnPart", item.ActOnPart);
            AddParameter(command, "@ActOnDrawing", item.ActOnDrawing);
            AddParameter(command, "@ActOnAssembly", item.ActOnAssembly);
            command.ExecuteNonQuery();

            command.CommandText = "UPDATE [Jobs] SET [Name]=@Name, [Description]=@Description WHERE [ID]=@JobID";
            command.Parameters.Clear();
            AddParameter(command, "@JobID", item.JobID);
            AddParameter(command, "@Name", item.Name);
            AddParameter(command, "@Description", item.Description);
            command.ExecuteNonQuery();

            trans.Commit();
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
      }

    }

    /// <summary>
    /// Adds the run macro job item.
    /// </summary>
    /// <param name="item">The item.</param>
    public bool AddRunMacroJobItem(RunMacroItem item) {
      try {
        // Inserts the MacroJobs row and then the Jobs row with Type 'MacroJobs' in one
        // transaction. Returns false after a reported failure.
        using (SqlCeCommand cmd = new SqlCeCommand("INSERT [MacroJobs] ([ID], [JobID], [Group], [MacroLocation], [Method], [ActOnPart], [ActOnDrawing], [ActOnAssembly]) VALUES (@ID, @JobID, @Group, @MacroLocation, @Method, @ActOnPart, @ActOnDrawing, @ActOnAssembly)", mConnection)) {
          using (SqlCeTransaction trans = mConnection.BeginTransaction(IsolationLevel.Serializable)) {
            cmd.Transaction = trans;
            AddParameter(cmd, "@ID", item.ID);
            AddParameter(cmd, "@JobID", item.JobID);
            AddParameter(cmd, "@Group", item.Group);
            AddParameter(cmd, "@MacroLocation", item.Location);
            AddParameter(cmd, "@Method", item.Method);
            AddParameter(cmd, "@ActOnPart", item.ActOnPart);
            AddParameter(cmd, "@ActOnDrawing", item.ActOnDrawing);
            AddParameter(cmd, "@ActOnAssembly", item.ActOnAssembly);
            cmd.ExecuteNonQuery();

            cmd.CommandText = "INSERT [Jobs] ([ID], [Type], [Name], [Description], [IsSpecial]) VALUES (@ID, @Type, @Name, @Description, @IsSpecial)";
            cmd.Parameters.Clear();
            AddParameter(cmd, "@ID", item.JobID);
            AddParameter(cmd, "@Type", JobType.MacroJobs.ToString());
            AddParameter(cmd, "@Name", item.Name);
            AddParameter(cmd, "@Description", item.Description);
            AddParameter(cmd, "@IsSpecial", false);
            cmd.ExecuteNonQuery();

            trans.Commit();

            return true;
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
        return false;
      }
    }

    #endregion

    #region IPrintDataManager Members

    /// <summary>
    /// Printers the profiles id exists.
    /// </summary>
    /// <param name="id">The id.</param>
    public bool PrinterProfileIDExists(Guid id) {
      try {
        // Checks only the PrinterProfiles header table.
        using (SqlCeCommand command = new SqlCeCommand("SELECT [ID] FROM [PrinterProfiles] WHERE [ID]=@ID", mConnection)) {
          AddParameter(command, "@ID", id);
          return command.ExecuteScalar() != null;
        }
      }
      catch (Exception ex) {
        OnException(ex);
        return false;
      }
    }

    /// <summary>
    /// Gets the print profile.
    /// </summary>
    /// <param name="profileID">The profile ID.</param>
    /// <returns></returns>
    public PrinterProfile GetPrintProfile(Guid profileID) {
      try {
        // Builds a profile from its PrinterProfiles header and all of its PrinterPaperProfiles
        // rows. An unknown ID gives null.
        using (SqlCeCommand command = new SqlCeCommand("SELECT [ID], [Name], [Description], [Copies] FROM [PrinterProfiles] WHERE [ID]=@ID", mConnection)) {
          AddParameter(command, "@ID", profileID);

          List<PrinterProfileItem> printers = new List<PrinterProfileItem>();

          string name = string.Empty;
          string desc = string.Empty;
          // This default is always overwritten when the header row is found, because a missing row
          // returns null before it is used.
          int copies = 1;

          using (SqlCeDataReader reader = command.ExecuteReader()) {

            if (reader.Read()) {
              name = reader.GetString(1);
              desc = reader.GetString(2);
              copies = reader.GetInt32(3);
            }
            else
              return null;
          }

          // The same command and @ID parameter run the second query. The header reader has already
          // been disposed.
          command.CommandText = "SELECT [Printer], [Paper], [Orientation], [Tray], [Scale], [Color], [Width], [Height], [Type], [EditableSize] FROM [PrinterPaperProfiles] WHERE [ProfileID]=@ID";
          using (SqlCeDataReader reader = command.ExecuteReader()) {

            while (reader.Read()) {

              // PrinterProfileItem takes the columns out of SELECT order: Printer, Scale, Paper,
              // Width, Height, Orientation, Tray, Color, Type, EditableSize. Type is parsed
              // case-sensitively, which matches the ToString form that AddPrinterProfile writes.
              printers.Add(new PrinterProfileItem(reader.GetString(0), reader.GetBoolean(4), reader.GetInt32(1), reader.GetDouble(6),
                reader.GetDouble(7), reader.GetInt32(2), reader.GetInt32(3), reader.GetInt32(5), (PrinterPaperType)Enum.Parse(typeof(PrinterPaperType), reader.GetString(8)), reader.GetBoolean(9)));
            }

            return new PrinterProfile(profileID, name, desc, copies, printers.ToArray());

          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
        return null;
      }
    }

    /// <summary>
    /// Ensures the default printer profile.
    /// </summary>
    public void EnsureDefaultPrinterProfile() {
      // Tries to add a profile named '(Default)' with the empty GUID as its ID. The bool result is
      // dropped, so a failed insert shows up only through OnException.
      AddPrinterProfile(new PrinterProfile(Guid.Empty, "(Default)", string.Empty, 1, null));
    }

    /// <summary>
    /// Loads the printer profiles.
    /// </summary>
    /// <returns></returns>
    public PrinterProfile[] LoadPrinterProfiles() {

      List<PrinterProfile> profiles = new List<PrinterProfile>();

      try {
        // All headers are read into a list first, and that reader is disposed. Then one paper-row
        // query runs per profile on the same command.
        using (SqlCeCommand command = new SqlCeCommand("SELECT [ID], [Name], [Description], [Copies] FROM [PrinterProfiles] ORDER BY [Name]", mConnection)) {

          List<Tuple<Guid, string, string, int>> profileInfos = new List<Tuple<Guid, string, string, int>>();
          using (SqlCeDataReader reader = command.ExecuteReader()) {
            while (reader.Read()) {
              profileInfos.Add(Tuple.Create(reader.GetGuid(0), reader.GetString(1), reader.GetString(2), reader.GetInt32(3)));
            }
          }

          command.CommandText = "SELECT [Printer], [Paper], [Orientation], [Tray], [Scale], [Color], [Width], [Height], [Type], [EditableSize] FROM [PrinterPaperProfiles] WHERE [ProfileID]=@ID";
          // The parameter is added under the name 'ID', without '@', and the loop addresses it by
          // index 0. Guid.Empty is only its starting value.
          command.Parameters.Add("ID", System.Guid.Empty);
          foreach (Tuple<Guid, string, string, int> profileInfo in profileInfos) {

            List<PrinterProfileItem> printers = new List<PrinterProfileItem>();

            // Each pass swaps in the next profile's ID and runs the same query again.
            command.Parameters[0].Value = profileInfo.Item1;
            using (SqlCeDataReader reader = command.ExecuteReader()) {

              while (reader.Read()) {
                printers.Add(new PrinterProfileItem(reader.GetString(0), reader.GetBoolean(4), reader.GetInt32(1), reader.GetDouble(6),
                  reader.GetDouble(7), reader.GetInt32(2), reader.GetInt32(3), reader.GetInt32(5), (PrinterPaperType)Enum.Parse(typeof(PrinterPaperType), reader.GetString(8)), reader.GetBoolean(9)));
              }

              // Profiles keep the name order of the header query.
              profiles.Add(new PrinterProfile(profileInfo.Item1, profileInfo.Item2, profileInfo.Item3, profileInfo.Item4, printers.ToArray()));

            }
          }
        }
      }
      catch (Exception ex) {
        // Profiles built before a failure are still returned.
        OnException(ex);
      }

      return profiles.ToArray();
    }

    /// <summary>
    /// Deletes the printer profile.
    /// </summary>
    /// <param name="name">The name.</param>
    public void DeletePrinterProfile(string name) {
      try {
        // The ID is looked up by name, because the paper rows are keyed by ProfileID.
        using (SqlCeCommand command = new SqlCeCommand("SELECT [ID] FROM [PrinterProfiles] WHERE [Name]=@Name", mConnection)) {
          using (SqlCeTransaction trans = mConnection.BeginTransaction(IsolationLevel.Serializable)) {
            command.Transaction = trans;
            AddParameter(command, "@Name", name);
            object id = command.ExecuteScalar();
            if (id == null)
              return;

            // delete the profile name
            command.CommandText = "DELETE [PrinterProfiles] WHERE [Name]=@Name";
            command.ExecuteNonQuery();

            // delete all the printer paper profile rows
            command.CommandText = "DELETE [PrinterPaperProfiles] WHERE [ProfileID]=@ID";
            // Cleared so that only the ID parameter, added under the name 'ID', is bound for the
            // paper-row delete.
            command.Parameters.Clear();
            command.Parameters.Add("ID", (Guid)id);
            command.ExecuteNonQuery();

            trans.Commit();
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
      }
    }

    /// <summary>
    /// Adds the printer profile.
    /// </summary>
    /// <param name="printerProfile">The printer profile.</param>
    public bool AddPrinterProfile(PrinterProfile printerProfile) {
      try {
        // Inserts the header and one PrinterPaperProfiles row per item, each with a fresh GUID,
        // all in one transaction.
        using (SqlCeCommand command = new SqlCeCommand("INSERT [PrinterProfiles] ([ID], [Name], [Description], [Copies]) VALUES(@ID, @Name, @Description, @Copies)", mConnection)) {
          using (SqlCeTransaction trans = mConnection.BeginTransaction(IsolationLevel.Serializable)) {
            command.Transaction = trans;
            AddParameter(command, "@ID", printerProfile.ID);
            AddParameter(command, "@Name", printerProfile.Name);
            AddParameter(command, "@Description", printerProfile.Description);
            AddParameter(command, "@Copies", printerProfile.NumberOfCopies);
            command.ExecuteNonQuery();

            command.CommandText = "INSERT [PrinterPaperProfiles] ([ID], [ProfileID], [Printer], [Paper], [Orientation], [Tray], [Scale], [Color], [Width], [Height], [Type], [EditableSize]) VALUES (@ID, @ProfileID, @Printer, @Paper, @Orientation, @Tray, @Scale, @Color, @Width, @Height, @Type, @EditableSize)";
            foreach (PrinterProfileItem item in printerProfile.PrinterProfiles) {
              // Parameters are rebuilt for each item with Add(name, value). This also removes the
              // header parameters left from the first INSERT.
              command.Parameters.Clear();
              command.Parameters.Add("ID", Guid.NewGuid());
              command.Parameters.Add("ProfileID", printerProfile.ID);
              command.Parameters.Add("Printer", item.Printer);
              command.Parameters.Add("Paper", item.PaperSizeKind);
              command.Parameters.Add("Orientation", item.Orientation);
              command.Parameters.Add("Tray", item.SourceTray);
              command.Parameters.Add("Scale", item.ScaleToFit);
              command.Parameters.Add("Color", item.DrawingColor);
              command.Parameters.Add("Width", item.Width);
              command.Parameters.Add("Height", item.Height);
              // Type is stored as the enum name, which GetPrintProfile and LoadPrinterProfiles
              // parse back.
              command.Parameters.Add("Type", item.Type.ToString());
              command.Parameters.Add("EditableSize", item.EditableSize);
              command.ExecuteNonQuery();
            }

            trans.Commit();

            return true;
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
        return false;
      }
    }


    /// <summary>
    /// Checks if the printer profile exists.
    /// </summary>
    /// <param name="name">The name.</param>
    public bool PrinterProfileNameExists(Guid ownID, string name) {
      try {
        // The profile's own row is excluded, so saving a profile under its current name does not
        // count as a clash. For example, renaming profile P to a name another profile already
        // holds returns true.
        using (SqlCeCommand command = new SqlCeCommand("SELECT [Name] FROM [PrinterProfiles] WHERE [Name]=@Name AND NOT [ID]=@ID", mConnection)) {
          AddParameter(command, "@Name", name);
          AddParameter(command, "@ID", ownID);
          return command.ExecuteScalar() != null;
        }
      }
      catch (Exception ex) {
        OnException(ex);
        return false;
      }
    }

    /// <summary>
    /// Updates the printer profile.
    /// </summary>
    /// <param name="printerProfile">The printer profile.</param>
    /// <param name="name">The name.</param>
    /// <param name="description">The description.</param>
    public void UpdatePrinterProfile(PrinterProfile printerProfile) {
      try {
        // Updates the header by ID, then each paper row matched by ProfileID and Type. No paper
        // rows are inserted or deleted here, so an item whose Type has no row changes nothing.
        using (SqlCeCommand command = new SqlCeCommand("UPDATE [PrinterProfiles] SET [Name]=@Name, [Description]=@Description, [Copies]=@Copies WHERE [ID]=@ID", mConnection)) {
          using (SqlCeTransaction trans = mConnection.BeginTransaction(IsolationLevel.Serializable)) {
            command.Transaction = trans;
            command.Parameters.Clear();
            AddParameter(command, "@ID", printerProfile.ID);
            AddParameter(command, "@Name", printerProfile.Name);
            AddParameter(command, "@Description", printerProfile.Description);
            AddParameter(command, "@Copies", printerProfile.NumberOfCopies);
            command.ExecuteNonQuery();

            command.CommandText = "UPDATE [PrinterPaperProfiles] SET [Printer]=@Printer, [Paper]=@Paper, " +
                "[Orientation]=@Orientation, [Tray]=@Tray, [Scale]=@Scale, [Color]=@Color, [Width]=@Width, [Height]=@Height, [EditableSize]=@EditableSize WHERE [ProfileID]=@ID AND [Type]=@Type";
            foreach (PrinterProfileItem item in printerProfile.PrinterProfiles) {
              command.Parameters.Clear();
              // Parameters are rebuilt for each item; ID and Type together pick the single paper
              // row to update.
              command.Parameters.Add("ID", printerProfile.ID);
              command.Parameters.Add("Printer", item.Printer);
              command.Parameters.Add("Paper", item.PaperSizeKind);
              command.Parameters.Add("Orientation", item.Orientation);
              command.Parameters.Add("Tray", item.SourceTray);
              command.Parameters.Add("Scale", item.ScaleToFit);
              command.Parameters.Add("Color", item.DrawingColor);
              command.Parameters.Add("Width", item.Width);
              command.Parameters.Add("Height", item.Height);
              command.Parameters.Add("Type", item.Type.ToString());
              command.Parameters.Add("EditableSize", item.EditableSize);
              command.ExecuteNonQuery();
            }

            trans.Commit();
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
      }
    }

    /// <summary>
    /// Gets the print job item.
    /// </summary>
    /// <param name="jobItem">The job item.</param>
    /// <returns></returns>
    public PrintItem GetPrintJobItem(JobItem jobItem) {
      try {
        // The printer profile is loaded by GetPrintProfile while this reader is still open. A
        // missing profile is passed on as null.
        using (SqlCeCommand command = new SqlCeCommand("SELECT [ID], [PrintRange], [BlackWhiteList], [PrinterProfileID], [PrintModels], [PrintDrawings] FROM [PrintJobs] WHERE [JobID]=@JobID", mConnection)) {
          AddParameter(command, "@JobID", jobItem.JobID);
          using (SqlCeDataReader reader = command.ExecuteReader()) {
            return reader.Read() ? new PrintItem(reader.GetGuid(0), jobItem.JobID, jobItem.Name, jobItem.Description,
              GetPrintProfile(reader.GetGuid(3)), reader.GetString(1), reader.GetString(2), reader.GetBoolean(4), reader.GetBoolean(5)) : null;
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
        return null;
      }
    }

    /// <summary>
    /// Deletes the print job item.
    /// </summary>
    /// <param name="name">The name.</param>
    public void DeletePrintJobItem(string name) {
      DeleteJobItem("PrintJobs", name);
    }

    /// <summary>
    /// Updates the print job item.
    /// </summary>
    /// <param name="item">The item.</param>
    public void UpdatePrintJobItem(PrintItem item) {
      try {
        // item.Profile is dereferenced for its ID. A null profile throws before anything runs, and
        // the failure is reported.
        using (SqlCeCommand command = new SqlCeCommand("UPDATE [PrintJobs] SET [PrintRange]=@PrintRange, [BlackWhiteList]=@BWList, [PrinterProfileID]=@PrinterProfileID, [PrintModels]=@PrintModels, [PrintDrawings]=@PrintDrawings WHERE [ID]=@ID", mConnection)) {
          using (SqlCeTransaction trans = mConnection.BeginTransaction(IsolationLevel.Serializable)) {
            command.Transaction = trans;
            AddParameter(command, "@ID", item.ID);
            AddParameter(command, "@PrintRange", item.PrintRange);
            AddParameter(command, "@BWList", item.BlackWhiteList);
            AddParameter(command, "@PrinterProfileID", item.Profile.ID);
            AddParameter(command, "@PrintModels", item.PrintModels);
            AddParameter(command, "@PrintDrawings", item.PrintDrawings);
            command.ExecuteNonQuery();

            // The second statement renames the job in Jobs. It commits together with the print
            // settings above.
            command.CommandText = "UPDATE [Jobs] SET [Name]=@Name, [Description]=@Description WHERE [ID]=@JobID";
            command.Parameters.Clear();
            AddParameter(command, "@JobID", item.JobID);
            AddParameter(command, "@Name", item.Name);
            AddParameter(command, "@Description", item.Description);
            command.ExecuteNonQuery();

            trans.Commit();
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
      }

    }

    /// <summary>
    /// Adds the print job item.
    /// </summary>
    /// <param name="item">The item.</param>
    public bool AddPrintJobItem(PrintItem item) {
      try {
        // Same two-row insert as the other job kinds. Only the profile's ID is stored; the profile
        // itself is loaded again on read.
        using (SqlCeCommand cmd = new SqlCeCommand("INSERT [PrintJobs] ([ID], [JobID], [PrintRange], [BlackWhiteList], [PrinterProfileID], [PrintModels], [PrintDrawings]) VALUES (@ID, @JobID, @PrintRange, @BlackWhiteList, @PrinterProfileID, @PrintModels, @PrintDrawings)", mConnection)) {
          using (SqlCeTransaction trans = mConnection.BeginTransaction(IsolationLevel.Serializable)) {
            cmd.Transaction = trans;
            AddParameter(cmd, "@ID", item.ID);
            AddParameter(cmd, "@JobID", item.JobID);
            AddParameter(cmd, "@PrintRange", item.PrintRange);
            AddParameter(cmd, "@BlackWhiteList", item.BlackWhiteList);
            AddParameter(cmd, "@PrinterProfileID", item.Profile.ID);
            AddParameter(cmd, "@PrintModels", item.PrintModels);
            AddParameter(cmd, "@PrintDrawings", item.PrintDrawings);
            cmd.ExecuteNonQuery();

            cmd.CommandText = "INSERT [Jobs] ([ID], [Type], [Name], [Description], [IsSpecial]) VALUES (@ID, @Type, @Name, @Description, @IsSpecial)";
            cmd.Parameters.Clear();
            AddParameter(cmd, "@ID", item.JobID);
            AddParameter(cmd, "@Type", JobType.PrintJobs.ToString());
            AddParameter(cmd, "@Name", item.Name);
            AddParameter(cmd, "@Description", item.Description);
            AddParameter(cmd, "@IsSpecial", false);
            cmd.ExecuteNonQuery();

            trans.Commit();

            return true;
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
        return false;
      }
    }

    #endregion

    #region ISaveModelDataManager Members

    /// <summary>
    /// Gets the save model job item.
    /// </summary>
    /// <param name="jobItem">The job item.</param>
    /// <returns></returns>
    public SaveModelAsItem GetSaveModelJobItem(JobItem jobItem) {
      try {
        // Reads FilenameRule, SaveLocation, SaveAllConfigurations and SaveAsFormats for the job,
        // together with the JobItem's name and description. A missing row gives null.
        using (SqlCeCommand command = new SqlCeCommand("SELECT [ID], [FilenameRule], [SaveLocation], [SaveAllConfigurations], [SaveAsFormats] FROM [SaveModelJobs] WHERE [JobID]=@JobID", mConnection)) {
          AddParameter(command, "@JobID", jobItem.JobID);
          using (SqlCeDataReader reader = command.ExecuteReader()) {
            return reader.Read() ? new SaveModelAsItem(reader.GetGuid(0), jobItem.JobID, jobItem.Name, jobItem.Description, reader.GetString(1),
              reader.GetString(2), reader.GetBoolean(3), reader.GetString(4)) : null;
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
        return null;
      }
    }

    /// <summary>
    /// Deletes the save model job item.
    /// </summary>
    /// <param name="name">The name.</param>
    public void DeleteSaveModelJobItem(string name) {
      // The table name doubles as the Type value that DeleteJobItem matches in Jobs.
      DeleteJobItem("SaveModelJobs", name);
    }

    /// <summary>
    /// Updates the save model job item.
    /// </summary>
    /// <param name="item">The item.</param>
    public void UpdateSaveModelJobItem(SaveModelAsItem item) {
      try {
        // Updates the SaveModelJobs row by its ID, then the Jobs name and description by JobID,
        // committed together.
        using (SqlCeCommand command = new SqlCeCommand("UPDATE [SaveModelJobs] SET [FilenameRule]=@FilenameRule, [SaveLocation]=@SaveLocation, [SaveAllConfigurations]=@SaveAllConfigurations, [SaveAsFormats]=@SaveAsFormats WHERE [ID]=@ID", mConnection)) {
          using (SqlCeTransaction trans = mConnection.BeginTransaction(IsolationLevel.Serializable)) {
            command.Transaction = trans;
            AddParameter(command, "@ID", item.ID);
            AddParameter(command, "@FilenameRule", item.FilenameRule);
            AddParameter(command, "@SaveLocation", item.SaveLocation);
            AddParameter(command, "@SaveAllConfigurations", item.SaveAllConfigurations);
            AddParameter(command, "@SaveAsFormats", item.SaveAsFormats);
            command.ExecuteNonQuery();

            command.CommandText = "UPDATE [Jobs] SET [Name]=@Name, [Description]=@Description WHERE [ID]=@JobID";
            command.Parameters.Clear();
            AddParameter(command, "@JobID", item.JobID);
            AddParameter(command, "@Name", item.Name);
            AddParameter(command, "@Description", item.Description);
            command.ExecuteNonQuery();

            trans.Commit();
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
      }
    }

    /// <summary>
    /// Adds the save model job item.
    /// </summary>
    /// <param name="item">The item.</param>
    public bool AddSaveModelJobItem(SaveModelAsItem item) {
      try {
        // Inserts the SaveModelJobs row and then its Jobs row with Type 'SaveModelJobs'. Returns
        // false after a reported failure, and nothing is kept.
        using (SqlCeCommand cmd = new SqlCeCommand("INSERT [SaveModelJobs] ([ID], [JobID], [FilenameRule], [SaveLocation], [SaveAllConfigurations], [SaveAsFormats]) VALUES (@ID, @JobID, @FilenameRule, @SaveLocation, @SaveAllConfigurations, @SaveAsFormats)", mConnection)) {
          using (SqlCeTransaction trans = mConnection.BeginTransaction(IsolationLevel.Serializable)) {
            cmd.Transaction = trans;
            AddParameter(cmd, "@ID", item.ID);
            AddParameter(cmd, "@JobID", item.JobID);
            AddParameter(cmd, "@FilenameRule", item.FilenameRule);
            AddParameter(cmd, "@SaveLocation", item.SaveLocation);
            AddParameter(cmd, "@SaveAllConfigurations", item.SaveAllConfigurations);
            AddParameter(cmd, "@SaveAsFormats", item.SaveAsFormats);
            cmd.ExecuteNonQuery();

            cmd.CommandText = "INSERT [Jobs] ([ID], [Type], [Name], [Description], [IsSpecial]) VALUES (@ID, @Type, @Name, @Description, @IsSpecial)";
            cmd.Parameters.Clear();
            AddParameter(cmd, "@ID", item.JobID);
            AddParameter(cmd, "@Type", JobType.SaveModelJobs.ToString());
            AddParameter(cmd, "@Name", item.Name);
            AddParameter(cmd, "@Description", item.Description);
            AddParameter(cmd, "@IsSpecial", false);
            cmd.ExecuteNonQuery();

            trans.Commit();

            return true;
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
        return false;
      }
    }

    #endregion

    #region ISaveDrawingDataManager Members

    /// <summary>
    /// Gets the save drawing job item.
    /// </summary>
    /// <param name="jobItem">The job item.</param>
    /// <returns></returns>
    public SaveDrawingAsItem GetSaveDrawingJobItem(JobItem jobItem) {
      try {
        // Reads the drawing save settings. The three sheet flags come back as booleans, and the
        // black and white list comes back as a string.
        using (SqlCeCommand command = new SqlCeCommand("SELECT [ID], [FilenameRule], [SaveLocation], [SaveAsFormats], [SheetsToSinglePDF]," +
          "[SheetsToSingleEDRW], [SheetsToSingleDXFDWG], [BlackWhiteList] FROM [SaveDrawingJobs] WHERE [JobID]=@JobID", mConnection)) {
          AddParameter(command, "@JobID", jobItem.JobID);
          using (SqlCeDataReader reader = command.ExecuteReader()) {
            return reader.Read() ? new SaveDrawingAsItem(reader.GetGuid(0), jobItem.JobID, jobItem.Name, jobItem.Description, reader.GetString(1),
              reader.GetString(2), reader.GetString(3), reader.GetBoolean(4), reader.GetBoolean(5), reader.GetBoolean(6), reader.GetString(7)) : null;
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
        return null;
      }
    }

    /// <summary>
    /// Deletes the save drawing job item.
    /// </summary>
    /// <param name="name">The name.</param>
    public void DeleteSaveDrawingJobItem(string name) {
      // The table name doubles as the Type value that DeleteJobItem matches in Jobs.
      DeleteJobItem("SaveDrawingJobs", name);
    }

    /// <summary>
    /// Updates the save drawing job item.
    /// </summary>
    /// <param name="item">The item.</param>
    public void UpdateSaveDrawingJobItem(SaveDrawingAsItem item) {
      try {
        // Some parameter names here are shortened, such as @SinglePDF and @BWList, and are bound
        // by name to the matching columns.
        using (SqlCeCommand command = new SqlCeCommand("UPDATE [SaveDrawingJobs] SET [FilenameRule]=@FilenameRule, [SaveLocation]=@SaveLocation, [SaveAsFormats]=@SaveAsFormats," +
          "[SheetsToSinglePDF]=@SinglePDF, [SheetsToSingleEDRW]=@SingleEDRW, [SheetsToSingleDXFDWG]=@SingleDXF, [BlackWhiteList]=@BWList WHERE [ID]=@ID", mConnection)) {
          using (SqlCeTransaction trans = mConnection.BeginTransaction(IsolationLevel.Serializable)) {
            command.Transaction = trans;
            AddParameter(command, "@ID", item.ID);
            AddParameter(command, "@FilenameRule", item.FilenameRule);
            AddParameter(command, "@SaveLocation", item.SaveLocation);
            AddParameter(command, "@SaveAsFormats", item.SaveAsFormats);
            AddParameter(command, "@SinglePDF", item.SaveSheetToSinglePDF);
            AddParameter(command, "@SingleEDRW", item.SaveSheetToSingleEDRW);
            AddParameter(command, "@SingleDXF", item.SaveSheetToSingleDXFDWG);
            AddParameter(command, "@BWList", item.BlackWhiteList);
            command.ExecuteNonQuery();

            command.CommandText = "UPDATE [Jobs] SET [Name]=@Name, [Description]=@Description WHERE [ID]=@JobID";
            command.Parameters.Clear();
            AddParameter(command, "@JobID", item.JobID);
            AddParameter(command, "@Name", item.Name);
            AddParameter(command, "@Description", item.Description);
            command.ExecuteNonQuery();

            trans.Commit();
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
      }
    }

    /// <summary>
    /// Adds the save drawing job item.
    /// </summary>
    /// <param name="item">The item.</param>
    public bool AddSaveDrawingJobItem(SaveDrawingAsItem item) {
      try {
        // The column list and the VALUES list must stay in step. @BWList fills BlackWhiteList.
        using (SqlCeCommand cmd = new SqlCeCommand("INSERT [SaveDrawingJobs] ([ID], [JobID], [FilenameRule], [SaveLocation], [SaveAsFormats], [SheetsToSinglePDF], [SheetsToSingleEDRW], [SheetsToSingleDXFDWG], [BlackWhiteList]) VALUES (@ID, @JobID, @FilenameRule, @SaveLocation, @SaveAsFormats, @SheetsToSinglePDF, @SheetsToSingleEDRW, @SheetsToSingleDXFDWG, @BWList)", mConnection)) {
          using (SqlCeTransaction trans = mConnection.BeginTransaction(IsolationLevel.Serializable)) {
            cmd.Transaction = trans;
            AddParameter(cmd, "@ID", item.ID);
            AddParameter(cmd, "@JobID", item.JobID);
            AddParameter(cmd, "@FilenameRule", item.FilenameRule);
            AddParameter(cmd, "@SaveLocation", item.SaveLocation);
            AddParameter(cmd, "@SaveAsFormats", item.SaveAsFormats);
            AddParameter(cmd, "@SheetsToSinglePDF", item.SaveSheetToSinglePDF);
            AddParameter(cmd, "@SheetsToSingleEDRW", item.SaveSheetToSingleEDRW);
            AddParameter(cmd, "@SheetsToSingleDXFDWG", item.SaveSheetToSingleDXFDWG);
            AddParameter(cmd, "@BWList", item.BlackWhiteList);
            cmd.ExecuteNonQuery();

            cmd.CommandText = "INSERT [Jobs] ([ID], [Type], [Name], [Description], [IsSpecial]) VALUES (@ID, @Type, @Name, @Description, @IsSpecial)";
            cmd.Parameters.Clear();
            AddParameter(cmd, "@ID", item.JobID);
            AddParameter(cmd, "@Type", JobType.SaveDrawingJobs.ToString());
            AddParameter(cmd, "@Name", item.Name);
            AddParameter(cmd, "@Description", item.Description);
            AddParameter(cmd, "@IsSpecial", false);
            cmd.ExecuteNonQuery();

            trans.Commit();

            return true;
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
        return false;
      }
    }

    #endregion

    #region IImportFileDataManager Members

    /// <summary>
    /// Gets the ImportFile job item.
    /// </summary>
    /// <param name="jobItem">The job item.</param>
    /// <returns></returns>
    public ImportFileItem GetImportFileJobItem(JobItem jobItem) {
      try {
        // AddParameter stores a null FilenameRule, SaveLocation or Arguments as an empty string,
        // which keeps these GetString reads away from NULL for rows written by this class.
        using (SqlCeCommand command = new SqlCeCommand("SELECT [ID], [FilenameRule], [SaveLocation], [Arguments], [AddToProjectList] FROM [ImportFileJobs] WHERE [JobID]=@JobID", mConnection)) {
          AddParameter(command, "@JobID", jobItem.JobID);
          using (SqlCeDataReader reader = command.ExecuteReader()) {
            return reader.Read() ? new ImportFileItem(reader.GetGuid(0), jobItem.JobID, jobItem.Name, jobItem.Description, reader.GetString(1),
              reader.GetString(2), reader.GetString(3), reader.GetBoolean(4)) : null;
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
        return null;
      }
    }

    /// <summary>
    /// Deletes the ImportFile job item.
    /// </summary>
    /// <param name="name">The name.</param>
    public void DeleteImportFileJobItem(string name) {
      // The table name doubles as the Type value that DeleteJobItem matches in Jobs.
      DeleteJobItem("ImportFileJobs", name);
    }

    /// <summary>
    /// Updates the ImportFile job item.
    /// </summary>
    /// <param name="item">The item.</param>
    public void UpdateImportFileJobItem(ImportFileItem item) {
      try {
        // Updates the ImportFileJobs row by its ID, then the Jobs name and description by JobID,
        // committed together.
        using (SqlCeCommand command = new SqlCeCommand("UPDATE [ImportFileJobs] SET [FilenameRule]=@FilenameRule, [SaveLocation]=@SaveLocation, [Arguments]=@Arguments, " +
          "[AddToProjectList]=@AddToProjectList WHERE [ID]=@ID", mConnection)) {
          using (SqlCeTransaction trans = mConnection.BeginTransaction(IsolationLevel.Serializable)) {
            command.Transaction = trans;
            AddParameter(command, "@ID", item.ID);
            AddParameter(command, "@FilenameRule", item.FilenameRule);
            AddParameter(command, "@SaveLocation", item.SaveLocation);
            AddParameter(command, "@Arguments", item.Arguments);
            AddParameter(command, "@AddToProjectList", item.AddToProjectList);
            command.ExecuteNonQuery();

            command.CommandText = "UPDATE [Jobs] SET [Name]=@Name, [Description]=@Description WHERE [ID]=@JobID";
            command.Parameters.Clear();
            AddParameter(command, "@JobID", item.JobID);
            AddParameter(command, "@Name", item.Name);
            AddParameter(command, "@Description", item.Description);
            command.ExecuteNonQuery();

            trans.Commit();
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
      }
    }

    /// <summary>
    /// Adds the ImportFile job item.
    /// </summary>
    /// <param name="item">The item.</param>
    public bool AddImportFileJobItem(ImportFileItem item) {
      try {
        // Inserts the ImportFileJobs row and then its Jobs row with Type 'ImportFileJobs'. Returns
        // false after a reported failure.
        using (SqlCeCommand cmd = new SqlCeCommand("INSERT [ImportFileJobs] ([ID], [JobID], [FilenameRule], [SaveLocation], [Arguments], [AddToProjectList]) VALUES (@ID, @JobID, @FilenameRule, @SaveLocation, @Arguments, @AddToProjectList)", mConnection)) {
          using (SqlCeTransaction trans = mConnection.BeginTransaction(IsolationLevel.Serializable)) {
            cmd.Transaction = trans;
            AddParameter(cmd, "@ID", item.ID);
            AddParameter(cmd, "@JobID", item.JobID);
            AddParameter(cmd, "@FilenameRule", item.FilenameRule);
            AddParameter(cmd, "@SaveLocation", item.SaveLocation);
            AddParameter(cmd, "@Arguments", item.Arguments);
            AddParameter(cmd, "@AddToProjectList", item.AddToProjectList);
            cmd.ExecuteNonQuery();

            cmd.CommandText = "INSERT [Jobs] ([ID], [Type], [Name], [Description], [IsSpecial]) VALUES (@ID, @Type, @Name, @Description, @IsSpecial)";
            cmd.Parameters.Clear();
            AddParameter(cmd, "@ID", item.JobID);
            AddParameter(cmd, "@Type", JobType.ImportFileJobs.ToString());
            AddParameter(cmd, "@Name", item.Name);
            AddParameter(cmd, "@Description", item.Description);
            AddParameter(cmd, "@IsSpecial", false);
            cmd.ExecuteNonQuery();

            trans.Commit();

            return true;
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
        return false;
      }
    }

    #endregion

    #region IFileInfoDataManager Members

    /// <summary>
    /// Gets the FileInfo job item.
    /// </summary>
    /// <param name="jobItem">The job item.</param>
    /// <returns></returns>
    public FileInfoItem GetFileInfoJobItem(JobItem jobItem) {
      try {
        // Every text column here may be NULL, so each one goes through GetDBValue and arrives as
        // null instead of throwing.
        using (SqlCeCommand command = new SqlCeCommand("SELECT [ID], [Title], [Subject], [Author], [Keywords], [Comments] FROM [FileInfoJobs] WHERE [JobID]=@JobID", mConnection)) {
          AddParameter(command, "@JobID", jobItem.JobID);
          using (SqlCeDataReader reader = command.ExecuteReader()) {

            return reader.Read() ? new FileInfoItem(reader.GetGuid(0), jobItem.JobID, jobItem.Name, jobItem.Description,
              (string)GetDBValue(reader, 1, typeof(string)), (string)GetDBValue(reader, 2, typeof(string)),
              (string)GetDBValue(reader, 3, typeof(string)), (string)GetDBValue(reader, 4, typeof(string)),
              (string)GetDBValue(reader, 5, typeof(string))) : null;

          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
        return null;
      }
    }

    /// <summary>
    /// Reads one column as the requested CLR type and returns null for a database NULL. Types not
    /// in the list fall back to GetValue. For example, a NULL Title with typeof(string) gives null,
    /// and a stored 'Spec' gives 'Spec'.
    /// </summary>
    private object GetDBValue(SqlCeDataReader reader, int ordinal, Type type) {
      object result;
      if (!reader.IsDBNull(ordinal))
        result = type == typeof(string) ? reader.GetString(ordinal)
        : type == typeof(bool) ? (object)reader.GetBoolean(ordinal)
        : type == typeof(Guid) ? (object)reader.GetGuid(ordinal)
        : type == typeof(short) ? reader.GetInt16(ordinal)
        : type == typeof(int) ? reader.GetInt32(ordinal)
        : type == typeof(double) ? reader.GetDouble(ordinal)
        : type == typeof(float) ? reader.GetFloat(ordinal)
        : type == typeof(byte) ? reader.GetByte(ordinal)
        : type == typeof(char) ? reader.GetChar(ordinal)
        : type == typeof(DateTime) ? reader.GetDateTime(ordinal)
        : type == typeof(decimal) ? reader.GetDecimal(ordinal)
        : reader.GetValue(ordinal);
      else
        result = null;

      return result;

    }

    /// <summary>
    /// Deletes the FileInfo job item.
    /// </summary>
    /// <param name="name">The name.</param>
    public void DeleteFileInfoJobItem(string name) {
      // The table name doubles as the Type value that DeleteJobItem matches in Jobs.
      DeleteJobItem("FileInfoJobs", name);
    }

    /// <summary>
    /// Updates the FileInfo job item.
    /// </summary>
    /// <param name="item">The item.</param>
    public void UpdateFileInfoJobItem(FileInfoItem item) {
      try {
        using (SqlCeCommand command = new SqlCeCommand("UPDATE [FileInfoJobs] SET [Title]=@Title, [Subject]=@Subject, [Author]=@Author, [Keywords]=@Keywords, " +
          "[Comments]=@Comments WHERE [ID]=@ID", mConnection)) {
          using (SqlCeTransaction trans = mConnection.BeginTransaction(IsolationLevel.Serializable)) {
            command.Transaction = trans;
            AddParameter(command, "@ID", item.ID);
            // The text fields use the typed AddParameter overload, so a null property is written
            // as NULL. Other job kinds write an empty string instead.
            AddParameter(command, "@Title", typeof(string), item.Title);
            AddParameter(command, "@Subject", typeof(string), item.Subject);
            AddParameter(command, "@Author", typeof(string), item.Author);
            AddParameter(command, "@Keywords", typeof(string), item.Keywords);
            AddParameter(command, "@Comments", typeof(string), item.Comments);
            command.ExecuteNonQuery();

            command.CommandText = "UPDATE [Jobs] SET [Name]=@Name, [Description]=@Description WHERE [ID]=@JobID";
            command.Parameters.Clear();
            AddParameter(command, "@JobID", item.JobID);
            AddParameter(command, "@Name", item.Name);
            AddParameter(command, "@Description", item.Description);
            command.ExecuteNonQuery();

            trans.Commit();
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
      }
    }

    /// <summary>
    /// Adds the FileInfo job item.
    /// </summary>
    /// <param name="item">The item.</param>
    public bool AddFileInfoJobItem(FileInfoItem item) {
      try {
        using (SqlCeCommand cmd = new SqlCeCommand("INSERT [FileInfoJobs] ([ID], [JobID], [Title], [Subject], [Author], [Keywords], [Comments]) VALUES (@ID, @JobID, @Title, @Subject, @Author, @Keywords, @Comments)", mConnection)) {
          using (SqlCeTransaction trans = mConnection.BeginTransaction(IsolationLevel.Serializable)) {
            cmd.Transaction = trans;
            AddParameter(cmd, "@ID", item.ID);
            AddParameter(cmd, "@JobID", item.JobID);
            // As in the update, a null Title, Subject, Author, Keywords or Comments is stored as
            // NULL, which GetFileInfoJobItem reads back as null.
            AddParameter(cmd, "@Title", typeof(string), item.Title);
            AddParameter(cmd, "@Subject", typeof(string), item.Subject);
            AddParameter(cmd, "@Author", typeof(string), item.Author);
            AddParameter(cmd, "@Keywords", typeof(string), item.Keywords);
            AddParameter(cmd, "@Comments", typeof(string), item.Comments);
            cmd.ExecuteNonQuery();

            cmd.CommandText = "INSERT [Jobs] ([ID], [Type], [Name], [Description], [IsSpecial]) VALUES (@ID, @Type, @Name, @Description, @IsSpecial)";
            cmd.Parameters.Clear();
            AddParameter(cmd, "@ID", item.JobID);
            AddParameter(cmd, "@Type", JobType.FileInfoJobs.ToString());
            AddParameter(cmd, "@Name", item.Name);
            AddParameter(cmd, "@Description", item.Description);
            AddParameter(cmd, "@IsSpecial", false);
            cmd.ExecuteNonQuery();

            trans.Commit();

            return true;
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
        return false;
      }
    }

    #endregion

    #region IReplaceTemplateManager Members

    /// <summary>
    /// Gets the replace template job item.
    /// </summary>
    /// <param name="jobItem">The job item.</param>
    /// <returns></returns>
    public ReplaceTemplateItem GetReplaceTemplateJobItem(JobItem jobItem) {
      try {
        // Three bit columns encode one ReplaceTemplateOperation. The two template IDs are turned
        // into DrawingTemplateItems, which are null for IDs no longer in the template list.
        using (SqlCeCommand command = new SqlCeCommand("SELECT [ID], [ReloadTemplate], [SetTemplate], [ReplaceTemplate], [CurrentTemplateID], [NewTemplateID] FROM [ReplaceTemplateJobs] WHERE [JobID]=@JobID", mConnection)) {
          AddParameter(command, "@JobID", jobItem.JobID);
          using (SqlCeDataReader reader = command.ExecuteReader()) {
            if (reader.Read()) {
              // Reload wins if ReloadTemplate is set, otherwise Set if SetTemplate is set,
              // otherwise Replace. The ReplaceTemplate column itself is not read. For example,
              // bits (0, 1, 0) give Set.
              ReplaceTemplateOperation op = reader.GetBoolean(1) ? ReplaceTemplateOperation.Reload
              : reader.GetBoolean(2) ? ReplaceTemplateOperation.Set : ReplaceTemplateOperation.Replace;

              return new ReplaceTemplateItem(reader.GetGuid(0), jobItem.JobID, jobItem.Name, jobItem.Description,
                op, GetDrawingTemplate(reader.GetGuid(4)), GetDrawingTemplate(reader.GetGuid(5)));

            }
            else {
              return null;
            }
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
        return null;
      }
    }

    /// <summary>
    /// Deletes the replace template job item.
    /// </summary>
    /// <param name="name">The name.</param>
    public void DeleteReplaceTemplateJobItem(string name) {
      // The table name doubles as the Type value that DeleteJobItem matches in Jobs.
      DeleteJobItem("ReplaceTemplateJobs", name);
    }

    /// <summary>
    /// Updates the replace template job item.
    /// </summary>
    /// <param name="item">The item.</param>
    public void UpdateReplaceTemplateJobItem(ReplaceTemplateItem item) {
      try {
        using (SqlCeCommand command = new SqlCeCommand("UPDATE [ReplaceTemplateJobs] SET [ReloadTemplate]=@Reload, [SetTemplate]=@Set, [ReplaceTemplate]=@Replace, [CurrentTemplateID]=@CurrentID," +
          "[NewTemplateID]=@NewID WHERE [ID]=@ID", mConnection)) {
          using (SqlCeTransaction trans = mConnection.BeginTransaction(IsolationLevel.Serializable)) {
            command.Transaction = trans;
            AddParameter(command, "@ID", item.ID);
            // Exactly one of the three bits is written true, which is the form the read side
            // decodes.
            AddParameter(command, "@Reload", item.Operation == ReplaceTemplateOperation.Reload);
            AddParameter(command, "@Set", item.Operation == ReplaceTemplateOperation.Set);
            AddParameter(command, "@Replace", item.Operation == ReplaceTemplateOperation.Replace);
            // The template IDs are stored as given. Nothing checks that they exist in
            // DrawingTemplateList.
            AddParameter(command, "@CurrentID", item.CurrentTemplateID);
            AddParameter(command, "@NewID", item.NewTemplateID);
            command.ExecuteNonQuery();

            command.CommandText = "UPDATE [Jobs] SET [Name]=@Name, [Description]=@Description WHERE [ID]=@JobID";
            command.Parameters.Clear();
            AddParameter(command, "@JobID", item.JobID);
            AddParameter(command, "@Name", item.Name);
            AddParameter(command, "@Description", item.Description);
            command.ExecuteNonQuery();

            trans.Commit();
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
      }
    }

    /// <summary>
    /// Adds the replace template job item.
    /// </summary>
    /// <param name="item">The item.</param>
    public bool AddReplaceTemplateJobItem(ReplaceTemplateItem item) {
      try {
        // Stores the operation as three bits plus the two template IDs, then adds the Jobs row
        // with Type 'ReplaceTemplateJobs', all in one transaction.
        using (SqlCeCommand cmd = new SqlCeCommand("INSERT [ReplaceTemplateJobs] ([ID], [JobID], [ReloadTemplate], [SetTemplate], [ReplaceTemplate], [CurrentTemplateID], [NewTemplateID]) VALUES (@ID, @JobID, @Reload, @Set, @Replace, @CurrentTemplateID, @NewTemplateID)", mConnection)) {
          using (SqlCeTransaction trans = mConnection.BeginTransaction(IsolationLevel.Serializable)) {
            cmd.Transaction = trans;
            AddParameter(cmd, "@ID", item.ID);
            AddParameter(cmd, "@JobID", item.JobID);
            AddParameter(cmd, "@Reload", item.Operation == ReplaceTemplateOperation.Reload);
            AddParameter(cmd, "@Set", item.Operation == ReplaceTemplateOperation.Set);
            AddParameter(cmd, "@Replace", item.Operation == ReplaceTemplateOperation.Replace);
            AddParameter(cmd, "@CurrentTemplateID", item.CurrentTemplateID);
            AddParameter(cmd, "@NewTemplateID", item.NewTemplateID);
            cmd.ExecuteNonQuery();

            cmd.CommandText = "INSERT [Jobs] ([ID], [Type], [Name], [Description], [IsSpecial]) VALUES (@ID, @Type, @Name, @Description, @IsSpecial)";
            cmd.Parameters.Clear();
            AddParameter(cmd, "@ID", item.JobID);
            AddParameter(cmd, "@Type", JobType.ReplaceTemplateJobs.ToString());
            AddParameter(cmd, "@Name", item.Name);
            AddParameter(cmd, "@Description", item.Description);
            AddParameter(cmd, "@IsSpecial", false);
            cmd.ExecuteNonQuery();

            trans.Commit();

            return true;
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
        return false;
      }
    }

    #endregion

    /// <summary>
    /// Deletes the job item.
    /// </summary>
    private void DeleteJobItem(string tableName, string name) {
      try {
        // tableName is used twice: as the Type value that finds the job in Jobs, and as the
        // per-type table to clear. Each caller's table name must therefore equal the stored type
        // name, for example 'MacroJobs'.
        using (SqlCeCommand command = new SqlCeCommand("SELECT [ID] FROM [Jobs] WHERE [Name]=@Name AND [Type]=@Type", mConnection)) {
          using (SqlCeTransaction trans = mConnection.BeginTransaction(IsolationLevel.Serializable)) {
            command.Transaction = trans;

            AddParameter(command, "@Name", name);
            AddParameter(command, "@Type", tableName);
            object id = command.ExecuteScalar();
            // An unknown name and type returns with the transaction uncommitted, and nothing has
            // changed.
            if (id == null)
              return;

            Guid guid = (Guid)id;

            // Cleared so that the three deletes bind only @ID.
            command.Parameters.Clear();
            AddParameter(command, "@ID", guid);

            // handle the Jobs table first
            command.CommandText = "DELETE [Jobs] WHERE [ID]=@ID";
            command.ExecuteNonQuery();

            // handle the job table
            command.CommandText = "DELETE [" + tableName + "] WHERE [JobID]=@ID";
            // The table name is joined into the SQL text, because a table name cannot be a query
            // parameter. Only the fixed names passed by this class's own methods reach it.
            command.ExecuteNonQuery();

            // saved job stores no longer list the job
            command.CommandText = "DELETE [JobStoreJobs] WHERE [JobID]=@ID";
            // Removing the job from JobStoreJobs too means a loaded job store no longer lists a
            // deleted job.
            command.ExecuteNonQuery();

            trans.Commit();
          }
        }
      }
      catch (Exception ex) {
        OnException(ex);
      }
    }

    private void OnException(Exception ex) {
      // Every caught exception in this class passes through here, tagged 'StoreManager', and the
      // task pane decides what happens next.
      mTaskpane.OnException("StoreManager", ex);
    }

    #region IDisposable Members

    /// <summary>
    /// Closes the store's connection.
    /// </summary>
    public void Dispose() {
      // Releases the shared connection. After this, every method fails inside its own try and
      // reports through OnException.
      mConnection.Dispose();
    }

    #endregion
  }
}
