using System;
using System.IO;
using Microsoft.Data.Sqlite;

namespace SQLiteManager
{
    /// <summary>
    /// Reads an SQLite database one row at a time: SqReaderInit runs a query, ReadNextLine moves to
    /// the next row and the Read* methods give a column of the current row.
    /// </summary>
    public class SQLiteManager
    {
        private readonly SqliteConnection connection;
        private SqliteCommand command;
        private SqliteDataReader reader;

        static SQLiteManager()
        {
            SQLitePCL.Batteries_V2.Init();
        }

        /// <summary>
        /// Throws FileNotFoundException when the database file does not exist; the version names the
        /// SQLite file format ("3"), the only one the provider reads.
        /// </summary>
        public SQLiteManager(string path, string version)
        {
            connection = Connect(path);
        }

        /// <summary>
        /// A connection, not yet open, to the database file; FileNotFoundException when the file
        /// does not exist.
        /// </summary>
        public static SqliteConnection Connect(string path)
        {
            // SQLite opens the file itself, out of reach of Mono's path mapping, so the separators
            // written as "\" are turned into this system's.
            path = path.Replace('\\', Path.DirectorySeparatorChar);
            if (!File.Exists(path))
                throw new FileNotFoundException("Database file not found: " + path, path);
            return new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path }.ToString());
        }

        /// <summary>
        /// Runs a query; a reader still open from an earlier query is closed first.
        /// </summary>
        public void SqReaderInit(string sql)
        {
            CloseReader();
            if (connection.State != System.Data.ConnectionState.Open)
                connection.Open();
            command = connection.CreateCommand();
            command.CommandText = sql;
            reader = command.ExecuteReader();
        }

        public bool ReadNextLine()
        {
            return reader.Read();
        }

        public string ReadString(string column)
        {
            return Convert.ToString(reader[column]);
        }

        /// <summary>
        /// The whole BLOB; NULL gives an empty array.
        /// </summary>
        public byte[] ReadByte(string column)
        {
            object value = reader[column];
            return value is DBNull ? new byte[0] : (byte[])value;
        }

        public bool ReadBoolean(string column)
        {
            return Convert.ToBoolean(reader[column]);
        }

        public int ReadInt(string column)
        {
            return Convert.ToInt32(reader[column]);
        }

        public void Close()
        {
            CloseReader();
            connection.Close();
        }

        private void CloseReader()
        {
            if (reader != null)
                reader.Dispose();
            if (command != null)
                command.Dispose();
            reader = null;
            command = null;
        }
    }
}
