/*
 * Links a family to a drilling method and loads the per-link tables beneath it. GetAll reads the
 * link rows for one family and, for each, runs four further queries keyed by the link's own ID,
 * filling the bond resistance, installation data, amplification factor and diameter lists.
 * Family.GetAll then hands the whole list to Drilling_method.GetAll, which uses Drilling_method_ID
 * to load the methods themselves.
 */
using Helper;
using System.Collections.Generic;

namespace PELMEREX.Data
{
    public class Family_drilling_method
    {
        public int ID { get; set; }
        public int Family_ID { get; set; }
        public int Drilling_method_ID { get; set; }

        //all Ult_bond_resistance for this family and drilling method
        public List<Ult_bond_resistance> ult_bond_resistances;
        
        //all installation data for this family and drilling method
        public List<Installation_data> installation_data;

        //all Amplification factors for this family and drilling method
        public List<Amplification_factor> amplification_factors;

        //the drilling method diams
        public List<Drilling_method_diam> drilling_method_diam;

        internal static List<Family_drilling_method> GetAll(int connection, int familyID)
        {
            var family_drill_meths = new List<Family_drilling_method>();

            string getinfo =
                "SELECT * FROM " +
                "family_drilling_method" +
                " WHERE familyID = " + familyID;

            GenericSQLiteTable all = HelperSQLite.getSelection(connection, getinfo);

            foreach (GenericSQLiteRow row in all.rows)
            {

                var meth = new Family_drilling_method();
                meth.ID = row.GetInt("ID", true);
                meth.Family_ID = row.GetInt("familyID", true);
                meth.Drilling_method_ID = row.GetInt("drilling_method_ID", true);
                // The child tables filter on this link ID, not on Family_ID or Drilling_method_ID,
                // so a family with three links costs twelve extra queries, all on the caller's
                // open connection.
                meth.ult_bond_resistances = Ult_bond_resistance.GetAll(connection, meth.ID);
                meth.installation_data = Installation_data.GetAll(connection, meth.ID);
                meth.amplification_factors = Amplification_factor.GetAll(connection, meth.ID);
                meth.drilling_method_diam = Drilling_method_diam.GetAll(connection, meth.ID);

                family_drill_meths.Add(meth);
            }


            return family_drill_meths;
        }
    }
}
