/*
 * Loads the Ult_bond_resistance rows for one family-drilling-method link, each with a Rebar_diam
 * and nine decimal columns C12_15 through C50_60, the same layout Amplification_factor uses.
 * Family_drilling_method.GetAll calls GetAll with the link row's own ID and stores the result in
 * ult_bond_resistances.
 */
using Helper;
using System.Collections.Generic;

namespace PELMEREX.Data
{
    public class Ult_bond_resistance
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
        /// A link with no rows gives an empty list, not null; the rows come back in whatever order
        /// the query returns, since no ORDER BY is given.
        /// </summary>
        internal static List<Ult_bond_resistance> GetAll(int connection, int Fam_Drilling_ID)
        {
            var ult = new List<Ult_bond_resistance>();

            string getinfo =
                "SELECT * FROM Ult_bond_resistance " +
                "WHERE fam_drilling_ID = " + Fam_Drilling_ID;

            GenericSQLiteTable all = HelperSQLite.getSelection(connection, getinfo);

            foreach (GenericSQLiteRow row in all.rows)
            {
                Ult_bond_resistance ult_res = new Ult_bond_resistance();

                ult_res.ID = row.GetInt("ID", true);
                // This equals the Fam_Drilling_ID argument, since the query selects only rows with
                // that value.
                ult_res.Fam_Drilling_ID = row.GetInt("fam_drilling_ID", true);
                ult_res.Rebar_diam = row.GetInt("rebar_diam", true);
                ult_res.C12_15 = row.GetDecimal("C12_15", false);
                ult_res.C16_20 = row.GetDecimal("C16_20", false);
                ult_res.C20_25 = row.GetDecimal("C20_25", false);
                ult_res.C25_30 = row.GetDecimal("C25_30", false);
                ult_res.C30_37 = row.GetDecimal("C30_37", false);
                ult_res.C35_45 = row.GetDecimal("C35_45", false);
                ult_res.C40_50 = row.GetDecimal("C40_50", false);
                ult_res.C45_55 = row.GetDecimal("C45_55", false);
                ult_res.C50_60 = row.GetDecimal("C50_60", false);

                ult.Add(ult_res);

            }

            return ult;

        }
    }
}
