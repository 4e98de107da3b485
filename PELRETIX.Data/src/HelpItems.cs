/*
 * Reads and writes rows of the HelpItems table, each pairing an ID with a WordID, in a Jet
 * database file. Insert and Load use the instance's Filepath and ID, so both must be set before
 * the call. GetAll takes the path as an argument and returns new objects. Each method opens its
 * own connection and closes it in a finally block.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.OleDb;

namespace PELRETIX.Data
{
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

            // OleDb matches parameters by position, so they are added in the same order as the
            // columns listed.
            cmd.CommandText =
                "INSERT INTO HelpItems (ID,WordID) " +
                "VALUES(@ID,@WordID)";

            cmd.Parameters.AddWithValue("@ID", ID);
            cmd.Parameters.AddWithValue("@WordID", WordID);


            try
            {
                cmd.ExecuteNonQuery();
            }
            finally
            {
                con.Close();
            }
        }

        public void Load()
        {
            OleDbConnection conn = new OleDbConnection(
            "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + this.Filepath + ";Persist Security Info=False");
            conn.Open();

            string sql = "select * from HelpItems where ID=@ID";
            OleDbCommand cmd = new OleDbCommand(sql, conn);
            // ID must be set before Load. If no row has that ID, WordID keeps whatever value it
            // held before.
            cmd.Parameters.AddWithValue("@ID", ID);

            try
            {
                OleDbDataReader rdr = cmd.ExecuteReader();

                // Only the row with this object's ID is read; if several match, the last one wins.
                while (rdr.Read())
                {
                    ID = rdr.GetInt32(rdr.GetOrdinal("ID"));
                    WordID = rdr.GetInt32(rdr.GetOrdinal("WordID"));
                }
                rdr.Close();
                cmd.Dispose();
            }
            finally
            {
                conn.Close();
            }

        }
        /// <summary>
        /// Return all instances in database.
        /// </summary>
        /// <param name="Filepath"></param>
        /// <returns></returns>
        public static List<HelpItems> GetAll(string Filepath)
        {
            // An empty table gives an empty list, not null.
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
                    // Filepath stays default on the returned items.
                    tempItems.ID = rdr.GetInt32(rdr.GetOrdinal("ID"));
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
