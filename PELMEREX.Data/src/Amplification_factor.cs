/*
 * Loads the Amplification_factor rows that belong to one family-drilling-method link and turns
 * each into an object holding a Rebar_diam and nine decimal columns named C12_15 through C50_60.
 * Family_drilling_method.GetAll calls GetAll once per link row and passes that row's own ID, so
 * every list here hangs off one link rather than off a family or a drilling method.
 */
using Helper;
using System.Collections.Generic;

namespace PELMEREX.Data
{
    public class Amplification_factor
    {
        public int ID { get; set; }
        public int Fam_Drilling_ID { get; set; }
        public int Rebar_diam { get; set; }
        public decimal C12_15 { get; set; }
        public decimal C16_20 { get; set; }
        public decimal C20_25 { get; set; }
        public decimal C25_30 { get; set; }
        public decimal C30_37 { get; set; }
        public decimal C35_45 { get; set; }
        public decimal C40_50 { get; set; }
        public decimal C45_55 { get; set; }
        public decimal C50_60 { get; set; }

        /// <summary>
        /// Returns an empty list, never null, when no row matches; rows keep the order the query
        /// returns them in, as no ORDER BY is given.
        /// </summary>
        internal static List<Amplification_factor> GetAll(int connection, int Fam_Drilling_ID)
        {
            var factors = new List<Amplification_factor>();

            string getinfo =
                "SELECT * FROM Amplification_factor " +
                "WHERE Fam_drilling_ID = " + Fam_Drilling_ID;

            GenericSQLiteTable all = HelperSQLite.getSelection(connection, getinfo);

            foreach (GenericSQLiteRow row in all.rows)
            {
                Amplification_factor ampl = new Amplification_factor();

                // The Fam_Drilling_ID read back from the row equals the argument passed in,
                // because the query selects only rows with that value.
                ampl.ID = row.GetInt("ID", true);
                ampl.Fam_Drilling_ID = row.GetInt("fam_drilling_ID", true);
                ampl.Rebar_diam = row.GetInt("rebar_diam", true);
                ampl.C12_15 = row.GetDecimal("C12_15", false);
                ampl.C16_20 = row.GetDecimal("C16_20", false);
                ampl.C20_25 = row.GetDecimal("C20_25", false);
                ampl.C25_30 = row.GetDecimal("C25_30", false);
                ampl.C30_37 = row.GetDecimal("C30_37", false);
                ampl.C35_45 = row.GetDecimal("C35_45", false);
                ampl.C40_50 = row.GetDecimal("C40_50", false);
                ampl.C45_55 = row.GetDecimal("C45_55", false);
                ampl.C50_60 = row.GetDecimal("C50_60", false);

                factors.Add(ampl);

            }

            return factors;
        }
    }
}
