/*
 * Holds one language's texts and PDF IDs for a family, loaded per family by Family.GetAll.
 * Family's Name, Approval, Type, Text, PdfID and PdfApprovalID getters each start from the
 * LanguageID 1 entry and switch to the selected language's entry when its field is non-empty, or
 * non-zero for the two IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Helper;

namespace PELMEREX.Data
{
    public class FamilyInformation
    {
        public int ID { get; set; }
        public int FamilyID { get; set; }

        public int LanguageID { get; set; }
        
        public string Anchor
        {
            get;
            set;
        }


        public string Approval { get; set; }
        

        public string Type { get; set; }

        public string Text { get; set; }


        /// <summary>
        /// Zero counts as unset: Family.GetPdfID then keeps the language 1 value, so a language
        /// with PdfID 0 falls back rather than returning 0.
        /// </summary>
        public int PdfID { get; set; }


        public int PdfApprovalID { get; set; }

        /// <summary>
        /// Returns every language row for the family, so a family stored in two languages yields
        /// two entries.
        /// </summary>
        internal static List<FamilyInformation> GetAll(int connection, int familyID)
        {
            var infos = new List<FamilyInformation>();

            string getinfo =
                "select * from " +
                "family_information" +
                " WHERE familyID = " + familyID;

            GenericSQLiteTable all = HelperSQLite.getSelection(connection, getinfo);

            foreach (GenericSQLiteRow row in all.rows)
            {
                //read all information
                FamilyInformation fam = new FamilyInformation();
                fam.ID = row.GetInt("ID", true);
                fam.FamilyID = row.GetInt("familyID", true);
                fam.LanguageID = row.GetInt("languageID", true);
                fam.Anchor = row.GetString("anchor", true);
                fam.Approval = row.GetString("approval", true);
                fam.Type = row.GetString("type", true);
                fam.Text = row.GetString("text", true);

                fam.PdfID = row.GetInt("PdfID", true);
                fam.PdfApprovalID = row.GetInt("PdfApprovalID", true);


                infos.Add(fam);

            }
            return infos;
        }
    }
}
