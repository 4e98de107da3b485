/*
 * Handles the main window's design-mode inputs and its 3D view. Layer checkboxes and combo boxes
 * for the existing (OS) and new (NS) structure write their choices into the shared projectData
 * model and enable or disable the matching sub-grids. Most of them then call StartCalculation,
 * unless the loading flag is set, and invalidate glControl so the scene is redrawn. The graphics
 * part creates the hosted GL control, wires its mouse, resize and paint events, and on every paint
 * rebuilds the scene from projectData and the latest calculation results. Every handler guarded by
 * a projectData null check does nothing until a project exists, and the handlers that call
 * glControl expect Graphics3DInit to have run first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Drawing;
using System.Windows.Interop;
using System.Windows.Media.Effects;
using System.Windows.Media;
using Microsoft.Win32;
using System.Windows.Media.Imaging;
using Helper;

using PELMEREX.Project;
using PELMEREX.Data;
using OutputManager;

namespace PELMEREX
{
    /// <summary>
    /// Logica di interazione per MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region DESIGN MODE

        /// <summary>
        /// Shared handler for both existing-structure layer checkboxes. It re-evaluates both layers
        /// on every call instead of only the sender, so the model's active flags, the enabled
        /// sub-grids and the direction checkboxes always match both checkboxes together. Turning a
        /// layer on also ticks its longitudinal and transverse boxes and refreshes the inputs
        /// through UpdateGUIInputs.
        /// </summary>
        private void chkOSLayer_Checked(object sender, RoutedEventArgs e)
        {
            if (projectData != null)
            {
                #region OLD STRUCTURE

                // IsChecked is a nullable bool, so comparing with true sends an indeterminate
                // (null) state to the else branch, where it is treated as unchecked.
                if (chkOSUpperLayer.IsChecked == true)
                {
                    grdOSUpperLongitudinal.IsEnabled = true;
                    grdOSUpperTransverse.IsEnabled = true;
                    grdOSUotherControl.IsEnabled = true;

                    chkOSULongitudinal.IsChecked = true;
                    chkOSUTransverse.IsChecked = true;

                    projectData.existingStructure.upper.active = true;
                    UpdateGUIInputs();
                }
                else
                {
                    projectData.existingStructure.upper.active = false;

                    grdOSUpperLongitudinal.IsEnabled = false;
                    grdOSUpperTransverse.IsEnabled = false;
                    grdOSUotherControl.IsEnabled = false;

                    chkOSULongitudinal.IsChecked = false;
                    chkOSUTransverse.IsChecked = false;

                    // A "-" caption means the layer panel is currently expanded, so a layer that
                    // is switched off also has its expanded panel collapsed.
                    if (btnOSExtendUpperLayer.Content.Equals("-"))
                    {
                        ReduceUpperLayerGrid();
                    }
                }

                if (chkOSBottomLayer.IsChecked == true)
                {
                    grdOSBottomLongitudinal.IsEnabled = true;
                    grdOSBottomTransverse.IsEnabled = true;
                    grdOSBotherControl.IsEnabled = true;

                    chkOSBLongitudinal.IsChecked = true;
                    chkOSBTransverse.IsChecked = true;

                    projectData.existingStructure.bottom.active = true;
                    UpdateGUIInputs();
                }
                else
                {
                    grdOSBottomLongitudinal.IsEnabled = false;
                    grdOSBottomTransverse.IsEnabled = false;
                    grdOSBotherControl.IsEnabled = false;

                    chkOSBLongitudinal.IsChecked = false;
                    chkOSBTransverse.IsChecked = false;

                    projectData.existingStructure.bottom.active = false;

                    if (btnOSExtendBottomLayer.Content.Equals("-"))
                    {
                        ReduceBottomLayerGrid();
                    }
                }

                // The cover to the front face applies only while at least one old layer is active.
                // With both layers off, the field and its labels are disabled and the text is
                // blanked before the form is pushed into the model.
                if (chkOSUpperLayer.IsChecked == false && chkOSBottomLayer.IsChecked == false)
                {
                    lblOSCoverToFrontFace.IsEnabled = false;
                    lblOSCoverMM.IsEnabled = false;
                    txtOSCoverToFrontFace.IsEnabled = false;
                    txtOSCoverToFrontFace.Text = "";
                }
                else
                {
                    lblOSCoverToFrontFace.IsEnabled = true;
                    lblOSCoverMM.IsEnabled = true;
                    txtOSCoverToFrontFace.IsEnabled = true;
                }

                #endregion OLD STRUCTURE

                UpdateProjectData();
            }
            // Opacity is refreshed outside the null guard, so the faded look follows the controls'
            // enabled state even when no project is loaded.
            SetElementsOpacity(grdOldStructure);
            UpdateProjectData();
        }

        /// <summary>
        /// New-structure counterpart of the old-layer handler. New layers carry only longitudinal
        /// bars, so each checkbox drives both the layer's active flag and its longitudinal active
        /// flag. Opacity is refreshed only while updateGUIelementsOpacity is set.
        /// </summary>
        private void chkNSLayer_Checked(object sender, RoutedEventArgs e)
        {
            if (projectData != null)
            {
                #region NEW STRUCTURE

                if (chkNSUpperLayer.IsChecked == true)
                {
                    // Inside this branch IsChecked is true. Both flags mirror it, so a layer and
                    // its bars are switched on together.
                    projectData.newStructure.upper.active = (bool)chkNSUpperLayer.IsChecked;
                    projectData.newStructure.upper.longitudinal.active = (bool)chkNSUpperLayer.IsChecked;

                    grdNSUpperLongitudinal.IsEnabled = true;
                    grdNSUotherControls.IsEnabled = true;
                    chkNSULongitudinal.IsChecked = true;

                    UpdateGUIInputs();
                }
                else
                {
                    projectData.newStructure.upper.active = (bool)chkNSUpperLayer.IsChecked;
                    projectData.newStructure.upper.longitudinal.active = (bool)chkNSUpperLayer.IsChecked;

                    grdNSUpperLongitudinal.IsEnabled = false;
                    grdNSUotherControls.IsEnabled = false;
                    chkNSULongitudinal.IsChecked = false;

                    if (btnNSExtendUpperLayer.Content.Equals("-"))
                    {
                        // Collapses the expanded upper panel in place. The heights of the
                        // longitudinal sub-grid and the other-controls grid are taken off the
                        // layer grid and off the whole new-structure panel, and the bottom layer's
                        // top margin is reduced by the same amount so it moves up flush. For
                        // example, sub-grids of 120 and 40 shrink both grids by 160 and lift the
                        // bottom layer by 160.
                        grdNSupperLayer.Height -= grdNSUpperLongitudinal.Height + grdNSUotherControls.Height;
                        grdNewStructure.Height -= grdNSUpperLongitudinal.Height + grdNSUotherControls.Height;
                        grdNSbottomLayer.Margin = new Thickness(grdNSbottomLayer.Margin.Left, grdNSbottomLayer.Margin.Top - (grdNSUpperLongitudinal.Height + grdNSUotherControls.Height), 0, 0);

                        // Resetting the caption to "+" with the down arrow marks the panel as
                        // collapsed, so the "-" test will not shrink it a second time.
                        btnNSExtendUpperLayer.Content = "+";
                        btnNSExtendUpperLayer.Background = imgArrowDown;
                    }
                }

                if (chkNSBottomLayer.IsChecked == true)
                {
                    projectData.newStructure.bottom.active = (bool)chkNSBottomLayer.IsChecked;
                    projectData.newStructure.bottom.longitudinal.active = (bool)chkNSBottomLayer.IsChecked;

                    grdNSBottomLongitudinal.IsEnabled = true;
                    grdNSBotherControls.IsEnabled = true;
                    chkNSBLongitudinal.IsChecked = true;
                    UpdateGUIInputs();
                }
                else
                {
                    projectData.newStructure.bottom.active = (bool)chkNSBottomLayer.IsChecked;
                    projectData.newStructure.bottom.longitudinal.active = (bool)chkNSBottomLayer.IsChecked;

                    grdNSBottomLongitudinal.IsEnabled = false;
                    grdNSBotherControls.IsEnabled = false;
                    chkNSBLongitudinal.IsChecked = false;
                    if (btnNSExtendBottomLayer.Content.Equals("-"))
                    {
                        // Same collapse for the bottom layer, except that only the heights change
                        // here and no sibling margin is shifted.
                        grdNSbottomLayer.Height -= grdNSBottomLongitudinal.Height + grdNSBotherControls.Height;
                        grdNewStructure.Height -= grdNSBottomLongitudinal.Height + grdNSBotherControls.Height;

                        btnNSExtendBottomLayer.Content = "+";
                        btnNSExtendBottomLayer.Background = imgArrowDown;
                    }
                }

                #endregion NEW STRUCTURE

                UpdateProjectData();
            }
            if (updateGUIelementsOpacity)
            {
                SetElementsOpacity(grdNewStructure);
            }
        }



        /// <summary>
        /// The combo's index is cast straight to DesignMethod, so the order of the items must match
        /// the order of the enum values.
        /// </summary>
        private void cmbDesignMethod_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (projectData != null)
            {
                projectData.designMethod = (DesignMethod)cmbDesignMethod.SelectedIndex;

                // Loads are only editable for STANDARD. For every other method they are forced to
                // zero in both the model and the text boxes, so stale user loads never enter the
                // calculation.
                if (projectData.designMethod == DesignMethod.STANDARD)
                {
                    grdLoads.IsEnabled = true;
                }
                else
                {
                    grdLoads.IsEnabled = false;

                    //CLEAR ALL LOADS
                    projectData.loads.normalForce = 0;
                    projectData.loads.moment = 0;
                    projectData.loads.shearForce = 0;
                    projectData.loads.transversePressure = 0;

                    txtNormalForce.Text = "0";
                    txtMoment.Text = "0";
                    txtShearForce.Text = "0";
                    txtTrasversePressure.Text = "0";
                }

                // A design-method change starts a new calculation at once, except while loading.
                if (!loading)
                {
                    StartCalculation();
                }
            }
        }
        

        /// <summary>
        /// One handler serves every spacing combo and branches on the sender's Name, so the control
        /// names must match these case labels exactly. A name with no case still refreshes the
        /// inputs, recalculates and redraws. Spacing is used only when that layer's input type is
        /// index 1 (by spacing). With index 0 the bar count is typed directly and a spacing pick is
        /// ignored.
        /// </summary>
        private void cmbSpacing_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (projectData != null)
            {
                ComboBox cmb = (ComboBox)sender;
                switch (cmb.Name)
                {
                    case "cmbOSULSS":
                        if (cmbOSULinputType.SelectedIndex == 1)
                        {
                            if (cmbOSULSS.SelectedIndex >= 0)
                            {
                                // The spacing is parsed as an integer from the item's text. The
                                // SelectedIndex >= 0 test skips the -1 index that a cleared
                                // selection reports. The bar count is then derived from the new
                                // spacing.
                                projectData.existingStructure.upper.longitudinal.ss = Int32.Parse(cmbOSULSS.Items.GetItemAt(cmbOSULSS.SelectedIndex).ToString());
                                // Longitudinal bars are spread across the width, so the width is
                                // the span passed in.
                                projectData.existingStructure.upper.longitudinal.n = RebarsNumberEvaluation(projectData.existingStructure.dimensions.width, projectData.existingStructure.upper.longitudinal.ss, projectData.existingStructure.upper.longitudinal.sideConcreteCover, projectData.existingStructure.upper.longitudinal.diameter);
                            }
                        }
                        break;

                    case "cmbOSUTSS":
                        if (cmbOSUTinputType.SelectedIndex == 1)
                        {
                            if (cmbOSUTSS.SelectedIndex >= 0)
                            {
                                projectData.existingStructure.upper.transverse.ss = Int32.Parse(cmbOSUTSS.Items.GetItemAt(cmbOSUTSS.SelectedIndex).ToString());
                                // Transverse bars run across the other direction, so their count
                                // is taken over the length, except for a foundation, where
                                // the thickness is the relevant dimension.
                                projectData.existingStructure.upper.transverse.n = RebarsNumberEvaluation(projectData.applicationType != ApplicationType.FUNDATION ? projectData.existingStructure.dimensions.length : projectData.existingStructure.dimensions.thickness, projectData.existingStructure.upper.transverse.ss, projectData.existingStructure.upper.transverse.sideConcreteCover, projectData.existingStructure.upper.transverse.diameter);
                            }
                        }
                        break;

                    case "cmbOSBLSS":
                        if (cmbOSBLinputType.SelectedIndex == 1)
                        {
                            if (cmbOSBLSS.SelectedIndex >= 0)
                            {
                                projectData.existingStructure.bottom.longitudinal.ss = Int32.Parse(cmbOSBLSS.Items.GetItemAt(cmbOSBLSS.SelectedIndex).ToString());
                                projectData.existingStructure.bottom.longitudinal.n = RebarsNumberEvaluation(projectData.existingStructure.dimensions.width, projectData.existingStructure.bottom.longitudinal.ss, projectData.existingStructure.bottom.longitudinal.sideConcreteCover, projectData.existingStructure.bottom.longitudinal.diameter);
                            }
                        }
                        break;

                    case "cmbOSBTSS":
                        if (cmbOSBTinputType.SelectedIndex == 1)
                        {
                            if (cmbOSBTSS.SelectedIndex >= 0)
                            {
                                projectData.existingStructure.bottom.transverse.ss = Int32.Parse(cmbOSBTSS.Items.GetItemAt(cmbOSBTSS.SelectedIndex).ToString());
                                // Same dimension choice as the upper transverse layer: length, or
                                // thickness for a foundation.
                                projectData.existingStructure.bottom.transverse.n = RebarsNumberEvaluation(projectData.applicationType != ApplicationType.FUNDATION ? projectData.existingStructure.dimensions.length : projectData.existingStructure.dimensions.thickness, projectData.existingStructure.bottom.transverse.ss, projectData.existingStructure.bottom.transverse.sideConcreteCover, projectData.existingStructure.bottom.transverse.diameter);
                            }
                        }
                        break;

                    case "cmbNSULSS":
                        if (cmbNSULinputType.SelectedIndex == 1)
                        {
                            if (cmbNSULSS.SelectedIndex >= 0)
                            {
                                // New-structure layers use the new structure's own width, covers
                                // and diameters. No new transverse case exists because new layers
                                // carry only longitudinal bars.
                                projectData.newStructure.upper.longitudinal.ss = Int32.Parse(cmbNSULSS.Items.GetItemAt(cmbNSULSS.SelectedIndex).ToString());
                                projectData.newStructure.upper.longitudinal.n = RebarsNumberEvaluation(projectData.newStructure.dimensions.width, projectData.newStructure.upper.longitudinal.ss, projectData.newStructure.upper.longitudinal.sideConcreteCover, projectData.newStructure.upper.longitudinal.diameter);
                            }
                        }
                        break;

                    case "cmbNSBLSS":
                        if (cmbNSBLinputType.SelectedIndex == 1)
                        {
                            if (cmbNSBLSS.SelectedIndex >= 0)
                            {
                                projectData.newStructure.bottom.longitudinal.ss = Int32.Parse(cmbNSBLSS.Items.GetItemAt(cmbNSBLSS.SelectedIndex).ToString());
                                projectData.newStructure.bottom.longitudinal.n = RebarsNumberEvaluation(projectData.newStructure.dimensions.width, projectData.newStructure.bottom.longitudinal.ss, projectData.newStructure.bottom.longitudinal.sideConcreteCover, projectData.newStructure.bottom.longitudinal.diameter);
                            }
                        }
                        break;
                }

                // Runs after any case, with no loading guard, so a spacing change always refreshes
                // the inputs, recalculates and repaints the 3D view.
                UpdateGUIInputs();
                StartCalculation();
                glControl.Invalidate();
            }
        }

        /// <summary>
        /// Counts the bars that fit in a span. The clear span (width minus both side covers minus
        /// one diameter, which is the centre-to-centre distance of the outer bars) is divided by
        /// the spacing to give the number of gaps, plus one for the bars. The int cast truncates.
        /// For example, width 1000, cover 30, diameter 16 and spacing 200 give (1000 - 60 - 16) /
        /// 200 + 1 = 5.62, which becomes 5 bars.
        /// </summary>
        private int RebarsNumberEvaluation(double width, double ss, double sidecc, double d)
        {
            return (int)((width - 2 * sidecc - d) / ss + 1);
        }

        /// <summary>
        /// New-structure diameter combos hold Drilling_method_diam objects rather than plain
        /// numbers. The chosen diameter is stored and then passed to PopulateReinforcementData,
        /// which fills the layer's remaining bar data for that diameter.
        /// </summary>
        private void cmbNSULdiameter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (projectData != null && cmbNSULdiameter.SelectedItem != null)
            {
                Drilling_method_diam dmd = (Drilling_method_diam)cmbNSULdiameter.SelectedItem;
                projectData.newStructure.upper.longitudinal.diameter = dmd.diameter;
                PopulateReinforcementData(projectData.newStructure.upper.longitudinal, dmd.diameter);

                // While loading, the model is updated but no calculation starts. The view is still
                // invalidated so the drawn bars follow the new diameter.
                if (!loading)
                {
                    StartCalculation();
                }

                glControl.Invalidate();
            }
        }

        private void cmbNSBLdiameter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (projectData != null && cmbNSBLdiameter.SelectedItem != null)
            {
                Drilling_method_diam dmd = (Drilling_method_diam)cmbNSBLdiameter.SelectedItem;
                projectData.newStructure.bottom.longitudinal.diameter = dmd.diameter;
                PopulateReinforcementData(projectData.newStructure.bottom.longitudinal, dmd.diameter);

                if (!loading)
                {
                   StartCalculation();
                }

                glControl.Invalidate();
            }
        }

        /// <summary>
        /// Existing-structure diameter combos hold plain values, parsed as double from the text of
        /// the item at SelectedIndex. Each stores the value for its own layer and direction, then
        /// recalculates unless loading and repaints.
        /// </summary>
        private void cmbOSBLdiameter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (projectData != null)
            {
                projectData.existingStructure.bottom.longitudinal.diameter = double.Parse(cmbOSBLdiameter.Items.GetItemAt(cmbOSBLdiameter.SelectedIndex).ToString());
                if (!loading)
                {
                    StartCalculation();
                }

                glControl.Invalidate();
            }
        }

        private void cmbOSBTdiameter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (projectData != null)
            {
                projectData.existingStructure.bottom.transverse.diameter = double.Parse(cmbOSBTdiameter.Items.GetItemAt(cmbOSBTdiameter.SelectedIndex).ToString());
                if (!loading)
                {
                   StartCalculation();
                }

                glControl.Invalidate();
            }
        }

        private void cmbOSUTdiameter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (projectData != null)
            {
                projectData.existingStructure.upper.transverse.diameter = double.Parse(cmbOSUTdiameter.Items.GetItemAt(cmbOSUTdiameter.SelectedIndex).ToString());
                if (!loading)
                {
                   StartCalculation();
                }

                glControl.Invalidate();
            }
        }

        private void cmbOSULdiameter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (projectData != null)
            {
                projectData.existingStructure.upper.longitudinal.diameter = double.Parse(cmbOSULdiameter.Items.GetItemAt(cmbOSULdiameter.SelectedIndex).ToString());
                if (!loading)
                {
                    StartCalculation();
                }

                glControl.Invalidate();
            }
        }

        /// <summary>
        /// The class is stored on the existing structure only, yet both new longitudinal layers are
        /// refreshed for their currently selected diameter. A layer with no diameter selected keeps
        /// its previous values.
        /// </summary>
        private void cmbConcreteClass_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (projectData != null)
            {
                projectData.existingStructure.strengthClass = (string)cmbConcreteClass.SelectedItem;
                // The new bars' bond values are read from the catalogue for the class.
                if (cmbNSULdiameter.SelectedItem != null)
                    PopulateReinforcementData(projectData.newStructure.upper.longitudinal, ((Drilling_method_diam)cmbNSULdiameter.SelectedItem).diameter);
                if (cmbNSBLdiameter.SelectedItem != null)
                    PopulateReinforcementData(projectData.newStructure.bottom.longitudinal, ((Drilling_method_diam)cmbNSBLdiameter.SelectedItem).diameter);
                if (!loading)
                {
                    StartCalculation();
                }
            }
        }

        /// <summary>
        /// The index is cast to BondCondition, so item order must match the enum. These bond
        /// handlers start no calculation, so the change takes effect at the next recalculation.
        /// </summary>
        private void cmbOSUBondContion_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (projectData != null)
            {
                projectData.existingStructure.upper.bondCondition = (BondCondition)cmbOSUBondContion.SelectedIndex;
            }
        }

        /// <summary>
        /// Index 0 marks the old upper bars as straight, and any other index, including -1 for a
        /// cleared selection, marks them as not straight.
        /// </summary>
        private void cmbOSUStraight_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (projectData != null)
            {
                if (cmbOSUStraight.SelectedIndex == 0)
                {
                    projectData.existingStructure.upper.straight = true;
                }
                else
                {
                    projectData.existingStructure.upper.straight = false;
                }
            }
        }

        private void cmbOSBBondContion_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (projectData != null)
            {
                projectData.existingStructure.bottom.bondCondition = (BondCondition)cmbOSBBondContion.SelectedIndex;
            }
        }

        private void cmbOSBStraight_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (projectData != null)
            {
                if (cmbOSBStraight.SelectedIndex == 0)
                {
                    projectData.existingStructure.bottom.straight = true;
                }
                else
                {
                    projectData.existingStructure.bottom.straight = false;
                }
            }
        }

        /// <summary>
        /// A product change loads the family's data first, then rebuilds the drilling-method list
        /// for that family, then shows the family's picture. It recalculates unless loading.
        /// </summary>
        private void cmbSelectedProduct_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (projectData != null && cmbSelectedProduct.SelectedItem != null)
            {
                Family family = (Family)cmbSelectedProduct.SelectedItem;
                PopulateFamilyData(family);
                PopulateDrillingMethodsList(family);
                imgSelectedProduct.Source = GetAnchorPicture(family);
                if (!loading)
                {
                    StartCalculation();
                }
            }
        }
        
        /// <summary>
        /// Builds the image path from the unpack directory and the family's ImgID used as the file
        /// name. When no such file exists it returns null, and assigning null to an Image's Source
        /// shows no picture.
        /// </summary>
        private BitmapImage GetAnchorPicture(Family fam)
        {
            string figure = fam.ImgID.ToString();
            if (File.Exists(Helper.Helper.REBunpackDirectory + "\\" + figure))
            {
                return new BitmapImage(new Uri(Helper.Helper.REBunpackDirectory + "\\" + figure, UriKind.Absolute));
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Index 0 lets the user type the bar count and disables the spacing combo. Index 1 does
        /// the opposite. Any other index, such as -1, leaves both unchanged. Only enabled states
        /// change here: the model's bar count is recomputed only when a spacing is picked in
        /// cmbSpacing_SelectionChanged.
        /// </summary>
        private void cmbOSULinputType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch (cmbOSULinputType.SelectedIndex)
            {
                case 0:
                    txtOSULN.IsEnabled = true;
                    cmbOSULSS.IsEnabled = false;
                    break;

                case 1:
                    txtOSULN.IsEnabled = false;
                    cmbOSULSS.IsEnabled = true;
                    break;
            }
            if (updateGUIelementsOpacity)
            {
                SetElementsOpacity(grdOSUpperLongitudinal);
            }
        }

        /// <summary>
        /// Same count-or-spacing switch for the old upper transverse bars.
        /// </summary>
        private void cmbOSUTinputType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch (cmbOSUTinputType.SelectedIndex)
            {
                case 0:
                    txtOSUTN.IsEnabled = true;
                    cmbOSUTSS.IsEnabled = false;
                    break;

                case 1:
                    txtOSUTN.IsEnabled = false;
                    cmbOSUTSS.IsEnabled = true;
                    break;
            }

            if (updateGUIelementsOpacity)
            {
                SetElementsOpacity(grdOSUpperTransverse);
            }
        }

        /// <summary>
        /// Same switch for the old bottom longitudinal bars.
        /// </summary>
        private void cmbOSBLinputType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch (cmbOSBLinputType.SelectedIndex)
            {
                case 0:
                    txtOSBLn.IsEnabled = true;
                    cmbOSBLSS.IsEnabled = false;
                    break;

                case 1:
                    txtOSBLn.IsEnabled = false;
                    cmbOSBLSS.IsEnabled = true;
                    break;
            }

            if (updateGUIelementsOpacity)
            {
                SetElementsOpacity(grdOSBottomLongitudinal);
            }
        }

        /// <summary>
        /// Same switch for the old bottom transverse bars.
        /// </summary>
        private void cmbOSBTinputType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch (cmbOSBTinputType.SelectedIndex)
            {
                case 0:
                    txtOSBTn.IsEnabled = true;
                    cmbOSBTSS.IsEnabled = false;
                    break;

                case 1:
                    txtOSBTn.IsEnabled = false;
                    cmbOSBTSS.IsEnabled = true;
                    break;
            }

            if (updateGUIelementsOpacity)
            {
                SetElementsOpacity(grdOSBottomTransverse);
            }
        }

        /// <summary>
        /// Same switch for the new upper longitudinal bars.
        /// </summary>
        private void cmbNSULinputType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch (cmbNSULinputType.SelectedIndex)
            {
                case 0:
                    txtNSULN.IsEnabled = true;
                    cmbNSULSS.IsEnabled = false;
                    break;

                case 1:
                    txtNSULN.IsEnabled = false;
                    cmbNSULSS.IsEnabled = true;
                    break;
            }
            if (updateGUIelementsOpacity)
            {
                SetElementsOpacity(grdNSUpperLongitudinal);
            }
        }

        /// <summary>
        /// Same switch for the new bottom longitudinal bars.
        /// </summary>
        private void cmbNSBLinputType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch (cmbNSBLinputType.SelectedIndex)
            {
                case 0:
                    txtNSBLN.IsEnabled = true;
                    cmbNSBLSS.IsEnabled = false;
                    break;

                case 1:
                    txtNSBLN.IsEnabled = false;
                    cmbNSBLSS.IsEnabled = true;
                    break;
            }
            if (updateGUIelementsOpacity)
            {
                SetElementsOpacity(grdNSBottomLongitudinal);
            }
        }

        /// <summary>
        /// The drilling method's ID is stored before the dependent lists are rebuilt. Those steps
        /// are: the diameters offered for this method, the drilling data (which depends on whether
        /// the drilling-aid box is ticked), and the installation data keyed by the selected product
        /// family and this method. A product must therefore already be set in projectData.
        /// </summary>
        private void cmbNSDrillingMethod_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (projectData != null && cmbNSDrillingMethod.SelectedItem != null)
            {
                Drilling_method dm = (Drilling_method)cmbNSDrillingMethod.SelectedItem;
                projectData.newStructure.drillingMethod.drillingID = dm.ID;
                PopulateDiametersList(dm);
                PopulateDrillingMethod(chkNSDrillingAid.IsChecked.Value, dm);
                PopulateInstallationData(projectData.selectedProduct.familyID, dm.ID);
                if (!loading)
                {
                    StartCalculation();
                }                
            }
        }

        private void cmbNSUBondContion_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (projectData != null)
            {
                projectData.newStructure.upper.bondCondition = (BondCondition)cmbNSUBondContion.SelectedIndex;
            }
        }

        private void cmbNSBBondContion_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (projectData != null)
            {
                projectData.newStructure.bottom.bondCondition = (BondCondition)cmbNSBBondContion.SelectedIndex;
            }
        }

        /// <summary>
        /// A new Project.Rebar is built from the selected view row's id, name, fyk, ftk and euk, so
        /// the model holds its own Rebar instance and does not keep the combo's item.
        /// </summary>
        private void cmbNSRebarType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (projectData != null && cmbNSRebarType.SelectedItem != null)
            {
                RebarView rb = (RebarView)cmbNSRebarType.SelectedItem;
                projectData.newStructure.rebarType = new Project.Rebar(rb.id, rb.rebarName, rb.rebarFyk, rb.rebarFtk, rb.rebarEuk);

                if (!loading)
                {
                    StartCalculation();
                }
            }
        }

        private void cmbOSRebarType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (projectData != null && cmbOSRebarType.SelectedItem != null)
            {
                RebarView rb = (RebarView)cmbOSRebarType.SelectedItem;
                projectData.existingStructure.rebarType = new Project.Rebar(rb.id, rb.rebarName, rb.rebarFyk, rb.rebarFtk, rb.rebarEuk);

                if (!loading)
                {
                    StartCalculation();
                }
            }
        }

        #endregion DESIGN MODE

        #region GRAPHICS 3D

        /// <summary>
        /// Creates the GL control and attaches every handler before placing it in the WinForms
        /// host, so its Load event is already handled when the control is first shown.
        /// </summary>
        private void Graphics3DInit()
        {
            glControl = new CustomGLControl();
            HandlersManager();
            winFormHost.Child = glControl;
        }

        /// <summary>
        /// The event wiring is kept separate so that Graphics3DInit attaches it to each new control
        /// exactly once.
        /// </summary>
        private void HandlersManager()
        {
            glControl.Load += glControl_Load;
            glControl.Paint += glControl_Paint;
            glControl.MouseMove += glControl_MouseMove;
            glControl.Resize += glControl_Resize;
            glControl.MouseWheel += glControl_MouseWheel;
            glControl.MouseDown += glControl_MouseDown;
            glControl.MouseUp += glControl_MouseUp;
        }

        /// <summary>
        /// The GL context is made current before any GL call. Resources are loaded, and the
        /// viewport is first sized from the host's WPF width and height, since the control's own
        /// size may not be final yet. A paint is then requested.
        /// </summary>
        private void glControl_Load(object sender, EventArgs e)
        {
            glControl.MakeCurrent();
            graphics.load();
            Console.WriteLine(winFormHost.Width.ToString() + " " + winFormHost.Height.ToString());
            graphics.SetupViewport((float)winFormHost.Width, (float)winFormHost.Height);
            glControl.Invalidate();
        }

        /// <summary>
        /// Each paint rebuilds the whole scene from the current model, so any input change only
        /// needs an Invalidate. The camera is passed by ref so UpdateScene can adjust it.
        /// calculationDone tells the scene whether DoCalc's evaluation data belongs to a finished
        /// calculation. SwapBuffers shows the frame drawn in the back buffer.
        /// </summary>
        private void glControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            glControl.MakeCurrent();
            graphics.clear();
            graphics.SetupViewport(glControl.Width, glControl.Height);

            graphics.scene.UpdateScene(projectData, ref graphics.camera, DoCalc.calculate.evaluationData, calculationDone);
            graphics.paint();

            glControl.SwapBuffers();
        }

        /// <summary>
        /// mouseup records that no button is held, which lets the next MouseDown take a fresh start
        /// point. The repaint shows the final camera position.
        /// </summary>
        private void glControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            graphics.mouseup = true;
            glControl.Invalidate();
        }

        private void glControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The right button applies camera move code 7 with step 1, on each press.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                graphics.camera.MoveCamera(7, 1);
            }

            // The start point is captured only on the first press after a release, so a drag is
            // measured from where it began and not reset by later presses.
            if(graphics.mouseup)
            {
                graphics._mouseStartX = e.X;
                graphics._mouseStartY = e.Y;
            }
            graphics.mouseup = false;

            // GL window coordinates start at the bottom while WinForms starts at the top, so Y is
            // flipped before picking. In a 600-pixel-high view, a click at Y 100 is tested at 500.
            // The picking also uses the current camera and projection matrices so it matches what
            // is on screen.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                pickingLabel =  graphics.scene.clickOnLabel(e.X, glControl.Size.Height - e.Y, graphics.camera.cameraMatrix, graphics.projection, glControl.Size.Width, glControl.Size.Height);

                if (pickingLabel != null)
                {
                    System.Drawing.Point pt = System.Windows.Forms.Control.MousePosition;
                    // The popup opens at the cursor's screen position and ShowDialog blocks until
                    // it closes. Only a non-empty entered value is applied, so closing it blank
                    // leaves the data unchanged.
                    pickingPopup = new WinLabel(this, pt.X, pt.Y, pickingLabel.label, pickingLabel.name, false);
                    pickingPopup.ShowDialog();

                    if (pickingPopup.value.Length > 0)
                    {
                        UpdateDataFromLabel(pickingLabel.name, pickingPopup.value);
                    }
                }
            }
        }

        /// <summary>
        /// Routes a value edited on a 3D label into the text box bound to that label's name, then
        /// calls UpdateProjectData so the form is read into the model the same way typed input is.
        /// The ESdepth and NSdepth labels map to the thickness boxes. An unknown name changes no
        /// box but still calls UpdateProjectData.
        /// </summary>
        private void UpdateDataFromLabel(string name, string value)
        {
            switch (name)
            {
                case "ESwidth":
                    txtOSwidth.Text = value;
                    break;
                case "ESlength":
                    txtOSlength.Text = value;
                    break;
                case "ESdepth":
                    txtOSthickness.Text = value;
                    break;
                case "NSwidth":
                    txtNSwidth.Text = value;
                    break;
                case "NSdepth":
                    txtNSthickness.Text = value;
                    break;
                case "supportHeight":
                    txtOSsupportH.Text = value;
                    break;
                case "supportWidth":
                    txtOSsupportW.Text = value;
                    break;
                case "normalForce":
                    txtNormalForce.Text = value;
                    break;
                case "shearForce":
                    txtShearForce.Text = value;
                    break;
                case "moment":
                    txtMoment.Text = value;
                    break;
                default:
                    break;
            }

            UpdateProjectData();
        }

        /// <summary>
        /// A positive wheel delta applies camera move 5 and a negative one applies move 6, and a
        /// zero delta moves nothing. The viewport is set again before the repaint.
        /// </summary>
        private void glControl_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Delta > 0)
            {
                graphics.camera.MoveCamera(5, 1);
            }
            if (e.Delta < 0)
            {
                graphics.camera.MoveCamera(6, 1);
            }
            graphics.SetupViewport(glControl.Width, glControl.Height);
            glControl.Invalidate();
        }

        /// <summary>
        /// The context is made current before resetting the viewport, and the new pixel size is
        /// used so the projection fits the resized control.
        /// </summary>
        private void glControl_Resize(object sender, EventArgs e)
        {
            glControl.MakeCurrent();
            graphics.SetupViewport(glControl.Width, glControl.Height);
            glControl.Invalidate();
        }

        #endregion GRAPHICS 3D


    }
}
