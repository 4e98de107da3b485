using Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PELMEREX.Data
{
    /// <summary>
    /// A product family with its drilling-method links and per-language texts; the text properties
    /// are computed again on every read.
    /// </summary>
    public class Family
    {
        public List<Family_drilling_method> family_drilling_methods;
        public List<Drilling_method> drilling_methods;
        public List<FamilyInformation> family_infos;
        public int ID { get; set; }
        public int ImgID { get; set; }
        public int DatafileID { get; set; }
        public int Sort { get; set; }
        public int LanguageID { get; set; }
        public int ParentID { get; set; }
        public int UserId { get; set; }
        public string OldID { get; set; }
        public string OldParentID { get; set; }
        public int PDFInstallID { get; set; }
        public double Short_term_temp { get; set; }
        public double Long_term_temp { get; set; }
        public bool Dry { get; set; }
        public bool Wet { get; set; }

        public string Name{
            get
            {
                return GetName();
            }
        }
        public string Approval{
            get
            {
                return GetApproval();
            }
        }
        public string Type{
            get
            {
                return GetFamilyType();
            }
        }
        public string Text {
            get
            {
                return GetText();
            }
        }
        public int PdfID
        {
            get
            {
                return GetPdfID();
            }
        }
        public int PdfApprovalID {
            get
            {
                return GetPdfApprovalID();
            }
        }

        /// <summary>
        /// Loads the families of one datafile and, for each, its drilling-method links, the methods
        /// they use, and its translations.
        /// </summary>
        internal static List<Family> GetAll(int connection, int datafileID)
        {
            //create an empty list
            var families = new List<Family>();


            //for every family with this datafile

            //look for information in the other tables to get all info about family.
            string getinfo =
                "SELECT * FROM Family " +
                "WHERE DatafileID = " + datafileID;

            GenericSQLiteTable all = HelperSQLite.getSelection(connection, getinfo);

            foreach (GenericSQLiteRow row in all.rows)
            {
                //read all information
                Family fam = new Family();
                fam.ID = row.GetInt("ID", true);
                fam.ImgID = row.GetInt("imgID", true);
                fam.DatafileID = row.GetInt("datafileID", true);
                fam.ParentID = row.GetInt("parentID", true);
                fam.UserId = row.GetInt("userID", true);
                fam.OldID = row.GetString("OldID", true);
                fam.OldParentID = row.GetString("OldParentID", true);
                fam.Sort = row.GetInt("sort", true);
                fam.Short_term_temp = row.GetDouble("short_term_temp", false);
                fam.Long_term_temp = row.GetDouble("long_term_temp", false);
                fam.Dry = row.GetBool("dry", false);
                fam.Wet = row.GetBool("wet", false);
                fam.PDFInstallID = row.GetInt("installationID", true);
                // Links must be loaded before the methods, because the distinct method IDs are
                // taken from them.
                fam.family_drilling_methods = Family_drilling_method.GetAll(connection, fam.ID);
                fam.drilling_methods = Drilling_method.GetAll(connection, fam.family_drilling_methods);
                fam.family_infos = FamilyInformation.GetAll(connection, fam.ID);


                families.Add(fam);

            }

            return families;
        }

        /// <summary>
        /// The English row (language 1) must exist, or this throws; the selected language wins only
        /// when its anchor is non-empty.
        /// </summary>
        public string GetName()
        {
            //get the first item with language 1= english
            string value = family_infos.Where(x => x.LanguageID == 1).FirstOrDefault().Anchor;

            //choose the field which is filled out based on the language ID of the last selected language
            //else english will be choosen
            int langID = Helper.Helper.selectedLanguage.ID;
            // Where several rows share a language, only the first one returned counts.
            FamilyInformation langValue = family_infos.Where(x => x.LanguageID == langID).FirstOrDefault();
            if (langValue != null && langValue.Anchor.Length > 0)
            {
                value = langValue.Anchor;
            }

            return value;
        }

        /// <summary>
        /// Same fallback as GetName, applied to the approval text.
        /// </summary>
        public string GetApproval()
        {
            //get the first item with language 1= english
            string value = family_infos.Where(x => x.LanguageID == 1).FirstOrDefault().Approval;

            //choose the field which is filled out based on the language ID of the last selected language
            //else english will be choosen
            int langID = Helper.Helper.selectedLanguage.ID;
            FamilyInformation langValue = family_infos.Where(x => x.LanguageID == langID).FirstOrDefault();
            if (langValue != null && langValue.Approval.Length > 0)
            {
                value = langValue.Approval;
            }

            return value;
        }

        /// <summary>
        /// Same fallback as GetName, applied to the type text.
        /// </summary>
        public string GetFamilyType()
        {
            //get the first item with language 1= english
            string value = family_infos.Where(x => x.LanguageID == 1).FirstOrDefault().Type;

            //choose the field which is filled out based on the language ID of the last selected language
            //else english will be choosen
            int langID = Helper.Helper.selectedLanguage.ID;
            FamilyInformation langValue = family_infos.Where(x => x.LanguageID == langID).FirstOrDefault();
            if (langValue != null && langValue.Type.Length > 0)
            {
                value = langValue.Type;
            }

            return value;
        }

        /// <summary>
        /// Same fallback as GetName, applied to the descriptive text.
        /// </summary>
        public string GetText()
        {
            //get the first item with language 1= english
            string value = family_infos.Where(x => x.LanguageID == 1).FirstOrDefault().Text;

            //choose the field which is filled out based on the language ID of the last selected language
            //else english will be choosen
            int langID = Helper.Helper.selectedLanguage.ID;
            FamilyInformation langValue = family_infos.Where(x => x.LanguageID == langID).FirstOrDefault();
            if (langValue != null && langValue.Text.Length > 0)
            {
                value = langValue.Text;
            }

            return value;
        }

        /// <summary>
        /// Zero means no PDF for that language, so the English ID is used instead; e.g. a German ID
        /// of 0 with an English ID of 12 gives 12.
        /// </summary>
        public int GetPdfID()
        {
            //get the first item with language 1= english
            int value = family_infos.Where(x => x.LanguageID == 1).FirstOrDefault().PdfID;

            //choose the field which is filled out based on the language ID of the last selected language
            //else english will be choosen
            int langID = Helper.Helper.selectedLanguage.ID;
            FamilyInformation langValue = family_infos.Where(x => x.LanguageID == langID).FirstOrDefault();
            // Zero is the "unset" marker here, in place of an empty string.
            if (langValue != null && langValue.PdfID !=0)
            {
                value = langValue.PdfID;
            }

            return value;
        }

        /// <summary>
        /// Same zero-means-unset fallback as GetPdfID, applied to the approval PDF.
        /// </summary>
        public int GetPdfApprovalID()
        {
            //get the first item with language 1= english
            int value = family_infos.Where(x => x.LanguageID == 1).FirstOrDefault().PdfApprovalID;

            //choose the field which is filled out based on the language ID of the last selected language
            //else english will be choosen
            int langID = Helper.Helper.selectedLanguage.ID;
            FamilyInformation langValue = family_infos.Where(x => x.LanguageID == langID).FirstOrDefault();
            if (langValue != null && langValue.PdfApprovalID != 0)
            {
                value = langValue.PdfApprovalID;
            }

            return value;
        }
    }
}
