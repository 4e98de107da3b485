/*
 * Writes the project inputs, the intermediate evaluation data and the calculated verification
 * values for an existing and a new structure as nested text paragraphs through OutputManager, and
 * also writes a short result summary. Each of the three public TxtDebug methods opens a top-level
 * paragraph and then descends through structure, layer, reinforcement and rebar helpers. Each
 * helper opens its own paragraph and closes it before returning, so the nesting of the output
 * follows the call tree. The evaluation and calculation printers cast the structure objects held
 * by the evaluation data to the Calculate types, and they use the project data's active flags to
 * decide which calculated parts to read. PrintResults instead emits Level.Result messages with
 * rounded values and with localized headings that Helper.getWords looks up by code.
 */
using System;
using OutputManager;
using Math = System.Math;

namespace PELMEREX
{
    /// <summary>
    /// Holds no state of its own. Every method writes straight to OutputManager's static API, so
    /// the output order is simply the order of the calls below.
    /// </summary>
    public static class Printer
    {
        #region PrintProjectData

        /// <summary>
        /// Dumps the inputs in a fixed order: application type and design method, then product,
        /// existing structure, new structure and loads, each in its own nested paragraph. The
        /// trailing blank message separates this block from whatever is printed next.
        /// </summary>
        public static void PrintProjectDataTxtDebug(Project.Base projectData)
        {
            OutputManager.OutputManager.StartParagraph("PROJECT DATA:");
            OutputManager.OutputManager.AddTxtMessage("Application type: " + projectData.applicationType);
            OutputManager.OutputManager.AddTxtMessage("Design Method: " + projectData.designMethod);
            PrintSelectedProduct(projectData.selectedProduct);
            PrintExistingStructureProjectData(projectData.existingStructure);
            PrintNewStructureProjectData(projectData.newStructure);
            PrintProjectLoads(projectData.loads);
            OutputManager.OutputManager.EndParagraph();
            OutputManager.OutputManager.AddTxtMessage(" ");
        }

        private static void PrintSelectedProduct(Project.SelectedProduct selectedProduct)
        {
            OutputManager.OutputManager.StartParagraph("Selected Product:");
            OutputManager.OutputManager.AddTxtMessage("a1: " + selectedProduct.a1);
            OutputManager.OutputManager.AddTxtMessage("a2: " + selectedProduct.a2);
            OutputManager.OutputManager.AddTxtMessage("b1: " + selectedProduct.b1);
            OutputManager.OutputManager.AddTxtMessage("b2: " + selectedProduct.b2);
            OutputManager.OutputManager.AddTxtMessage("c1: " + selectedProduct.c1);
            OutputManager.OutputManager.AddTxtMessage("c2: " + selectedProduct.c2);
            OutputManager.OutputManager.AddTxtMessage("dinter: " + selectedProduct.dinter);
            OutputManager.OutputManager.AddTxtMessage("Long term temperature: " + selectedProduct.anchorTempLongTerm);
            OutputManager.OutputManager.AddTxtMessage("Short term temperature: " + selectedProduct.anchorTempShortTerm);
            OutputManager.OutputManager.EndParagraph();
        }

        /// <summary>
        /// Lists the existing structure's strength class, geometry, temperatures, cover and
        /// verification flag, then the rebar grade, then both layers, all inside one paragraph.
        /// </summary>
        private static void PrintExistingStructureProjectData(Project.ExistingStructure structure)
        {
            OutputManager.OutputManager.StartParagraph("Existing Structure:");
            OutputManager.OutputManager.AddTxtMessage("Strength class: " + structure.strengthClass);
            OutputManager.OutputManager.AddTxtMessage("Width: " + structure.dimensions.width);
            OutputManager.OutputManager.AddTxtMessage("Thickness: " + structure.dimensions.thickness);
            OutputManager.OutputManager.AddTxtMessage("Length: " + structure.dimensions.length);
            OutputManager.OutputManager.AddTxtMessage("Support Width: " + structure.dimensions.supportWidth);
            OutputManager.OutputManager.AddTxtMessage("Support Height: " + structure.dimensions.supportHeight);
            OutputManager.OutputManager.AddTxtMessage("Long term temperature: " + structure.temp.longTerm);
            OutputManager.OutputManager.AddTxtMessage("Short term temperature: " + structure.temp.shortTerm);
            OutputManager.OutputManager.AddTxtMessage("Cover to front face: " + structure.coverToFrontFace);
            OutputManager.OutputManager.AddTxtMessage("Verification required: " + structure.verificationRequired);
            // The rebar grade is printed only when at least one active layer has an active
            // longitudinal or transverse reinforcement. For example, an inactive upper layer and
            // an active bottom layer with only transverse reinforcement active still print it, but
            // two active layers with no reinforcement active skip it.
            if ((structure.bottom.active &&
                 (structure.bottom.longitudinal.active || structure.bottom.transverse.active)) ||
                (structure.upper.active && (structure.upper.longitudinal.active || structure.upper.transverse.active)))
            {
                PrintRebarProjectData(structure.rebarType);
            }
            // Both layers are always passed on, and each one reports itself as not activated when
            // its flag is off.
            PrintExistingLayerProjectData(structure.upper, "Upper Layer:");
            PrintExistingLayerProjectData(structure.bottom, "Bottom Layer");
            OutputManager.OutputManager.EndParagraph();
        }

        /// <summary>
        /// Lists the new structure's width, thickness, the y and z displacements and the drilling
        /// aid, then the optional shear and tensile settings, the rebar and both layers.
        /// </summary>
        private static void PrintNewStructureProjectData(Project.NewStructure structure)
        {
            OutputManager.OutputManager.StartParagraph("New Structure:");
            OutputManager.OutputManager.AddTxtMessage("Width: " + structure.dimensions.width);
            OutputManager.OutputManager.AddTxtMessage("Thickness: " + structure.dimensions.thickness);
            OutputManager.OutputManager.AddTxtMessage("ey: " + structure.displacement.yDirection);
            OutputManager.OutputManager.AddTxtMessage("ez: " + structure.displacement.zDirection);
            OutputManager.OutputManager.AddTxtMessage("Drilling aid: " + structure.drillingMethod.drillingAID);
            // The strut angle is printed only when shear reinforcement is enabled. Otherwise a
            // fixed line takes its place, so the section always has a line for this setting.
            if (structure.shearReinforcement.enabled)
            {
                OutputManager.OutputManager.AddTxtMessage("Shear reinforcement -> strut angle: " +
                                         structure.shearReinforcement.strutAngle);
            }
            else
            {
                OutputManager.OutputManager.AddTxtMessage("Shear reinforcement not abilitated");
            }
            // Follows the same pattern as the shear setting: the envelope value when enabled, a
            // fixed line otherwise.
            if (structure.envelopeTensile.enabled)
            {
                OutputManager.OutputManager.AddTxtMessage("Envelope G Tensile: " + structure.envelopeTensile.envelopeGTensile);
            }
            else
            {
                OutputManager.OutputManager.AddTxtMessage("Envelope G Tensile not abilitated");
            }
            
            // Printed whatever the layer or reinforcement flags are, unlike the existing
            // structure, where it depends on active reinforcement.
            PrintRebarProjectData(structure.rebarType);
            PrintNewLayerProjectData(structure.upper, "Upper Layer:");
            PrintNewLayerProjectData(structure.bottom, "Bottom Layer");
            OutputManager.OutputManager.EndParagraph();
        }

        /// <summary>
        /// An inactive layer prints one line, closes its paragraph and returns early, so the start
        /// and end calls stay balanced on both paths.
        /// </summary>
        private static void PrintExistingLayerProjectData(Project.ExistingLayer layer, string title)
        {
            OutputManager.OutputManager.StartParagraph(title);
            if (!layer.active)
            {
                OutputManager.OutputManager.AddTxtMessage("Layer not activated");
                OutputManager.OutputManager.EndParagraph();
                return;
            }
            OutputManager.OutputManager.AddTxtMessage("Bond Condition: " + layer.bondCondition);
            OutputManager.OutputManager.AddTxtMessage("Straight: " + layer.straight);
            PrintReinforceProjectData(layer.longitudinal, "Longitudinal Reinforce:");
            PrintReinforceProjectData(layer.transverse, "Transversal Reinforce:");
            OutputManager.OutputManager.EndParagraph();
        }

        /// <summary>
        /// Has the same early-return shape as the existing-layer printer. New layers add an
        /// installation length and have no straight flag to read.
        /// </summary>
        private static void PrintNewLayerProjectData(Project.NewLayer layer, string title)
        {
            OutputManager.OutputManager.StartParagraph(title);
            if (!layer.active)
            {
                OutputManager.OutputManager.AddTxtMessage("Layer not activated");
                OutputManager.OutputManager.EndParagraph();
                return;
            }
            OutputManager.OutputManager.AddTxtMessage("Bond Condition: " + layer.bondCondition);
            // A literal line: new layers always report straight as true, and no layer field is
            // read here.
            OutputManager.OutputManager.AddTxtMessage("Straight: true");
            OutputManager.OutputManager.AddTxtMessage("Installation length: " + layer.installationLength);
            PrintReinforceProjectData(layer.longitudinal, "Longitudinal Reinforce:");
            PrintReinforceProjectData(layer.transverse, "Transversal Reinforce:");
            OutputManager.OutputManager.EndParagraph();
        }

        /// <summary>
        /// Prints the rebar grade's name and its euk, ftk and fyk values in a paragraph of their
        /// own.
        /// </summary>
        private static void PrintRebarProjectData(Project.Rebar rebar)
        {
            OutputManager.OutputManager.StartParagraph("Rebar:");
            OutputManager.OutputManager.AddTxtMessage("Name: " + rebar.name);
            OutputManager.OutputManager.AddTxtMessage("euk: " + rebar.euk);
            OutputManager.OutputManager.AddTxtMessage("ftk: " + rebar.ftk);
            OutputManager.OutputManager.AddTxtMessage("fyk: " + rebar.fyk);
            OutputManager.OutputManager.EndParagraph();
        }

        /// <summary>
        /// Prints reinforcement in one direction. Inactive data yields one line and an early close.
        /// Otherwise it prints diameter, bar count, spacing and the top and side covers.
        /// </summary>
        private static void PrintReinforceProjectData(Project.ReinforcementData reinforcementData, string title)
        {
            OutputManager.OutputManager.StartParagraph(title);
            if (!reinforcementData.active)
            {
                OutputManager.OutputManager.AddTxtMessage("Reinforcement not activated");
                OutputManager.OutputManager.EndParagraph();
                return;
            }
            OutputManager.OutputManager.AddTxtMessage("Diameter: " + reinforcementData.diameter);
            OutputManager.OutputManager.AddTxtMessage("N° rebars: " + reinforcementData.n);
            OutputManager.OutputManager.AddTxtMessage("Spacing between rebars: " + reinforcementData.ss);
            OutputManager.OutputManager.AddTxtMessage("Top concrete cover: " + reinforcementData.ConcreteCover);
            OutputManager.OutputManager.AddTxtMessage("Side concrete cover: " + reinforcementData.sideConcreteCover);
            OutputManager.OutputManager.EndParagraph();
        }

        /// <summary>
        /// Prints the four load inputs, each labelled with the symbol used for it.
        /// </summary>
        private static void PrintProjectLoads(Project.Loads loads)
        {
            OutputManager.OutputManager.StartParagraph("Loads:");
            OutputManager.OutputManager.AddTxtMessage("Normal force -> nsd: " + loads.normalForce);
            OutputManager.OutputManager.AddTxtMessage("Moment -> msd: " + loads.moment);
            OutputManager.OutputManager.AddTxtMessage("Shear force -> vsd: " + loads.shearForce);
            OutputManager.OutputManager.AddTxtMessage("Tranverse pressure -> p: " + loads.transversePressure);
            OutputManager.OutputManager.EndParagraph();
        }

        #endregion

        #region PrintEvaluationData

        /// <summary>
        /// Prints the evaluation stage: the verification type per layer, then the calculated
        /// geometry and rebar data of both structures. The project data is passed along because the
        /// project's active flags decide what is printed.
        /// </summary>
        public static void PrintEvalDataTxtDebug(Calculate.EvaluationData evaluationData, Project.Base projectData)
        {
            OutputManager.OutputManager.StartParagraph("EVALUATION DATA:");
            OutputManager.OutputManager.AddTxtMessage("Verification type upper: " + evaluationData.verificationTypeUpper);
            OutputManager.OutputManager.AddTxtMessage("Verification type bottom: " + evaluationData.verificationTypeBottom);
            // A direct cast. If the stored object is not this Calculate type, an
            // InvalidCastException is thrown after the header and the verification types have
            // already been written.
            var existingStructure = (Calculate.ExistingStructure) evaluationData.existingStructure;
            PrintExistingStructureEvalData(existingStructure, projectData.existingStructure);
            var newStructure = (Calculate.NewStructure) evaluationData.newStructure;
            PrintNewStructureEvalData(newStructure, projectData.newStructure);
            OutputManager.OutputManager.EndParagraph();
            OutputManager.OutputManager.AddTxtMessage(" ");
        }

        /// <summary>
        /// Prints the vertex points, then both layers. Each calculated layer is paired with its
        /// project layer so that the project's active flag can gate it.
        /// </summary>
        private static void PrintExistingStructureEvalData(Calculate.ExistingStructure structure, Project.ExistingStructure es)
        {
            OutputManager.OutputManager.StartParagraph("Existing structure:");
            PrintEvalVertexData(structure.vertex);
            PrintEvalDataESLayer(structure.upperLayer, "Upper Layer:", es.upper);
            PrintEvalDataESLayer(structure.bottomLayer, "Bottom Layer:", es.bottom);
            OutputManager.OutputManager.EndParagraph();
        }

        /// <summary>
        /// Mirrors the existing-structure printer, but uses the new-layer printer, which shows less
        /// per layer.
        /// </summary>
        private static void PrintNewStructureEvalData(Calculate.NewStructure structure, Project.NewStructure ns)
        {
            OutputManager.OutputManager.StartParagraph("New structure");
            PrintEvalVertexData(structure.vertex);
            PrintEvalDataNSLayer(structure.upperLayer, "Upper Layer:", ns.upper);
            PrintEvalDataNSLayer(structure.bottomLayer, "Bottom Layer:", ns.bottom);
            OutputManager.OutputManager.EndParagraph();
        }

        /// <summary>
        /// Numbers the points from 1 in array order. For example, four points print Point 1 to
        /// Point 4, and an empty array prints only the Vertex heading.
        /// </summary>
        private static void PrintEvalVertexData(Calculate.Point[] point)
        {
            OutputManager.OutputManager.StartParagraph("Vertex");
            var i = 1;
            foreach (var pt in point)
            {
                OutputManager.OutputManager.AddTxtMessage("Coordinates: (x, y, z): Point " + i + ": (" + pt.X + ", " + pt.Y + ", " + pt.Z + ")");
                i++;
            }
            OutputManager.OutputManager.EndParagraph();
        }

        private static void PrintEvalDataESLayer(Calculate.ESLayer esLayer, string title, Project.ExistingLayer es)
        {
            OutputManager.OutputManager.StartParagraph(title);
            // The check uses the project layer, not the calculated one, so the calculated data of
            // an inactive layer is never read.
            if (!es.active)
            {
                OutputManager.OutputManager.AddTxtMessage("Layer not active");
            }
            else
            {
                OutputManager.OutputManager.AddTxtMessage("betas: " + esLayer.betas);
                PrintReinforceEvalData(esLayer.longitudinal, "Longitudinal Reinforce:", es.longitudinal);
                PrintReinforceEvalData(esLayer.transverse, "Transverse Reinforce:", es.transverse);
            }
            OutputManager.OutputManager.EndParagraph();
        }

        /// <summary>
        /// New layers print only their longitudinal reinforcement. The transverse data is not shown
        /// here, even when it is active in the project.
        /// </summary>
        private static void PrintEvalDataNSLayer(Calculate.NSLayer nsLayer, string title, Project.NewLayer ns)
        {
            OutputManager.OutputManager.StartParagraph(title);
            if (!ns.active)
            {
                OutputManager.OutputManager.AddTxtMessage("Layer not active");
            }
            else
            {
                PrintReinforceEvalData(nsLayer.longitudinal, "Longitudinal Reinforce:", ns.longitudinal);
            }
            OutputManager.OutputManager.EndParagraph();
        }

        private static void PrintReinforceEvalData(Calculate.Reinforcement reinforcement, string title, Project.ReinforcementData projectReinforce)
        {
            OutputManager.OutputManager.StartParagraph(title);
            // Gated by the project reinforcement's flag, the same way the layers are gated.
            if (!projectReinforce.active)
            {
                OutputManager.OutputManager.AddTxtMessage("Reinforcement not active");
            }
            else
            {
                // The bond coefficient and the bond strength are read from the project
                // reinforcement object. Only the rebar list comes from the calculated
                // reinforcement. The labels differ from the field names they print.
                OutputManager.OutputManager.AddTxtMessage("alphalbes: " + projectReinforce.alphalb);
                OutputManager.OutputManager.AddTxtMessage("fbdes: " + projectReinforce.fbd);
                PrintRebarEvalData(reinforcement.rebars);
            }

            OutputManager.OutputManager.EndParagraph();
        }

        private static void PrintRebarEvalData(Calculate.Rebar[] rebar)
        {
            // Gives each rebar its own paragraph, numbered from 1, so index 0 prints as Rebar 1.
            // The three force values carry an N suffix, while the covers are printed without a
            // unit.
            for (var i = 0; i < rebar.Length; i++)
            {
                OutputManager.OutputManager.StartParagraph("Rebar " + (i + 1));
                OutputManager.OutputManager.AddTxtMessage("Coordinates: (X, Y, Z): (" + rebar[i].coordinates.X + ", " + rebar[i].coordinates.Y + ", " + rebar[i].coordinates.Z + ")");
                OutputManager.OutputManager.AddTxtMessage("Tensacp: " + rebar[i].tensacp + " N");
                OutputManager.OutputManager.AddTxtMessage("Tensvsd: " + rebar[i].tensvsd + " N");
                OutputManager.OutputManager.AddTxtMessage("Tenstot: " + rebar[i].tenstot + " N");
                OutputManager.OutputManager.AddTxtMessage("Top concrete cover tcces: " + rebar[i].tcces);
                OutputManager.OutputManager.AddTxtMessage("Side concrete cover scces: " + rebar[i].scces);
                OutputManager.OutputManager.AddTxtMessage("Effective concrete cover cd: " + rebar[i].cd);
                OutputManager.OutputManager.EndParagraph();
            }
        }

        #endregion

        #region PrintCalculatedData

        /// <summary>
        /// Prints the verification results per layer, upper before bottom, each followed by its
        /// beta values, then the extra shear check if there is one.
        /// </summary>
        public static void PrintCalcDataTxtDebug(Calculate.EvaluationData evaluationData, Project.Base projectData)
        {
            OutputManager.OutputManager.StartParagraph("Calculated Data");
            var newStructure = (Calculate.NewStructure) evaluationData.newStructure;
            var existingStructure = (Calculate.ExistingStructure) evaluationData.existingStructure;
            var printBetaValues = false;
            // Only ANCHORAGE and SPLICE produce output for a layer. Any other verification type
            // skips both the verification block and its beta values.
            if (evaluationData.verificationTypeUpper.Equals(Calculate.VerificationType.ANCHORAGE))
            {
                PrintAnchorageVerification(newStructure.upperLayer.anchorageVerification, "Anchorage verification upper");
                printBetaValues = true;
            }
            else if (evaluationData.verificationTypeUpper.Equals(Calculate.VerificationType.SPLICE))
            {
                // A splice is printed from the splice results held on both the new and the
                // existing layer, while anchorage uses only the new structure's results.
                PrintSpliceVerification(newStructure.upperLayer.spliceVerification, existingStructure.upperLayer.spliceVerification, "Splice verification upper");
                printBetaValues = true;
            }

            if (printBetaValues)
            {
                // The flag is reset so that the bottom beta block depends only on the bottom
                // verification type. Without the reset, an upper anchorage or splice would also
                // print bottom betas when the bottom type is neither.
                printBetaValues = false;
                PrintBetaValues(newStructure.upperLayer.betaValues, existingStructure.upperLayer.betas, "Beta variables upper");
            }

            if (evaluationData.verificationTypeBottom.Equals(Calculate.VerificationType.ANCHORAGE))
            {
                PrintAnchorageVerification(newStructure.bottomLayer.anchorageVerification, "Anchorage verification bottom");
                printBetaValues = true;
            }
            else if (evaluationData.verificationTypeBottom.Equals(Calculate.VerificationType.SPLICE))
            {
                PrintSpliceVerification(newStructure.bottomLayer.spliceVerification, existingStructure.bottomLayer.spliceVerification, "Splice verification bottom");
                printBetaValues = true;
            }

            if (printBetaValues)
            {
                PrintBetaValues(newStructure.bottomLayer.betaValues, existingStructure.bottomLayer.betas, "Beta variables bottom");
            }

            // The shear block appears only when that check produced a result object.
            if (newStructure.additionalShearVerification != null)
            {
                PrintAdditionalShearVerification(newStructure.additionalShearVerification);
            }
            OutputManager.OutputManager.EndParagraph();
        }

        private static void PrintAdditionalShearVerification(Calculate.AdditionalShearVerification additionalShearVerification)
        {
            OutputManager.OutputManager.StartParagraph("Shear Verification:");
            OutputManager.OutputManager.AddTxtMessage("Astot: " + additionalShearVerification.astot);
            OutputManager.OutputManager.AddTxtMessage("vrd: " + additionalShearVerification.vrd);
            OutputManager.OutputManager.AddTxtMessage("betavs: " + additionalShearVerification.betavs);
            OutputManager.OutputManager.EndParagraph();
        }

        /// <summary>
        /// Prints the anchorage lengths first, then the coefficients and intermediate values behind
        /// them.
        /// </summary>
        private static void PrintAnchorageVerification(Calculate.AnchorageVerification anchorageVerification, string title)
        {
            OutputManager.OutputManager.StartParagraph(title);

            OutputManager.OutputManager.AddTxtMessage("lbd: " + anchorageVerification.lbd);
            OutputManager.OutputManager.AddTxtMessage("lbdmin: " + anchorageVerification.lbmin);
            OutputManager.OutputManager.AddTxtMessage("linst: " + anchorageVerification.linst);

            // Opens a second paragraph inside the title paragraph. The EndParagraph(2) at the end
            // closes both, matching the two paragraphs this method opens.
            OutputManager.OutputManager.StartParagraph("Used coefficients:");

            OutputManager.OutputManager.AddTxtMessage("Alpha1: " + anchorageVerification.alpha1);
            OutputManager.OutputManager.AddTxtMessage("Alpha2: " + anchorageVerification.alpha2);
            OutputManager.OutputManager.AddTxtMessage("Alpha3: " + anchorageVerification.alpha3);
            OutputManager.OutputManager.AddTxtMessage("Alpha4: " + anchorageVerification.alpha4);
            OutputManager.OutputManager.AddTxtMessage("Alpha5: " + anchorageVerification.alpha5);
            OutputManager.OutputManager.AddTxtMessage("k: " + anchorageVerification.k);
            OutputManager.OutputManager.AddTxtMessage("lambda: " + anchorageVerification.lambda);
            OutputManager.OutputManager.AddTxtMessage("as: " + anchorageVerification._as);
            OutputManager.OutputManager.AddTxtMessage("ast: " + anchorageVerification.ast);
            OutputManager.OutputManager.AddTxtMessage("astmin:" + anchorageVerification.astmin);

            OutputManager.OutputManager.AddTxtMessage("fbdd: " + anchorageVerification.fbdd);
            OutputManager.OutputManager.AddTxtMessage("sigmasd: " + anchorageVerification.sigmasd);
            OutputManager.OutputManager.AddTxtMessage("lbrqd: " + anchorageVerification.lbrqd);
            OutputManager.OutputManager.AddTxtMessage("fyd: " + anchorageVerification.fyd);
            OutputManager.OutputManager.AddTxtMessage("lbrqdfyd: " + anchorageVerification.lbrqdfyd);

            OutputManager.OutputManager.EndParagraph(2);
        }

        /// <summary>
        /// Prints the existing structure's splice before the new structure's, each as its own
        /// paragraph under the shared title.
        /// </summary>
        private static void PrintSpliceVerification(Calculate.SpliceVerification nsSpliceVerification, Calculate.SpliceVerification esSpliceVerification, string title)
        {
            OutputManager.OutputManager.StartParagraph(title);
            PrintSpliceVerification(esSpliceVerification, "Existing Structure");
            PrintSpliceVerification(nsSpliceVerification, "New Structure");
            OutputManager.OutputManager.EndParagraph();
        }

        /// <summary>
        /// Has the same layout as the anchorage printer but with the splice lengths l0, l0min, l0e,
        /// l0final and mindist. Its coefficient list has Alpha6 and no Alpha4, and the astmin line
        /// shows the astminb field.
        /// </summary>
        private static void PrintSpliceVerification(Calculate.SpliceVerification spliceVerification, string title)
        {
            OutputManager.OutputManager.StartParagraph(title);

            OutputManager.OutputManager.AddTxtMessage("l0: " + spliceVerification.l0);
            OutputManager.OutputManager.AddTxtMessage("l0min: " + spliceVerification.l0min);
            OutputManager.OutputManager.AddTxtMessage("linst: " + spliceVerification.linst);
            OutputManager.OutputManager.AddTxtMessage("l0e: " + spliceVerification.l0e);
            OutputManager.OutputManager.AddTxtMessage("l0final: " + spliceVerification.l0final);
            OutputManager.OutputManager.AddTxtMessage("mindist: " + spliceVerification.mindist);

            OutputManager.OutputManager.StartParagraph("Used coefficients:");
            OutputManager.OutputManager.AddTxtMessage("Alpha1: " + spliceVerification.alpha1);
            OutputManager.OutputManager.AddTxtMessage("Alpha2: " + spliceVerification.alpha2);
            OutputManager.OutputManager.AddTxtMessage("Alpha3: " + spliceVerification.alpha3);
            OutputManager.OutputManager.AddTxtMessage("Alpha5: " + spliceVerification.alpha5);
            OutputManager.OutputManager.AddTxtMessage("Alpha6: " + spliceVerification.alpha6);
            OutputManager.OutputManager.AddTxtMessage("k: " + spliceVerification.k);
            OutputManager.OutputManager.AddTxtMessage("lambda: " + spliceVerification.lambda);
            OutputManager.OutputManager.AddTxtMessage("as: " + spliceVerification._as);
            OutputManager.OutputManager.AddTxtMessage("ast: " + spliceVerification.ast);
            OutputManager.OutputManager.AddTxtMessage("astmin:" + spliceVerification.astminb);

            OutputManager.OutputManager.AddTxtMessage("fbdd: " + spliceVerification.fbdd);
            OutputManager.OutputManager.AddTxtMessage("sigmasd: " + spliceVerification.sigmasd);
            OutputManager.OutputManager.AddTxtMessage("lbrqd: " + spliceVerification.lbrqd);
            OutputManager.OutputManager.AddTxtMessage("fyd: " + spliceVerification.fyd);
            OutputManager.OutputManager.AddTxtMessage("lbrqdfyd: " + spliceVerification.lbrqdfyd);

            // Closes both the coefficients paragraph and the title paragraph opened in this
            // method.
            OutputManager.OutputManager.EndParagraph(2);
        }

        /// <summary>
        /// esBetas is a plain double from the existing layer, while the new structure's values come
        /// from an object that may be null. When it is null, the New structure heading is printed
        /// with nothing under it. Values are rounded to two decimals, so 87.456 becomes 87.46.
        /// </summary>
        private static void PrintBetaValues(Calculate.BetaValues nsBetaValues, double esBetas, string title)
        {
            // If anything throws after this point, the catch closes two paragraph levels and
            // swallows the exception, so the caller goes on to the next section.
            try
            {
                OutputManager.OutputManager.StartParagraph(title);

                OutputManager.OutputManager.StartParagraph("Existing structure:");
                OutputManager.OutputManager.AddTxtMessage("betas: " + Math.Round(esBetas, 2));
                OutputManager.OutputManager.EndParagraph();

                OutputManager.OutputManager.StartParagraph("New structure:");
                if (nsBetaValues != null)
                {
                    OutputManager.OutputManager.AddTxtMessage("betas: " + Math.Round(nsBetaValues.betas, 2));
                    OutputManager.OutputManager.AddTxtMessage("betalinst: " + Math.Round(nsBetaValues.betalinst, 2));
                }

                OutputManager.OutputManager.EndParagraph();
                OutputManager.OutputManager.EndParagraph();
            }
            catch (Exception)
            {
                OutputManager.OutputManager.EndParagraph(2);
            }
        }

        #endregion

        /// <summary>
        /// Writes the user-facing summary as Level.Result messages, with the bottom layer before
        /// the upper one. Tabs set the depth: a layer's values use two tabs and come before its
        /// heading line, which uses one tab.
        /// </summary>
        public static void PrintResults(Calculate.EvaluationData evaluationData, Project.Base projectData)
        {
            var newStructure = (Calculate.NewStructure)evaluationData.newStructure;
            var existingStructure = (Calculate.ExistingStructure)evaluationData.existingStructure;
            // An exact comparison with zero. Any non-zero shear force, including a negative one,
            // triggers the βᵥₛ line when the shear check ran (only with shear reinforcement).
            if (projectData.loads.shearForce != 0 && newStructure.additionalShearVerification != null)
            {
                // Rounded to one decimal and shown as a percentage, so 72.34 prints as 72.3%.
                OutputManager.OutputManager.AddMessage(Level.Result, "\t" + "βᵥₛ : " + Math.Round(newStructure.additionalShearVerification.betavs, 1) + "%");
            }
            // A layer block is written only for a layer with a verification. The project's
            // installationLengthActive flag for that layer decides whether the βₗᵢₙₛₜ line is
            // added.
            if (!evaluationData.verificationTypeBottom.Equals(Calculate.VerificationType.NONE))
            {
                PrintNSLayerData(evaluationData.verificationTypeBottom, newStructure.bottomLayer, projectData.newStructure.bottom.installationLengthActive, Helper.Helper.getWords("983"));
            }
            if (!evaluationData.verificationTypeUpper.Equals(Calculate.VerificationType.NONE))
            {
                PrintNSLayerData(evaluationData.verificationTypeUpper, newStructure.upperLayer, projectData.newStructure.upper.installationLengthActive, Helper.Helper.getWords("982"));
            }
            // The message with code 928 is written once unless both types are NONE. A single
            // verified layer is enough.
            if (!(evaluationData.verificationTypeUpper.Equals(Calculate.VerificationType.NONE) && evaluationData.verificationTypeBottom.Equals(Calculate.VerificationType.NONE)))
            {
                OutputManager.OutputManager.AddMessage(Level.Result, Helper.Helper.getWords("928"));
            }
            // For a splice, the existing layer's βₐₛ follows, under the same heading code used for
            // that layer above: 983 for bottom, 982 for upper.
            if (evaluationData.verificationTypeBottom.Equals(Calculate.VerificationType.SPLICE))
            {
                OutputManager.OutputManager.AddMessage(Level.Result, "\t\t" + "βₐₛ : " + Math.Round(existingStructure.bottomLayer.betas, 1) + "%");
                OutputManager.OutputManager.AddMessage(Level.Result, "\t" + Helper.Helper.getWords("983"));
            }
            if (evaluationData.verificationTypeUpper.Equals(Calculate.VerificationType.SPLICE))
            {
                OutputManager.OutputManager.AddMessage(Level.Result, "\t\t" + "βₐₛ : " + Math.Round(existingStructure.upperLayer.betas, 1) + "%");
                OutputManager.OutputManager.AddMessage(Level.Result, "\t" + Helper.Helper.getWords("982"));
            }
            // The message with code 927 is written once if either layer is a splice. Two splices
            // do not repeat it.
            if (evaluationData.verificationTypeUpper.Equals(Calculate.VerificationType.SPLICE) ||
                evaluationData.verificationTypeBottom.Equals(Calculate.VerificationType.SPLICE))
            {
                OutputManager.OutputManager.AddMessage(Level.Result, Helper.Helper.getWords("927"));
            }
        }

        /// <summary>
        /// Writes one layer's installation length and percentages, then its heading.
        /// </summary>
        private static void PrintNSLayerData(Calculate.VerificationType verificationType, Calculate.NSLayer nsLayer, bool userLinst, string title)
        {
            // SPLICE reads the splice results. Every other type reads the anchorage results, and
            // callers only get here with a type other than NONE.
            var linst = verificationType.Equals(Calculate.VerificationType.SPLICE)
                ? nsLayer.spliceVerification.linst
                : nsLayer.anchorageVerification.linst;
            // Rounded to whole millimetres, so 312.7 prints as 313 mm.
            OutputManager.OutputManager.AddMessage(Level.Result, "\t\t" + "Lᵢₙₛₜ : " + Math.Round(linst, 0) + " mm");
            // βₐₛ is written only when beta values were produced for this layer.
            if (nsLayer.betaValues != null)
            {
                OutputManager.OutputManager.AddMessage(Level.Result, "\t\t" + "βₐₛ : " + Math.Round(nsLayer.betaValues.betas, 1) + "%");
            }
            // Gated only by the project's installation-length flag passed in as userLinst. The
            // value is rounded to one decimal like the other percentages.
            if (userLinst)
            {
                OutputManager.OutputManager.AddMessage(Level.Result, "\t\t" + "βₗᵢₙₛₜ : " + Math.Round(nsLayer.betaValues.betalinst, 1) + "%");
            }
            // The heading is written after the layer's values.
            OutputManager.OutputManager.AddMessage(Level.Result, "\t" + title);
        }
    }
}
