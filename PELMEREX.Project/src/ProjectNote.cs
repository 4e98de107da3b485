/*
 * Holds the free-text project header fields, all strings; Base creates one, deep-copies it in its
 * copy constructor and in Load, and serializes it with the rest of the project.
 */
namespace PELMEREX.Project
{
    public class ProjectNote
    {
        public string projectName { get; set; }
        public string referenceCode { get; set; }
        public string designOffice { get; set; }
        public string designPersonInCharge { get; set; }
        public string constructionOffice { get; set; }
        public string constructionPersonInCharge { get; set; }
        public string projectNoteText { get; set; }

        public ProjectNote()
        {
            // Every field starts as an empty string rather than null, so a new note serializes
            // with empty values.
            projectName = "";
            referenceCode = "";
            designOffice = "";
            designPersonInCharge = "";
            constructionOffice = "";
            constructionPersonInCharge = "";
            projectNoteText = "";
        }

        public ProjectNote(ProjectNote sourceData)
        {
            // Strings are immutable, so assigning them directly still gives an independent copy.
            projectName = sourceData.projectName;
            referenceCode = sourceData.referenceCode;
            designOffice = sourceData.designOffice;
            designPersonInCharge = sourceData.designPersonInCharge;
            constructionOffice = sourceData.constructionOffice;
            constructionPersonInCharge = sourceData.constructionPersonInCharge;
            projectNoteText = sourceData.projectNoteText;
        }
    }
}
