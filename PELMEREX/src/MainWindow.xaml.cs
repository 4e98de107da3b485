/*
 * Code-behind for the main window that turns user actions into changes on the shared projectData
 * model and then refreshes the input panels, the calculation and the 3D view. Each check box
 * handler follows the same order: it enables or disables the controls it governs, writes the
 * matching flag into projectData, calls StartCalculation where the result depends on that flag,
 * updates element opacity and finally invalidates glControl so the scene is redrawn. The
 * rebar-type buttons open a modal Rebar dialog, rebuild rebarTypeList and restore a sensible combo
 * selection. The screenshot and PDF buttons write into the folder chosen by GetUserSaveFolder, and
 * any exception is shown to the user in a message box.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using PELMEREX.Data;
using Helper;
using PELMEREX.Project;
using PELMEREX.Calculate;
using PELMEREX.Graphics3D;
using PELMEREX.Pdf;
using TORNEVAN.Splashscreen;
using CommonData;
using Settings;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using OpenTK.Graphics.OpenGL;
using OpenTK.Platform;
using OpenTK.Graphics;

namespace PELMEREX
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// OpenGL control for the structure view; handlers call Invalidate on it after model
        /// changes so the scene is repainted.
        /// </summary>
        private CustomGLControl glControl;
        private WinLabel pickingPopup;
        private CommonData.Label pickingLabel;
        public bool isDebug = false;
        /// <summary>
        /// Shared project model that every handler reads and writes; most handlers skip their model
        /// writes while it is null.
        /// </summary>
        public Project.Base projectData;
        public bool restart = false;
        public Settings.Settings userSettings;
        public string settingsPath = "";
        public int userID = 0;
        /// <summary>
        /// Set while a project is being opened, so the installation length handlers keep a length
        /// read from the file instead of resetting it to 0.
        /// </summary>
        public bool loading = false;
        public bool calculationDone = false;
        public Data.Datafile REBdataMDB;
        private Splash winSplash;
        private ProjectNote winProjectNote;
        /// <summary>
        /// The most recent rebar dialog, kept so its selectedRebar can be read after ShowDialog
        /// returns.
        /// </summary>
        private Rebar winRebar;

        #region Old Structure Click Methods

        /// <summary>
        /// Opens the rebar type dialog for the existing structure, then rebinds cmbOSRebarType and
        /// picks which entry is selected.
        /// </summary>
        private void btnOSRebarType_Click(object sender, RoutedEventArgs e)
        {
            // generate rebar type list:
            winRebar = new Rebar(this, REBdataMDB.rebarTypes);
            // ShowDialog blocks until the dialog closes, so the list is rebuilt only after any
            // edits made there.
            winRebar.ShowDialog();
            PopulateRebarTypeList();
            cmbOSRebarType.ItemsSource = rebarTypeList;
            // Refresh makes the combo re-read its items even when ItemsSource is given the same
            // list object it already had.
            cmbOSRebarType.Items.Refresh();
            if (winRebar.selectedRebar != null)
            {
                // A rebar picked in the dialog takes priority; FindIndex gives -1 when its id is
                // not in the list, and a SelectedIndex of -1 leaves the combo with no selection.
                cmbOSRebarType.SelectedIndex = rebarTypeList.FindIndex(x => (x.id == winRebar.selectedRebar.id));
            }
            else
            {
                // With nothing picked, the existing structure's current rebar type is kept if it
                // is still listed; otherwise the first entry is used, e.g. an old id missing from
                // the list makes FindIndex return -1, so index 0 is selected.
                int oldID = projectData.existingStructure.rebarType.id;
                if (rebarTypeList.FindIndex(x => (x.id == oldID)) < 0)
                {
                    cmbOSRebarType.SelectedIndex = 0;
                }
                else
                {
                    cmbOSRebarType.SelectedIndex = rebarTypeList.FindIndex(x => (x.id == oldID));
                }
            }
        }

        #endregion

        #region Toolbar Button Click Methods

        /// <summary>
        /// Saves a screenshot of the GL view into the user's save folder, named after the current
        /// time, and reports that folder.
        /// </summary>
        private void btnScreenshot_Click(object sender, RoutedEventArgs e)
        {
            string pathToUserFolders = GetUserSaveFolder();

            try
            {
                // The name uses the current local time down to the second; the control's current
                // width and height are passed along with the fixed sizes.
                HelperGL.TakeScreen(2200, 1800, glControl.Width, glControl.Height, true, pathToUserFolders, DateTime.Now.ToString("yyyyMMddHHmmss"));
                MessageBox.Show(Helper.Helper.getWords("0393") + " " + pathToUserFolders);
            }
            catch (Exception ex)
            {
                // Any failure is shown as the full exception text and the window stays open.
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// The user's save folder; when it does not exist the user is told, and the user's
        /// documents folder is used this time only (the saved setting is not changed).
        /// </summary>
        private string GetUserSaveFolder()
        {
            string pathToUserFolders = userSettings.savePath;

            // check if user save folder exists, if not notify the user and make it the user's documents folder
            if (!Directory.Exists(pathToUserFolders))
            {
                // A Windows Forms message box is used here, with a hand icon and the text from
                // Helper.getWords for its keys followed by the missing path.
                System.Windows.Forms.MessageBox.Show(Helper.Helper.getWords("0421") + " " + pathToUserFolders, Helper.Helper.getWords("0420"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                pathToUserFolders = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            return pathToUserFolders;
        }

        #endregion

        #region New Structure Click Methods

        /// <summary>
        /// New structure counterpart of btnOSRebarType_Click: same dialog, list rebuild and
        /// selection rules, applied to cmbNSRebarType and newStructure.
        /// </summary>
        private void btnNSRebarType_Click(object sender, RoutedEventArgs e)
        {
            winRebar = new Rebar(this, REBdataMDB.rebarTypes);
            winRebar.ShowDialog();
            PopulateRebarTypeList();
            cmbNSRebarType.ItemsSource = rebarTypeList;
            cmbNSRebarType.Items.Refresh();
            if (winRebar.selectedRebar != null)
            {
                cmbNSRebarType.SelectedIndex = rebarTypeList.FindIndex(x => (x.id == winRebar.selectedRebar.id));
            }
            else
            {
                // If nothing was picked, the new structure keeps its rebar type if it is still in
                // the list.
                int oldID = projectData.newStructure.rebarType.id;

                if (rebarTypeList.FindIndex(x => (x.id == oldID)) < 0)
                {
                    cmbNSRebarType.SelectedIndex = 0;
                }
                else
                {
                    cmbNSRebarType.SelectedIndex = rebarTypeList.FindIndex(x => (x.id == oldID));
                }
            }

        }

        #endregion

        #region Pdf export Click Methods

        /// <summary>
        /// Runs the calculation and then writes the "long" report type.
        /// </summary>
        private void btnPdf_Click(object sender, RoutedEventArgs e)
        {
            // Make sure, that calculations are updated
            StartCalculation();

            // Build Pdf for "long" revision
            BuildPdf("long");
        }

        /// <summary>
        /// Writes the report of the last calculation into the user's save folder, as the
        /// screenshot does, named after the current time like the screenshot.
        /// </summary>
        private void BuildPdf(string reportType)
        {
            string pathToUserFolders = GetUserSaveFolder();
            // The report is built from DoCalc.calculate, so it reflects whatever the preceding
            // StartCalculation produced.
            Pdf.Pdf report = new Pdf.Pdf(DoCalc.calculate, isDebug);
            report.pdfInfo.reportType = reportType;
            report.pdfInfo.fileName = DateTime.Now.ToString("yyyyMMddHHmmss") + ".pdf";
            // Translations are applied before writing so the PDF text matches the current
            // language.
            report.SetTranslationInPdf();
            try
            {
                // The file goes into the folder from GetUserSaveFolder under the time-based name
                // set just above.
                PdfWriter.Write(report, Path.Combine(pathToUserFolders, report.pdfInfo.fileName));
                MessageBox.Show(Helper.Helper.getWords("0393") + " " + pathToUserFolders);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        
        #endregion

        #region Check Box Events

        /// <summary>
        /// Handles both checking and unchecking the drilling aid box for the new structure.
        /// </summary>
        private void chkNSDrillingAid_Checked(object sender, RoutedEventArgs e)
        {
            if (projectData != null)
            {
                projectData.newStructure.drillingMethod.drillingAID = chkNSDrillingAid.IsChecked.Value;
                // The drilling method list is rebuilt for the new aid state, keeping the currently
                // selected method as a reference.
                PopulateDrillingMethod(projectData.newStructure.drillingMethod.drillingAID, (Drilling_method)cmbNSDrillingMethod.SelectedItem);
                StartCalculation();
            }
            SetElementsOpacity(grdNewStructure);
            // The redraw is skipped while glControl is still null.
            if (glControl != null)
            {
                glControl.Invalidate();
            }
        }

        /// <summary>
        /// When shear reinforcement is switched off, the strut angle box is disabled and the angle
        /// goes back to 45.
        /// </summary>
        private void chkShearReinforcement_Checked(object sender, RoutedEventArgs e)
        {
            if (chkShearReinforcement.IsChecked == true)
            {
                txtNSinclinationOfCompression.IsEnabled = true;
            }
            else
            {
                txtNSinclinationOfCompression.IsEnabled = false;
                projectData.newStructure.shearReinforcement.strutAngle = 45;
            }
            if (projectData != null)
            {
                // The enabled flag follows the box, and the calculation and view are refreshed
                // afterwards.
                projectData.newStructure.shearReinforcement.enabled = ((bool)chkShearReinforcement.IsChecked);
                StartCalculation();
                glControl.Invalidate();
            }
            SetElementsOpacity(grdNewStructure);
        }

        /// <summary>
        /// Only the envelope flag and the length B box change here; unlike the other handlers, no
        /// calculation or redraw is started.
        /// </summary>
        private void chkEnvelope_Checked(object sender, RoutedEventArgs e)
        {
            if (chkEnvelope.IsChecked == true)
            {
                txtNSLengthB.IsEnabled = true;
            }
            else
            {
                txtNSLengthB.IsEnabled = false;
            }
            if (projectData != null)
            {
                projectData.newStructure.envelopeTensile.enabled = ((bool)chkEnvelope.IsChecked);
            }
            SetElementsOpacity(grdNewStructure);
        }

        /// <summary>
        /// Switching the custom installation length on or off resets it to 0, except that a length
        /// being opened from a file is kept when its box is checked. The text box is focused and
        /// selected so the user can type the new length straight away.
        /// </summary>
        private void chkNSUinstallationLength_Checked(object sender, RoutedEventArgs e)
        {
            if (chkNSUinstallationLength.IsChecked == true)
            {
                txtNSUinstallationLength.IsEnabled = true;
                txtNSUinstallationLength.Focus();
                txtNSUinstallationLength.SelectAll();
                if (projectData != null)
                {
                    projectData.newStructure.upper.installationLengthActive = true;
                    if (!loading)
                        projectData.newStructure.upper.installationLength = 0;
                    UpdateGUIInputs();
                }
            }
            else
            {
                txtNSUinstallationLength.IsEnabled = false;
                if (projectData != null)
                {
                    projectData.newStructure.upper.installationLengthActive = false;
                    projectData.newStructure.upper.installationLength = 0;
                    UpdateGUIInputs();
                }
            }
            SetElementsOpacity(grdNewStructure);
            if (projectData != null)
            {
                StartCalculation();
                glControl.Invalidate();
            }
        }

        /// <summary>
        /// Bottom layer counterpart of chkNSUinstallationLength_Checked, with the same reset rules
        /// driven by the loading flag.
        /// </summary>
        private void chkNSBinstallationLength_Checked(object sender, RoutedEventArgs e)
        {
            if (chkNSBinstallationLength.IsChecked == true)
            {
                txtNSBinstallationLength.IsEnabled = true;
                txtNSBinstallationLength.Focus();
                txtNSBinstallationLength.SelectAll();
                if (projectData != null)
                {
                    projectData.newStructure.bottom.installationLengthActive = true;
                    if (!loading)
                        projectData.newStructure.bottom.installationLength = 0;
                    // UpdateGUIInputs refreshes the inputs so the text box shows the stored
                    // length, which is 0 unless a project is being opened.
                    UpdateGUIInputs();
                }
            }
            else
            {
                txtNSBinstallationLength.IsEnabled = false;
                if (projectData != null)
                {
                    projectData.newStructure.bottom.installationLengthActive = false;
                    projectData.newStructure.bottom.installationLength = 0;
                    UpdateGUIInputs();
                }
            }
            SetElementsOpacity(grdNewStructure);
            if (projectData != null)
            {
                StartCalculation();
                glControl.Invalidate();
            }
        }

        /// <summary>
        /// Shared handler for reinforcement check boxes whose parent is a Grid: every TextBox and
        /// ComboBox that is a direct child of that grid is enabled or disabled with the box.
        /// </summary>
        private void chkReinforcement_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox chk = (CheckBox)sender;

            object parent = chk.Parent;
            Grid parGrid = null;

            if (parent is Grid)
            {
                parGrid = (Grid)parent;
            }
            if (chk.IsChecked == true)
            {
                // Only direct children are visited; other element types and controls nested deeper
                // keep their state.
                foreach (var elem in parGrid.Children)
                {
                    if ((elem is TextBox))
                    {
                        TextBox txt = (TextBox)elem;
                        txt.IsEnabled = true;
                    }
                    else if ((elem is ComboBox))
                    {
                        ComboBox cmb = (ComboBox)elem;
                        cmb.IsEnabled = true;
                    }
                }
            }
            else
            {
                foreach (var elem in parGrid.Children)
                {
                    if ((elem is TextBox))
                    {
                        TextBox txt = (TextBox)elem;
                        txt.IsEnabled = false;
                    }
                    else if ((elem is ComboBox))
                    {
                        ComboBox cmb = (ComboBox)elem;
                        cmb.IsEnabled = false;
                    }
                }
            }
            // The project flags follow the box both ways.
            UpdateReinforcementAbilitation(chk);
            // After the flag is written, UpdateAreas can use it to enable or disable the dependent
            // control groups.
            UpdateAreas();
            SetElementsOpacity(grdInput);
            glControl.Invalidate();
        }

        /// <summary>
        /// Enables each group of further controls only when its layer has reinforcement switched
        /// on. For the existing structure either direction is enough, e.g. upper longitudinal off
        /// but upper transverse on still enables grdOSUotherControl; for the new structure only the
        /// longitudinal flag counts.
        /// </summary>
        private void UpdateAreas()
        {
            if (projectData != null)
            {
                if (!projectData.existingStructure.upper.longitudinal.active && !projectData.existingStructure.upper.transverse.active)
                {
                    grdOSUotherControl.IsEnabled = false;
                }
                else
                {
                    grdOSUotherControl.IsEnabled = true;
                }
                if (!projectData.existingStructure.bottom.longitudinal.active && !projectData.existingStructure.bottom.transverse.active)
                {
                    grdOSBotherControl.IsEnabled = false;
                }
                else
                {
                    grdOSBotherControl.IsEnabled = true;
                }
                if (!projectData.newStructure.upper.longitudinal.active)
                {
                    grdNSUotherControls.IsEnabled = false;
                }
                else
                {
                    grdNSUotherControls.IsEnabled = true;
                }
                if (!projectData.newStructure.bottom.longitudinal.active)
                {
                    grdNSBotherControls.IsEnabled = false;
                }
                else
                {
                    grdNSBotherControls.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Maps a check box to its project flag by searching its upper-cased name for fixed parts.
        /// </summary>
        private void UpdateReinforcementAbilitation(CheckBox chk)
        {
            if (projectData != null)
            {
                // The flag stays off while these writes and the layer check box changes they cause
                // are made, and is switched back on at the end.
                updateGUIelementsOpacity = false;
                string name = chk.Name.ToUpper();
                // For the new structure any name without ULONGITUDINAL is treated as the bottom
                // layer, and the matching layer box is set to the same state.
                if (name.Contains("CHKNS"))
                {
                    if (name.Contains("ULONGITUDINAL"))
                    {
                        projectData.newStructure.upper.longitudinal.active = chk.IsChecked.Value;
                        chkNSUpperLayer.IsChecked = chk.IsChecked.Value;
                    }
                    else
                    {
                        projectData.newStructure.bottom.longitudinal.active = chk.IsChecked.Value;
                        chkNSBottomLayer.IsChecked = chk.IsChecked.Value;
                    }
                }
                else if (name.Contains("CHKOS"))
                {
                    // Example: chkOSUTransverse becomes CHKOSUTRANSVERSE, which matches
                    // UTRANSVERSE but not LONGITUDINAL, so the upper transverse flag is set;
                    // chkOSBLongitudinal matches neither U part and goes to the bottom
                    // longitudinal flag.
                    if (name.Contains("ULONGITUDINAL") || name.Contains("UTRANSVERSE"))
                    {
                        if (name.Contains("LONGITUDINAL"))
                        {
                            projectData.existingStructure.upper.longitudinal.active = chk.IsChecked.Value;
                        }
                        else
                        {
                            projectData.existingStructure.upper.transverse.active = chk.IsChecked.Value;
                        }
                    }
                    else
                    {
                        if (name.Contains("LONGITUDINAL"))
                        {
                            projectData.existingStructure.bottom.longitudinal.active = chk.IsChecked.Value;
                        }
                        else
                        {
                            projectData.existingStructure.bottom.transverse.active = chk.IsChecked.Value;
                        }
                    }
                }
                updateGUIelementsOpacity = true;
            }

        }

        /// <summary>
        /// Verification switches the whole existing-structure reinforcement input on or off
        /// together.
        /// </summary>
        private void chkVerification_Checked(object sender, RoutedEventArgs e)
        {
            if (chkVerification.IsChecked == true)
            {
                projectData.existingStructure.verificationRequired = true;
                chkOSUpperLayer.IsEnabled = true;
                chkOSBottomLayer.IsEnabled = true;
                // Turning verification on checks both layers and all four direction boxes, so
                // every reinforcement part starts out active.
                chkOSUpperLayer.IsChecked = true;
                chkOSBottomLayer.IsChecked = true;
                grdOSRebarType.IsEnabled = true;
                chkOSULongitudinal.IsChecked = true;
                chkOSUTransverse.IsChecked = true;
                chkOSBLongitudinal.IsChecked = true;
                chkOSBTransverse.IsChecked = true;
                lblOSCoverToFrontFace.IsEnabled = true;
                lblOSCoverMM.IsEnabled = true;
                txtOSCoverToFrontFace.IsEnabled = true;
                grdOSUpperLayer.IsEnabled = true;
                grdOSBottomLayer.IsEnabled = true;
            }
            else
            {
                projectData.existingStructure.verificationRequired = false;
                chkOSUpperLayer.IsEnabled = false;
                chkOSBottomLayer.IsEnabled = false;
                chkOSUpperLayer.IsChecked = false;
                chkOSBottomLayer.IsChecked = false;
                grdOSRebarType.IsEnabled = false;
                chkOSUpperLayer.IsChecked = false;
                chkOSBottomLayer.IsChecked = false;
                chkOSULongitudinal.IsChecked = false;
                chkOSUTransverse.IsChecked = false;
                chkOSBLongitudinal.IsChecked = false;
                chkOSBTransverse.IsChecked = false;
                lblOSCoverToFrontFace.IsEnabled = false;
                lblOSCoverMM.IsEnabled = false;
                txtOSCoverToFrontFace.IsEnabled = false;
                // Turning verification off also clears the cover to front face text, besides
                // unchecking every layer and direction box.
                txtOSCoverToFrontFace.Text = "";
                grdOSUpperLayer.IsEnabled = false;
                grdOSBottomLayer.IsEnabled = false;
            }
            SetElementsOpacity(grdOldStructure);
            // The calculation runs after both branches so it uses the new verificationRequired
            // value.
            StartCalculation();
        }


        #endregion

    }
}
