/*
 * Handles mouse movement over the OpenGL view and fills the product data and input controls from
 * the catalogue, from user rebar files and from the project. Mouse moves hit-test labels to set
 * the cursor; left-button drags step the camera and redraw. The Populate methods copy catalogue
 * rows for the selected family, drilling method and rebar diameter into
 * projectData.selectedProduct or into combo boxes, re-selecting earlier diameters where they still
 * exist. The Update methods write project values into the text boxes. The menu handlers start,
 * open and configure projects, and set the loading flag around those steps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Drawing;

using OpenTK;
using OpenTK.Graphics.OpenGL;
using OpenTK.Platform.Windows;

using PELMEREX.Project;
using PELMEREX.Pdf;
using PELMEREX.Graphics3D;
using PELMEREX.Data;

using Helper;
using Settings;
using Newtonsoft.Json;

namespace PELMEREX
{
    public partial class MainWindow : Window
    {
        #region glControl mouse events
        private void glControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The Y coordinate is flipped to count from the bottom edge before the hit test: e.Y =
            // 100 in a 600-pixel-high control becomes 500. The result stays in the pickingLabel
            // field after this handler returns.
            pickingLabel = graphics.scene.clickOnLabel(e.X, glControl.Size.Height - e.Y, graphics.camera.cameraMatrix, graphics.projection, glControl.Size.Width, glControl.Size.Height);
            if (pickingLabel != null)
            {
                // Mouse.OverrideCursor applies to the whole WPF application, so the hand shows
                // only while a label is under the pointer and the arrow is restored otherwise.
                Mouse.OverrideCursor = System.Windows.Input.Cursors.Hand;
            }
            else
            {
                Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
            }

            // Only a left-button drag moves the camera; other moves just update the cursor, the
            // stored position and the viewport.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // A move with no change in position returns before the stored position is updated
                // or anything is redrawn.
                if (e.X == graphics._mouseStartX && e.Y == graphics._mouseStartY) return;
                // While graphics.mouseup is set, the handler returns before the stored position is
                // updated, so the next accepted move is measured from the last position stored
                // before that.
                if (graphics.mouseup)
                {
                    return;
                }
                // The horizontal step is the pixel distance capped at 8. A 20-pixel move right
                // calls MoveCamera(3, 8), and a 5-pixel move left calls MoveCamera(4, 5). Vertical
                // moves always use step 2, whatever the distance. A diagonal move makes one
                // horizontal and one vertical call.
                int speedX = Math.Abs(e.X - graphics._mouseStartX);
                if (speedX > 8) speedX = 8;
                if (e.X > graphics._mouseStartX)
                {
                    graphics.camera.MoveCamera(3, speedX);
                }
                if (e.X < graphics._mouseStartX)
                {
                    graphics.camera.MoveCamera(4, speedX);
                }
                if (e.Y < graphics._mouseStartY)
                {
                    graphics.camera.MoveCamera(2, 2);
                }
                if (e.Y > graphics._mouseStartY)
                {
                    graphics.camera.MoveCamera(1, 2);
                }
            }

            // Storing the position on every event makes each step relative to the previous event,
            // not to where the drag began.
            graphics._mouseStartX = e.X;
            graphics._mouseStartY = e.Y;

            // The viewport is set up again with the current control size before Invalidate queues
            // a repaint.
            graphics.SetupViewport(glControl.Width, glControl.Height);

            glControl.Invalidate();
        }
        #endregion /*glControl mouse events*/

        #region "Drillings"
        /// <summary>
        /// drillingAid chooses between the "with" and "without" column sets of the drilling method
        /// row. The first value of each pair comes from the dmin column and the second from the
        /// dmaj column. Nothing is written when projectData is null.
        /// </summary>
        private void PopulateDrillingMethod(bool drillingAid, Drilling_method drill)
        {
            if (projectData != null)
            {
                projectData.newStructure.drillingMethod.method = drill.Method;

                if (drillingAid)
                {
                    projectData.selectedProduct.dinter = drill.diam_with;
                    projectData.selectedProduct.a1 = (double)drill.cmin_a_with_dmin;
                    projectData.selectedProduct.a2 = (double)drill.cmin_a_with_dmaj;
                    projectData.selectedProduct.b1 = (double)drill.cmin_b_with_dmin;
                    projectData.selectedProduct.b2 = (double)drill.cmin_b_with_dmaj;
                    projectData.selectedProduct.c1 = (double)drill.cmin_c_with_dmin;
                    projectData.selectedProduct.c2 = (double)drill.cmin_c_with_dmaj;
                }
                else
                {
                    projectData.selectedProduct.dinter = drill.diam_without;
                    projectData.selectedProduct.a1 = (double)drill.cmin_a_without_dmin;
                    projectData.selectedProduct.a2 = (double)drill.cmin_a_without_dmaj;
                    projectData.selectedProduct.b1 = (double)drill.cmin_b_without_dmin;
                    projectData.selectedProduct.b2 = (double)drill.cmin_b_without_dmaj;
                    projectData.selectedProduct.c1 = (double)drill.cmin_c_without_dmin;
                    projectData.selectedProduct.c2 = (double)drill.cmin_c_without_dmaj;
                }
            }
        }
        /// <summary>
        /// List.Find returns null when nothing matches, so an unknown family ID, a family without
        /// this drilling method, or a method without an installation row ends in a
        /// NullReferenceException. The scalar values come from the first matching installation row,
        /// while instData receives a converted copy of every row of that family/method link.
        /// </summary>
        private void PopulateInstallationData(int famID, int drillID)
        {
            Family fam = REBdataMDB.families.Find(x => x.ID == famID);

            Family_drilling_method famDrill = fam.family_drilling_methods.Find(x => x.Drilling_method_ID == drillID);
            Installation_data inst = famDrill.installation_data.Find(x => x.Fam_Drilling_ID == famDrill.ID);

            projectData.selectedProduct.lvmax = inst.Max_embed_depth;
            projectData.selectedProduct.brushDiameter = inst.Brush_diameter;
            projectData.selectedProduct.drillBitDiam = inst.Drill_bit_diam;
            projectData.selectedProduct.instData = famDrill.installation_data.ConvertAll(x => new InstallationData { Rebar_diam = x.Rebar_diam, Drill_bit_diam = x.Drill_bit_diam, Max_embed_depth = x.Max_embed_depth, Brush_diameter = x.Brush_diameter });
        }
        /// <summary>
        /// Both diameter combos are bound to the same list. The old selections are read before the
        /// sources are replaced, so the user's diameters can be restored in the new list.
        /// </summary>
        private void PopulateDiametersList(Drilling_method drill)
        {
            Family fam = (Family)cmbSelectedProduct.SelectedItem;
            Family_drilling_method fdm = fam.family_drilling_methods.Find(x => x.Drilling_method_ID == drill.ID);
            // FindAll returns a new list, so the in-place sort below does not reorder the
            // catalogue's own drilling_method_diam list.
            List<Drilling_method_diam> diamList = fdm.drilling_method_diam.FindAll(x => x.Fam_drilling_ID == fdm.ID);

            Drilling_method_diam oldUdiam = null;
            Drilling_method_diam oldBdiam = null;

            if (cmbNSULdiameter.SelectedItem != null)
            {
                oldUdiam = (Drilling_method_diam)cmbNSULdiameter.SelectedItem;
            }
            if (cmbNSBLdiameter.SelectedItem != null)
            {
                oldBdiam = (Drilling_method_diam)cmbNSBLdiameter.SelectedItem;
            }

            diamList.Sort((x, y) => x.diameter.CompareTo(y.diameter));
            cmbNSULdiameter.ItemsSource = diamList;
            cmbNSBLdiameter.ItemsSource = diamList;
            cmbNSULdiameter.Items.Refresh();
            cmbNSBLdiameter.Items.Refresh();
            // Going through -1 before 0 makes a selection change fire even when index 0 was
            // already selected, because setting the same index again raises no event.
            cmbNSULdiameter.SelectedIndex = -1;
            cmbNSBLdiameter.SelectedIndex = -1;
            cmbNSULdiameter.SelectedIndex = 0;
            cmbNSBLdiameter.SelectedIndex = 0;

            //setting of Upper Layer diameter
            if (oldUdiam != null)
            {
                // An old diameter that still exists is selected again by its position in the
                // sorted list. Otherwise the largest smaller one is used: an old 20 with the list
                // 8, 10, 12, 16, 25 selects index 3 (16).
                if (diamList.FindIndex(x => x.diameter == oldUdiam.diameter) > -1)
                {
                    // While loading, the index is cleared first so the selection handler runs even
                    // when the restored index equals the current one.
                    if (loading)
                    {
                        cmbNSULdiameter.SelectedIndex = -1;
                    }
                    cmbNSULdiameter.SelectedIndex = diamList.FindIndex(x => x.diameter == oldUdiam.diameter);
                }
                else
                {
                    if (loading)
                    {
                        cmbNSULdiameter.SelectedIndex = -1;
                    }
                    cmbNSULdiameter.SelectedIndex = SearchSmallerDiameter(cmbNSULdiameter, oldUdiam);
                }
            }
            else
            {
                if (loading)
                {
                    cmbNSULdiameter.SelectedIndex = -1;
                }
                cmbNSULdiameter.SelectedIndex = 0;
            }

            //setting of Bottom Layer diameter
            if (oldBdiam != null)
            {
                // The bottom layer follows the same rules as the upper layer, independently, so
                // the two combos can end on different diameters.
                if (diamList.FindIndex(x => x.diameter == oldBdiam.diameter) > -1)
                {
                    if (loading)
                    {
                        cmbNSBLdiameter.SelectedIndex = -1;
                    }
                    cmbNSBLdiameter.SelectedIndex = diamList.FindIndex(x => x.diameter == oldBdiam.diameter);
                }
                else
                {
                    if (loading)
                    {
                        cmbNSBLdiameter.SelectedIndex = -1;
                    }
                    cmbNSBLdiameter.SelectedIndex = SearchSmallerDiameter(cmbNSBLdiameter, oldBdiam);
                }
            }
            else
            {
                if (loading)
                {
                    cmbNSBLdiameter.SelectedIndex = -1;
                }
                cmbNSBLdiameter.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// Scans the combo's items from last to first. Because the items were sorted ascending just
        /// before, the first hit is the largest diameter below oldDiam.
        /// </summary>
        private int SearchSmallerDiameter(System.Windows.Controls.ComboBox cmb, Drilling_method_diam oldDiam)
        {
            //search the largest diameter smaller than the selected one
            for (int i = cmb.Items.Count - 1; i >= 0; i--)
            {
                Drilling_method_diam dm = (Drilling_method_diam)cmb.Items[i];

                if (dm.diameter < oldDiam.diameter)
                {
                    return i;
                }
            }
            // If no diameter is smaller, index 0 (the smallest) is used: an old 6 with a list
            // starting at 8 selects 8.
            return 0;
        }
        private void PopulateDrillingMethodsList(Family fam)
        {
            if (fam != null)
            {
                // The -1 then 0 sequence forces the selection handler to run for the first method
                // even if index 0 was already selected. A null family leaves the combo untouched.
                cmbNSDrillingMethod.ItemsSource = fam.drilling_methods;
                cmbNSDrillingMethod.SelectedIndex = -1;
                cmbNSDrillingMethod.SelectedIndex = 0;
                cmbNSDrillingMethod.Items.Refresh();
            }
        }

        #endregion /*Drillings*/

        #region "Reinforcement & anchoring config"
        /// <summary>
        /// The family and drilling method are read from the combo boxes, not from projectData, so
        /// both combos must have a selection. The passed reinforcementData object is changed in
        /// place.
        /// </summary>
        private void PopulateReinforcementData(PELMEREX.Project.ReinforcementData reinforcementData, int diam)
        {

            Family fam = (Family)cmbSelectedProduct.SelectedItem;
            Drilling_method drill = (Drilling_method)cmbNSDrillingMethod.SelectedItem;
            Family_drilling_method fdm = fam.family_drilling_methods.Find(x => x.Drilling_method_ID == drill.ID);

            Ult_bond_resistance ultRes;
            Amplification_factor ampFac;

            // The installation row for this rebar diameter sets the product length to that row's
            // maximum embedment depth. If no row has this diameter, Find returns null and the next
            // line throws.
            Installation_data inst = fdm.installation_data.Find(x => x.Rebar_diam == diam);
            projectData.selectedProduct.length = inst.Max_embed_depth;

            // The strength class string picks the column read from the bond-resistance and
            // amplification rows for this diameter. For "C25/30" with diam 12, the rows with
            // Rebar_diam 12 supply their C25_30 values. Matching is exact and case-sensitive.
            switch (projectData.existingStructure.strengthClass)
            {
                case "C12/15":
                    ultRes = fdm.ult_bond_resistances.Find(x => x.Rebar_diam == diam);
                    reinforcementData.fbd = (double)ultRes.C12_15;
                    ampFac = fdm.amplification_factors.Find(x => x.Rebar_diam == diam);
                    reinforcementData.alphalb = (double)ampFac.C12_15;
                    break;
                case "C16/20":
                    ultRes = fdm.ult_bond_resistances.Find(x => x.Rebar_diam == diam);
                    reinforcementData.fbd = (double)ultRes.C16_20;
                    ampFac = fdm.amplification_factors.Find(x => x.Rebar_diam == diam);
                    reinforcementData.alphalb = (double)ampFac.C16_20;
                    break;
                case "C20/25":
                    ultRes = fdm.ult_bond_resistances.Find(x => x.Rebar_diam == diam);
                    reinforcementData.fbd = (double)ultRes.C20_25;
                    ampFac = fdm.amplification_factors.Find(x => x.Rebar_diam == diam);
                    reinforcementData.alphalb = (double)ampFac.C20_25;
                    break;
                case "C25/30":
                    ultRes = fdm.ult_bond_resistances.Find(x => x.Rebar_diam == diam);
                    reinforcementData.fbd = (double)ultRes.C25_30;
                    ampFac = fdm.amplification_factors.Find(x => x.Rebar_diam == diam);
                    reinforcementData.alphalb = (double)ampFac.C25_30;
                    break;
                case "C30/37":
                    ultRes = fdm.ult_bond_resistances.Find(x => x.Rebar_diam == diam);
                    reinforcementData.fbd = (double)ultRes.C30_37;
                    ampFac = fdm.amplification_factors.Find(x => x.Rebar_diam == diam);
                    reinforcementData.alphalb = (double)ampFac.C30_37;
                    break;
                case "C35/45":
                    ultRes = fdm.ult_bond_resistances.Find(x => x.Rebar_diam == diam);
                    reinforcementData.fbd = (double)ultRes.C35_45;
                    ampFac = fdm.amplification_factors.Find(x => x.Rebar_diam == diam);
                    reinforcementData.alphalb = (double)ampFac.C35_45;
                    break;
                case "C40/50":
                    ultRes = fdm.ult_bond_resistances.Find(x => x.Rebar_diam == diam);
                    reinforcementData.fbd = (double)ultRes.C40_50;
                    ampFac = fdm.amplification_factors.Find(x => x.Rebar_diam == diam);
                    reinforcementData.alphalb = (double)ampFac.C40_50;
                    break;
                case "C45/55":
                    ultRes = fdm.ult_bond_resistances.Find(x => x.Rebar_diam == diam);
                    reinforcementData.fbd = (double)ultRes.C45_55;
                    ampFac = fdm.amplification_factors.Find(x => x.Rebar_diam == diam);
                    reinforcementData.alphalb = (double)ampFac.C45_55;
                    break;
                case "C50/60":
                    ultRes = fdm.ult_bond_resistances.Find(x => x.Rebar_diam == diam);
                    reinforcementData.fbd = (double)ultRes.C50_60;
                    ampFac = fdm.amplification_factors.Find(x => x.Rebar_diam == diam);
                    reinforcementData.alphalb = (double)ampFac.C50_60;
                    break;
                // Any other class string, including null (which matches no case label), sets both
                // values to 1.0 without reading the catalogue.
                default:
                    reinforcementData.fbd = 1.0;
                    reinforcementData.alphalb = 1.0;
                    break;
            } 
        } 

        #endregion

        #region "Anchors"
        /// <summary>
        /// Copies the family's identity and its short- and long-term temperature limits into the
        /// selected product. fam must not be null.
        /// </summary>
        private void PopulateFamilyData(Family fam)
        {
            projectData.selectedProduct.familyID = fam.ID;
            projectData.selectedProduct.approval = fam.Approval;
            projectData.selectedProduct.name = fam.Name;
            projectData.selectedProduct.type = fam.Type;
            projectData.selectedProduct.anchorTempShortTerm = fam.Short_term_temp;
            projectData.selectedProduct.anchorTempLongTerm = fam.Long_term_temp;
        }
        #endregion

        #region "Rebar"
        /// <summary>
        /// Rebuilds rebarTypeList from scratch: catalogue rebar types first, each built with true
        /// as the last argument, then user types read one JSON object per line from rebar.config
        /// under the local application-data folder.
        /// </summary>
        private bool PopulateRebarTypeList()
        {
            // The folder path ends with a separator so that "rebar.config" can be appended
            // directly.
            string filepath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + "\\ECAP\\saved_config\\";

            rebarTypeList.Clear();

            //add rebar types from database
            foreach (RebarType rt in REBdataMDB.rebarTypes)
            {
                RebarView rView = new RebarView(rt.ID, rt.Name, (double)rt.Fyk, (double)rt.Ftk, (double)rt.Euk, true);
                rebarTypeList.Add(rView);
            }

            //add user defined rebar types
            if (Directory.Exists(filepath))
            {
                #region Deserialize rebar.config
                try
                {
                    using (StreamReader sr = new StreamReader(filepath + "rebar.config"))
                    {
                        while (!sr.EndOfStream)
                        {
                            string jsonString = sr.ReadLine();
                            RebarView rebarView = JsonConvert.DeserializeObject<RebarView>(jsonString);

                            rebarTypeList.Add(rebarView);
                        }

                        sr.Close();
                    }

                    // true is returned only when every line of the file was read and deserialized.
                    return true;
                }

                catch (Exception ex)
                {
                    // A missing file or a line that fails to parse ends here with false. Rebar
                    // types added before the failure stay in the list.
                    Console.WriteLine(ex.Message);
                    return false;
                }
                #endregion

            }
            else return false;
        }
        #endregion
        #region "Update fields"
        /// <summary>
        /// Writes the project values into the input boxes and then redraws the 3D view. Loads are
        /// shown only for the STANDARD design method, and existing-structure reinforcement only when its
        /// verification is required.
        /// </summary>
        private void UpdateGUIInputs()
        {
            if (projectData.designMethod == DesignMethod.STANDARD)
            {
                UpdateLoadsInput();
            }

            UpdateOldStructureInput();
            UpdateNewStructureInput();

            if (projectData.existingStructure.verificationRequired)
            {
                UpdateOSReinforcementInput();
            }
            // New-structure reinforcement is always written, unlike the existing structure's,
            // which depends on verificationRequired.
            UpdateNSReinforcementInput();

            glControl.Invalidate();
        }
        /// <summary>
        /// Only active layers with active longitudinal bars are written. Boxes of inactive parts
        /// keep whatever text they had before.
        /// </summary>
        private void UpdateNSReinforcementInput()
        {
            if (projectData.newStructure.upper.active)
            {
                #region New structure Upper Layer
                if (projectData.newStructure.upper.longitudinal.active)
                {
                    txtNSULN.Text = projectData.newStructure.upper.longitudinal.n.ToString();
                    txtNSULsideConcCover.Text = projectData.newStructure.upper.longitudinal.sideConcreteCover.ToString();
                    txtNSULtocConcCover.Text = projectData.newStructure.upper.longitudinal.ConcreteCover.ToString();
                }

                // The installation length is written only while its checkbox is ticked; otherwise
                // the box is left as it is.
                if (chkNSUinstallationLength.IsChecked == true)
                {
                    txtNSUinstallationLength.Text = projectData.newStructure.upper.installationLength.ToString();
                }
                #endregion
            }

            if (projectData.newStructure.bottom.active)
            {
                #region New structure Bottom Layer
                if (projectData.newStructure.bottom.longitudinal.active)
                {
                    txtNSBLN.Text = projectData.newStructure.bottom.longitudinal.n.ToString();
                    txtNSBLsideConcCover.Text = projectData.newStructure.bottom.longitudinal.sideConcreteCover.ToString();
                    txtNSBLtopConcCover.Text = projectData.newStructure.bottom.longitudinal.ConcreteCover.ToString();
                }

                if (chkNSBinstallationLength.IsChecked == true)
                {
                    txtNSBinstallationLength.Text = projectData.newStructure.bottom.installationLength.ToString();
                }
                #endregion
            }
        }
        /// <summary>
        /// Writes the existing structure's longitudinal and transverse bar data layer by layer,
        /// only for the active parts.
        /// </summary>
        private void UpdateOSReinforcementInput()
        {
            if(projectData.existingStructure.upper.active)
            {
                #region Old structure upper layer
                if (projectData.existingStructure.upper.longitudinal.active)
                {
                    txtOSULN.Text = projectData.existingStructure.upper.longitudinal.n.ToString();
                    txtOSULsideConcCover.Text = projectData.existingStructure.upper.longitudinal.sideConcreteCover.ToString();
                    txtOSULtocConcCover.Text = projectData.existingStructure.upper.longitudinal.ConcreteCover.ToString();
                }

                if (projectData.existingStructure.upper.transverse.active)
                {
                    txtOSUTN.Text = projectData.existingStructure.upper.transverse.n.ToString();
                    txtOSUTsideConcCover.Text = projectData.existingStructure.upper.transverse.sideConcreteCover.ToString();
                    txtOSUTtopConcCover.Text = projectData.existingStructure.upper.transverse.ConcreteCover.ToString();
                }
                #endregion
            }

            if(projectData.existingStructure.bottom.active)
            {
                #region Old structure bottom layer
                if (projectData.existingStructure.bottom.longitudinal.active)
                {
                    txtOSBLn.Text = projectData.existingStructure.bottom.longitudinal.n.ToString();
                    txtOSBLsideConcCover.Text = projectData.existingStructure.bottom.longitudinal.sideConcreteCover.ToString();
                    txtOSBLtopConcCover.Text = projectData.existingStructure.bottom.longitudinal.ConcreteCover.ToString();
                }
                if (projectData.existingStructure.bottom.transverse.active)
                {
                    txtOSBTn.Text = projectData.existingStructure.bottom.transverse.n.ToString();
                    txtOSBTsideConcCover.Text = projectData.existingStructure.bottom.transverse.sideConcreteCover.ToString();
                    txtOSBTtopConcCover.Text = projectData.existingStructure.bottom.transverse.ConcreteCover.ToString();
                }
                #endregion
            }

            // The cover to the front face is shared by both layers, so it is written when at least
            // one layer is active.
            if (projectData.existingStructure.upper.active || projectData.existingStructure.bottom.active)
            {
                txtOSCoverToFrontFace.Text = projectData.existingStructure.coverToFrontFace.ToString();
            }
        }
        /// <summary>
        /// Dimensions and displacements are always written. The strut angle and envelope length
        /// only when their features are enabled, so disabled fields keep their old text.
        /// </summary>
        private void UpdateNewStructureInput()
        {
            txtNSwidth.Text = projectData.newStructure.dimensions.width.ToString();
            txtNSthickness.Text = projectData.newStructure.dimensions.thickness.ToString();
            txtNSYmovement.Text = projectData.newStructure.displacement.yDirection.ToString();
            txtNSZmovement.Text = projectData.newStructure.displacement.zDirection.ToString();

            if (projectData.newStructure.shearReinforcement.enabled)
            {
                txtNSinclinationOfCompression.Text = projectData.newStructure.shearReinforcement.strutAngle.ToString();
            }

            if (projectData.newStructure.envelopeTensile.enabled)
            {
                txtNSLengthB.Text = projectData.newStructure.envelopeTensile.envelopeGTensile.ToString();
            }
        }
        /// <summary>
        /// Temperatures and the three main dimensions are written for every application type.
        /// </summary>
        private void UpdateOldStructureInput()
        {
            txtShortTerm.Text = projectData.existingStructure.temp.shortTerm.ToString();
            txtLongTerm.Text = projectData.existingStructure.temp.longTerm.ToString();
            txtOSlength.Text = projectData.existingStructure.dimensions.length.ToString();
            txtOSwidth.Text = projectData.existingStructure.dimensions.width.ToString();
            txtOSthickness.Text = projectData.existingStructure.dimensions.thickness.ToString();

            // Support width and height are shown only for the SLAB_TO_SLAB_SUPPORT application type.
            if (projectData.applicationType == ApplicationType.SLAB_TO_SLAB_SUPPORT)
            {
                txtOSsupportW.Text = projectData.existingStructure.dimensions.supportWidth.ToString();
                txtOSsupportH.Text = projectData.existingStructure.dimensions.supportHeight.ToString();
            }
        }
        /// <summary>
        /// Writes the four load values. UpdateGUIInputs calls this only for the STANDARD design
        /// method.
        /// </summary>
        private void UpdateLoadsInput()
        {
            txtNormalForce.Text = projectData.loads.normalForce.ToString();
            txtMoment.Text = projectData.loads.moment.ToString();
            txtShearForce.Text = projectData.loads.shearForce.ToString();
            txtTrasversePressure.Text = projectData.loads.transversePressure.ToString();
        }
        #endregion

        #region "Main menu"
        /// <summary>
        /// Starts a new project only after the user confirms; the loading and restart flags are set
        /// before InitialState so it can tell it is resetting rather than starting up; loading is
        /// cleared after it, so the next project calculates again.
        /// </summary>
        private void mnuNew_Click(object sender, RoutedEventArgs e)
        {
            if (System.Windows.MessageBox.Show(Helper.Helper.getWords("1038"), Helper.Helper.getWords("1128"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                projectData = null;
                // The new project has no file yet: Save asks for one.
                ProjectFilePath = "";
                loading = true;
                restart = true;
                InitialState();
                loading = false;
            }
            else
            {
                // On "No" the routed event is marked handled so it stops routing, and the current
                // project is kept as it is.
                e.Handled = true;
            }
        }
        /// <summary>
        /// The dialog is modal. savePath is read back and saved to the settings however the dialog
        /// was closed.
        /// </summary>
        private void mnuSettings_Click(object sender, RoutedEventArgs e)
        {
            SettingsWindow settings = new SettingsWindow(userSettings.savePath, Helper.Helper.REBunpackDirectory);
            settings.ShowDialog();
            userSettings.savePath = settings.savePath;
            SaveSettings();
        }
        /// <summary>
        /// loading stays set during the dialog and the load and is cleared at the end, even after a
        /// cancel. Title and StartCalculation also run when the dialog is cancelled.
        /// </summary>
        private void mnuOpen_Click(object sender, RoutedEventArgs e)
        {
            loading = true;
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.InitialDirectory = userSettings.savePath;
            ofd.Filter = "PELMEREX " + Helper.Helper.getWords("851") + " (*.pelmerex)|*pelmerex";
            ofd.Title = Helper.Helper.getWords("847");
            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (grdApplicationSelection.Visibility == System.Windows.Visibility.Visible)
                {
                    cmbApplicationSelection.SelectedIndex = 1;
                }

                ProjectFilePath = ofd.FileName;
                // The extension is added when missing, so the path handed to Load always ends with
                // .pelmerex.
                if (!ProjectFilePath.EndsWith(".pelmerex")) ProjectFilePath += ".pelmerex";
                // Load fills the existing projectData object, so projectData must not be null when
                // a file is opened.
                projectData.Load(ProjectFilePath);
                // The boxes get the file's values first: the handlers fired below read them back.
                UpdateGUIInputs();

                SetInputElements();//set controls
                // The second pass writes the file's values again after the combo handlers above
                // have run, so the boxes end with the loaded values.
                UpdateGUIInputs(); //update textboxes & glControl
            }

            // On cancel FileName is empty, so the title becomes the program name followed by " -
            // ".
            Title = REBdataSQL.programName + " - " + Path.GetFileName(ofd.FileName);
            loading = false;
            // Runs after loading is cleared, so the calculation runs on the opened project or,
            // after a cancel, on the current one.
            StartCalculation();
        }
        private void SetInputElements()
        {
            // The product combo shows the opened project's product when the catalogue holds it; its
            // handler refills the drilling methods and diameters the controls below are set from.
            cmbSelectedProduct.SelectedItem = REBdataMDB.families.Find(x => x.ID == projectData.selectedProduct.familyID) ?? cmbSelectedProduct.SelectedItem;
            // Index 0 stands for STANDARD and any other design method selects index 1.
            if (projectData.designMethod == DesignMethod.STANDARD) cmbDesignMethod.SelectedIndex = 0;
            else cmbDesignMethod.SelectedIndex = 1;
            // Existing-structure controls are set before the new-structure ones, after the product
            // and design method combos have been set.
            SetExistingStructureElements();
            SetNewStructureElements();
        }
        #endregion
    }
}
