/*
 * Holds one language record and reads languages from two stores. Load takes rows from the Language
 * table of an Access file over Jet OLE DB, while GetAll reads every row of the Languages table in
 * an SQLite database into new objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.OleDb;
using SQLiteManager;

namespace CommonData
{
    public class Language
    {
        /// <summary>
        /// Appended to the unpack directory with no separator added, so callers pass that directory
        /// without a trailing backslash; the version string goes to the SQLiteManager constructor.
        /// </summary>
        public static string dbName = @"\launcherdb.sqlite";
        public static string sqliteVersion = "3";

        public int ID { get; set; }
        public String Name { get; set; }
        public byte[] Flag { get; set; }
        public int ACP_abilitation { get; set; }
        public int MUF_abilitation { get; set; }
        public int MUC_abilitation { get; set; }
        public int PELMEREX_abilitation { get; set; }
        public int ETICS_abilitation { get; set; }
        /// <summary>
        /// ISO 639-1
        /// </summary>
        public string Code { get; set; }
        public string Filepath { get; set; }

        public Exception Error { get; set; }

        /// <summary>
        /// Reads every row but keeps only the last, so with several rows ID and Name hold the last
        /// one, and with none they stay unchanged. The using declarations also dispose what the
        /// explicit calls close.
        /// </summary>
        public void Load()
        {
            string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Filepath + ";Persist Security Info=False";
            using OleDbConnection conn = new OleDbConnection(connectionString);
            conn.Open();
            String query = "select * from Language";
            using OleDbCommand cmd = new OleDbCommand(query, conn);
            using OleDbDataReader r = cmd.ExecuteReader();
            while (r.Read())
            {
                ID = r.GetInt32(r.GetOrdinal("id"));
                Name = r.GetString(r.GetOrdinal("LanguageName"));
            }
            r.Close();
            cmd.Dispose();
            conn.Close();
        }

        public static List<Language> GetAll(string unpackDirectory)
        {
            List<Language> l = new List<Language>();
            // The finally closes the manager even when a read throws; the exception still reaches
            // the caller and no list is returned.
            SQLiteManager.SQLiteManager sqm = new SQLiteManager.SQLiteManager(unpackDirectory + dbName, sqliteVersion);
            try
            {
                sqm.SqReaderInit("SELECT * FROM Languages");

                while (sqm.ReadNextLine() == true)
                {
                    Language la = new Language();

                    la.ID = sqm.ReadInt("ID");
                    la.Name = sqm.ReadString("Name");
                    la.Flag = sqm.ReadByte("Flag");
                    la.ACP_abilitation = sqm.ReadInt("ACP_abilitation");
                    la.MUF_abilitation = sqm.ReadInt("MUF_abilitation");
                    la.MUC_abilitation = sqm.ReadInt("MUC_abilitation");
                    la.PELMEREX_abilitation = sqm.ReadInt("PELMEREX_abilitation");
                    la.ETICS_abilitation = sqm.ReadInt("ETICS_abilitation");
                    la.Code = sqm.ReadString("Code");

                    l.Add(la);
                }
            }
            finally
            {
                sqm.Close();    
            }
            return l;
        }
    }
}
