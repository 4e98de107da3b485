/*
 * Moves data between projectData and the window: it fills the new- and existing-structure panels
 * from a loaded project, reads the new-structure reinforcement inputs back, runs the calculation,
 * shows its messages and saves the project to a file. UpdateProjectData reads the panels and then
 * calls StartCalculation. StartCalculation clears the message store, runs DoCalc.DoCalculation and
 * passes the stored messages to UpdateOutputArea. SaveProject runs UpdateProjectData before its
 * dialog opens. The expand and collapse handlers share state through the buttons' "+" or "-"
 * content and through the grids' heights and top margins, and opening one layer collapses the
 * other open one.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using PELMEREX.Data;
using PELMEREX.Project;

namespace PELMEREX
{
    public partial class MainWindow : Window
    {
        #region NewStructure
        /// <summary>
        /// Fills the new-structure panel from projectData. Setting IsChecked or SelectedIndex in
        /// code can fire the controls' handlers, so the order of the steps below matters. Bond
        /// conditions are selected by casting the stored value to int, so the bond boxes' item
        /// order must match that value's order.
        /// </summary>
        private void SetNewStructureElements()
        {
            this.chkShearReinforcement.IsChecked = projectData.newStructure.shearReinforcement.enabled;
            this.chkEnvelope.IsChecked = projectData.newStructure.envelopeTensile.enabled;
            // The layer handler writes both layers from their boxes, so the bottom layer's loaded
            // state is kept before the upper box is set.
            bool bottomActive = projectData.newStructure.bottom.active;
            // The upper box is set before the bottom one, and the bottom one from its kept value,
            // so the loaded bottom state is what remains at the end.
            this.chkNSUpperLayer.IsChecked = projectData.newStructure.upper.active;
            // IndexOf compares each item with the stored diameter by Equals and gives -1, an empty
            // selection, when none is equal. The diameter selection is set again at the end of
            // this method, using the item's diameter field.
            this.cmbNSULdiameter.SelectedIndex = cmbNSULdiameter.Items.IndexOf(projectData.newStructure.upper.longitudinal.diameter);
            this.cmbNSULSS.SelectedIndex = cmbNSULSS.Items.IndexOf(projectData.newStructure.upper.longitudinal.ss);
            this.cmbNSUBondContion.SelectedIndex = (int)(projectData.newStructure.upper.bondCondition);
            // Only a positive stored length checks the box; zero or less leaves the box in the
            // state it already had.
            if (projectData.newStructure.upper.installationLength > 0)
                this.chkNSUinstallationLength.IsChecked = true;
            this.chkNSBottomLayer.IsChecked = bottomActive;
            this.cmbNSBLdiameter.SelectedIndex = cmbNSBLdiameter.Items.IndexOf(projectData.newStructure.bottom.longitudinal.diameter);
            this.cmbNSBLSS.SelectedIndex = cmbNSBLSS.Items.IndexOf(projectData.newStructure.bottom.longitudinal.ss);
            this.cmbNSBBondContion.SelectedIndex = (int)(projectData.newStructure.bottom.bondCondition);
            if (projectData.newStructure.bottom.installationLength > 0)
                this.chkNSBinstallationLength.IsChecked = true;
            // FindIndex gives -1 when no listed rebar type has the stored id, which leaves the box
            // with no selection.
            this.cmbNSRebarType.SelectedIndex = this.rebarTypeList.FindIndex(x => x.id == projectData.newStructure.rebarType.id);
            // The diameter boxes hold Drilling_method_diam items, so they are copied into a typed
            // list that can be searched by the diameter field. For example, a stored diameter of
            // 16 selects the item whose diameter is 16.
            List<Data.Drilling_method_diam> diameterList = new List<Data.Drilling_method_diam>();
            foreach (var item in cmbNSULdiameter.Items)
            {
                diameterList.Add((Data.Drilling_method_diam)item);
            }
            cmbNSULdiameter.SelectedItem = diameterList.Find(x => x.diameter == (int)projectData.newStructure.upper.longitudinal.diameter);
            // The bottom box is given an item taken from the upper box's items, so both boxes must
            // list the same items. Find gives null when no diameter matches, and a null
            // SelectedItem clears the selection.
            cmbNSBLdiameter.SelectedItem = diameterList.Find(x => x.diameter == (int)projectData.newStructure.bottom.longitudinal.diameter);
        }
        #endregion

        #region ExistingStructure
        /// <summary>
        /// Fills the existing-structure panel from projectData in this order: concrete class, then
        /// verification, then each layer's active flag, bond condition and straight flag, then
        /// rebar type and bar diameters.
        /// </summary>
        private void SetExistingStructureElements()
        {
            this.cmbConcreteClass.SelectedIndex = this.cmbConcreteClass.Items.IndexOf(projectData.existingStructure.strengthClass);
            // The verification box's handler switches both layers, so their loaded states are
            // kept before it runs.
            bool upperActive = projectData.existingStructure.upper.active;
            bool bottomActive = projectData.existingStructure.bottom.active;
            this.chkVerification.IsChecked = projectData.existingStructure.verificationRequired;
            // The layer boxes are set from the kept values after the verification box, so each
            // layer ends in its loaded state and not in the one the verification handler set.
            this.chkOSUpperLayer.IsChecked = upperActive;
            this.cmbOSUBondContion.SelectedIndex = (int)(projectData.existingStructure.upper.bondCondition);
            // The straight box lists the straight choice first: true selects index 0 and false
            // selects index 1, the same for both layers.
            if (projectData.existingStructure.upper.straight)
                this.cmbOSUStraight.SelectedIndex = 0;
            else
                this.cmbOSUStraight.SelectedIndex = 1;
            this.chkOSBottomLayer.IsChecked = bottomActive;
            this.cmbOSBBondContion.SelectedIndex = (int)(projectData.existingStructure.bottom.bondCondition);
            if (projectData.existingStructure.bottom.straight)
                this.cmbOSBStraight.SelectedIndex = 0;
            else
                this.cmbOSBStraight.SelectedIndex = 1;
            this.cmbOSRebarType.SelectedIndex = this.rebarTypeList.FindIndex(x => x.id == projectData.existingStructure.rebarType.id);
            
            // Unlike the new-structure boxes, these boxes are given the stored diameter values
            // themselves as SelectedItem, so their items must be those values.
            cmbOSULdiameter.SelectedItem = projectData.existingStructure.upper.longitudinal.diameter;
            cmbOSUTdiameter.SelectedItem = projectData.existingStructure.upper.transverse.diameter;
            cmbOSBLdiameter.SelectedItem = projectData.existingStructure.bottom.longitudinal.diameter;
            cmbOSBTdiameter.SelectedItem = projectData.existingStructure.bottom.transverse.diameter;
        }
        #endregion

        #region Save
        /// <summary>
        /// Reads the current inputs and calculates, asks for a file name and writes projectData
        /// there. Returns the dialog's result, or Cancel when the user declines to overwrite
        /// another existing file. The file is written only when the result is OK and no overwrite
        /// was refused.
        /// </summary>
        private System.Windows.Forms.DialogResult SaveProject()
        {
            UpdateProjectData();

            System.Windows.Forms.SaveFileDialog saveProject = new System.Windows.Forms.SaveFileDialog();
            // The last used folder is the default. For a project that already has a file, the
            // dialog opens on that file's folder and name instead.
            saveProject.InitialDirectory = userSettings.savePath;
            saveProject.Filter = "PELMEREX " + Helper.Helper.getWords("851") + " (*.pelmerex)|*pelmerex";
            // A name typed without extension gets ".pelmerex" from the dialog, so the overwrite
            // checks below see the file that is written.
            saveProject.DefaultExt = "pelmerex";
            saveProject.Title = Helper.Helper.getWords("747");
            // An empty ProjectFilePath means the project has no file yet, so the dialog itself
            // asks before overwriting. For a project that has a file the dialog does not ask, so
            // saving again to the same file needs no confirmation.
            if (ProjectFilePath != "")
            {
                saveProject.InitialDirectory = System.IO.Path.GetDirectoryName(ProjectFilePath);
                saveProject.FileName = System.IO.Path.GetFileName(ProjectFilePath);
                saveProject.OverwritePrompt = false;
            }
            else
            {
                saveProject.OverwritePrompt = true;
            }

            // ShowDialog blocks until the dialog closes; a Cancel result skips the write and is
            // returned as is.
            System.Windows.Forms.DialogResult rslt = saveProject.ShowDialog();

            if (rslt == System.Windows.Forms.DialogResult.OK)
            {
                // The chosen folder is remembered and the settings are saved before the overwrite
                // check, so the folder is kept even if the save is then cancelled.
                userSettings.savePath = System.IO.Path.GetDirectoryName(saveProject.FileName);
                SaveSettings();
                // A different existing file, chosen for a project that already has a file, is
                // confirmed here, because the dialog's own prompt is off in that case. Choosing
                // the current file again needs no confirmation.
                if ((ProjectFilePath != "") && (saveProject.FileName != ProjectFilePath))//!EXTRA CONDITION because of bug of OverwritePrompt
                {
                    if (System.IO.File.Exists(saveProject.FileName))
                    {
                        System.Windows.Forms.DialogResult rslt2 = System.Windows.Forms.MessageBox.Show(Helper.Helper.getWords("0747"), Helper.Helper.getWords("0747"),
                            System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Warning);
                        if (rslt2 == System.Windows.Forms.DialogResult.Cancel)
                        {
                            // Cancel here writes nothing and returns Cancel.
                            return System.Windows.Forms.DialogResult.Cancel;
                        }
                    }
                }
                // The path is stored before the write, so later saves open the dialog on this
                // file.
                ProjectFilePath = saveProject.FileName;
                // A name typed with another extension gets ".pelmerex" here. For example,
                // "beam.v2" becomes "beam.v2.pelmerex".
                if (!ProjectFilePath.EndsWith(".pelmerex"))
                    ProjectFilePath += ".pelmerex";
                projectData.Save(ProjectFilePath);
            }

            saveProject.Dispose();
            return rslt;
        }

        private void mnuSave_Click(object sender, RoutedEventArgs e)
        {
            SaveProject();
        }

        private void mnuExit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion

        #region ProjectData
        /// <summary>
        /// Opens the project note dialog modally with the current note and reads its projectNote
        /// back after it closes. The dialog's result is not checked, so the stored note is replaced
        /// however the dialog was closed.
        /// </summary>
        private void mnuProjectData_Click(object sender, RoutedEventArgs e)
        {
            this.winProjectNote = new ProjectNote(this.projectData.projectNote, this);
            this.winProjectNote.ShowDialog();

            this.projectData.projectNote = new PELMEREX.Project.ProjectNote(this.winProjectNote.projectNote);
        }
        #endregion

        #region UserInputs

        #region Expansions

        #region OldStructure

        /// <summary>
        /// The button's content holds the state: "+" means the upper layer is collapsed and a click
        /// opens it, and any other content makes a click collapse it.
        /// </summary>
        private void btnOSExtendUpperLayer_Click(object sender, RoutedEventArgs e)
        {
            if (btnOSExtendUpperLayer.Content.Equals("+"))
            {
                ExtendUpperLayerGrid();
            }
            else
            {
                ReduceUpperLayerGrid();
            }

        }

        private void btnOSExtendBottomLayer_Click(object sender, RoutedEventArgs e)
        {
            if (btnOSExtendBottomLayer.Content.Equals("+"))
            {
                ExtendBottomLayerGrid();
            }
            else
            {
                ReduceBottomLayerGrid();
            }
        }

        /// <summary>
        /// Subtracts the current heights of the layer's three inner grids from the layer and from
        /// the outer panel, and moves the bottom layer up by the same amount. This undoes
        /// ExtendUpperLayerGrid only while those inner heights are the same as when the layer was
        /// opened. For example, inner heights of 150, 0 and 60 shrink both grids by 210 and raise
        /// the bottom layer by 210.
        /// </summary>
        private void ReduceUpperLayerGrid()
        {
            this.grdOSUpperLayer.Height -= (this.grdOSUpperLongitudinal.Height + this.grdOSUpperTransverse.Height + this.grdOSUotherControl.Height);
            this.grdOldStructure.Height -= (this.grdOSUpperLongitudinal.Height + this.grdOSUpperTransverse.Height + this.grdOSUotherControl.Height);
            this.grdOSBottomLayer.Margin = new Thickness(this.grdOSBottomLayer.Margin.Left, (this.grdOSBottomLayer.Margin.Top - (this.grdOSUpperLongitudinal.Height + this.grdOSUpperTransverse.Height + this.grdOSUotherControl.Height)), 0, 0);
            this.btnOSExtendUpperLayer.Content = "+";
            this.btnOSExtendUpperLayer.Background = imgArrowDown;
        }

        /// <summary>
        /// Grows the layer and the outer panel by the inner grids' total height and pushes the
        /// bottom layer down by it. A bottom layer taller than 40 counts as open and is collapsed
        /// first, so at most one layer of the panel is open at a time.
        /// </summary>
        private void ExtendUpperLayerGrid()
        {
            this.grdOSUpperLayer.Height += (this.grdOSUpperLongitudinal.Height + this.grdOSUpperTransverse.Height + this.grdOSUotherControl.Height);
            this.grdOldStructure.Height += (this.grdOSUpperLongitudinal.Height + this.grdOSUpperTransverse.Height + this.grdOSUotherControl.Height);
            if (this.grdOSBottomLayer.Height > 40)
            {
                ReduceBottomLayerGrid();
            }
            this.grdOSBottomLayer.Margin = new Thickness(this.grdOSBottomLayer.Margin.Left, (this.grdOSBottomLayer.Margin.Top + (this.grdOSUpperLongitudinal.Height + this.grdOSUpperTransverse.Height + this.grdOSUotherControl.Height)), 0, 0);
            this.btnOSExtendUpperLayer.Content = "-";
            this.btnOSExtendUpperLayer.Background = imgArrowUp;
        }

        /// <summary>
        /// The bottom layer has nothing below it in the panel, so unlike the upper layer no margin
        /// is moved.
        /// </summary>
        private void ReduceBottomLayerGrid()
        {
            this.grdOSBottomLayer.Height -= (grdOSBottomLongitudinal.Height + grdOSBottomTransverse.Height + this.grdOSBotherControl.Height);
            this.grdOldStructure.Height -= (grdOSBottomLongitudinal.Height + grdOSBottomTransverse.Height + this.grdOSBotherControl.Height);
            this.btnOSExtendBottomLayer.Content = "+";
            this.btnOSExtendBottomLayer.Background = imgArrowDown;
        }

        /// <summary>
        /// Opens the bottom layer and collapses an open upper layer. ReduceUpperLayerGrid also
        /// moves the bottom layer back up by the upper layer's inner height.
        /// </summary>
        private void ExtendBottomLayerGrid()
        {
            this.grdOSBottomLayer.Height += (this.grdOSBottomLongitudinal.Height + this.grdOSBottomTransverse.Height + this.grdOSBotherControl.Height);
            this.grdOldStructure.Height += (this.grdOSBottomLongitudinal.Height + this.grdOSBottomTransverse.Height + this.grdOSBotherControl.Height);
            if (this.grdOSUpperLayer.Height > 40)
            {
                ReduceUpperLayerGrid();
            }
            this.btnOSExtendBottomLayer.Content = "-";
            this.btnOSExtendBottomLayer.Background = imgArrowUp;
        }

        /// <summary>
        /// Opens or closes the upper longitudinal section in steps of 150, and only one of the
        /// longitudinal and transverse sections stays open. When the transverse section is open it
        /// is closed, so the layer keeps its height. Otherwise the layer grows by 150 and the
        /// controls below it and the bottom layer move down. The transverse section sits under this
        /// one, so it moves down in both cases.
        /// </summary>
        private void btnExtendOSULongintudinal_Click(object sender, RoutedEventArgs e)
        {
            if (this.btnExtendOSULongintudinal.Content.Equals("+"))
            {
                this.grdOSUpperLongitudinal.Height += 150;
                this.grdOldStructure.Height += 150;
                // A transverse height above 150 is taken as open, which holds only while the
                // section's closed height is at most 150.
                if (this.grdOSUpperTransverse.Height > 150)
                {
                    this.grdOSUpperTransverse.Height -= 150;
                    this.grdOldStructure.Height -= 150;
                    this.btnExtendOSUTransverse.Content = "+";
                    this.btnExtendOSUTransverse.Background = imgArrowDown;
                }
                else
                {
                    this.grdOSUpperLayer.Height += 150;
                    this.grdOSUotherControl.Margin = new Thickness(this.grdOSUotherControl.Margin.Left, (this.grdOSUotherControl.Margin.Top + 150), 0, 0);
                    this.grdOSBottomLayer.Margin = new Thickness(this.grdOSBottomLayer.Margin.Left, (this.grdOSBottomLayer.Margin.Top + 150), 0, 0);
                }
                this.grdOSUpperTransverse.Margin = new Thickness(this.grdOSUpperTransverse.Margin.Left, (this.grdOSUpperTransverse.Margin.Top + 150), 0, 0);
                this.btnExtendOSULongintudinal.Content = "-";
                this.btnExtendOSULongintudinal.Background = imgArrowUp;
            }
            else
            {
                // Closing always takes 150 off the layer. This matches the opening path, because
                // the transverse section is closed whenever this one is open. Everything below
                // moves up by 150.
                this.grdOSUpperLongitudinal.Height -= 150;
                this.grdOSUpperLayer.Height -= 150;
                this.grdOldStructure.Height -= 150;

                this.grdOSUpperTransverse.Margin = new Thickness(this.grdOSUpperTransverse.Margin.Left, (this.grdOSUpperTransverse.Margin.Top - 150), 0, 0);
                this.grdOSUotherControl.Margin = new Thickness(this.grdOSUotherControl.Margin.Left, (this.grdOSUotherControl.Margin.Top - 150), 0, 0);
                this.grdOSBottomLayer.Margin = new Thickness(this.grdOSBottomLayer.Margin.Left, (this.grdOSBottomLayer.Margin.Top - 150), 0, 0);

                this.btnExtendOSULongintudinal.Content = "+";
                this.btnExtendOSULongintudinal.Background = imgArrowDown;
            }
        }

        /// <summary>
        /// Mirrors the longitudinal handler: opening the transverse section closes an open
        /// longitudinal section, and the transverse section then moves up by 150 because the
        /// section above it shrank.
        /// </summary>
        private void btnExtendOSUTransverse_Click(object sender, RoutedEventArgs e)
        {
            if (btnExtendOSUTransverse.Content.Equals("+"))
            {
                this.grdOSUpperTransverse.Height += 150;
                this.grdOldStructure.Height += 150;
                if (this.grdOSUpperLongitudinal.Height > 150)
                {
                    this.grdOSUpperLongitudinal.Height -= 150;
                    this.grdOldStructure.Height -= 150;
                    this.grdOSUpperTransverse.Margin = new Thickness(this.grdOSUpperTransverse.Margin.Left, (this.grdOSUpperTransverse.Margin.Top - 150), 0, 0);
                    this.btnExtendOSULongintudinal.Content = "+";
                    this.btnExtendOSULongintudinal.Background = imgArrowDown;
                }
                else
                {
                    this.grdOSUpperLayer.Height += 150;
                    this.grdOSUotherControl.Margin = new Thickness(this.grdOSUotherControl.Margin.Left, (this.grdOSUotherControl.Margin.Top + 150), 0, 0);
                    this.grdOSBottomLayer.Margin = new Thickness(this.grdOSBottomLayer.Margin.Left, (this.grdOSBottomLayer.Margin.Top + 150), 0, 0);
                }
                this.btnExtendOSUTransverse.Content = "-";
                this.btnExtendOSUTransverse.Background = imgArrowUp;
            }
            else
            {
                // Closing moves only the controls below and the bottom layer; the transverse
                // section's own top margin stays where it is.
                this.grdOSUpperLayer.Height -= 150;
                this.grdOSUpperTransverse.Height -= 150;
                this.grdOldStructure.Height -= 150;

                this.grdOSBottomLayer.Margin = new Thickness(this.grdOSBottomLayer.Margin.Left, (this.grdOSBottomLayer.Margin.Top - 150), 0, 0);
                this.grdOSUotherControl.Margin = new Thickness(this.grdOSUotherControl.Margin.Left, (this.grdOSUotherControl.Margin.Top - 150), 0, 0);

                this.btnExtendOSUTransverse.Content = "+";
                this.btnExtendOSUTransverse.Background = imgArrowDown;
            }
        }

        /// <summary>
        /// Works like the upper longitudinal handler but for the bottom layer. There is no layer
        /// below it to move, so only the bottom layer's other controls are shifted.
        /// </summary>
        private void btnExtendOSBLongintudinal_Click(object sender, RoutedEventArgs e)
        {
            if (this.btnExtendOSBLongintudinal.Content.Equals("+"))
            {
                this.grdOSBottomLongitudinal.Height += 150;
                this.grdOldStructure.Height += 150;
                if (this.grdOSBottomTransverse.Height > 150)
                {
                    this.grdOSBottomTransverse.Height -= 150;
                    this.grdOldStructure.Height -= 150;
                    this.btnExtendOSBTransverse.Content = "+";
                    this.btnExtendOSBTransverse.Background = imgArrowDown;
                }
                else
                {
                    this.grdOSBottomLayer.Height += 150;
                    this.grdOSBotherControl.Margin = new Thickness(this.grdOSBotherControl.Margin.Left, (this.grdOSBotherControl.Margin.Top + 150), 0, 0);
                }
                this.grdOSBottomTransverse.Margin = new Thickness(this.grdOSBottomTransverse.Margin.Left, (this.grdOSBottomTransverse.Margin.Top + 150), 0, 0);
                this.btnExtendOSBLongintudinal.Content = "-";
                this.btnExtendOSBLongintudinal.Background = imgArrowUp;
            }
            else
            {
                this.grdOSBottomLayer.Height -= 150;
                this.grdOSBottomLongitudinal.Height -= 150;
                this.grdOldStructure.Height -= 150;

                this.grdOSBottomTransverse.Margin = new Thickness(this.grdOSBottomTransverse.Margin.Left, (this.grdOSBottomTransverse.Margin.Top - 150), 0, 0);
                this.grdOSBotherControl.Margin = new Thickness(this.grdOSBotherControl.Margin.Left, (this.grdOSBotherControl.Margin.Top - 150), 0, 0);

                this.btnExtendOSBLongintudinal.Content = "+";
                this.btnExtendOSBLongintudinal.Background = imgArrowDown;
            }
        }

        /// <summary>
        /// Works like the upper transverse handler but for the bottom layer; the bottom transverse
        /// section moves up by 150 when the longitudinal section above it is closed.
        /// </summary>
        private void btnExtendOSBTransverse_Click(object sender, RoutedEventArgs e)
        {
            if (this.btnExtendOSBTransverse.Content.Equals("+"))
            {
                this.grdOSBottomTransverse.Height += 150;
                this.grdOldStructure.Height += 150;
                if (this.grdOSBottomLongitudinal.Height > 150)
                {
                    this.grdOSBottomLongitudinal.Height -= 150;
                    this.grdOldStructure.Height -= 150;
                    this.grdOSBottomTransverse.Margin = new Thickness(this.grdOSBottomTransverse.Margin.Left, (this.grdOSBottomTransverse.Margin.Top - 150), 0, 0);
                    this.btnExtendOSBLongintudinal.Content = "+";
                    this.btnExtendOSBLongintudinal.Background = imgArrowDown;
                }
                else
                {
                    this.grdOSBottomLayer.Height += 150;
                    this.grdOSBotherControl.Margin = new Thickness(this.grdOSBotherControl.Margin.Left, (this.grdOSBotherControl.Margin.Top + 150), 0, 0);
                }
                this.btnExtendOSBTransverse.Content = "-";
                this.btnExtendOSBTransverse.Background = imgArrowUp;
            }
            else
            {
                this.grdOSBottomLayer.Height -= 150;
                this.grdOSBottomTransverse.Height -= 150;
                this.grdOldStructure.Height -= 150;

                this.grdOSBotherControl.Margin = new Thickness(this.grdOSBotherControl.Margin.Left, (this.grdOSBotherControl.Margin.Top - 150), 0, 0);

                this.btnExtendOSBTransverse.Content = "+";
                this.btnExtendOSBTransverse.Background = imgArrowDown;
            }
        }
        #endregion OldStructure

        #region NewStructure

        /// <summary>
        /// Does in one handler what ExtendUpperLayerGrid and ReduceUpperLayerGrid do for the
        /// existing structure, with two inner grids, longitudinal and other controls, instead of
        /// three. Opening first collapses a bottom layer taller than 40 without moving any margins,
        /// and then pushes the bottom layer down by the upper layer's inner height.
        /// </summary>
        private void btnNSExtendUpperLayer_Click(object sender, RoutedEventArgs e)
        {
            if (this.btnNSExtendUpperLayer.Content.Equals("+"))
            {
                this.grdNSupperLayer.Height += this.grdNSUpperLongitudinal.Height + this.grdNSUotherControls.Height;
                this.grdNewStructure.Height += this.grdNSUpperLongitudinal.Height + this.grdNSUotherControls.Height;
                if (this.grdNSbottomLayer.Height > 40)
                {
                    this.grdNSbottomLayer.Height -= this.grdNSBottomLongitudinal.Height + this.grdNSBotherControls.Height;
                    this.grdNewStructure.Height -= this.grdNSBottomLongitudinal.Height + this.grdNSBotherControls.Height;
                    this.btnNSExtendBottomLayer.Content = "+";
                    this.btnNSExtendBottomLayer.Background = this.imgArrowDown;
                }
                this.grdNSbottomLayer.Margin = new Thickness(this.grdNSbottomLayer.Margin.Left, (this.grdNSbottomLayer.Margin.Top + this.grdNSUpperLongitudinal.Height + this.grdNSUotherControls.Height), 0, 0);
                this.btnNSExtendUpperLayer.Content = "-";
                this.btnNSExtendUpperLayer.Background = this.imgArrowUp;
            }
            else
            {
                this.grdNSupperLayer.Height -= this.grdNSUpperLongitudinal.Height + this.grdNSUotherControls.Height;
                this.grdNewStructure.Height -= this.grdNSUpperLongitudinal.Height + this.grdNSUotherControls.Height;
                this.grdNSbottomLayer.Margin = new Thickness(this.grdNSbottomLayer.Margin.Left, (this.grdNSbottomLayer.Margin.Top - (this.grdNSUpperLongitudinal.Height + this.grdNSUotherControls.Height)), 0, 0);
                this.btnNSExtendUpperLayer.Content = "+";
                this.btnNSExtendUpperLayer.Background = this.imgArrowDown;
            }
        }

        /// <summary>
        /// Opening the bottom layer collapses an open upper layer and moves the bottom layer up by
        /// the upper layer's inner height, since that space is gone. Closing only shrinks the
        /// bottom layer and the panel.
        /// </summary>
        private void btnNSExtendBottomLayer_Click(object sender, RoutedEventArgs e)
        {
            if (this.btnNSExtendBottomLayer.Content.Equals("+"))
            {
                this.grdNSbottomLayer.Height += this.grdNSBottomLongitudinal.Height + this.grdNSBotherControls.Height;
                this.grdNewStructure.Height += this.grdNSBottomLongitudinal.Height + this.grdNSBotherControls.Height;
                if (this.grdNSupperLayer.Height > 40)
                {
                    this.grdNSupperLayer.Height -= this.grdNSUpperLongitudinal.Height + this.grdNSUotherControls.Height;
                    this.grdNewStructure.Height -= this.grdNSUpperLongitudinal.Height + this.grdNSUotherControls.Height;
                    this.grdNSbottomLayer.Margin = new Thickness(this.grdNSbottomLayer.Margin.Left, (this.grdNSbottomLayer.Margin.Top - (this.grdNSUpperLongitudinal.Height + this.grdNSUotherControls.Height)), 0, 0);
                    this.btnNSExtendUpperLayer.Content = "+";
                    this.btnNSExtendUpperLayer.Background = this.imgArrowDown;
                }
                this.btnNSExtendBottomLayer.Content = "-";
                this.btnNSExtendBottomLayer.Background = this.imgArrowUp;
            }
            else
            {
                this.grdNSbottomLayer.Height -= this.grdNSBottomLongitudinal.Height + this.grdNSBotherControls.Height;
                this.grdNewStructure.Height -= this.grdNSBottomLongitudinal.Height + this.grdNSBotherControls.Height;
                this.btnNSExtendBottomLayer.Content = "+";
                this.btnNSExtendBottomLayer.Background = this.imgArrowDown;
            }
        }
        #endregion NewStructure
        #endregion Expansions

        #endregion UserInputs

        #region OutputandWarnings
        /// <summary>
        /// Rebuilds both output boxes from the message store. Error messages go to the warnings box
        /// and all others to the results box, in the order GetAll returns them, each as one
        /// paragraph of size 14. Debug messages are shown only when isDebug is set. The colour is
        /// decided in steps and later steps win: first by level, then a value above 100 in a βₐₛ
        /// line turns red, then the texts of words 1135 and 1136 turn red and green. For example, a
        /// warning containing the text of word 1136 is shown green, not orange.
        /// </summary>
        private void UpdateOutputArea()
        {
            // Both boxes are cleared first, so each call shows only what the store holds now.
            txtResult.Document.Blocks.Clear();
            txtWarningErrors.Document.Blocks.Clear();
            OutputManager.Message[] list = OutputManager.OutputManager.GetAll(true);

            foreach (OutputManager.Message msg in list)
            {
                if (msg.level == OutputManager.Level.Debug && !isDebug)
                    continue;

                Paragraph p = new Paragraph();

                // A paragraph is bold when its text contains any of four localized words. Matching
                // is by substring, so a word inside a longer message also makes it bold.
                if (msg.GetMessage().Contains(Helper.Helper.getWords("983")) ||
                    msg.GetMessage().Contains(Helper.Helper.getWords("982")) ||
                    msg.GetMessage().Contains(Helper.Helper.getWords("927")) ||
                    msg.GetMessage().Contains(Helper.Helper.getWords("928")))
                    p.FontWeight = System.Windows.FontWeights.Bold;
                else
                    p.FontWeight = System.Windows.FontWeights.Normal;
                p.FontSize = 14;


                StringColorManagement(p, msg);
                if (msg.GetMessage().Contains("βₐₛ :"))
                {
                    // The value is the text from index 8 up to the first "%". The message must
                    // have a "%" after index 8 and a number in between, and Double.Parse reads
                    // that number with the current culture's number format. A value of 104 turns
                    // the paragraph red; 100 itself does not.
                    int pos = 8;
                    string value = msg.GetMessage().Substring(pos, msg.GetMessage().IndexOf("%") - pos);
                    if (Double.Parse(value) > 100)
                    {
                        p.Foreground = Brushes.Red;
                    }
                }
                // These checks run after the level colour and the βₐₛ check, so they override
                // both. Word 1135 is tested before 1136, so a message containing both is red.
                if (msg.GetMessage().Contains(Helper.Helper.getWords("1135")))
                {
                    p.Foreground = Brushes.Red;
                }
                else if (msg.GetMessage().Contains(Helper.Helper.getWords("1136")))
                {
                    p.Foreground = Brushes.Green;
                }

                p.Inlines.Add(new Run(msg.GetMessage()));

                if (msg.level == OutputManager.Level.Error)
                {
                    txtWarningErrors.Document.Blocks.Add(p);
                }
                else
                {
                    txtResult.Document.Blocks.Add(p);
                }
            }
        }

        /// <summary>
        /// Maps a message level to a brush: errors red, warnings orange, debug and info black. Any
        /// other level leaves the paragraph's foreground unset, so it takes the box's default.
        /// </summary>
        private void StringColorManagement(Paragraph p, OutputManager.Message msg)
        {
            switch (msg.level)
            {
                case OutputManager.Level.Error:
                    p.Foreground = Brushes.Red;
                    break;
                case OutputManager.Level.Warning:
                    p.Foreground = Brushes.Orange;
                    break;
                case OutputManager.Level.Debug:
                    p.Foreground = Brushes.Black;
                    break;
                case OutputManager.Level.Info:
                    p.Foreground = Brushes.Black;
                    break;
                default:
                    break;
            }
        }
        #endregion OutputandWarnings
        
        #region Calculate

        /// <summary>
        /// Calculates the project from an empty message store, shows the messages and redraws the
        /// view; the results are drawn and the report can be made when the calculation gave a
        /// verdict. The window calculates on every input change, so an input it cannot calculate
        /// yet is reported in the warnings box.
        /// </summary>
        private void StartCalculation()
        {
            // The store is emptied first, so the output shows only messages from this calculation,
            // plus an exception's message added below.
            OutputManager.OutputManager.Clear();
            // Stays -1 when DoCalculation throws, which marks the calculation as not done.
            int result = -1;
            try
            {
                result = DoCalc.DoCalculation(projectData);
            }
            catch (Exception ex)
            {
                // The exception's message is stored as an Error, so UpdateOutputArea shows it in
                // the warnings box.
                OutputManager.OutputManager.AddMessage(OutputManager.Level.Error, ex.Message);
            }
            // Any result of 0 or more counts as done. A negative result disables the report
            // button.
            calculationDone = result > -1;
            UpdateOutputArea();
            btnPdf.IsEnabled = calculationDone;
            // Requests a repaint of the view after calculationDone and the output have been
            // updated.
            glControl.Invalidate();
        }

        /// <summary>
        /// Reads all panels into projectData and then starts the calculation. Loads are read only
        /// for the STANDARD design method, and existing reinforcement only when verification is
        /// required.
        /// </summary>
        private void UpdateProjectData()
        {
            // The panel readers run before the calculation, so it works on the values now in the
            // window. A parse exception from UpdateNSReinforcementData is not caught here, so no
            // calculation runs for that change.
            UpdateOldStructureData();
            UpdateNewStructureData();
            // Sections that are skipped keep their earlier values in projectData: the loads for
            // any method other than STANDARD, and the existing reinforcement when verification is
            // off.
            if (projectData.designMethod == DesignMethod.STANDARD)
            {
                UpdateLoadsData();
            }
            if (projectData.existingStructure.verificationRequired)
            {
                UpdateOSreinforcementData();
            }
            UpdateNSReinforcementData();
            UpdateGUIInputs();

            StartCalculation();
        }

        /// <summary>
        /// Reads the new-structure reinforcement boxes into projectData. Each longitudinal layer is
        /// read only when both the layer and its longitudinal reinforcement are active. A layer's
        /// bar number and spacing are kept consistent: one is typed, and the other is evaluated
        /// from it together with the width, the side cover and the bar diameter. The number parses
        /// throw on text that is not a number.
        /// </summary>
        private void UpdateNSReinforcementData()
        {
            #region Longitudinal upper
            if (projectData.newStructure.upper.active && projectData.newStructure.upper.longitudinal.active)
            {
                projectData.newStructure.upper.longitudinal.sideConcreteCover = Double.Parse(this.txtNSULsideConcCover.Text);
                projectData.newStructure.upper.longitudinal.ConcreteCover = Double.Parse(this.txtNSULtocConcCover.Text);
                // In bar-number mode the number is typed and the spacing box is set to the index
                // evaluated from it, so the spacing read below comes from that evaluated
                // selection.
                if (this.cmbNSULinputType.SelectedIndex == 0)//number of bars input
                {
                    projectData.newStructure.upper.longitudinal.n = int.Parse(this.txtNSULN.Text);
                    this.cmbNSULSS.SelectedIndex = RebarsSpacingIndexEvaluation(projectData.newStructure.upper.longitudinal.n, projectData.newStructure.dimensions.width, projectData.newStructure.upper.longitudinal.sideConcreteCover,
                        projectData.newStructure.upper.longitudinal.diameter);
                }
                else if (this.cmbNSULSS.SelectedIndex >= 0)//spacing of bars input
                {
                    // In spacing mode the bar number is evaluated from the spacing already stored
                    // in projectData; the spacing selected in the box is written to ss only below,
                    // after this evaluation.
                    projectData.newStructure.upper.longitudinal.n = RebarsNumberEvaluation(projectData.newStructure.dimensions.width, projectData.newStructure.upper.longitudinal.ss,
                        projectData.newStructure.upper.longitudinal.sideConcreteCover, projectData.newStructure.upper.longitudinal.diameter);
                }
                // With no spacing selected, ss is stored as -1 in either input mode. Otherwise the
                // selected item's text is parsed as an int, so the spacing items must print as
                // whole numbers.
                if (this.cmbNSULSS.SelectedIndex < 0)
                {
                    projectData.newStructure.upper.longitudinal.ss = -1;
                }
                else
                {
                    projectData.newStructure.upper.longitudinal.ss = int.Parse(this.cmbNSULSS.SelectedItem.ToString());
                }
            }
            #endregion

            #region Longitudinal bottom
            if (projectData.newStructure.bottom.active && projectData.newStructure.bottom.longitudinal.active)
            {
                projectData.newStructure.bottom.longitudinal.sideConcreteCover = Double.Parse(this.txtNSBLsideConcCover.Text);
                projectData.newStructure.bottom.longitudinal.ConcreteCover = Double.Parse(this.txtNSBLtopConcCover.Text);
                // The bottom layer follows the same steps as the upper one with its own boxes, and
                // its cover is read from txtNSBLtopConcCover.
                if (this.cmbNSBLinputType.SelectedIndex == 0)//number of bars input
                {
                    projectData.newStructure.bottom.longitudinal.n = int.Parse(this.txtNSBLN.Text);
                    this.cmbNSBLSS.SelectedIndex = RebarsSpacingIndexEvaluation(projectData.newStructure.bottom.longitudinal.n, projectData.newStructure.dimensions.width, projectData.newStructure.bottom.longitudinal.sideConcreteCover, projectData.newStructure.bottom.longitudinal.diameter);
                }
                else if (this.cmbNSBLSS.SelectedIndex >= 0)//spacing of bars input
                {
                    projectData.newStructure.bottom.longitudinal.n = RebarsNumberEvaluation(projectData.newStructure.dimensions.width, projectData.newStructure.bottom.longitudinal.ss, projectData.newStructure.bottom.longitudinal.sideConcreteCover, projectData.newStructure.bottom.longitudinal.diameter);
                }
                if (this.cmbNSBLSS.SelectedIndex < 0)
                {
                    projectData.newStructure.bottom.longitudinal.ss = -1;
                }
                else
                {
                    projectData.newStructure.bottom.longitudinal.ss = int.Parse(this.cmbNSBLSS.SelectedItem.ToString());
                }
            }
            #endregion

            #region Shear Reinforcement
            double strutAngle;
            // Installation lengths are read whenever their boxes are checked, whether or not shear
            // reinforcement is enabled. An unchecked box leaves the stored length unchanged.
            if (this.chkNSUinstallationLength.IsChecked == true)
            {
                projectData.newStructure.upper.installationLength = Double.Parse(this.txtNSUinstallationLength.Text);
            }

            if (this.chkNSBinstallationLength.IsChecked == true)
            {
                projectData.newStructure.bottom.installationLength = Double.Parse(this.txtNSBinstallationLength.Text);
            }

            if (projectData.newStructure.shearReinforcement.enabled)
            {
                strutAngle = Double.Parse(this.txtNSinclinationOfCompression.Text);
                // The strut angle is clamped to the range 21.8 to 45: 18 is stored as 21.8, 50 as
                // 45, and 30 as typed. Only projectData is changed; the text box keeps the typed
                // value.
                if (strutAngle < 21.8)
                { projectData.newStructure.shearReinforcement.strutAngle = 21.8; }
                else if (strutAngle > 45)
                {
                    projectData.newStructure.shearReinforcement.strutAngle = 45;
                }
                else
                {
                    projectData.newStructure.shearReinforcement.strutAngle = strutAngle;
                }
            }
            #endregion

            #region EnvelopeTensile
            // The envelope value is read from txtNSLengthB only when the envelope is enabled;
            // otherwise the stored value stays.
            if (projectData.newStructure.envelopeTensile.enabled)
            {
                projectData.newStructure.envelopeTensile.envelopeGTensile = Double.Parse(this.txtNSLengthB.Text);
            }
            #endregion
        }
        #endregion
    }
}
