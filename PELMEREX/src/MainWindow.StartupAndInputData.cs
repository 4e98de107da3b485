/*
 * Builds the main window at startup and moves what the user types into the project data. The
 * constructor stores the user id and unpack directory, then InitForm runs a fixed chain: settings,
 * window placement, data, help and info menus, text box and button handlers, icons, languages, 3D
 * view, combos, buttons, initial state and translation, and finally closes the splash window.
 * After that, leaving any input text box calls UpdateProjectData. The Update methods below parse
 * the text boxes into projectData and derive rebar counts and spacing-combo positions from one
 * another. A non-numeric entry makes the Parse calls throw before the later fields are read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using PELMEREX.Data;
using PELMEREX.Graphics3D;
using PELMEREX.Project;

namespace PELMEREX
{
    public partial class MainWindow
    {
        /// <summary>
        /// Engine used here only for the OpenGL diagnostics in the info menu; its openGLversion is
        /// read after DoDiagnostics has run.
        /// </summary>
        readonly BaseGraphics graphics = new BaseGraphics();

        /// <summary>
        /// Set from the constructor argument. BuildInfoMenu looks for the data file two directory
        /// levels above it, so for C:\A\B\C it searches C:\A. A trailing separator shifts this by
        /// one level, because GetParent of C:\A\B\C\ returns C:\A\B\C.
        /// </summary>
        public string unpackDirectory = "";
        public string settingsFileName = "REBuserSettings.json";

        public bool updateGUIelementsOpacity = true;
        public string txtChanged = "";
        public CommonData.SQLiteData REBdataSQL = new CommonData.SQLiteData();
        /// <summary>
        /// Full path of the first rebdatafile-*.zip that BuildInfoMenu finds, or null when neither
        /// searched directory holds one, since Array.Find returns null when nothing matches.
        /// </summary>
        public string datafilename = "";
        /// <summary>
        /// Header text of the data-file entry in the info menu; it stays empty when no data file is
        /// found.
        /// </summary>
        private string datafileversion = "";
        public CommonData.Language selectedLanguage = new CommonData.Language();
        public List<CommonData.Language> languages = new List<CommonData.Language>();
        public List<CommonData.LanguageText> languageText = new List<CommonData.LanguageText>();
        private List<LanguageView> availableLanguages = new List<LanguageView>();
        public string ProjectFilePath = "";


        /// <summary>
        /// Filled with images in ButtonsInit; until then these are empty brushes.
        /// </summary>
        private ImageBrush imgArrowDown = new ImageBrush();
        private ImageBrush imgArrowUp = new ImageBrush();

        private List<RebarView> rebarTypeList = new List<RebarView>();
        /// <summary>
        /// Standard bar spacings in ascending order. RebarsSpacingIndexEvaluation stops at the
        /// first entry above the computed spacing, so the order matters. Its result is written
        /// straight into a spacing combo's SelectedIndex and then read back through SelectedItem,
        /// so the combo items must hold the same values in the same order.
        /// </summary>
        private int[] spacingList = { 20, 30, 40, 50, 60, 70, 80, 90, 100, 125, 150, 200, 250, 300 };

        private Point lastPosition = default(Point);

        /// <summary>
        /// Both fields are assigned before InitializeComponent and InitForm because InitForm reads
        /// unpackDirectory while it builds the info menu.
        /// </summary>
        public MainWindow(int userID, string unpackDir)
        {

            this.userID = userID;
            this.unpackDirectory = unpackDir;

            InitializeComponent();

            InitForm();

        }

        /// <summary>
        /// Restores the saved window state, position and size from userSettings, so LoadSettings
        /// has to run first. Startup location is switched to Manual because WPF ignores Left and
        /// Top under the centring startup modes.
        /// </summary>
        private void WindowLayout()
        {
            //windows layout
            WindowState = userSettings.WindowState;
            WindowStartupLocation = WindowStartupLocation.Manual;
            Left = userSettings.FormLocation.X;
            Top = userSettings.FormLocation.Y;
            Width = userSettings.FormSize.Width;
            Height = userSettings.FormSize.Height;
        }

        /// <summary>
        /// The order carries dependencies. WindowLayout reads userSettings, which LoadSettings
        /// fills. LoadData runs before the methods that read REBdataMDB and REBdataSQL.
        /// Graphics3DInit runs before BuildInfoMenu, which makes glControl current to query the
        /// OpenGL version.
        /// </summary>
        private void InitForm()
        {

            //-----------settings-----------
            LoadSettings();

            //-----------graphic-----------
            WindowLayout();

            //-----------data-----------
            LoadData();

            //-----------help-----------
            BuildHelpMenu();

            //-----------bindings-----------
            TextBoxHandlers(grdOldStructure);
            TextBoxHandlers(grdNewStructure);
            TextBoxHandlers(grdLoads);

            //-----------buttons pings-----------
            ButtonsHandlers();

            //-----------logos-----------
            SetIconsAndLogos();

            //-----------languages-----------
            SetLanguagesMenu();

            //-----------3D graphics-----------
            Graphics3DInit();

            //--info--
            BuildInfoMenu();

            //Combos-----------
            CombosInit();

            //Buttons-----------
            ButtonsInit();

            //init-----------
            InitialState();

            //translate
            TranslateForm();

            //splashscreen
            while (winSplash.IsActive)
                winSplash.Close();
            if (winSplash.IsActive)
                winSplash.Close();

            //cursor
            Mouse.OverrideCursor = Cursors.Arrow;

        }

        /// <summary>
        /// Adds one help entry for each item in REBdataMDB.helpItems; each entry is labelled
        /// through Helper.getWords with the item's WordID and uses item_Click. The menu is not
        /// cleared first, so the new entries follow whatever mnuHelp already holds.
        /// </summary>
        private void BuildHelpMenu()
        {

            foreach (HelpItems helpitem in REBdataMDB.helpItems)
            {
                MenuItem mnuHelpItem = new MenuItem
                {
                    Icon = new Image
                    {
                        Source = Helper.Helper.bitmapToBitmapImage(Helper.Helper.ImageBackgroundPolish(PELMEREX.Properties.Resources.question)),
                    },
                    Header = Helper.Helper.getWords(helpitem.WordID.ToString()),
                    Foreground = Brushes.Black,
                };
                mnuHelpItem.Click += item_Click;
                // item_Click unboxes this with an (int) cast, so WordID has to stay an int or the
                // click throws.
                mnuHelpItem.Tag = helpitem.WordID;
                mnuHelp.Items.Add(mnuHelpItem);
            }
        }

        /// <summary>
        /// Rebuilds the info menu from scratch with these entries in order: the window title, a
        /// separator, the core engine version, the data-file version, and one entry for each
        /// non-empty PELMEREX.*.dll in the startup folder. The OpenGL version follows when
        /// diagnostics succeed. The menu is enabled only at the end, once all entries exist.
        /// </summary>
        private void BuildInfoMenu()
        {
            mnuInfo.Items.Clear();

            Assembly assembly = Assembly.GetExecutingAssembly();

            MenuItem mnuVersion = new MenuItem();
            mnuVersion.Header = Title;
            mnuVersion.Foreground = Brushes.Black;
            mnuInfo.Items.Add(mnuVersion);
            mnuInfo.Items.Add(new Separator());

            MenuItem mnuVersionGUI = new MenuItem();
            mnuVersionGUI.Header = "Core engine " + System.Windows.Forms.Application.ProductVersion;
            mnuVersionGUI.Foreground = Brushes.Black;
            mnuInfo.Items.Add(mnuVersionGUI);

            //--data file--
            //find datafile in PELMEREX GUI directory
            string[] files = Directory.GetFiles(Directory.GetParent(Directory.GetParent(unpackDirectory).ToString()).ToString());
            // The match ignores case on both the file name prefix and the extension. When several
            // files match, the first one Array.Find meets wins.
            datafilename = Array.Find(files, file => Path.GetFileName(file).ToLower().StartsWith("rebdatafile-") && file.ToLower().EndsWith(".zip"));

            //if datafile not in GUI search in engine directory
            if (datafilename != null)
            {
                // For a path ending in rebdatafile-2-1.zip, the prefix becomes "Database engine "
                // and .zip is removed before dashes turn into dots, giving "Database engine 2.1".
                // GetFileName then drops the directory part, whose own dashes may also have been
                // changed.
                datafileversion = Path.GetFileName(datafilename.Replace("rebdatafile-", "Database engine ").Replace(".zip", "").Replace("-", "."));
            }
            else
            {
                // Falls back to the application base directory when the GUI directory has no data
                // file.
                files = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory);
                datafilename = Array.Find(files, file => Path.GetFileName(file).ToLower().StartsWith("rebdatafile-") && file.ToLower().EndsWith(".zip"));

                // When neither directory holds a matching file the menu shows no version.
                if (datafilename != null)
                    datafileversion = Path.GetFileName(datafilename.Replace("rebdatafile-", "Database engine ").Replace(".zip", "").Replace("-", "."));
            }

            MenuItem mnuVersionDatafile = new MenuItem
            {
                Foreground = Brushes.Black,
                Header = datafileversion
            };
            mnuInfo.Items.Add(mnuVersionDatafile);

            //--backend dlls--

            DirectoryInfo dirInfo = new DirectoryInfo(System.Windows.Forms.Application.StartupPath);
            FileInfo[] dlls = dirInfo.GetFiles("PELMEREX.*.dll");

            foreach (FileInfo dll in dlls)
            {
                // Zero-length files are skipped, so no menu entry is created for them.
                if (dll.Length > 0)
                {
                    //version
                    string dllVersion =
                        System.Diagnostics.FileVersionInfo.GetVersionInfo(dll.FullName).ProductVersion.ToString();

                    // A file PELMEREX.Solver.dll with product version 2.3.0 becomes the label
                    // "Solver engine 2.3.0".
                    string dllMenuLabel = dll.Name.Replace("PELMEREX.", "").Replace(".dll", "") + " engine " + dllVersion;
                    MenuItem mnuVersionDLL = new MenuItem
                    {
                        Header = dllMenuLabel,
                        Foreground = Brushes.Black
                    };
                    mnuInfo.Items.Add(mnuVersionDLL);
                }
            }

            //--graphic card info--
            glControl.MakeCurrent();
            // MakeCurrent sits outside this block, so only a failure in DoDiagnostics or in
            // building the entry is swallowed. In that case the menu simply lacks the OpenGL line
            // and is still enabled.
            try
            {
                graphics.DoDiagnostics();

                MenuItem mnuGraphicsInfo = new MenuItem
                {
                    Header = "OpenGL " + graphics.openGLversion,
                    Foreground = Brushes.Black
                };


                mnuInfo.Items.Add(mnuGraphicsInfo);
            }
            catch (Exception e)
            {
            }

            mnuInfo.IsEnabled = true;
        }

        /// <summary>
        /// Help entries carry their WordID in Tag. It is formatted as four digits with leading
        /// zeros, so 7 becomes 0007, and OpenHelpfile uses that as part of the PDF name.
        /// </summary>
        private void item_Click(object sender, RoutedEventArgs e)
        {

            var menuItem = (MenuItem)sender;
        
            
            int helpID = (int)menuItem.Tag;
            OpenHelpfile(helpID.ToString("D4"));


        }

        /// <summary>
        /// Builds the PDF path from the selected language ID and helpID, then opens it, or shows a
        /// message naming the language when the file is absent. For example, language 2 and help id
        /// 0007 give REBunpackDirectory\2-0007.pdf.
        /// </summary>
        public void OpenHelpfile(string helpID)
        {
            // Language ID 0 means no language is selected. The language with ID 1 is then stored
            // as the selection, for this call and later ones. First throws if languages holds no
            // entry with ID 1.
            if (Helper.Helper.selectedLanguage.ID == 0)
            {
                Helper.Helper.selectedLanguage = (from x in languages where x.ID == 1 select x).First();
            }
            string helpFile = Helper.Helper.REBunpackDirectory + "\\" +
                              $"{Helper.Helper.selectedLanguage.ID}-{helpID}" + ".pdf";

			
			if (File.Exists(helpFile))
			{
				// The PDF path is handed to Process.Start so the file opens outside the
				// application.
				Process.Start(helpFile);
			}
			else
			{
				MessageBox.Show("No helpfile for " + Helper.Helper.selectedLanguage.Name + " exists");
			}

        

        }


        /// <summary>
        /// The PDF button and every extend button get btn_MouseEnter for both enter and leave; the
        /// handler tells the two events apart through IsMouseOver.
        /// </summary>
        private void ButtonsHandlers()
        {

            //print
            btnPdf.MouseEnter += btn_MouseEnter;
            btnPdf.MouseLeave += btn_MouseEnter;

            //extend
            btnOSExtendBottomLayer.MouseEnter += btn_MouseEnter;
            btnOSExtendBottomLayer.MouseLeave += btn_MouseEnter;
            btnExtendOSBLongintudinal.MouseEnter += btn_MouseEnter;
            btnExtendOSBLongintudinal.MouseLeave += btn_MouseEnter;
            btnExtendOSBTransverse.MouseEnter += btn_MouseEnter;
            btnExtendOSBTransverse.MouseLeave += btn_MouseEnter;
            btnOSExtendUpperLayer.MouseEnter += btn_MouseEnter;
            btnOSExtendUpperLayer.MouseLeave += btn_MouseEnter;
            btnExtendOSULongintudinal.MouseEnter += btn_MouseEnter;
            btnExtendOSULongintudinal.MouseLeave += btn_MouseEnter;
            btnExtendOSUTransverse.MouseEnter += btn_MouseEnter;
            btnExtendOSUTransverse.MouseLeave += btn_MouseEnter;
            btnNSExtendBottomLayer.MouseEnter += btn_MouseEnter;
            btnNSExtendBottomLayer.MouseLeave += btn_MouseEnter;
            btnNSExtendUpperLayer.MouseEnter += btn_MouseEnter;
            btnNSExtendUpperLayer.MouseLeave += btn_MouseEnter;
        }

        /// <summary>
        /// Mouse.OverrideCursor applies to the whole application, so leaving the button must put
        /// the arrow back. The leave branch relies on IsMouseOver already being false at that
        /// point.
        /// </summary>
        void btn_MouseEnter(object sender, MouseEventArgs e)
        {
            if (((Button)sender).IsMouseOver)
            {
                Mouse.OverrideCursor = Cursors.Hand;
            }
            else
            {
                Mouse.OverrideCursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Walks a grid recursively, descending into nested Grids and into GroupBoxes whose content
        /// is a Grid; text boxes inside any other container are not reached. Every call adds
        /// another subscription, so calling it twice on one grid makes each handler run twice.
        /// </summary>
        private void TextBoxHandlers(Grid grd)
        {
            foreach (object c in grd.Children)
            {
                if (c is TextBox)
                {
                    ((TextBox)c).MouseEnter += txt_MouseEnter;
                    ((TextBox)c).MouseLeave += txt_MouseEnter;
                    ((TextBox)c).LostFocus += txt_LostFocus;
                    ((TextBox)c).VerticalContentAlignment = VerticalAlignment.Center;
                }
                else if (c is Grid)
                {
                    TextBoxHandlers((Grid)c);
                }
                else if (c is GroupBox && ((GroupBox)c).Content is Grid)
                {
                    TextBoxHandlers((Grid)((GroupBox)c).Content);
                }
            }
        }

        /// <summary>
        /// Shared handler for the input text boxes: what the user typed reaches projectData and
        /// the calculation as soon as the box is left.
        /// </summary>
        private void txt_LostFocus(object sender, RoutedEventArgs e)
        {
            // Skipped before a project exists and while the loading flag is set, so focus changes
            // in those phases write nothing back.
            if (projectData != null && !loading)
            {
                UpdateProjectData();
            }
        }

        /// <summary>
        /// Same enter/leave pattern as btn_MouseEnter, but with an I-beam cursor over text boxes.
        /// </summary>
        private void txt_MouseEnter(object sender, MouseEventArgs e)
        {
            TextBox t = (TextBox)sender;
            if (t.IsMouseOver)
            {
                Mouse.OverrideCursor = Cursors.IBeam;
            }
            else
            {
                Mouse.OverrideCursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Sets the window icon, first extracting it from the executable into the unpack directory
        /// if it is missing. Then it shows the company logo and intro image with backgrounds
        /// coloured from each image, and sets the icons of the file menu and the screenshot button.
        /// An empty logo or intro byte array leaves that image and its background as they were.
        /// </summary>
        private void SetIconsAndLogos()
        {
            //application icon
            if (!File.Exists(Helper.Helper.REBunpackDirectory + "icon.ico"))
            {
                //extract icon from exe
                Helper.Helper.ExtractIcon("PELMEREX", Helper.Helper.REBunpackDirectory, 4);
            }
            // The file name is appended without a separator, so REBunpackDirectory has to end with
            // one for this path to point inside it.
            Icon = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(Helper.Helper.REBunpackDirectory + "icon.ico", UriKind.Relative));

            //company logo
            if (REBdataSQL.logo.Length > 0)
            {
                System.Windows.Media.Imaging.BitmapImage logo = Helper.Helper.byteToBitmapImage(REBdataSQL.logo);
                imgCompanyLogo.Source = logo;

                System.Drawing.Color logoColor = Helper.Helper.GetLogoColor(REBdataSQL.logo);
                // System.Drawing.Color and the WPF Color are separate types, so the channels are
                // copied one by one, alpha included.
                grdCompanyLogo.Background = new SolidColorBrush(Color.FromArgb(logoColor.A, logoColor.R, logoColor.G,
                    logoColor.B));

            }

            //intro img
            if (REBdataSQL.intro.Length > 0)
            {
                System.Windows.Media.Imaging.BitmapImage intro = Helper.Helper.byteToBitmapImage(REBdataSQL.intro);
                imgIntro.Source = intro;


                System.Drawing.Color introColor = Helper.Helper.GetIntroColor(REBdataSQL.intro);
                grdIntroImage.Background = new SolidColorBrush(Color.FromArgb(introColor.A, introColor.R, introColor.G,
                    introColor.B));

            }

            //set up
            mnuNew.Icon = new Image
            {
                Source = Helper.Helper.bitmapToBitmapImage(Helper.Helper.ImageBackgroundPolish(PELMEREX.Properties.Resources._new))
            };
            mnuSave.Icon = new Image
            {
                Source = Helper.Helper.bitmapToBitmapImage(Helper.Helper.ImageBackgroundPolish(PELMEREX.Properties.Resources.disk))
            };
            mnuOpen.Icon = new Image
            {
                Source = Helper.Helper.bitmapToBitmapImage(Helper.Helper.ImageBackgroundPolish(PELMEREX.Properties.Resources.open))
            };
            mnuSettings.Icon = new Image
            {
                Source = Helper.Helper.bitmapToBitmapImage(Helper.Helper.ImageBackgroundPolish(PELMEREX.Properties.Resources.setting))
            };
            mnuExit.Icon = new Image
            {
                Source = Helper.Helper.bitmapToBitmapImage(Helper.Helper.ImageBackgroundPolish(PELMEREX.Properties.Resources.Exit))
            };
	        // The camera image fills the whole button background, rather than sitting in an icon
	        // slot as it does on the menu entries.
	        btnScreenshot.Background = new ImageBrush
	        {
		        ImageSource = Helper.Helper.bitmapToBitmapImage(Helper.Helper.ImageBackgroundPolish(PELMEREX.Properties.Resources
			        .camera1))
	        };
        }

        

        /// <summary>
        /// Loads both arrow brushes and gives every extend button the same down-arrow brush
        /// instance. The transparent foreground hides any button text, so only the image shows.
        /// </summary>
        private void ButtonsInit()
        {
            //buttons
            imgArrowDown.ImageSource = Helper.Helper.bitmapToBitmapImage(PELMEREX.Properties.Resources._1419175649_arrow_down_01_24);
            imgArrowUp.ImageSource = Helper.Helper.bitmapToBitmapImage(PELMEREX.Properties.Resources._1419175684_arrow_up_01_24);

            btnOSExtendUpperLayer.Background = imgArrowDown;
            btnOSExtendBottomLayer.Background = imgArrowDown;
            btnOSExtendUpperLayer.Foreground = Brushes.Transparent;
            btnOSExtendBottomLayer.Foreground = Brushes.Transparent;

            btnExtendOSULongintudinal.Background = imgArrowDown;
            btnExtendOSUTransverse.Background = imgArrowDown;
            btnExtendOSBLongintudinal.Background = imgArrowDown;
            btnExtendOSBTransverse.Background = imgArrowDown;
            btnExtendOSULongintudinal.Foreground = Brushes.Transparent;
            btnExtendOSUTransverse.Foreground = Brushes.Transparent;
            btnExtendOSBLongintudinal.Foreground = Brushes.Transparent;
            btnExtendOSBTransverse.Foreground = Brushes.Transparent;

            btnNSExtendUpperLayer.Background = imgArrowDown;
            btnNSExtendBottomLayer.Background = imgArrowDown;
            btnNSExtendUpperLayer.Foreground = Brushes.Transparent;
            btnNSExtendBottomLayer.Foreground = Brushes.Transparent;
        }

        #region old structure

        /// <summary>
        /// For each active layer, and each active direction inside it, reads the covers. It then
        /// either takes the typed bar count and derives the spacing-combo position, or derives the
        /// count from the stored spacing. Inactive layers and directions keep their previous
        /// values. Longitudinal bars use the structure width as their span.
        /// </summary>
        private void UpdateOSreinforcementData()
        {
            //upper layer
            if (projectData.existingStructure.upper.active)
            {
                //longitudinal
                if (projectData.existingStructure.upper.longitudinal.active)
                {
                    projectData.existingStructure.upper.longitudinal.sideConcreteCover = double.Parse(txtOSULsideConcCover.Text);
                    projectData.existingStructure.upper.longitudinal.ConcreteCover = double.Parse(txtOSULtocConcCover.Text);

                    // Index 0 means the user typed a bar count. The spacing combo is then derived
                    // from it. Any other input type derives the count from the spacing stored in
                    // ss, which the spacing combo's handler writes as soon as it changes.
                    if (cmbOSULinputType.SelectedIndex == 0) //n
                    {
                        projectData.existingStructure.upper.longitudinal.n = int.Parse(txtOSULN.Text);
                        cmbOSULSS.SelectedIndex = RebarsSpacingIndexEvaluation(projectData.existingStructure.upper.longitudinal.n, projectData.existingStructure.dimensions.width, projectData.existingStructure.upper.longitudinal.sideConcreteCover, projectData.existingStructure.upper.longitudinal.diameter);
                    }
                    else if (cmbOSULSS.SelectedIndex >= 0)
                    {
                        projectData.existingStructure.upper.longitudinal.n = RebarsNumberEvaluation(projectData.existingStructure.dimensions.width, projectData.existingStructure.upper.longitudinal.ss, projectData.existingStructure.upper.longitudinal.sideConcreteCover, projectData.existingStructure.upper.longitudinal.diameter);

                    }
                    // Whichever branch ran, ss is then resynchronised from the combo: -1 when no
                    // standard spacing fits, otherwise the selected item parsed as an int, which
                    // requires the items to be plain integers.
                    if (cmbOSULSS.SelectedIndex < 0)
                    {
                        projectData.existingStructure.upper.longitudinal.ss = -1;
                    }
                    else
                    {
                        projectData.existingStructure.upper.longitudinal.ss = int.Parse(cmbOSULSS.SelectedItem.ToString());
                    }
                }

                //transverse
                if (projectData.existingStructure.upper.transverse.active)
                {
                    projectData.existingStructure.upper.transverse.sideConcreteCover = double.Parse(txtOSUTsideConcCover.Text);
                    projectData.existingStructure.upper.transverse.ConcreteCover = double.Parse(txtOSUTtopConcCover.Text);

                    if (cmbOSUTinputType.SelectedIndex == 0) //n
                    {
                        projectData.existingStructure.upper.transverse.n = int.Parse(txtOSUTN.Text);
                        // For a foundation, transverse bars run across the thickness. Otherwise
                        // they run along the length. The same choice is used for the count below,
                        // so both directions stay consistent.
                        cmbOSUTSS.SelectedIndex = RebarsSpacingIndexEvaluation(projectData.existingStructure.upper.transverse.n, projectData.applicationType == ApplicationType.FUNDATION ? projectData.existingStructure.dimensions.thickness : projectData.existingStructure.dimensions.length, projectData.existingStructure.upper.transverse.sideConcreteCover, projectData.existingStructure.upper.transverse.diameter);
                    }
                    else if (cmbOSUTSS.SelectedIndex >= 0)
                    {
                        projectData.existingStructure.upper.transverse.n = RebarsNumberEvaluation(projectData.applicationType == ApplicationType.FUNDATION ? projectData.existingStructure.dimensions.thickness : projectData.existingStructure.dimensions.length, projectData.existingStructure.upper.transverse.ss, projectData.existingStructure.upper.transverse.sideConcreteCover, projectData.existingStructure.upper.transverse.diameter);

                    }
                    if (cmbOSUTSS.SelectedIndex < 0)
                    {
                        projectData.existingStructure.upper.transverse.ss = -1;
                    }
                    else
                    {
                        projectData.existingStructure.upper.transverse.ss = int.Parse(cmbOSUTSS.SelectedItem.ToString());
                    }
                }
            }

            //bottom layer
            if (projectData.existingStructure.bottom.active)
            {
                //longitudinal
                if (projectData.existingStructure.bottom.longitudinal.active)
                {
                    projectData.existingStructure.bottom.longitudinal.sideConcreteCover = double.Parse(txtOSBLsideConcCover.Text);
                    projectData.existingStructure.bottom.longitudinal.ConcreteCover = double.Parse(txtOSBLtopConcCover.Text);

                    if (cmbOSBLinputType.SelectedIndex == 0) //n
                    {
                        projectData.existingStructure.bottom.longitudinal.n = int.Parse(txtOSBLn.Text);
                        cmbOSBLSS.SelectedIndex = RebarsSpacingIndexEvaluation(projectData.existingStructure.bottom.longitudinal.n, projectData.existingStructure.dimensions.width, projectData.existingStructure.bottom.longitudinal.sideConcreteCover, projectData.existingStructure.bottom.longitudinal.diameter);
                    }
                    else if (cmbOSBLSS.SelectedIndex >= 0)
                    {
                        projectData.existingStructure.bottom.longitudinal.n = RebarsNumberEvaluation(projectData.existingStructure.dimensions.width, projectData.existingStructure.bottom.longitudinal.ss, projectData.existingStructure.bottom.longitudinal.sideConcreteCover, projectData.existingStructure.bottom.longitudinal.diameter);

                    }
                    if (cmbOSBLSS.SelectedIndex < 0)
                    {
                        projectData.existingStructure.bottom.longitudinal.ss = -1;
                    }
                    else
                    {
                        projectData.existingStructure.bottom.longitudinal.ss = int.Parse(cmbOSBLSS.SelectedItem.ToString());
                    }
                }

                //transverse
                if (projectData.existingStructure.bottom.transverse.active)
                {
                    projectData.existingStructure.bottom.transverse.sideConcreteCover = double.Parse(txtOSBTsideConcCover.Text);
                    projectData.existingStructure.bottom.transverse.ConcreteCover = double.Parse(txtOSBTtopConcCover.Text);

                    if (cmbOSBTinputType.SelectedIndex == 0) //n
                    {
                        projectData.existingStructure.bottom.transverse.n = int.Parse(txtOSBTn.Text);
                        cmbOSBTSS.SelectedIndex = RebarsSpacingIndexEvaluation(projectData.existingStructure.bottom.transverse.n, projectData.applicationType == ApplicationType.FUNDATION ? projectData.existingStructure.dimensions.thickness : projectData.existingStructure.dimensions.length, projectData.existingStructure.bottom.transverse.sideConcreteCover, projectData.existingStructure.bottom.transverse.diameter);
                    }
                    else if (cmbOSBTSS.SelectedIndex >= 0)
                    {
                        projectData.existingStructure.bottom.transverse.n = RebarsNumberEvaluation(projectData.applicationType == ApplicationType.FUNDATION ? projectData.existingStructure.dimensions.thickness : projectData.existingStructure.dimensions.length, projectData.existingStructure.bottom.transverse.ss, projectData.existingStructure.bottom.transverse.sideConcreteCover, projectData.existingStructure.bottom.transverse.diameter);

                    }
                    if (cmbOSBTSS.SelectedIndex < 0)
                    {
                        projectData.existingStructure.bottom.transverse.ss = -1;
                    }
                    else
                    {
                        projectData.existingStructure.bottom.transverse.ss = int.Parse(cmbOSBTSS.SelectedItem.ToString());
                    }
                }
            }

            //cover to front face
            if (projectData.existingStructure.upper.active || projectData.existingStructure.bottom.active)
            {
                // Read only when at least one layer is active; otherwise the stored value is left
                // alone.
                projectData.existingStructure.coverToFrontFace = double.Parse(txtOSCoverToFrontFace.Text);
            }
        }

        /// <summary>
        /// Spreads the span, minus both side covers and one diameter, over n - 1 gaps, then scans
        /// spacingList upward. An exact match returns its index, and a spacing below the first
        /// entry returns -1. Otherwise the scan stops at the first larger entry and returns the
        /// previous index, or -1 when that larger entry is under twice the diameter. Past the last
        /// entry it returns the last index, 13. Example: dim 1000, cc 30, d 20, n 5 gives 920 / 4 =
        /// 230, so 250 stops the scan and index 11 (200) is returned.
        /// </summary>
        private int RebarsSpacingIndexEvaluation(int n, double dim, double cc, double d)
        {
            int index = 0;

            // Edge cases of this double division: n = 1 gives infinity, or NaN for a zero span,
            // and either way the scan returns the last index. n = 0 divides by -1, so a positive
            // span turns negative and -1 is returned.
            double ss = (dim - 2 * cc - d) / (n - 1);

            for (int i = 0; i < spacingList.Length; i++)
            {
                double c = ss - spacingList[i];
                // The comparison is exact on doubles, so only spacings that come out as whole list
                // values land here. Example: dim 1000, cc 40, d 20, n 11 gives 900 / 10 = 90,
                // index 7.
                if (c == 0)
                {
                    return i;
                }
                else if (i == 0 && c < 0) //first spacing
                {
                    return -1;
                }
                else if (i > 0 && c < 0) //following spacings
                {
                    if (spacingList[i] < 2 * d)
                    {
                        return -1;
                    }
                    break;
                }
                index = i;
            }

            return index;
        }

        #endregion

        #region new structure

        /// <summary>
        /// Width and thickness are accepted only from 100 upward; a smaller value leaves the
        /// previous one in projectData while the box still shows the typed text. The y and z
        /// displacements take any value, negatives included.
        /// </summary>
        private void UpdateNewStructureData()
        {
            if (double.Parse(txtNSwidth.Text) >= 100)
            {
                projectData.newStructure.dimensions.width = double.Parse(txtNSwidth.Text);
            }
            if (double.Parse(txtNSthickness.Text) >= 100)
            {
                projectData.newStructure.dimensions.thickness = double.Parse(txtNSthickness.Text);
            }
            projectData.newStructure.displacement.yDirection = double.Parse(txtNSYmovement.Text);
            projectData.newStructure.displacement.zDirection = double.Parse(txtNSZmovement.Text);
        }

        #endregion

        #region oldStructure

        /// <summary>
        /// Temperatures must be whole numbers because they go through int.Parse. Length, width and
        /// thickness follow the same 100-or-more rule as the new structure. Support width and
        /// height are read only for slab-to-slab support.
        /// </summary>
        private void UpdateOldStructureData()
        {
            projectData.existingStructure.temp.longTerm = int.Parse(txtLongTerm.Text);
            projectData.existingStructure.temp.shortTerm = int.Parse(txtShortTerm.Text);

            //Dimensions---------------------------------------------------------------------------
            if (double.Parse(txtOSlength.Text) >= 100)
            {
                projectData.existingStructure.dimensions.length = double.Parse(txtOSlength.Text);
            }
            if (double.Parse(txtOSwidth.Text) >= 100)
            {
                projectData.existingStructure.dimensions.width = double.Parse(txtOSwidth.Text);
            }
            if (double.Parse(txtOSthickness.Text) >= 100)
            {
                projectData.existingStructure.dimensions.thickness = double.Parse(txtOSthickness.Text);
            }

            if (projectData.applicationType == ApplicationType.SLAB_TO_SLAB_SUPPORT)
            {
                projectData.existingStructure.dimensions.supportWidth = double.Parse(txtOSsupportW.Text);
                projectData.existingStructure.dimensions.supportHeight = double.Parse(txtOSsupportH.Text);
            }
        }

        #endregion

        #region loads

        /// <summary>
        /// All four loads are parsed with no range check, so zero and negative values pass through
        /// as typed.
        /// </summary>
        private void UpdateLoadsData()
        {
            projectData.loads.normalForce = double.Parse(txtNormalForce.Text);
            projectData.loads.moment = double.Parse(txtMoment.Text);
            projectData.loads.shearForce = double.Parse(txtShearForce.Text);
            projectData.loads.transversePressure = double.Parse(txtTrasversePressure.Text);
        }

        #endregion
    }
}
