/*
 * Loads the Installation_data rows for one family-drilling-method link, one object per row with
 * its Rebar_diam, Drill_bit_diam, Max_embed_depth and Brush_diameter;
 * Family_drilling_method.GetAll calls GetAll with the link row's ID.
 */
using System.Collections.Generic;
using Helper;

namespace PELMEREX.Data
{
    public class Installation_data
    {
        public int ID { get; set; }
        public int Fam_Drilling_ID { get; set; }
        public int Rebar_diam { get; set; }
        public int Drill_bit_diam { get; set; }
        public int Max_embed_depth { get; set; }
        public decimal Brush_diameter { get; set; }

        /// <summary>
        /// Returns an empty list when the link has no rows; several rows with the same Rebar_diam
        /// would all be kept, as nothing here checks for duplicates.
        /// </summary>
        internal static List<Installation_data> GetAll(int connection, int Fam_Drilling_ID)
        {
            var inst_data = new List<Installation_data>();

            string getinfo =
                "SELECT * FROM Installation_data " +
                "WHERE Fam_Drilling_ID = " + Fam_Drilling_ID;

            GenericSQLiteTable all = HelperSQLite.getSelection(connection, getinfo);

            foreach (GenericSQLiteRow row in all.rows)
            {
                Installation_data installation_data = new Installation_data();

                installation_data.ID = row.GetInt("ID", true);
                installation_data.Fam_Drilling_ID = row.GetInt("Fam_Drilling_ID", true);
                installation_data.Rebar_diam = row.GetInt("Rebar_diam", true);
                installation_data.Drill_bit_diam = row.GetInt("Drill_bit_diam", true);
                installation_data.Max_embed_depth = row.GetInt("Max_embed_depth", true);
                // Brush_diameter is the only decimal column; the other values are ints.
                installation_data.Brush_diameter = row.GetDecimal("Brush_diameter", false);

                inst_data.Add(installation_data);
            }

            return inst_data;
        }
    }
}
