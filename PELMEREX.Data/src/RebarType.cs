/*
 * Loads the whole rebartype table into objects with a name and three decimal values Fyk, Ftk and
 * Euk; Datafile.Load calls GetAll once and keeps the list in rebarTypes.
 */
using System.Collections.Generic;
using System.Text;
using Helper;

namespace PELMEREX.Data
{
    public class RebarType
    {
        public int ID { get; set; }
        public int User_ID { get; set; }
        public string Name { get; set; }
        public decimal Fyk { get; set; }
        public decimal Ftk { get; set; }
        public decimal Euk { get; set; }

        /// <summary>
        /// The query has no filter, so the list is shared by all families of the datafile rather
        /// than tied to a family or link; an empty table gives an empty list.
        /// </summary>
        internal static List<RebarType> GetAll(int connection)
        {
            var all = new List<RebarType>();

            string getinfo =
                "SELECT * FROM rebartype";


            GenericSQLiteTable table = HelperSQLite.getSelection(connection, getinfo);

            foreach (GenericSQLiteRow row in table.rows)
            {
                RebarType type = new RebarType();

                type.ID = row.GetInt("ID", true);
                type.User_ID = row.GetInt("userID", true);
                type.Name = row.GetString("name", true);
                type.Fyk = row.GetDecimal("fyk", false);
                type.Ftk = row.GetDecimal("ftk", false);
                type.Euk = row.GetDecimal("euk", false);

                all.Add(type);

            }

            return all;
            
        }
    }
}
