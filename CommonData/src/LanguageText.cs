/*
 * Maps rows of a LanguageText table in an Access file reached over Jet OLE DB. Inserting is a
 * three-step cycle: Open keeps one connection and a prepared INSERT in conn and cmd, each Insert
 * writes the current property values as a new row, and Close closes the connection. Load fills the
 * object from the row whose id equals ID. GetAll builds a list for a language, reading the text
 * from a column chosen by prog and LangId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.OleDb;

namespace CommonData
{
    public class LanguageText
    {
        public int ID { get; set; }
        public int LanguageId { get; set; }
        public string WordKey { get; set; }
        public string Text { get; set; }
        public bool acp { get; set; }
        public bool muf { get; set; }
        public bool muc { get; set; }
        public bool wcp { get; set; }

        public string Filepath { get; set; }

        /// <summary>
        /// Csak insertnél használt objektumok
        /// </summary>
        public OleDbConnection conn { get; set; }
        public OleDbCommand cmd { get; set; }

        public void Open()
        {
            string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Filepath + ";Persist Security Info=False";
            OleDbConnection conn = new OleDbConnection(connectionString);
            conn.Open();
            this.conn = conn;
            OleDbCommand command = new OleDbCommand();
            command.Connection = conn;
            command.CommandText = "INSERT INTO LanguageText (ID,LanguageId,WordKey,LanguageText,acp,muf,muc,wcp) VALUES(@ID,@LanguageId,@WordKey,@LanguageText,@acp,@muf,@muc,@wcp)";
            // OLE DB binds parameters by position, not by name, so these must stay in the order of
            // the VALUES list; Insert fills them by index in that same order.
            command.Parameters.Add("@ID", OleDbType.Integer, 32);
            command.Parameters.Add("@LanguageId", OleDbType.Integer, 32);
            command.Parameters.Add("@WordKey", OleDbType.VarWChar, 255);
            command.Parameters.Add("@LanguageText", OleDbType.LongVarChar, 3000);
            command.Parameters.Add("@acp", OleDbType.Boolean);
            command.Parameters.Add("@muf", OleDbType.Boolean);
            command.Parameters.Add("@muc", OleDbType.Boolean);
            command.Parameters.Add("@wcp", OleDbType.Boolean);
            command.Prepare();
            this.cmd = command;
        }

        public void Close()
        {
            conn.Close();
        }

        /// <summary>
        /// Requires Open first, because cmd and conn stay null until then. The properties are
        /// copied into the prepared parameters on each call, so one instance can be refilled and
        /// inserted again.
        /// </summary>
        public void Insert()
        {
            OleDbCommand command = this.cmd;
            command.Parameters[0].Value = this.ID;
            command.Parameters[1].Value = this.LanguageId;
            command.Parameters[2].Value = this.WordKey;
            command.Parameters[3].Value = this.Text;
            command.Parameters[4].Value = this.acp;
            command.Parameters[5].Value = this.muf;
            command.Parameters[6].Value = this.muc;
            command.Parameters[7].Value = this.wcp;
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// The ? is filled by position from the single parameter. If no row matches, the properties
        /// keep their values; if several match, the last row wins.
        /// </summary>
        public void Load()
        {
            string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Filepath + ";Persist Security Info=False";
            using OleDbConnection conn = new OleDbConnection(connectionString);
            conn.Open();
            String query = "select * from LanguageText where id = ?";
            using OleDbCommand cmd = new OleDbCommand(query, conn);
            cmd.Parameters.Add("@ID", OleDbType.Integer).Value = this.ID;
            using OleDbDataReader r = cmd.ExecuteReader();
            while (r.Read())
            {
                this.ID = r.GetInt32(r.GetOrdinal("id"));
                this.LanguageId = r.GetInt32(r.GetOrdinal("LanguageId"));
                this.WordKey = r.GetString(r.GetOrdinal("WordKey"));
                this.Text = r.GetString(r.GetOrdinal("LanguageText"));
                this.acp = r.GetBoolean(r.GetOrdinal("acp"));
                this.muf = r.GetBoolean(r.GetOrdinal("muf"));
                this.muc = r.GetBoolean(r.GetOrdinal("muc"));
                this.wcp = r.GetBoolean(r.GetOrdinal("wcp"));
            }
            r.Close();
            cmd.Dispose();
            conn.Close();
        }

        /// <summary>
        /// With no prog, rows are filtered by LangId and the text comes from the LanguageText
        /// column. With a prog and LangId "1", every row is read unfiltered, LanguageId is set to 1
        /// and the text comes from the Word column. With a prog and any other LangId, rows are
        /// filtered and the text comes from the Text column. The acp, muf, muc and wcp flags are
        /// not read here.
        /// </summary>
        public static List<LanguageText> GetAll(string Filepath, string LangId, string prog = "")
        {
            List<LanguageText> l = new List<LanguageText>();
            string query = "select * from LanguageText where LanguageText.LanguageId = ?";
            bool filterByLanguage = true;
            if (prog.Length > 0)
            {
                if (LangId.Equals("1"))
                {
                    query = "select * from LanguageText";
                    filterByLanguage = false;
                }
            }
            string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Filepath + ";Persist Security Info=False";
            OleDbConnection conn = new OleDbConnection(connectionString);
            OleDbCommand cmd = new OleDbCommand(query, conn);
            if (filterByLanguage)
            {
                // LangId is a string given to an Integer parameter; OLE DB converts it when the
                // command runs.
                cmd.Parameters.Add("@LanguageId", OleDbType.Integer).Value = LangId;
            }
            conn.Open();
            try
            {
                OleDbDataReader r = cmd.ExecuteReader();

                while (r.Read())
                {
                    LanguageText la = new LanguageText();

                    la.ID = r.GetInt32(r.GetOrdinal("id"));
                    if (prog.Length > 0 && LangId.Equals("1"))
                    {
                        la.LanguageId = 1;
                    }
                    else
                    {
                        la.LanguageId = r.GetInt32(r.GetOrdinal("LanguageId"));
                    }
                    la.WordKey = r.GetString(r.GetOrdinal("WordKey"));
                    if (prog.Length > 0)
                    {
                        if (LangId.Equals("1"))
                        {
                            la.Text = r.GetString(r.GetOrdinal("Word"));
                        }
                        else
                        {
                            la.Text = r.GetString(r.GetOrdinal("Text"));
                        }
                    }
                    else
                    {
                        la.Text = r.GetString(r.GetOrdinal("LanguageText"));
                    }

                    l.Add(la);
                }
                r.Close();
            }
            finally
            {
                // Closing in finally runs whether or not a read throws.
                conn.Close();
            }
            return l;
        }
    }
}
