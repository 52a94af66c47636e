// Stand-in for SQL Server Compact's System.Data.SqlServerCe: SqlCeConnection, SqlCeTransaction, SqlCeEngine and
// SqlCeException, handing on to Mono.Data.Sqlite (SQLite). Only the members the project calls.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>A connection to one store file ("Data Source=&lt;file&gt;[;Max Database Size=n]").</summary>
    public sealed class SqlCeConnection : IDisposable
    {
        internal readonly SqliteConnection Inner;
        /// <summary>The pending transaction, which every command on this connection joins.</summary>
        internal SqliteTransaction Transaction;

        public SqlCeConnection(string connectionString)
        {
            Inner = new SqliteConnection(SqlCeEngine.ToSqlite(connectionString, true));
        }

        public void Open()
        {
            if (!IO.File.Exists(SqlCeEngine.DataSource(Inner.ConnectionString)))
                throw new SqlCeException("The database file cannot be found: " + SqlCeEngine.DataSource(Inner.ConnectionString), 25046);
            // As SQL Server Compact, the connection joins no ambient transaction (Mono's WCF leaves one, open or
            // completed, on each thread that opens its channels)
            try { using (new Transactions.TransactionScope(Transactions.TransactionScopeOption.Suppress)) Inner.Open(); }
            catch (SqliteException ex) { throw new SqlCeException(ex); }
        }

        public void Close()
        {
            Inner.Close();
        }

        public SqlCeTransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            try { return new SqlCeTransaction(this, Inner.BeginTransaction(isolationLevel)); }
            catch (SqliteException ex) { throw new SqlCeException(ex); }
        }

        public void Dispose()
        {
            Inner.Dispose();
        }
    }

    /// <summary>A transaction; disposing it without Commit rolls it back.</summary>
    public sealed class SqlCeTransaction : IDisposable
    {
        private readonly SqlCeConnection mConnection;
        private readonly SqliteTransaction mInner;
        private readonly SqliteTransaction mOuter;

        internal SqlCeTransaction(SqlCeConnection connection, SqliteTransaction inner)
        {
            mConnection = connection;
            mInner = inner;
            mOuter = connection.Transaction;
            connection.Transaction = inner;
        }

        public void Commit()
        {
            try { mInner.Commit(); }
            catch (SqliteException ex) { throw new SqlCeException(ex); }
            finally { mConnection.Transaction = mOuter; }
        }

        public void Dispose()
        {
            if (mConnection.Transaction == mInner)
                mConnection.Transaction = mOuter;
            mInner.Dispose();
        }
    }

    /// <summary>Creates a store file.</summary>
    public sealed class SqlCeEngine : IDisposable
    {
        private readonly string mFile;

        public SqlCeEngine(string connectionString)
        {
            mFile = DataSource(connectionString);
        }

        /// <summary>Creates the empty store file; an existing file is an error, as in SQL Server Compact.</summary>
        public void CreateDatabase()
        {
            if (IO.File.Exists(mFile))
                throw new SqlCeException("The database file already exists: " + mFile, 25114);
            try { SqliteConnection.CreateFile(mFile); }
            catch (Exception ex) { throw new SqlCeException(ex.Message, 25118); }
        }

        public void Dispose()
        {
        }

        internal static string DataSource(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            return (string)builder["Data Source"];
        }

        /// <summary>The SQLite connection string for a SQL Server Compact one (other keywords such as Max Database Size do not apply).</summary>
        internal static string ToSqlite(string connectionString, bool failIfMissing)
        {
            return new SqliteConnectionStringBuilder { DataSource = DataSource(connectionString), FailIfMissing = failIfMissing }.ToString();
        }
    }

    /// <summary>A store error; NativeError carries the SQL Server Compact number the callers test.</summary>
    public class SqlCeException : DbException
    {
        public SqlCeException(string message, int nativeError) : base(message)
        {
            NativeError = nativeError;
        }

        internal SqlCeException(SqliteException inner) : base(inner.Message, inner)
        {
            // A file that SQLite cannot open where it lies is what SQL Server Compact reports as 25118 (the file is in a
            // shared region); the callers then work on a local copy. Other errors keep SQLite's code.
            NativeError = inner.ErrorCode == SQLiteErrorCode.CantOpen || inner.ErrorCode == SQLiteErrorCode.IOErr ? 25118 : (int)inner.ErrorCode;
        }

        public int NativeError { get; private set; }
    }
}
