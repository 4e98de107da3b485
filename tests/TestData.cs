/*
 * Makes a uniquely named empty folder under the temp path and creates SQLite databases in it. It
 * does this by running a SQL script from the data folder next to the test assembly.
 */
using System;
using System.IO;
using Microsoft.Data.Sqlite;

namespace PELMEREX.Tests
{
    /// <summary>
    /// Builds the program's data folder from the SQL scripts shipped in PELMEREX/data.
    /// </summary>
    public static class TestData
    {
        public static string NewFolder()
        {
            // The GUID in "N" format is 32 hex digits with no dashes, so each call gets its own
            // folder and tests do not share files.
            string folder = Path.Combine(Path.GetTempPath(), "pelmerex-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string UnpackFolder()
        {
            string folder = NewFolder();
            Build(folder, "launcherdb.sql", "launcherdb.sqlite");
            return folder;
        }

        public static void Build(string folder, string script, string database)
        {
            // Init registers the native SQLite provider before the first connection opens.
            SQLitePCL.Batteries_V2.Init();
            string sql = File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(TestData).Assembly.Location), "data", script));
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + Path.Combine(folder, database)))
            {
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    // The whole script runs as one command, so it may hold many statements.
                    // Opening the connection creates the database file if it does not exist.
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
