// Stand-in for SQL Server Compact's System.Data.SqlServerCe: SqlCeCommand, SqlCeParameter(Collection) and
// SqlCeDataReader, handing on to Mono.Data.Sqlite. The SQL Server Compact dialect the project writes is translated to
// SQLite in Prepare, the one place where commands are prepared.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeCommand : IDisposable
    {
        private readonly SqlCeConnection mConnection;

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            CommandText = commandText;
            mConnection = connection;
            Parameters = new SqlCeParameterCollection();
        }

        public string CommandText { get; set; }

        public SqlCeParameterCollection Parameters { get; private set; }

        /// <summary>Kept for the callers; on SQLite every command joins the connection's pending transaction (see Prepare).</summary>
        public SqlCeTransaction Transaction { get; set; }

        public SqlCeParameter CreateParameter()
        {
            return new SqlCeParameter();
        }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand command = Prepare())
            {
                try { return command.ExecuteNonQuery(); }
                catch (SqliteException ex) { throw new SqlCeException(ex); }
            }
        }

        /// <summary>The first column of the first row, or null when there is no row.</summary>
        public object ExecuteScalar()
        {
            using (SqlCeDataReader reader = ExecuteReader())
                return reader.Read() ? reader.GetValue(0) : null;
        }

        /// <summary>
        /// The rows are read at once and the SQLite statement is finished, so any number of readers can be open on one
        /// connection and the command can be run again while one is.
        /// </summary>
        public SqlCeDataReader ExecuteReader()
        {
            using (SqliteCommand command = Prepare())
            {
                try
                {
                    using (SqliteDataReader reader = command.ExecuteReader())
                        return new SqlCeDataReader(reader);
                }
                catch (SqliteException ex) { throw new SqlCeException(ex); }
            }
        }

        public void Dispose()
        {
        }

        private SqliteCommand Prepare()
        {
            SqliteCommand command = new SqliteCommand(Translate(CommandText), mConnection.Inner);
            // SQL Server Compact runs a command beside the connection's pending transaction; SQLite's transaction is the
            // connection's, so the command joins it.
            command.Transaction = mConnection.Transaction;
            foreach (SqlCeParameter parameter in Parameters.Items)
            {
                string name = parameter.ParameterName.StartsWith("@") ? parameter.ParameterName : "@" + parameter.ParameterName;
                command.Parameters.Add(new SqliteParameter(name, parameter.Value ?? DBNull.Value));
            }
            return command;
        }

        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline;

        /// <summary>SQL Server Compact's dialect, as the project writes it, to SQLite's.</summary>
        internal static string Translate(string sql)
        {
            string text = sql.Trim();
            text = Regex.Replace(text, @"^INSERT\s+(?!INTO\b)", "INSERT INTO ", Options);
            text = Regex.Replace(text, @"^DELETE\s+(?!FROM\b)", "DELETE FROM ", Options);
            text = Regex.Replace(text, @"\bINFORMATION_SCHEMA\.TABLES\b",
                "(SELECT [name] AS TABLE_NAME, 'TABLE' AS TABLE_TYPE FROM sqlite_master WHERE [type] = 'table')", Options);
            if (Regex.IsMatch(text, @"^(CREATE|ALTER)\s+TABLE\b", Options))
            {
                // Text compares and sorts without case, as in SQL Server Compact's default collation.
                text = Regex.Replace(text, @"\b(nvarchar|nchar|ntext)\b(\s*\(\s*\d+\s*\))?", "$0 COLLATE NOCASE", Options);
                // SQLite adds one column per ALTER TABLE ... ADD COLUMN.
                Match add = Regex.Match(text, @"^ALTER\s+TABLE\s+(\S+)\s+ADD\s+(?!COLUMN\b)(.*)$", Options);
                if (add.Success)
                    text = string.Join("; ", SplitColumns(add.Groups[2].Value).Select(column => "ALTER TABLE " + add.Groups[1].Value + " ADD COLUMN " + column));
            }
            return text;
        }

        /// <summary>Splits a column list at the commas outside parentheses.</summary>
        private static IEnumerable<string> SplitColumns(string columns)
        {
            int depth = 0;
            StringBuilder column = new StringBuilder();
            foreach (char c in columns)
            {
                depth += c == '(' ? 1 : c == ')' ? -1 : 0;
                if (c == ',' && depth == 0)
                {
                    yield return column.ToString().Trim();
                    column.Clear();
                }
                else
                    column.Append(c);
            }
            if (column.ToString().Trim().Length > 0)
                yield return column.ToString().Trim();
        }
    }

    public sealed class SqlCeParameter
    {
        public string ParameterName { get; set; }

        public SqlDbType SqlDbType { get; set; }

        public object Value { get; set; }
    }

    public sealed class SqlCeParameterCollection
    {
        internal readonly List<SqlCeParameter> Items = new List<SqlCeParameter>();

        public SqlCeParameter this[int index]
        {
            get { return Items[index]; }
        }

        public SqlCeParameter this[string parameterName]
        {
            get { return Items.First(p => p.ParameterName == parameterName); }
        }

        public SqlCeParameter Add(SqlCeParameter parameter)
        {
            Items.Add(parameter);
            return parameter;
        }

        public SqlCeParameter Add(string parameterName, object value)
        {
            return AddWithValue(parameterName, value);
        }

        public SqlCeParameter AddWithValue(string parameterName, object value)
        {
            return Add(new SqlCeParameter { ParameterName = parameterName, Value = value });
        }

        public void Clear()
        {
            Items.Clear();
        }
    }

    /// <summary>The rows of one query, read at once (see SqlCeCommand.ExecuteReader).</summary>
    public sealed class SqlCeDataReader : IDisposable
    {
        private readonly List<object[]> mRows = new List<object[]>();
        private int mRow = -1;

        internal SqlCeDataReader(SqliteDataReader reader)
        {
            while (reader.Read())
            {
                object[] row = new object[reader.FieldCount];
                reader.GetValues(row);
                mRows.Add(row);
            }
        }

        public bool Read()
        {
            return ++mRow < mRows.Count;
        }

        public object GetValue(int ordinal)
        {
            return mRows[mRow][ordinal];
        }

        public bool IsDBNull(int ordinal)
        {
            return GetValue(ordinal) is DBNull;
        }

        public string GetString(int ordinal)
        {
            return (string)GetValue(ordinal);
        }

        /// <summary>uniqueidentifier columns hold a Guid; a blob or text in Guid form is read the same way.</summary>
        public Guid GetGuid(int ordinal)
        {
            object value = GetValue(ordinal);
            return value is Guid ? (Guid)value : value is byte[] ? new Guid((byte[])value) : new Guid((string)value);
        }

        public bool GetBoolean(int ordinal)
        {
            return Convert.ToBoolean(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public byte GetByte(int ordinal)
        {
            return Convert.ToByte(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public char GetChar(int ordinal)
        {
            return Convert.ToChar(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public short GetInt16(int ordinal)
        {
            return Convert.ToInt16(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public int GetInt32(int ordinal)
        {
            return Convert.ToInt32(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public float GetFloat(int ordinal)
        {
            return Convert.ToSingle(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public double GetDouble(int ordinal)
        {
            return Convert.ToDouble(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public decimal GetDecimal(int ordinal)
        {
            return Convert.ToDecimal(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public DateTime GetDateTime(int ordinal)
        {
            return Convert.ToDateTime(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public void Dispose()
        {
        }
    }
}
