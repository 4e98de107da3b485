using System.Collections.Generic;
using Helper;

namespace PELMEREX.Data
{
    /// <summary>
    /// Root of the catalogue: one row of the Datafile table plus everything loaded beneath it.
    /// </summary>
    public class Datafile
    {
        public int ID { get; set; }
        public int UserID { get; set; }
        public string Name { get; set; }

        //list with all families
        public List<Family> families;

        //list with all helpitems
        public List<HelpItems> helpItems;

        //list with all rebartypes
        public List<RebarType> rebarTypes;
        
        //the path to this catalogue file
        public string filepath = "";

        //constructor
        public Datafile(string path)
        {
            //set the path
            this.filepath = path;
        }

        /// <summary>
        /// Reads the whole file into memory in a single pass; families depend on this.ID, so ID
        /// must be read first.
        /// </summary>
        public void Load()
        {
            //the sql query to read the Datafile row
            string sql = "SELECT * FROM Datafile";

            //load the file
            int connection = HelperSQLite.getConnectionID(this.filepath);
            // The finally block closes the connection even when a read or a nested load throws.
            try
            {
                // Only the first row is used; an empty Datafile table makes rows[0] throw.
                GenericSQLiteRow result =  HelperSQLite.getSelection(connection, sql).rows[0];

                //get all items
                this.ID = result.GetInt("ID", true);
                this.UserID = result.GetInt("UserID", true);
                this.Name = result.GetString("Name", true);
                // Families are filtered by this datafile's ID, while rebar types and help items
                // are loaded for the whole file.
                this.families = Family.GetAll(connection, this.ID);
                this.rebarTypes = RebarType.GetAll(connection);
                this.helpItems = HelpItems.GetAll(connection);
            }
            finally
            {
                HelperSQLite.closeConnection(connection);
            }
            
            
        }

    }
}
