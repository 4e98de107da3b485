/*
 * Loads the diameter values stored for one family-drilling-method link;
 * Family_drilling_method.GetAll calls GetAll with the link row's ID and keeps the result in its
 * drilling_method_diam list.
 */
using Helper;
using System.Collections.Generic;

namespace PELMEREX.Data
{
    public class Drilling_method_diam
    {
        public int ID { get; set; }
        public int Fam_drilling_ID { get; set; }
        public int diameter { get; set; }

        /// <summary>
        /// Gives one object per matching row, or an empty list when there are none; the rows are
        /// not sorted.
        /// </summary>
        internal static List<Drilling_method_diam> GetAll(int connection, int Fam_Drilling_ID)
        {
            var diams = new List<Drilling_method_diam>();

            string getinfo =
                "SELECT * FROM Drilling_method_diam " +
                "WHERE Fam_drilling_ID = " + Fam_Drilling_ID;

            GenericSQLiteTable all = HelperSQLite.getSelection(connection, getinfo);

            foreach (GenericSQLiteRow row in all.rows)
            {
                Drilling_method_diam diam = new Drilling_method_diam();

                diam.ID = row.GetInt("ID", true);
                diam.Fam_drilling_ID = row.GetInt("Fam_drilling_ID", true);
                diam.diameter = row.GetInt("diameter", true);

                diams.Add(diam);
            }

            return diams;
        }
    }
}
