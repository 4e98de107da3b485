using System.Collections.Generic;
using System.Linq;
using System.Data.OleDb;

namespace PELRETIX.Data
{
    /// <summary>
    /// Link row between a help entry ID and a WordID.
    /// </summary>
    public class HelpItems
    {
        public int WordID { get; set; }
        public int ID { get; set; }
        public string Filepath { get; set; }

        public void Insert()
        {
            OleDbConnection con = new OleDbConnection(
                "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Filepath + ";Persist Security Info=False");
            con.Open();

            OleDbCommand cmd = new OleDbCommand();
            cmd.Connection = con;

            cmd.CommandText =
                "INSERT INTO HelpItems (ID,WordID) " +
                "VALUES(@ID,@WordID)";

            // OleDb matches these by position, so their order must follow the VALUES list.
            cmd.Parameters.AddWithValue("@ID", (object)ID);
            cmd.Parameters.AddWithValue("@WordID", WordID);


            // The connection is not closed if ExecuteNonQuery throws.
            cmd.ExecuteNonQuery();
            con.Close();
        }

        public void Load()
        {
            OleDbConnection conn = new OleDbConnection(
            "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + this.Filepath + ";Persist Security Info=False");
            conn.Open();

            string sql = "select * from HelpItems";
            OleDbCommand cmd = new OleDbCommand(sql, conn);

            OleDbDataReader rdr = cmd.ExecuteReader();

            // Every row is read and each one overwrites the last, so the object ends with the
            // final row's values. GetInt16 assumes the columns are short integers, while GetAll
            // reads WordID with GetInt32.
            while (rdr.Read())
            {
                ID = rdr.GetInt16(rdr.GetOrdinal("ID"));
                WordID = rdr.GetInt16(rdr.GetOrdinal("WordID"));
            }
            rdr.Close();
            cmd.Dispose();

            conn.Close();

        }
        /// <summary>
        /// Return all instances in database.
        /// </summary>
        /// <param name="Filepath"></param>
        /// <returns></returns>
        public static List<HelpItems> GetAll(string Filepath)
        {
            List<HelpItems> items = new List<HelpItems>();

            string sql = "select * from HelpItems";

            OleDbConnection conn = new OleDbConnection(
            "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Filepath + ";Persist Security Info=False");

            OleDbCommand cmd = new OleDbCommand(sql, conn);
            conn.Open();
            try
            {

                OleDbDataReader rdr = cmd.ExecuteReader();


                while (rdr.Read())
                {
                    HelpItems tempItems = new HelpItems();
                    // Only WordID is filled; ID and Filepath stay default on the returned items.
                    tempItems.WordID = rdr.GetInt32(rdr.GetOrdinal("WordID"));

                    items.Add(tempItems);
                }


                rdr.Close();

            }
            finally
            {
                conn.Close();
            }

            return items;
        }
    }
}
