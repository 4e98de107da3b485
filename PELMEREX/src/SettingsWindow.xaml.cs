using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;

namespace PELMEREX
{
    /// <summary>
    /// Settings dialog: lets the user choose the folder projects and screenshots are saved to.
    /// savePath holds the choice after OK and the given folder otherwise.
    /// </summary>
    public partial class SettingsWindow : Window
    {
        public string savePath;

        public SettingsWindow(string savePath, string unpackDirectory)
        {
            InitializeComponent();

            this.savePath = savePath;
            txtSavePath.Text = savePath;

            // The program's icon, which the main window extracts to the unpack folder.
            if (File.Exists(unpackDirectory + "icon.ico"))
            {
                Icon = BitmapFrame.Create(new Uri(unpackDirectory + "icon.ico", UriKind.RelativeOrAbsolute));
            }
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
            fbd.SelectedPath = txtSavePath.Text;
            if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                txtSavePath.Text = fbd.SelectedPath;
            }
            fbd.Dispose();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            savePath = txtSavePath.Text;
            this.Close();
        }
    }
}
