using System.ComponentModel;
using System.Windows;

namespace PELMEREX
{
    /// <summary>
    /// Project data dialog: edits a copy of the project's note, which the caller takes back from
    /// projectNote once the window has closed.
    /// </summary>
    public partial class ProjectNote : Window
    {
        public Project.ProjectNote projectNote;

        public ProjectNote(Project.ProjectNote note, MainWindow pform)
        {
            InitializeComponent();
            this.Owner = pform;

            projectNote = new Project.ProjectNote(note);
            txtProjectName.Text = projectNote.projectName;
            txtReferenceCode.Text = projectNote.referenceCode;
            txtDesignOffice.Text = projectNote.designOffice;
            txtDesignPersonInCharge.Text = projectNote.designPersonInCharge;
            txtConstructionOffice.Text = projectNote.constructionOffice;
            txtConstructionPersonInCharge.Text = projectNote.constructionPersonInCharge;
            txtProjectNoteText.Text = projectNote.projectNoteText;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// However the window is closed, the note keeps what the boxes hold.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            projectNote.projectName = txtProjectName.Text;
            projectNote.referenceCode = txtReferenceCode.Text;
            projectNote.designOffice = txtDesignOffice.Text;
            projectNote.designPersonInCharge = txtDesignPersonInCharge.Text;
            projectNote.constructionOffice = txtConstructionOffice.Text;
            projectNote.constructionPersonInCharge = txtConstructionPersonInCharge.Text;
            projectNote.projectNoteText = txtProjectNoteText.Text;
        }
    }
}
