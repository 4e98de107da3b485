/*
 * Sets up the main window's starting state and then configures it for the application case the
 * user picks. LoadData reads the data files, shows the splash and ends in GetLanguages, which
 * chooses a language and translates the form. InitialState builds an empty project and resets
 * visibility, inputs and the old and new structure panels, leaving only the application choice
 * usable. Picking a case in cmbApplicationSelection runs StartApplication, which replaces
 * projectData with a project of that type, fills the combos through CombosInit, sets default
 * selections and covers and starts the 3D view. The language menu rebuilds translated combo
 * choices while projectData is briefly null, then reruns the calculation if a project exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.IO;
using PELMEREX.Graphics3D;
using PELMEREX.Data;
using Helper;
using Newtonsoft.Json;
using CommonData;
using System.Windows.Forms.Integration;
using TORNEVAN.Splashscreen;
using System.Windows.Controls.Primitives;
using Settings;

namespace PELMEREX
{
    public partial class MainWindow : Window
    {
        #region Generic

        /// <summary>
        /// Inizializza le combo box nella parte destra del programma 
        /// </summary>
        private void CombosInit()
        {
            // Index 0 is the bar-count entry and index 1 the spacing entry. The SelectedIndex = 0
            // lines below depend on this order.
            string[] inputType = { Helper.Helper.getWords("948"), Helper.Helper.getWords("0105") }; //{ "n° barre", "spaziatura" };
            // Index 3 of this array is 10, which the SelectedIndex = 3 lines below select; adding
            // or removing a value before it changes that default.
            double[] diameters = { 5, 6, 8, 10, 12, 13, 14, 16, 18, 20, 22, 24, 25, 26, 28, 30, 32, 34, 36, 40 };
            // Index 0 is selected by default below, so the first entry is the design method a new
            // project starts with.
            string[] designMethods = { Helper.Helper.getWords("924"), Helper.Helper.getWords("925") }; //{ "Stati limite ultimi", "Stati limite di esercizio" };
            #region Family combo
            // REBdataMDB is created in LoadData, so LoadData must have run before CombosInit binds
            // the families here.
            cmbSelectedProduct.ItemsSource = REBdataMDB.families;
            cmbSelectedProduct.Items.Refresh();
            #endregion
            #region Old structure section
            // The same inputType array object is the source of all six input-type combos, old and
            // new structure alike, so they always offer identical entries in identical order.
            cmbOSULinputType.ItemsSource = inputType;
            cmbOSUTinputType.ItemsSource = inputType;
            cmbOSBLinputType.ItemsSource = inputType;
            cmbOSBTinputType.ItemsSource = inputType;

            cmbOSULdiameter.ItemsSource = diameters;
            cmbOSUTdiameter.ItemsSource = diameters;
            cmbOSBLdiameter.ItemsSource = diameters;
            cmbOSBTdiameter.ItemsSource = diameters;

            // All six spacing combos share the spacingList field, which is not built in this
            // method; it has to be filled before CombosInit runs.
            cmbOSULSS.ItemsSource = spacingList;
            cmbOSUTSS.ItemsSource = spacingList;
            cmbOSBLSS.ItemsSource = spacingList;
            cmbOSBTSS.ItemsSource = spacingList;
            #endregion
            #region New structure section
            cmbNSULinputType.ItemsSource = inputType;
            cmbNSBLinputType.ItemsSource = inputType;

            cmbNSULSS.ItemsSource = spacingList;
            cmbNSBLSS.ItemsSource = spacingList;
            #endregion
            #region Design method combo
            cmbDesignMethod.ItemsSource = designMethods;
            #endregion
            #region Rebar type combos
            // Called before binding, so both rebar type combos take whatever rebarTypeList holds
            // after it runs.
            PopulateRebarTypeList();
            cmbOSRebarType.ItemsSource = rebarTypeList;
            cmbNSRebarType.ItemsSource = rebarTypeList;
            #endregion

            #region Select items for computer speed reason:
            cmbOSULinputType.SelectedIndex = 0;//n° barre
            cmbOSBLinputType.SelectedIndex = 0;//n° barre
            cmbOSUTinputType.SelectedIndex = 0;//n° barre
            cmbOSBTinputType.SelectedIndex = 0;//n° barre
            cmbNSULinputType.SelectedIndex = 0;//n° barre
            cmbNSBLinputType.SelectedIndex = 0;//n° barre

            cmbOSULdiameter.SelectedIndex = 3;//10
            cmbOSUTdiameter.SelectedIndex = 3;//10
            cmbOSBLdiameter.SelectedIndex = 3;//10
            cmbOSBTdiameter.SelectedIndex = 3;//10

            // Selects the twelfth entry of spacingList as the starting spacing for every spacing
            // combo.
            cmbOSULSS.SelectedIndex = 11;
            cmbOSUTSS.SelectedIndex = 11;
            cmbOSBLSS.SelectedIndex = 11;
            cmbOSBTSS.SelectedIndex = 11;

            cmbNSULSS.SelectedIndex = 11;
            cmbNSBLSS.SelectedIndex = 11;

            cmbDesignMethod.SelectedIndex = 0;//ultimi
            #endregion

            #region Update combo items
            // Items.Refresh rebuilds each combo's view from its source; assigning ItemsSource the
            // same object it already has is a no-op, so on a later call of CombosInit this is what
            // shows contents that changed in place.
            cmbOSULinputType.Items.Refresh();
            cmbOSBLinputType.Items.Refresh();
            cmbOSUTinputType.Items.Refresh();
            cmbOSBTinputType.Items.Refresh();

            cmbNSULinputType.Items.Refresh();
            cmbNSBLinputType.Items.Refresh();

            cmbOSULdiameter.Items.Refresh();
            cmbOSUTdiameter.Items.Refresh();
            cmbOSBLdiameter.Items.Refresh();
            cmbOSBTdiameter.Items.Refresh();

            cmbOSULSS.Items.Refresh();
            cmbOSUTSS.Items.Refresh();
            cmbOSBLSS.Items.Refresh();
            cmbOSBTSS.Items.Refresh();

            cmbNSULSS.Items.Refresh();
            cmbNSBLSS.Items.Refresh();

            cmbDesignMethod.Items.Refresh();
            cmbNSRebarType.Items.Refresh();
            cmbOSRebarType.Items.Refresh();
            #endregion
        }

        /// <summary>
        /// Carica tutti i dati da file esterno
        /// </summary>
        private void LoadData()
        {
            // Set first because GetLanguages and mnu_Click build the language database path from
            // Helper.Helper.REBunpackDirectory.
            Helper.Helper.REBunpackDirectory = this.unpackDirectory;
            try
            {
                // A missing file shows the exception text and ends the process with exit code 1,
                // so nothing below runs without the SQL data; other exception types are not caught
                // here.
                REBdataSQL.LoadData(unpackDirectory, 4);
            }
            catch (FileNotFoundException fnf)
            {
                MessageBox.Show(fnf.Message);
                Environment.Exit(1);
            }
            // programName and splash come from the SQL data, so they can only be read once the
            // load above has succeeded.
            this.Title = REBdataSQL.programName;            
            this.winSplash = new Splash(REBdataSQL.splash);
            // Mouse.OverrideCursor applies to the whole application until something assigns it
            // again; ApplicationType_MouseEnter is one place in this file that does.
            Mouse.OverrideCursor = Cursors.Wait;
            this.winSplash.Show();
            try
            {
                // The database path is the unpack directory plus a backslash and the file name; a
                // FileFormatException while loading ends the process with exit code 1, like the
                // missing-file case above.
                REBdataMDB = new Data.Datafile(unpackDirectory + "\\rebdatafile.mdb");
                REBdataMDB.Load();
            }
            catch (FileFormatException ffe)
            {
                MessageBox.Show(ffe.Message);
                Environment.Exit(1);
            }
            // Runs last because it reads the unpack directory set above and calls TranslateForm,
            // which refreshes cmbSelectedProduct, bound to REBdataMDB data in CombosInit.
            GetLanguages();
        }

        private void InitialState()
        {
            // A project with no application type; cmbApplicationSelection_SelectionChanged later
            // replaces it through StartApplication.
            this.projectData = new Project.Base();
            this.mnuSave.IsEnabled = false;
            this.grdInput.Visibility = System.Windows.Visibility.Hidden;
            this.tabInput.Visibility = System.Windows.Visibility.Hidden;
            this.grpButtonsApplicationCase.Visibility = System.Windows.Visibility.Visible;
            // Empties the text boxes before grdInput is disabled and hidden, so a restart shows no
            // values from a previous project.
            ClearInputs(grdInput);
            ClearOutputs();
            // Also sets cmbApplicationSelection back to its prompt entry, which the selection
            // handler ignores.
            ApplicationTypeInitialization();
            // Disabling grdInput makes WPF report IsEnabled false for all its children, so the
            // SetElementsOpacity call below gives every direct child opacity 0.5 and visits no
            // inner grid.
            this.grdInput.IsEnabled = false;
            InitialVisibility();
            OldStructureInit();
            NewStructureInit();
            OutputAreaInit();
            // Kept last so the opacity reflects the IsEnabled values set by all the initialisation
            // steps above it.
            SetElementsOpacity(this.grdInput);
        }

        private void ClearOutputs()
        {
            // Removes every block from both rich text documents, so results and warnings from an
            // earlier calculation disappear.
            this.txtResult.Document.Blocks.Clear();
            this.txtWarningErrors.Document.Blocks.Clear();
        }

        private void InitialVisibility()
        {
            // Leaves only the application choice and its buttons usable; the 3D host, graphic
            // area, product group and input grid stay hidden until StartApplication shows them.
            this.winFormHost.Visibility = System.Windows.Visibility.Hidden;
            this.grdGraphic.Visibility = System.Windows.Visibility.Hidden;
            this.scrOldStructure.Visibility = System.Windows.Visibility.Visible;
            this.grdOldStructure.Visibility = System.Windows.Visibility.Visible;
            this.scrNewStructure.Visibility = System.Windows.Visibility.Visible;
            this.grdNewStructure.Visibility = System.Windows.Visibility.Visible;
            this.grdLoads.Visibility = System.Windows.Visibility.Visible;
            this.grdSelectedProduct.Visibility = System.Windows.Visibility.Hidden;
            this.grdApplicationSelection.Visibility = System.Windows.Visibility.Visible;
            this.grdInput.Visibility = System.Windows.Visibility.Hidden;
            this.grpButtonsApplicationCase.Visibility = System.Windows.Visibility.Visible;
        }

        private void OldStructureInit()
        {
            // Index 2, C20/25, is the default that StartApplication selects.
            string[] concreteClass = new string[] { "C12/15", "C16/20", "C20/25", "C25/30", "C30/37", "C35/45", "C40/50", "C45/55", "C50/60" };
            // The concrete class combo gets its items here, but its selection is set in
            // StartApplication.
            cmbConcreteClass.ItemsSource = concreteClass;
            // The old structure layer checkboxes, layer grids and rebar type group all start
            // disabled.
            chkOSUpperLayer.IsEnabled = false;
            chkOSBottomLayer.IsEnabled = false;
            grdOSBottomLayer.IsEnabled = false;
            grdOSUpperLayer.IsEnabled = false;
            grdOSRebarType.IsEnabled = false;
            // Keeps the current left margin of the bottom layer grid and sets only its top to 425,
            // with right and bottom at 0.
            this.grdOSBottomLayer.Margin = new Thickness(grdOSBottomLayer.Margin.Left, 425, 0, 0);
            this.grdOSUpperLayer.Height = 40;
            this.btnOSExtendUpperLayer.Content = "+";
            this.grdOSBottomLayer.Height = 40;
            this.btnOSExtendBottomLayer.Content = "+";
            //old structure
            this.grdOSUpperLongitudinal.Visibility = System.Windows.Visibility.Visible;
            this.grdOSUpperLongitudinal.Height = 35;
            this.btnExtendOSULongintudinal.Content = "+";

            this.grdOSUpperTransverse.Visibility = System.Windows.Visibility.Visible;
            this.grdOSUpperTransverse.Height = 35;
            this.btnExtendOSUTransverse.Content = "+";

            //ancoraggio e rottura barre
            this.grdOSUotherControl.Margin = new Thickness(0, 110, 0, 0);
            this.chkOSULongitudinal.IsChecked = false;
            this.chkOSUTransverse.IsChecked = false;
            // Two-entry arrays from translation keys 942/943 and 945/946; TranslateForm rebuilds
            // them from the same keys in the same order, so a saved index keeps its meaning after
            // a language change.
            string[] bondConditions = { Helper.Helper.getWords("942"), Helper.Helper.getWords("943") }; 
            string[] barShapes = { Helper.Helper.getWords("945"), Helper.Helper.getWords("946") }; 
            // The same two arrays are also bound to the bottom layer combos below, and every combo
            // starts on entry 0.
            cmbOSUBondContion.ItemsSource = bondConditions;
            cmbOSUStraight.ItemsSource = barShapes;
            cmbOSUBondContion.SelectedIndex = 0;
            cmbOSUStraight.SelectedIndex = 0;
            
            //lower layer
            grdOSBottomLongitudinal.Visibility = System.Windows.Visibility.Visible;
            this.grdOSBottomLongitudinal.Height = 35;
            this.btnExtendOSBLongintudinal.Content = "+";

            this.grdOSBottomTransverse.Visibility = System.Windows.Visibility.Visible;
            this.grdOSBottomTransverse.Height = 35;
            this.btnExtendOSBTransverse.Content = "+";

            //ancoraggio e rottura barre
            this.grdOSBotherControl.Margin = new Thickness(0, 110, 0, 0);
            this.chkOSBLongitudinal.IsChecked = false;
            this.chkOSBTransverse.IsChecked = false;
            cmbOSBBondContion.ItemsSource = bondConditions;
            cmbOSBStraight.ItemsSource = barShapes;
            cmbOSBBondContion.SelectedIndex = 0;
            cmbOSBStraight.SelectedIndex = 0;

            // The cover-to-front-face label, unit label and text box all start disabled.
            this.lblOSCoverToFrontFace.IsEnabled = false;
            this.lblOSCoverMM.IsEnabled = false;
            this.txtOSCoverToFrontFace.IsEnabled = false;
        }

        /// <summary>
        /// Initial configuration of the new structure control group
        /// </summary>
        private void NewStructureInit()
        {
            // Unlike the old structure groups, the new structure layer and rebar type grids start
            // enabled.
            grdNSbottomLayer.IsEnabled = true;
            grdNSupperLayer.IsEnabled = true;
            grdNSRebarType.IsEnabled = true;
            // Keeps the current left margin and sets the top of the bottom layer grid to 485.
            this.grdNSbottomLayer.Margin = new Thickness(grdNSbottomLayer.Margin.Left, 485, 0, 0);
            this.grdNSupperLayer.Height = 35;
            this.btnNSExtendUpperLayer.Content = "+";
            this.grdNSbottomLayer.Height = 35;
            this.btnNSExtendBottomLayer.Content = "+";
            this.grdNSupperLayer.Visibility = System.Windows.Visibility.Visible;
            this.grdNSbottomLayer.Visibility = System.Windows.Visibility.Visible;
            this.grdNSUpperLongitudinal.Visibility = System.Windows.Visibility.Visible;
            this.grdNSBottomLongitudinal.Visibility = System.Windows.Visibility.Visible;
            // Both new structure longitudinal groups start at height 175, taller than the old
            // structure groups.
            grdNSUpperLongitudinal.Height = 175;
            grdNSBottomLongitudinal.Height = 175;
            // A separate array with the same keys as in OldStructureInit; TranslateForm replaces
            // all four bond-condition sources with one shared array of those keys.
            string[] bondConditions = { Helper.Helper.getWords("942"), Helper.Helper.getWords("943") }; 
            this.cmbNSUBondContion.ItemsSource = bondConditions;
            this.cmbNSBBondContion.ItemsSource = bondConditions;
            this.cmbNSUBondContion.SelectedIndex = 0;
            this.cmbNSBBondContion.SelectedIndex = 0;
            // Envelope starts unchecked and shear reinforcement checked; ElementsAbilitation later
            // enables the envelope checkbox only for SLAB_TO_SLAB_SUPPORT.
            this.chkEnvelope.IsChecked = false;
            this.chkShearReinforcement.IsChecked = true;
            // Length B and both installation-length options start off; ElementsAbilitation also
            // disables the installation-length text boxes.
            this.txtNSLengthB.IsEnabled = false;
            this.chkNSUinstallationLength.IsChecked = false;
            this.chkNSBinstallationLength.IsChecked = false;
        }

        /// <summary>
        /// Walks a grid tree depth-first and clears every TextBox found directly in a Grid;
        /// children of any other panel type are not visited, and combos and checkboxes keep their
        /// values.
        /// </summary>
        private void ClearInputs(Grid startGrid)
        {
            //Clear the old structure inputs
            foreach (UIElement element in startGrid.Children)
            {
                if (element is TextBox)
                {
                    TextBox textBox = (TextBox)element;
                    textBox.Clear();
                }
                else if (element is Grid)
                {
                    Grid grid = (Grid)element;
                    // Recursion through nested grids clears text boxes at any depth, as long as
                    // every level between them is a Grid.
                    this.ClearInputs(grid);
                }
            }
        }

        /// <summary>
        /// Dims the disabled elements of a grid and of its enabled inner grids.
        /// </summary>
        private void SetElementsOpacity(Grid startGrid)
        {
            // A disabled inner grid is dimmed but not entered, so its children keep whatever
            // opacity they had before.
            foreach (UIElement element in startGrid.Children)
            {
                // Example: an enabled TextBox gets 1.0 and a disabled one 0.5; an enabled Grid
                // gets 1.0 and its children are then handled the same way.
                element.Opacity = element.IsEnabled ? 1.0 : 0.5;
                if (element is Grid && element.IsEnabled)
                {
                    this.SetElementsOpacity((Grid)element);
                }
            }
        }

        /// <summary>
        /// Applicazione alla soletta o alla parete
        /// </summary>
        private void ApplicationTypeInitialization()
        {
            grdApplicationSelection.Visibility = System.Windows.Visibility.Visible;
            // The list is rebuilt on each call, so InitialState after New gives fresh
            // ApplicationTypeView items with names in the current language.
            List<ApplicationTypeView> appTypes = new List<ApplicationTypeView>();
            // Six keys in this order; TranslateForm uses the same order, and StartApplication
            // matches a chosen name against the words for keys 917 to 921.
            string[] appNames = {Helper.Helper.getWords("1132"), Helper.Helper.getWords("917"), Helper.Helper.getWords("919"), Helper.Helper.getWords("920"), Helper.Helper.getWords("921"), Helper.Helper.getWords("918")};
                //{ "Scegli l'applicazione", "Piastra", "Piastra sopra appoggio", "Piastra con parete ortogonale", "Estensione di una parete", "Fondazione su terreno"};
            appTypes.Add(new ApplicationTypeView(appNames[0], Helper.Helper.bitmapToBitmapImage(Properties.Resources.down_arrow)));
            appTypes.Add(new ApplicationTypeView(appNames[1], Helper.Helper.bitmapToBitmapImage(Properties.Resources.slab_slab)));
            appTypes.Add(new ApplicationTypeView(appNames[2], Helper.Helper.bitmapToBitmapImage(Properties.Resources.slab_slab_support)));
            appTypes.Add(new ApplicationTypeView(appNames[3], Helper.Helper.bitmapToBitmapImage(Properties.Resources.slab_wall)));
            appTypes.Add(new ApplicationTypeView(appNames[4], Helper.Helper.bitmapToBitmapImage(Properties.Resources.wallExtension)));
            appTypes.Add(new ApplicationTypeView(appNames[5], Helper.Helper.bitmapToBitmapImage(Properties.Resources.fundation)));
            cmbApplicationSelection.ItemsSource = appTypes;
            cmbApplicationSelection.Items.Refresh();
            // Selects the prompt; the selection handler skips index 0, so this starts no project.
            cmbApplicationSelection.SelectedIndex = 0;
            // Unsubscribed first, so that after New the handler still runs once per choice.
            cmbApplicationSelection.SelectionChanged -= cmbApplicationSelection_SelectionChanged;
            // Removing before adding keeps exactly one subscription however many times
            // InitialState runs.
            cmbApplicationSelection.SelectionChanged += new SelectionChangedEventHandler(cmbApplicationSelection_SelectionChanged);
        }

        /// <summary>
        /// A chosen application case (entry 0 is the prompt) starts a project of that case and is
        /// calculated, so the view has results to draw.
        /// </summary>
        private void cmbApplicationSelection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 is the prompt, and -1 means nothing is selected, so both start no project.
            if (cmbApplicationSelection.SelectedIndex > 0)
            {
                // The displayed, translated name is passed, so StartApplication can only match it
                // while the names here and the translations agree.
                StartApplication(((ApplicationTypeView)cmbApplicationSelection.SelectedItem).name);
                // Runs after StartApplication because it reads projectData.applicationType, which
                // StartApplication has just set.
                ElementsAbilitation();
                // While the loading flag is set no calculation starts here.
                if (!loading)
                {
                    StartCalculation();
                }
            }
        }

        private void OutputAreaInit()
        {
            // Uses the pdf resource image as the button background; the button starts disabled.
            btnPdf.Background = new ImageBrush(Helper.Helper.bitmapToBitmapImage(Properties.Resources.pdf));
            btnPdf.IsEnabled = false;
        }

        /// <summary>
        /// Initialize the mouse hover events for application selection and
        /// family selection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ApplicationType_MouseEnter(object sender, MouseEventArgs e)
        {
            // It branches on IsMouseOver, not on which event fired, so one handler both sets and
            // restores underline and cursor; senders other than TextBlock or Image are ignored.
            if (sender is TextBlock)
            {
                TextBlock txtBlock = (TextBlock)sender;
                if (txtBlock.IsMouseOver)
                {
                    txtBlock.TextDecorations = System.Windows.TextDecorations.Underline;
                    Mouse.OverrideCursor = Cursors.Hand;
                }
                else
                {
                    // Clearing TextDecorations removes the underline set above.
                    txtBlock.TextDecorations = null;
                    Mouse.OverrideCursor = Cursors.Arrow;
                }
            }
            else if (sender is System.Windows.Controls.Image)
            {
                System.Windows.Controls.Image image = (System.Windows.Controls.Image)sender;
                if (image.IsMouseOver)
                {
                    Mouse.OverrideCursor = Cursors.Hand;
                }
                else
                {
                    Mouse.OverrideCursor = Cursors.Arrow;
                }
            }
        }

        private void ElementsAbilitation()
        {
            // Shows the product group and enables the main menu once an application case is
            // chosen.
            grdSelectedProduct.Visibility = System.Windows.Visibility.Visible;
            mnuPELMEREX.IsEnabled = true;
            // Only the slab-over-support case uses support width, support height and the envelope
            // option; other cases disable them and empty the two text boxes, so no size from an
            // earlier case stays.
            if (projectData.applicationType == Project.ApplicationType.SLAB_TO_SLAB_SUPPORT)
            {
                this.txtOSsupportW.IsEnabled = true;
                this.txtOSsupportH.IsEnabled = true;
                this.lblOSsupportW.IsEnabled = true;
                this.lblOSsupportH.IsEnabled = true;
                this.chkEnvelope.IsEnabled = true;
            }
            else
            {
                this.txtOSsupportW.IsEnabled = false;
                this.txtOSsupportH.IsEnabled = false;
                this.txtOSsupportW.Text = "";
                this.txtOSsupportH.Text = "";
                this.lblOSsupportW.IsEnabled = false;
                this.lblOSsupportH.IsEnabled = false;
                this.chkEnvelope.IsEnabled = false;
            }
            // Both new structure layers start enabled and checked, with their installation-length
            // text boxes disabled.
            this.chkNSUpperLayer.IsEnabled = true;
            this.chkNSBottomLayer.IsEnabled = true;
            this.chkNSUpperLayer.IsChecked = true;
            this.chkNSBottomLayer.IsChecked = true;
            this.txtNSUinstallationLength.IsEnabled = false;
            this.txtNSBinstallationLength.IsEnabled = false;
            // Called after the IsEnabled changes above so the dimming matches them.
            SetElementsOpacity(this.grdOldStructure);
            SetElementsOpacity(this.grdNewStructure);
        }

        private void StartApplication(string name)
        {
            // Matching uses Contains on the translated words, tested in this order; the first
            // branch whose word appears in name wins, and a name that matches none leaves
            // projectData unchanged.
            if(name.Contains(Helper.Helper.getWords("919")))//Piastra sopra appoggio
            {
                projectData = new Project.Base(Project.ApplicationType.SLAB_TO_SLAB_SUPPORT);
            }
            else if(name.Contains(Helper.Helper.getWords("917")))//Solo piastra
            {
                projectData = new Project.Base(Project.ApplicationType.SLAB_TO_SLAB);
            }
            else if(name.Contains(Helper.Helper.getWords("920")))//Piastra con parete
            {
                projectData = new Project.Base(Project.ApplicationType.SLAB_TO_WALL);
            }
            else if(name.Contains(Helper.Helper.getWords("921")))//Parete con supporto
            {
                projectData = new Project.Base(Project.ApplicationType.WALL_EXTENSION);
            }
            else if(name.Contains(Helper.Helper.getWords("918")))//Fondazione
            {
                projectData = new Project.Base(Project.ApplicationType.FUNDATION);
            }
            // Switches from the case selection view to the input and graphic view.
            this.grdApplicationSelection.Visibility = System.Windows.Visibility.Hidden;
            this.grpButtonsApplicationCase.Visibility = Visibility.Hidden;
            grdGraphic.Visibility = System.Windows.Visibility.Visible;
            this.winFormHost.Visibility = System.Windows.Visibility.Visible;
            this.tabInput.Visibility = System.Windows.Visibility.Visible;
            this.grdInput.IsEnabled = true;
            this.grdInput.Visibility = System.Windows.Visibility.Visible;
            this.mnuSave.IsEnabled = true;
            // Rebinding on every start means the combos get the words of the current language and
            // their default selections.
            CombosInit();
            // Setting SelectedIndex only raises SelectionChanged when the index changes.
            cmbConcreteClass.SelectedIndex = 0;
            // Selecting 0 and then 2 forces a SelectionChanged event even when index 2 was already
            // selected. C20/25 ends up as the class.
            cmbConcreteClass.SelectedIndex = 2;
            // Going through -1 raises SelectionChanged on the move to 0 even when 0 was already
            // selected; the drilling method combo uses the same step.
            cmbSelectedProduct.SelectedIndex = -1;
            cmbSelectedProduct.SelectedIndex = 0;
            cmbNSDrillingMethod.SelectedIndex = -1;
            cmbNSDrillingMethod.SelectedIndex = 0;
            // Rebar types go straight to 0, so no change event fires if 0 was already selected.
            cmbNSRebarType.SelectedIndex = 0;
            cmbOSRebarType.SelectedIndex = 0;
            // Existing structure covers: 30 for longitudinal and 40 for transverse bars, equal
            // side and front covers, upper and bottom alike; they are set after the selections
            // above and before UpdateGUIInputs.
            projectData.existingStructure.upper.longitudinal.sideConcreteCover = 30;
            projectData.existingStructure.upper.longitudinal.ConcreteCover = 30;
            projectData.existingStructure.upper.transverse.sideConcreteCover = 40;
            projectData.existingStructure.upper.transverse.ConcreteCover = 40;
            projectData.existingStructure.bottom.longitudinal.sideConcreteCover = 30;
            projectData.existingStructure.bottom.longitudinal.ConcreteCover = 30;
            projectData.existingStructure.bottom.transverse.sideConcreteCover = 40;
            projectData.existingStructure.bottom.transverse.ConcreteCover = 40;
            // graphics has to exist before its camera is reset on the next line.
            Graphics3DInit();
            graphics.camera.ResetCamera(-0.5, 0.75, 20);//left,bottom,far exceding value respectively, to overestimate clipping region;
            // Invalidate asks the GL control to repaint with the new project and camera.
            this.glControl.Invalidate();

            UpdateGUIInputs();            
            // Clears the restart flag once an application has started.
            if (restart)
            {
                this.restart = false;
            }
        }

        /// <summary>
        /// Set the available languages in the menu
        /// </summary>
        private void SetLanguagesMenu()
        {
            // Both collections are emptied first, so calling this again builds the menu without
            // duplicates.
            availableLanguages.Clear();
            mnuLanguages.Items.Clear();

            for (int i = 0; i < languages.Count; i++)
            {
                //Enable only the available language
                if (languages[i].PELMEREX_abilitation == 1)
                {
                    int id = languages[i].ID;
                    BitmapImage flag = Helper.Helper.byteToBitmapImage(languages[i].Flag);
                    string name = languages[i].Name;
                    MenuItem item = new MenuItem();
                    // mnu_Click finds the language by looking for the space-free name inside this
                    // Name; for example, a language named "Foo Bar" gives "mnuFooBar".
                    item.Name = "mnu" + name.Replace(" ", "");
                    item.Header = name;
                    item.Foreground = Brushes.Black;
                    // Only the item whose ID equals selectedLanguage.ID starts checked, so
                    // selectedLanguage must be set before this runs.
                    if (languages[i].ID == selectedLanguage.ID)
                    {
                        item.IsChecked = true;
                    }
                    item.Click += new RoutedEventHandler(mnu_Click);
                    item.Icon = new System.Windows.Controls.Image() { Source = flag };
                    mnuLanguages.Items.Add(item);
                    availableLanguages.Add(new LanguageView(id, name));
                }
            }
        }

        private void mnu_Click(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem)
            {
                MenuItem mItem = (MenuItem)sender;
                // Unchecks every language item first, so only the clicked one ends up checked.
                this.ResetLanguagesBackground();

                for (int i = 0; i < availableLanguages.Count; i++)
                {

                    // For each language whose space-free name occurs in the clicked item's Name,
                    // it selects that language, loads its texts, translates the form and saves the
                    // choice.
                    if (mItem.Name.Contains(availableLanguages[i].name.Replace(" ", "")))
                    {
                        // SingleOrDefault returns null when no language has this ID and throws
                        // when more than one has it.
                        selectedLanguage = languages.SingleOrDefault(x => x.ID == availableLanguages[i].ID);
                        mItem.IsChecked = true;
                        Helper.Helper.UpdateLangSetting(selectedLanguage, LanguageText.GetAll(Helper.Helper.REBunpackDirectory + "\\language.mdb", selectedLanguage.ID.ToString(), "PELMEREX"), isDebug);
                        this.TranslateForm();
                        // Stored in userSettings and saved, so GetLanguages picks the same
                        // language on the next start.
                        this.userSettings.savedLanguage = availableLanguages[i].ID;
                        this.SaveSettings();
                    }

                }          
            }
            // Recalculates after a language change, when a project exists, so the results are
            // rebuilt in the new language.
            if (projectData != null) StartCalculation();
        }
        public void ResetLanguagesBackground()
        {
            // The foreach casts every item to MenuItem, so anything else in mnuLanguages would
            // throw here.
            foreach (MenuItem mItem in mnuLanguages.Items)
            {
                mItem.IsChecked = false;
            }
        }

        /// <summary>
        /// Fills again, in the selected language, what the window fills from the translations:
        /// the choices of the combos, the application cases and the help menu. The project is set
        /// aside meanwhile, so the selection handlers leave it as it is, and each combo keeps its
        /// selection.
        /// </summary>
        private void TranslateForm()
        {
            Project.Base project = projectData;
            projectData = null;
            // Each call passes the same keys, in the same order, that bound these combos in
            // CombosInit, OldStructureInit and NewStructureInit.
            TranslateCombos(new string[] { Helper.Helper.getWords("948"), Helper.Helper.getWords("0105") }, cmbOSULinputType, cmbOSUTinputType, cmbOSBLinputType, cmbOSBTinputType, cmbNSULinputType, cmbNSBLinputType);
            TranslateCombos(new string[] { Helper.Helper.getWords("924"), Helper.Helper.getWords("925") }, cmbDesignMethod);
            TranslateCombos(new string[] { Helper.Helper.getWords("942"), Helper.Helper.getWords("943") }, cmbOSUBondContion, cmbOSBBondContion, cmbNSUBondContion, cmbNSBBondContion);
            TranslateCombos(new string[] { Helper.Helper.getWords("945"), Helper.Helper.getWords("946") }, cmbOSUStraight, cmbOSBStraight);
            projectData = project;

            // Same keys and order as ApplicationTypeInitialization.
            string[] appKeys = { "1132", "917", "919", "920", "921", "918" };
            // Before ApplicationTypeInitialization has run the combo has no items and this loop
            // does nothing; otherwise it expects at most the six entries appKeys covers.
            for (int i = 0; i < cmbApplicationSelection.Items.Count; i++)
            {
                ((ApplicationTypeView)cmbApplicationSelection.Items[i]).name = Helper.Helper.getWords(appKeys[i]);
            }
            // The names were changed on the existing objects rather than by replacing the list, so
            // Refresh is needed to show them.
            cmbApplicationSelection.Items.Refresh();
            // Products and drilling methods give their names in the selected language.
            cmbSelectedProduct.Items.Refresh();
            cmbNSDrillingMethod.Items.Refresh();
            foreach (MenuItem item in mnuHelp.Items)
            {
                // Each help menu item's Tag holds its translation key, so every item in mnuHelp
                // needs a Tag.
                item.Header = Helper.Helper.getWords(item.Tag.ToString());
            }
        }

        private void TranslateCombos(string[] words, params ComboBox[] combos)
        {
            foreach (ComboBox combo in combos)
            {
                // Assigning a new ItemsSource drops the selection, so the index is saved first and
                // restored on the new array. Example: a combo on "spacing" at index 1 is back at
                // index 1 of the translated array, and -1 stays -1.
                int index = combo.SelectedIndex;
                combo.ItemsSource = words;
                combo.SelectedIndex = index;
            }
        }

        private void GetLanguages()
        {
            //First time PELMEREX language setting
            languages = CommonData.Language.GetAll(Helper.Helper.REBunpackDirectory);
            // The saved language is used when it is in the list; otherwise the user settings'
            // default language is used, so userSettings must be loaded before LoadData runs.
            if (languages.Exists(x => x.ID == userSettings.savedLanguage))
            {
                selectedLanguage = languages.SingleOrDefault(x => x.ID == userSettings.savedLanguage);
            }
            else
            {
                selectedLanguage = languages.SingleOrDefault(x => x.ID == userSettings.defaultLanguage);
            }
            // The same two calls, in the same order, as when a language is picked in mnu_Click.
            Helper.Helper.UpdateLangSetting(selectedLanguage, LanguageText.GetAll(Helper.Helper.REBunpackDirectory + "\\language.mdb", selectedLanguage.ID.ToString(), "PELMEREX"), isDebug);
            this.TranslateForm();
        }


        #endregion
    }
}
