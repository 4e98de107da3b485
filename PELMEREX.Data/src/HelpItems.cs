/*
 * Reads every row of the helpfiles table into ID and WordID pairs; Datafile.Load calls GetAll once
 * and stores the list in helpItems.
 */
using Helper;
using System.Collections.Generic;

namespace PELMEREX.Data
{
    public class HelpItems
    {


        public int ID;

        /// <summary>
        /// Identification of the word in the word table
        /// </summary>
        public int WordID;

        /// <summary>
        /// No WHERE clause is used, so the list is the same for every family and every datafile
        /// row.
        /// </summary>
        internal static List<HelpItems> GetAll(int connection)
        {
            var helpItems = new List<HelpItems>();

            string getinfo =
                "SELECT * FROM helpfiles";

            GenericSQLiteTable all = HelperSQLite.getSelection(connection, getinfo);


            foreach (GenericSQLiteRow row in all.rows)
            {
                //read all information
                HelpItems help = new HelpItems();
                help.ID = row.GetInt("ID", true);
                help.WordID = row.GetInt("wordID", true);
          
                helpItems.Add(help);

            }
            return helpItems;    
        }

    }
}
