using System.Collections.Generic;
using System.Data.OleDb;

namespace PELRETIX.Data
{
    /// <summary>
    /// One row of the Anchor table. ID is the AnchorID that AnchorBaseMaterial, AnchorBulk_Strenght and Assortment link to.
    /// </summary>
    public class Anchor
    {
        public int ID { get; set; }

        /// <summary>
        /// Return all instances in database.
        /// </summary>
        /// <param name="Filepath"></param>
        /// <returns></returns>
        public static List<Anchor> GetAll(string Filepath)
        {
            List<Anchor> anchors = new List<Anchor>();

            string sql = "select * from Anchor";

            OleDbConnection conn = new OleDbConnection(
            "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Filepath + ";Persist Security Info=False");

            OleDbCommand cmd = new OleDbCommand(sql, conn);
            conn.Open();
            try
            {
                OleDbDataReader rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    Anchor tempAnchor = new Anchor();
                    tempAnchor.ID = rdr.GetInt32(rdr.GetOrdinal("ID"));

                    anchors.Add(tempAnchor);
                }

                rdr.Close();
            }
            finally
            {
                conn.Close();
            }

            return anchors;
        }
    }
}
