/*
 * Reads every row of the Temperature table from a Jet database file and keeps only each row's
 * integer ID; an empty table gives an empty list.
 */
using System.Collections.Generic;
using System.Data.OleDb;

namespace PELRETIX.Data
{
    /// <summary>
    /// One row of the Temperature table. ID is the row's key.
    /// </summary>
    public class Temperature
    {
        public int ID { get; set; }

        /// <summary>
        /// Return all instances in database.
        /// </summary>
        /// <param name="Filepath"></param>
        /// <returns></returns>
        public static List<Temperature> GetAll(string Filepath)
        {
            List<Temperature> temperatures = new List<Temperature>();

            string sql = "select * from Temperature";

            OleDbConnection conn = new OleDbConnection(
            "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Filepath + ";Persist Security Info=False");

            OleDbCommand cmd = new OleDbCommand(sql, conn);
            // Open is outside the try, so a failed open throws before finally; at that point there
            // is no open connection to close.
            conn.Open();
            try
            {
                OleDbDataReader rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    Temperature tempTemperature = new Temperature();
                    // GetInt32 throws if ID is NULL or is not a 32-bit integer.
                    tempTemperature.ID = rdr.GetInt32(rdr.GetOrdinal("ID"));

                    temperatures.Add(tempTemperature);
                }

                rdr.Close();
            }
            finally
            {
                // Closes the connection even when a read throws.
                conn.Close();
            }

            return temperatures;
        }
    }
}
