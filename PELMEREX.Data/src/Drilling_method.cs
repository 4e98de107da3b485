/*
 * Loads the drilling methods a family uses and picks a display name for each in the currently
 * selected language. Family.GetAll passes its list of Family_drilling_method links to GetAll,
 * which queries each distinct method ID once, copies the row's int and decimal columns and
 * attaches the method's Drilling_method_info translations. The Method property calls GetMethod on
 * every read, so the name follows Helper.Helper.selectedLanguage as it is at that moment, not as
 * it was when the data was loaded.
 */
using Helper;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PELMEREX.Data
{
    public class Drilling_method
    {
        public int ID { get; set; }
        public int user_ID { get; set; }
        public int diam_without { get; set; }
        public decimal cmin_a_without_dmin { get; set; }
        public decimal cmin_b_without_dmin { get; set; }
        public decimal cmin_c_without_dmin { get; set; }
        public decimal cmin_a_without_dmaj { get; set; }
        public decimal cmin_b_without_dmaj { get; set; }
        public decimal cmin_c_without_dmaj { get; set; }
        public int diam_with { get; set; }
        public decimal cmin_a_with_dmin { get; set; }
        public decimal cmin_b_with_dmin { get; set; }
        public decimal cmin_c_with_dmin { get; set; }
        public decimal cmin_a_with_dmaj { get; set; }
        public decimal cmin_b_with_dmaj { get; set; }
        public decimal cmin_c_with_dmaj { get; set; }

        /// <summary>
        /// Name read from the method column; GetMethod returns it only when no translation rows
        /// were loaded for this method.
        /// </summary>
        protected string en_methodName{get;set;}
        public string Method
        {
            get
            {
                return GetMethod();
            }
        }

        public List<Drilling_method_info> infos;
        
        /// <summary>
        /// Distinct keeps first-seen order and drops repeats: links with method IDs 3, 3 and 5 lead
        /// to two queries and at most two methods, 3 then 5. A method ID with no matching row adds
        /// nothing, and an empty link list gives an empty list.
        /// </summary>
        internal static List<Drilling_method> GetAll(int connection, List<Family_drilling_method> list)
        {

            //create an empty list
            var methods = new List<Drilling_method>();


            //for every drilling method

            foreach(int methodID in list.Select(x => x.Drilling_method_ID).Distinct())
            {

                string getinfo =
                    "SELECT * FROM Drilling_method " +
                    "WHERE ID = " + methodID;

                GenericSQLiteTable all = HelperSQLite.getSelection(connection, getinfo);

                foreach (GenericSQLiteRow row in all.rows)
                {
                    //read all information
                    Drilling_method meth = new Drilling_method();
                    
                    meth.ID = row.GetInt("ID", true);
                    meth.user_ID = row.GetInt("userID", true);
                    meth.diam_without = row.GetInt("diamWithout", true);
                    meth.cmin_a_without_dmin = row.GetDecimal("cmin_a_without_dmin", false);
                    meth.cmin_b_without_dmin = row.GetDecimal("cmin_b_without_dmin",false);
                    meth.cmin_c_without_dmin = row.GetDecimal("cmin_c_without_dmin", false);
                    meth.cmin_a_without_dmaj = row.GetDecimal("cmin_a_without_dmaj", false);
                    meth.cmin_b_without_dmaj = row.GetDecimal("cmin_b_without_dmaj", false);
                    meth.cmin_c_without_dmaj = row.GetDecimal("cmin_c_without_dmaj", false);
                    meth.diam_with = row.GetInt("diam_with", true);
                    meth.cmin_a_with_dmin = row.GetDecimal("cmin_a_with_dmin", false);
                    meth.cmin_b_with_dmin = row.GetDecimal("cmin_b_with_dmin", false);
                    meth.cmin_c_with_dmin = row.GetDecimal("cmin_c_with_dmin", false);
                    meth.cmin_a_with_dmaj = row.GetDecimal("cmin_a_with_dmaj", false);
                    meth.cmin_b_with_dmaj = row.GetDecimal("cmin_b_with_dmaj", false);
                    meth.cmin_c_with_dmaj = row.GetDecimal("cmin_c_with_dmaj", false);
                    meth.en_methodName = row.GetString("method", true);
                    // Each method runs one more query for its translations on the same connection,
                    // so the caller must keep that connection open until GetAll returns.
                    meth.infos = Drilling_method_info.GetAll(connection, meth.ID);

                    //add it to the list
                    methods.Add(meth);

                }
                



            }


            return methods;
        }

        public string GetMethod()
        {
            //get the string translation
            string value = this.en_methodName;

            // When infos holds entries, one with languageID 1 is expected, since the null that
            // FirstOrDefault would otherwise return is read straight away.
            if (infos.Count > 0)
            {
                //get the first item with language 1= english
                value = infos.Where(x => x.languageID == 1).FirstOrDefault().translation;

                //get the translation for the selected Language
                int langID = Helper.Helper.selectedLanguage.ID;
                Drilling_method_info langValue = infos.Where(x => x.languageID == langID).FirstOrDefault();
                // The selected language wins only when it has a row with a non-empty translation;
                // for example, with language 2 selected and its translation empty, the language 1
                // text is kept.
                if (langValue != null && langValue.translation.Length > 0)
                {
                    value = langValue.translation;
                }
            }

            return value;
        }
    }
}
