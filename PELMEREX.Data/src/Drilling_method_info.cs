using System.Collections.Generic;
using Helper;

namespace PELMEREX.Data
{
    /// <summary>
    /// Data model to hold Drilling_method_information Strings for the Drilling Methods
    /// </summary>
    public class Drilling_method_info
    {
        /// <summary>
        /// Data ID
        /// </summary>
        public int ID;
        /// <summary>
        /// The Drilling method ID
        /// </summary>
        public int drillingMethodID;
        /// <summary>
        /// Language ID
        /// </summary>
        public int languageID;
        /// <summary>
        /// The translation for the input language
        /// </summary>
        public string translation;

        /// <summary>
        /// Returns every translation for one drilling method, which may be one per language, or an
        /// empty list when none exist.
        /// </summary>
        internal static List<Drilling_method_info> GetAll(int connection, int methodId)
        {
            var infos = new List<Drilling_method_info>();

            // The leading space before WHERE keeps the two concatenated strings from running
            // together.
            string getinfo =
                "SELECT * FROM drilling_method_information" +
                " WHERE drillingMethodID = " + methodId;

            GenericSQLiteTable all = HelperSQLite.getSelection(connection, getinfo);

            foreach (GenericSQLiteRow row in all.rows)
            {
                var info = new Drilling_method_info();

                info.ID = row.GetInt("ID", true);
                info.drillingMethodID = row.GetInt("drillingMethodID", true);
                info.languageID = row.GetInt("languageID", true);
                info.translation = row.GetString("translation", true);

                infos.Add(info);

            }

            return infos;
        }
    }
}
