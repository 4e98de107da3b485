using System.Collections.Generic;
using System.Data.OleDb;

namespace PELRETIX.Data
{
    /// <summary>
    /// One row of the Family table. ID is the FamilyID that AnchorBaseMaterial, FamilyBaseMaterial and AnchorBulk_Strenght link to.
    /// </summary>
    public class Family
    {
        public int ID { get; set; }

        /// <summary>
        /// Return all instances in database.
        /// </summary>
        /// <param name="Filepath"></param>
        /// <returns></returns>
        public static List<Family> GetAll(string Filepath)
        {
            List<Family> families = new List<Family>();

            string sql = "select * from Family";

            OleDbConnection conn = new OleDbConnection(
            "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Filepath + ";Persist Security Info=False");

            OleDbCommand cmd = new OleDbCommand(sql, conn);
            conn.Open();
            try
            {
                OleDbDataReader rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    Family tempFamily = new Family();
                    tempFamily.ID = rdr.GetInt32(rdr.GetOrdinal("ID"));

                    families.Add(tempFamily);
                }

                rdr.Close();
            }
            finally
            {
                conn.Close();
            }

            return families;
        }
    }
}
