/*
 * Builds a small fixed dialog in code with a progress bar and a Cancel button, both kept public
 * for the code that runs the download. The button only sets stopped; the form neither closes nor
 * stops anything itself, so that code must read stopped.
 */
using System;
using System.Windows.Forms;

namespace Updater
{
    /// <summary>
    /// Window showing the installer download; button1 cancels it
    /// </summary>
    public class UpdaterProgress : Form
    {
        public Button button1;
        public ProgressBar progressBar1;
        /// <summary>
        /// Cancel sets this once, and nothing here resets it.
        /// </summary>
        public Boolean stopped = false;

        public UpdaterProgress()
        {
            this.progressBar1 = new ProgressBar();
            this.button1 = new Button();
            // Layout is held back until both controls are set up and added.
            this.SuspendLayout();
            this.progressBar1.Location = new System.Drawing.Point(12, 12);
            this.progressBar1.Size = new System.Drawing.Size(360, 23);
            this.button1.Location = new System.Drawing.Point(297, 45);
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.Text = "Cancel";
            this.button1.Click += new EventHandler(this.button1_Click);
            this.ClientSize = new System.Drawing.Size(384, 80);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ControlBox = false;
            this.Text = "Updater";
            this.ResumeLayout(false);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            stopped = true;
        }
    }
}
