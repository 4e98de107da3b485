using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Data.Sqlite;

namespace Helper
{
    /// <summary>
    /// Open SQLite connections handed out by number: getConnectionID opens one, getSelection reads a
    /// query into memory, closeConnection ends it.
    /// </summary>
    public static class HelperSQLite
    {
        private static readonly Dictionary<int, SqliteConnection> connections = new Dictionary<int, SqliteConnection>();
        private static int lastID = 0;

        /// <summary>
        /// Opens the database file through SQLiteManager.Connect (FileNotFoundException for a missing
        /// file) and returns the number that names the connection.
        /// </summary>
        public static int getConnectionID(string path)
        {
            SqliteConnection connection = SQLiteManager.SQLiteManager.Connect(path);
            connection.Open();
            connections.Add(++lastID, connection);
            return lastID;
        }

        /// <summary>
        /// All rows of the query, read to the end, so further queries may run on the same
        /// connection while the rows are walked.
        /// </summary>
        public static GenericSQLiteTable getSelection(int connection, string sql)
        {
            GenericSQLiteTable table = new GenericSQLiteTable();
            using (SqliteCommand command = connections[connection].CreateCommand())
            {
                command.CommandText = sql;
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        GenericSQLiteRow row = new GenericSQLiteRow();
                        for (int i = 0; i < reader.FieldCount; i++)
                            row.values[reader.GetName(i)] = reader.GetValue(i);
                        table.rows.Add(row);
                    }
                }
            }
            return table;
        }

        public static void closeConnection(int connection)
        {
            connections[connection].Dispose();
            connections.Remove(connection);
        }
    }

    public class GenericSQLiteTable
    {
        public List<GenericSQLiteRow> rows = new List<GenericSQLiteRow>();
    }

    /// <summary>
    /// One row by column name, matched case-insensitively as SQLite matches names. A column that is
    /// absent or NULL fails a required read (FileFormatException) and gives the type's default to
    /// an optional one.
    /// </summary>
    public class GenericSQLiteRow
    {
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public int GetInt(string column, bool required)
        {
            object value = Get(column, required);
            return value == null ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public string GetString(string column, bool required)
        {
            object value = Get(column, required);
            return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public double GetDouble(string column, bool required)
        {
            object value = Get(column, required);
            return value == null ? 0 : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        public bool GetBool(string column, bool required)
        {
            object value = Get(column, required);
            return value != null && Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        public decimal GetDecimal(string column, bool required)
        {
            object value = Get(column, required);
            return value == null ? 0 : Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        }

        private object Get(string column, bool required)
        {
            object value;
            if (!values.TryGetValue(column, out value) || value is DBNull)
            {
                if (required)
                    throw new FileFormatException("Required column " + column + " is missing or empty.");
                return null;
            }
            return value;
        }
    }
}
