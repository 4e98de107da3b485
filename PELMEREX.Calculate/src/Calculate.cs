/*
 * Sizes and checks the upper and bottom bar layers of a new structure against an existing one;
 * each layer is anchored or lap-spliced, as EvaluationData's verification types decide. StartCalc
 * runs a fixed sequence: anchorage lengths, then splice lengths, then validation of each layer's
 * installation length against cover, member size and the product's maximum embedment. Utilisation
 * percentages follow only if validation raised no error. The shared verificationType field is
 * switched between the two length phases and read by SetAst, so that sequence matters. Results go
 * into EvaluationData's layer objects, and failures are reported through OutputManager.
 */
using System;
using System.Linq;
using OutputManager;
using Helper;
using PELMEREX.Project;


namespace PELMEREX.Calculate
{
    /// <summary>
    /// Result of the shear check: the total bar area of both new layers, the resistance derived
    /// from it, and the force as a percentage of that resistance.
    /// </summary>
    public class AdditionalShearVerification {

        public double astot;
        public double vrd;
        public double betavs;

        public AdditionalShearVerification(double astot, double vrd, double betavs) {
            this.astot = astot;
            this.vrd = vrd;
            this.betavs = betavs;
        }
    }

    /// <summary>
    /// Runs the whole check for the upper and bottom layers and keeps the outcome in verdict: 1
    /// passes, 0 means a utilisation above 100 %, -1 means installation-length validation failed
    /// or a utilisation check could not be completed.
    /// </summary>
    public class Calculate {
        public MaterialData materialData;
        public EvaluationData evaluationData;
        /// <summary>
        /// Reset to 1 in StartCalc and afterwards only lowered: checks set 0, and validation or an
        /// exception sets -1, after which nothing changes it.
        /// </summary>
        public int verdict;
        public Project.Base projectData;
        /// <summary>
        /// Set to ANCHORAGE or SPLICE by the length phase that is running; SetAst reads it to
        /// choose its ratio.
        /// </summary>
        public VerificationType verificationType;

        private void StartAnchorageVerification() {

            verificationType = VerificationType.ANCHORAGE;

            NewStructure ns = (NewStructure) evaluationData.newStructure;
            ExistingStructure es = (ExistingStructure) evaluationData.existingStructure;

            // supportHeight stays 0 unless the application is a slab on a support, so w/2 then
            // adds nothing to linst.
            double supportHeight = 0;
            // bondFactor is passed as the z argument of the envelope method, so the strut term
            // there is 1 / tan(strutAngle), e.g. 1 at 45°.
            double bondFactor = 1;
            if (projectData.applicationType == ApplicationType.SLAB_TO_SLAB_SUPPORT) {
                supportHeight = projectData.existingStructure.dimensions.supportHeight;
            }
            // A layer is handled only when its verification type is ANCHORAGE. The order is fixed:
            // DesignAnchorageLength needs the bond lengths and alphas that PopulateCoeff stores,
            // and the installation length needs lbd and lbmin.
            if (evaluationData.verificationTypeUpper.Equals(VerificationType.ANCHORAGE)) {
                ns.upperLayer.anchorageVerification = new AnchorageVerification();
                PopulateCoeff(projectData.newStructure.upper, projectData.existingStructure.upper, ns.upperLayer, es.upperLayer, ns.upperLayer.anchorageVerification);
                // The first bar's tenstot stands for the whole layer; its sign selects the tension
                // or compression branch of the minimum length.
                ns.upperLayer.anchorageVerification.DesignAnchorageLength(ns.upperLayer.longitudinal.rebars[0].tenstot, projectData.newStructure.upper.longitudinal.alphalb, projectData.newStructure.upper.longitudinal.diameter);
                if (projectData.newStructure.envelopeTensile.enabled) {
                        ns.upperLayer.anchorageVerification.InstallationLengthLinstAnchorageEnvelope(projectData.existingStructure.coverToFrontFace, supportHeight, projectData.newStructure.envelopeTensile.envelopeGTensile, bondFactor, projectData.newStructure.shearReinforcement.strutAngle);
                    } else {
                        ns.upperLayer.anchorageVerification.InstallationLengthLinstAnchorage(projectData.existingStructure.coverToFrontFace, supportHeight);
                    }
            }
            if (evaluationData.verificationTypeBottom.Equals(VerificationType.ANCHORAGE)) {
                ns.bottomLayer.anchorageVerification = new AnchorageVerification();
                PopulateCoeff(projectData.newStructure.bottom, projectData.existingStructure.bottom, ns.bottomLayer, es.bottomLayer, ns.bottomLayer.anchorageVerification);
                ns.bottomLayer.anchorageVerification.DesignAnchorageLength(ns.bottomLayer.longitudinal.rebars[0].tenstot, projectData.newStructure.bottom.longitudinal.alphalb, projectData.newStructure.bottom.longitudinal.diameter);
                if (projectData.newStructure.envelopeTensile.enabled) {
                    ns.bottomLayer.anchorageVerification.InstallationLengthLinstAnchorageEnvelope(projectData.existingStructure.coverToFrontFace, supportHeight, projectData.newStructure.envelopeTensile.envelopeGTensile, bondFactor, projectData.newStructure.shearReinforcement.strutAngle);
                } else {
                    ns.bottomLayer.anchorageVerification.InstallationLengthLinstAnchorage(projectData.existingStructure.coverToFrontFace, supportHeight);
                    }
            }
        }
            
        
        /// <summary>
        /// Fills every coefficient of an anchorage check for one new layer. straight is fixed to
        /// true, so alpha1 is always 1. RequiredBondLength must come before SetAst, which needs
        /// lbrqd, and k and lambda must come before alpha3. astmin is 0 here, so lambda is the
        /// transverse area in units of one bar's area.
        /// </summary>
        private void PopulateCoeff(NewLayer projectLayer, ExistingLayer exProjectLayer, NSLayer layer, ESLayer exLayer, AnchorageVerification ver) {
            bool straight = true;
            double tensTot = layer.longitudinal.rebars[0].tenstot;
            double cd = layer.longitudinal.GetMinCD();
            double d = projectLayer.longitudinal.diameter;
            ver.alpha1 = SetAlpha1(straight, cd, d);
            ver.alpha2 = SetAlpha2(straight, tensTot, cd, d);
            ver.RequiredBondLength(projectLayer.bondCondition, projectLayer.longitudinal.fbd, layer.longitudinal.rebars[0].tenstot, d, projectData.newStructure.rebarType.fyk);
            // The spacing comes from the new layer's transverse bars and the diameter from the
            // existing layer's transverse bars.
            ver.ast = SetAst(projectData, ver.lbrqd, projectLayer.transverse.ss, exProjectLayer.transverse.diameter);
            ver.astmin = SetAstMin();
            ver._as = SetAs(d);
            ver.lambda = SetLambda(ver.ast, ver.astmin, ver._as);
            if (projectData.applicationType != ApplicationType.SLAB_TO_WALL) {
                // projectLayer is compared by reference with the upper new layer to tell SetK
                // which side it is on.
                ver.k = SetK(layer.longitudinal.rebars[0].coordinates.Z,  exLayer.transverse.rebars[0].coordinates.Z, projectLayer == projectData.newStructure.upper, projectData);
            } else {
                // Into a wall the highest transverse bar position is compared instead of the first
                // transverse bar.
                ver.k = SetK(layer.longitudinal.rebars[0].coordinates.Z, exLayer.transverse.GetMaxZ(), projectLayer == projectData.newStructure.upper, projectData);
            }
            ver.alpha3 = SetAlpha3(tensTot, ver.k, ver.lambda);
            ver.alpha4 = SetAlpha4();
            ver.alpha5 = SetAlpha5(tensTot, projectData.loads.transversePressure);
        }

        /// <summary>
        /// Validates both layers, then returns true only when OutputManager reports no Error-level
        /// messages, so one failed check in either layer makes StartCalc set verdict to -1.
        /// </summary>
        private bool StartLinstValidation() {
            NewStructure ns = (NewStructure)evaluationData.newStructure;
            StartLinstValidation(evaluationData.verificationTypeUpper, ns.upperLayer, projectData.newStructure.upper, Helper.Helper.getWords("937"));
            StartLinstValidation(evaluationData.verificationTypeBottom, ns.bottomLayer, projectData.newStructure.bottom, Helper.Helper.getWords("938"));
            return OutputManager.OutputManager.GetAllOfLevel(Level.Error, false).Count == 0;
        }

        /// <summary>
        /// Layers with no verification are skipped, and a user-given installation length takes
        /// precedence over the computed one. All three checks run even after an earlier one fails,
        /// so several errors can be reported for one layer.
        /// </summary>
        private void StartLinstValidation(VerificationType layerType, NSLayer layer, NewLayer projectLayer, string layerStringError) {
            if (layerType.Equals(VerificationType.NONE)) {
                return;
            }
            double linst = 0;
            if (projectLayer.installationLengthActive) {
                linst = projectLayer.installationLength;
            } else {
                // Any type other than SPLICE reads the anchorage result.
                linst = layerType.Equals(VerificationType.SPLICE) ? layer.spliceVerification.linst : layer.anchorageVerification.linst;
            }
            CheckMinimumConcreteCover(linst, layer, projectLayer, layerStringError);
            CheckInstallationLength(linst);
            CheckListLvmax(linst, projectLayer.longitudinal.diameter);
        }

        /// <summary>
        /// Fails when linst is deeper than the maximum embedment the chosen product lists for this
        /// bar diameter; a diameter the product lists no embedment for fails as well.
        /// </summary>
        private void CheckListLvmax(double linst, double d) {
            if (linst > (projectData.selectedProduct.instData.Find(x => x.Rebar_diam == d)?.Max_embed_depth ?? 0)) {
                OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1137"));
                return;
            }
        }

        /// <summary>
        /// The minimum cover grows linearly with linst. It uses the product's first coefficient set
        /// below diameter dinter and the second set at or above it. For example, a1 = 10, b1 =
        /// 0.06, linst = 500, c1 = 2 and d = 12 give cmin = max(40, 24) = 40. cmin is stored on the
        /// layer, and the first bar whose tcces or scces falls below it adds one error and ends the
        /// scan.
        /// </summary>
        private void CheckMinimumConcreteCover(double linst, NSLayer layer,NewLayer projectLayer, string layerStringError) {
            double d = projectLayer.longitudinal.diameter;
            if (d < projectData.selectedProduct.dinter) {
                layer.cmin = Math.Max(projectData.selectedProduct.a1 + projectData.selectedProduct.b1 * linst, projectData.selectedProduct.c1 * d);
            } else {
                layer.cmin = Math.Max(projectData.selectedProduct.a2 + projectData.selectedProduct.b2 * linst, projectData.selectedProduct.c2 * d);
            }
            for (int x = 0; x < layer.longitudinal.rebars.Length; x++) {
                if (layer.longitudinal.rebars[x].tcces < layer.cmin || layer.longitudinal.rebars[x].scces < layer.cmin) {
                    OutputManager.OutputManager.AddMessage(Level.Error, layerStringError + " " + Helper.Helper.getWords("1065"));
                    return;
                }
            }
        }

        /// <summary>
        /// linst plus the front-face cover must fit inside the existing member: its thickness for
        /// slab to wall and foundation, otherwise its length.
        /// </summary>
        private void CheckInstallationLength(double linst) {
            double l;
            if (projectData.applicationType.Equals(ApplicationType.SLAB_TO_WALL) ||
                        projectData.applicationType.Equals(ApplicationType.FUNDATION)) {
                l = projectData.existingStructure.dimensions.thickness;
            } else {
                l = projectData.existingStructure.dimensions.length;
            }
            if (linst + projectData.existingStructure.coverToFrontFace > l) {
                OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1066"));
            }

        }


        /// <summary>
        /// An exception in these steps skips the later steps; it is reported as an error and the
        /// verdict becomes -1.
        /// </summary>
        private void StartBetaCalculation() {
            // Order matters: UtilizationOfSteelCrossSection creates each layer's BetaValues, which
            // VerificationOfInstallationLength writes into.
            try {
                UtilizationOfSteelCrossSection();
                AdditionalShearVerification();
                VerificationOfInstallationLength();
            }catch (Exception ex) {
                OutputManager.OutputManager.AddMessage(Level.Error, ex.Message);
                verdict = -1;
            } 
        }

        /// <summary>
        /// Layers whose verification type is NONE get no BetaValues.
        /// </summary>
        private void UtilizationOfSteelCrossSection() {
            NewStructure ns = (NewStructure)evaluationData.newStructure;
            ExistingStructure es = (ExistingStructure) evaluationData.existingStructure;
            if (!evaluationData.verificationTypeUpper.Equals(VerificationType.NONE)) {
                CalculateBetas(evaluationData.verificationTypeUpper, ns.upperLayer, es.upperLayer, projectData.newStructure.upper.longitudinal.diameter, projectData.existingStructure.upper.longitudinal.diameter);
            }
            if (!evaluationData.verificationTypeBottom.Equals(VerificationType.NONE)) {
                CalculateBetas(evaluationData.verificationTypeBottom, ns.bottomLayer, es.bottomLayer, projectData.newStructure.bottom.longitudinal.diameter, projectData.existingStructure.bottom.longitudinal.diameter);
            }
            
        }

        private void CalculateBetas(VerificationType layerType, NSLayer nsLayer, ESLayer esLayer, double ns_d, double es_d) {
            nsLayer.betaValues = new BetaValues();
            if (layerType.Equals(VerificationType.SPLICE)) {
                // sigmasd / fyd as a percentage: 391 / 434.8 gives about 90 %, and anything above
                // 100 sets verdict 0.
                nsLayer.betaValues.betas = Math.Abs((nsLayer.spliceVerification.sigmasd / nsLayer.spliceVerification.fyd)) * 100;
            } else {
                nsLayer.betaValues.betas = Math.Abs((nsLayer.anchorageVerification.sigmasd / nsLayer.anchorageVerification.fyd)) * 100;
            }
            if (nsLayer.betaValues.betas > 100) {
                verdict = 0;
            }
            // The existing layer's value is only computed for a splice; otherwise betas stays 0
            // and cannot fail.
            if (layerType.Equals(VerificationType.SPLICE)) {
                esLayer.betas = Math.Abs((esLayer.spliceVerification.sigmasd / esLayer.spliceVerification.fyd)) * 100;
            }
            if (esLayer.betas > 100) {
                verdict = 0;
            }
        }

        /// <summary>
        /// Runs only when shear reinforcement is enabled, and counts every longitudinal bar of both
        /// new layers regardless of their verification types.
        /// </summary>
        private void AdditionalShearVerification() {
            if (!projectData.newStructure.shearReinforcement.enabled) {
                return;
            }
            NewStructure ns = (NewStructure)evaluationData.newStructure;
            // The load is multiplied by 1000 before it is compared with vrd, which is built from
            // bar areas and fyk.
            double shearForce = projectData.loads.shearForce*1000;
            int upper_n = projectData.newStructure.upper.longitudinal.n;
            int bottom_n = projectData.newStructure.bottom.longitudinal.n;
            double upper_d = projectData.newStructure.upper.longitudinal.diameter;
            double bottom_d = projectData.newStructure.bottom.longitudinal.diameter;
            double fyk = projectData.newStructure.rebarType.fyk;
            double astot = upper_n * Math.PI * (Math.Pow(upper_d, 2)/4) + bottom_n * Math.PI * (Math.Pow(bottom_d, 2) / 4);
            // Example: 4 bars of diameter 12 in each layer give astot ≈ 904.8, and with fyk = 500,
            // vrd = 0.25 · 904.8 · 434.8 ≈ 98 350.
            double vrd = 0.25 * astot * fyk / 1.15;
            double betavs = (Math.Abs(shearForce) / vrd) * 100;
            ns.additionalShearVerification = new AdditionalShearVerification(astot, vrd, betavs);
            if (betavs > 100) {
                verdict = 0;
            }
        }

        /// <summary>
        /// Only a layer with a user-given installation length gets betalinst: the computed linst as
        /// a percentage of the given one. For example, 450 over 500 gives 90 %. A computed length
        /// longer than the given one pushes the value above 100 and sets verdict 0. A given length
        /// of 0 counts as not given, which also keeps the division away from zero.
        /// </summary>
        private void VerificationOfInstallationLength() {
            NewStructure ns = (NewStructure)evaluationData.newStructure;
            double calculatedLinst;
            double projectDataLinst = projectData.newStructure.upper.installationLengthActive ? projectData.newStructure.upper.installationLength : 0;
            double betalinst;
            if (!evaluationData.verificationTypeUpper.Equals(VerificationType.NONE)) {
                if(projectDataLinst != 0){
                    if (evaluationData.verificationTypeUpper.Equals(VerificationType.SPLICE)) {
                        calculatedLinst = ns.upperLayer.spliceVerification.linst;
                    }
                    else {
                        calculatedLinst = ns.upperLayer.anchorageVerification.linst;
                    }
                    betalinst = (calculatedLinst / projectDataLinst) * 100;
                    ns.upperLayer.betaValues.betalinst = betalinst;
                    if (betalinst > 100) {
                        verdict = 0;
                    }
                }
            }

            // projectDataLinst is reused for the bottom layer, so it is reloaded from the bottom
            // layer's settings here.
            projectDataLinst = projectData.newStructure.bottom.installationLengthActive ? projectData.newStructure.bottom.installationLength : 0;
            if (!evaluationData.verificationTypeBottom.Equals(VerificationType.NONE)) {
                if(projectDataLinst != 0){
                    if (evaluationData.verificationTypeBottom.Equals(VerificationType.SPLICE)) {
                        calculatedLinst = ns.bottomLayer.spliceVerification.linst;
                    }
                    else {
                        calculatedLinst = ns.bottomLayer.anchorageVerification.linst;
                    }
                    betalinst = (calculatedLinst / projectDataLinst) * 100;
                    ns.bottomLayer.betaValues.betalinst = betalinst;
                    if (betalinst > 100) {
                        verdict = 0;
                    }
                }
            }
        }

        public Calculate(Project.Base data) {
            this.materialData = new MaterialData();
            this.projectData = data;
            this.evaluationData = new EvaluationData(projectData);
            
        }

        /// <summary>
        /// The length phases must finish before validation, which reads each layer's linst, and
        /// utilisation runs only if validation raised no error. A verdict of -1 adds no closing
        /// verdict message here.
        /// </summary>
        public int StartCalc() {
            OutputManager.OutputManager.AddMessage(Level.Info, "Starting calculation...");
            // Reset on every call, because the checks below can only lower it.
            verdict = 1;
            
            StartAnchorageVerification();
            StartSpliceVerification();
            
            if (!StartLinstValidation()) {
                verdict = -1;
            } else {
                StartBetaCalculation();
            }

            if (verdict == 0) {
                OutputManager.OutputManager.AddMessage(Level.Warning, Helper.Helper.getWords("1135"));
            } else if (verdict == 1) {
                OutputManager.OutputManager.AddMessage(Level.Success, Helper.Helper.getWords("1136"));
            }
            
            OutputManager.OutputManager.AddMessage(Level.Info, "Calculation finished.");

            return verdict;
        }
        //METHODS FOR CALCULATIONS
        public double SetAlpha1(bool straight, double cd, double d) {
            double alpha1 = 1.0;
            if (!straight) {
                if (cd > 3 * d) {
                    alpha1 = 0.7;
                }
            }
            return alpha1;
        }

        /// <summary>
        /// Only non-negative tension reduces the factor with cover: straight bars count cover
        /// beyond d, others cover beyond 3·d. Example: a straight bar with cd = 30 and d = 12 gives
        /// 1 − 0.15·18/12 = 0.775. The result is clamped to 0.7–1, so compression gives 1.
        /// </summary>
        public double SetAlpha2(bool straight, double tensTot, double cd, double d) {
            double alpha2 = 1.0;
            if (tensTot >= 0) {
                if (straight) {
                    alpha2 = 1 - 0.15 * ((cd - d) / d);
                } else {
                    alpha2 = 1 - 0.15 * ((cd - 3 * d) / d);
                }
            }
            if (alpha2 < 0.7) {
                alpha2 = 0.7;
            } else if (alpha2 > 1) {
                alpha2 = 1;
            }
            return alpha2;
        }

        /// <summary>
        /// k = 0.05 and lambda = 2.4 give 0.88. With k = 0.05, a lambda above 6 reaches the 0.7
        /// floor, and a negative lambda is capped at 1. Compression leaves the factor at 1.
        /// </summary>
        public double SetAlpha3(double tensTot, double k, double lambda) {
            double alpha3 = 1.0;
            if (tensTot >= 0) {
                alpha3 = 1 - k * lambda;
                if (alpha3 < 0.7) {
                    alpha3 = 0.7;
                } else if (alpha3 > 1) {
                    alpha3 = 1;
                }
            }
            return alpha3;
        }

        public double SetAlpha4() {
            return 1.0;
        }

        /// <summary>
        /// p = 5 gives 0.8, p above 7.5 hits the 0.7 floor, and a negative p is capped at 1.
        /// Compression leaves the factor at 1.
        /// </summary>
        public double SetAlpha5(double tensTot, double p) {
            double alpha5 = 1.0;
            if (tensTot >= 0) {
                alpha5 = 1 - 0.04 * p;
                if (alpha5 < 0.7) {
                    alpha5 = 0.7;
                } else if (alpha5 > 1) {
                    alpha5 = 1;
                }
            }
            return alpha5;
        }

        /// <summary>
        /// Transverse area beyond the minimum, in units of one bar's area; e.g. (188.5 − 0) / 113.1
        /// ≈ 1.67 for d = 12.
        /// </summary>
        private double SetLambda(double ast, double astmin, double _as) {
            return (ast - astmin) / _as;
        }

        /// <summary>
        /// Returns 0 when the existing side's transverse bars of that layer are inactive. Otherwise
        /// k is 0.05 when the new bar's Z is below esz for the upper layer, or above it for the
        /// bottom layer; an equal Z gives 0.
        /// </summary>
        private double SetK(double nsz, double esz, bool upperLayer, Base projectData) {
            double k = 0;
            if (upperLayer) {
                if (!projectData.existingStructure.upper.transverse.active) {
                    return 0;
                }
                k = (nsz >= esz) ? 0 : 0.05;
            } else {
                if (!projectData.existingStructure.bottom.transverse.active) {
                    return 0;
                }
                k = (nsz <= esz) ? 0 : 0.05;
            }
            return k;
        }

        /// <summary>
        /// number is the covered length over the spacing plus one, where the length is 0.7·lbrqd,
        /// widened by 1.5 while verificationType is SPLICE. Example: lbrqd = 400 and spacing = 200
        /// give 2.4 for anchorage and 3.1 for a splice; with d1 = 10 the area outside a wall is 2.4
        /// · 78.5 ≈ 188.5.
        /// </summary>
        public double SetAst(Project.Base projectData, double lbrqd, double spacing, double d1, double d2=1) {
            double ast = 1.0;
            double ratio = 1.0;
            if (verificationType == VerificationType.SPLICE) {
                ratio = 1.5;
            }
            double number = ((0.7 * ratio * lbrqd) / spacing) + 1;
            if (projectData.applicationType != ApplicationType.SLAB_TO_WALL) {
                ast = number * (Math.PI * ((d1 * d1) / 4));
            } else {
                // Into a wall at most two bar areas count, and d2 defaults to 1.
                if (number == 1) {
                    ast = (Math.PI *((d1 * d1) / 4));
                } else {
                    ast = (Math.PI * (d1 * d1) / 4) + (Math.PI * (d2 * d2) / 4);
                }
            }
            return ast;
        }

        public double SetAstMin() {
            return 0;
        }

        private double SetAs(double d) {
            return (Math.PI * (d * d) / 4);
        }

        /// <summary>
        /// Bar area scaled by the ratio of steel stress to bond strength; the splice coefficient
        /// methods use it as the minimum area in lambda.
        /// </summary>
        public double SetAstMinB(double d, double fbd, double sigmasd) {
            return (Math.PI * (d * d) / 4) * (sigmasd / fbd);
        }

        public double SetAlpha6() {
            return 1.5;
        }
        
        /*SPLICE VERIFICATION*/
        private void StartSpliceVerification() {
            // Switching the field here makes SetAst apply the 1.5 ratio to every splice layer. For
            // each splice layer, the existing side is designed with alphalb 1 and the new side
            // with its project alphalb. The distance e must be computed before the installation
            // length, which reads mindist.
            verificationType = VerificationType.SPLICE;

            NewStructure ns = (NewStructure)evaluationData.newStructure;
            ExistingStructure es = (ExistingStructure)evaluationData.existingStructure;


            if (evaluationData.verificationTypeUpper.Equals(VerificationType.SPLICE)) {
                es.upperLayer.spliceVerification = new SpliceVerification();
                PopulateEsSpliceCoeff(es.upperLayer.spliceVerification, projectData.existingStructure.upper, es.upperLayer);
                es.upperLayer.spliceVerification.DesignLapLength(1, projectData.existingStructure.upper.longitudinal.diameter);

                ns.upperLayer.spliceVerification = new SpliceVerification();
                PopulateNsSpliceCoeff(ns.upperLayer.spliceVerification, projectData.newStructure.upper, ns.upperLayer, es.upperLayer);
                ns.upperLayer.spliceVerification.DesignLapLength(projectData.newStructure.upper.longitudinal.alphalb, projectData.newStructure.upper.longitudinal.diameter);

                CalculateDistanceE(ns.upperLayer, es.upperLayer, projectData.newStructure.upper.longitudinal.diameter, projectData.existingStructure.upper.longitudinal.diameter);
                CalculateInstallationLengthLinstSplice(ns.upperLayer, es.upperLayer, projectData.newStructure.upper.longitudinal.diameter, projectData.existingStructure.upper.longitudinal.diameter);
            }
            if (evaluationData.verificationTypeBottom.Equals(VerificationType.SPLICE)) {
                es.bottomLayer.spliceVerification = new SpliceVerification();
                PopulateEsSpliceCoeff(es.bottomLayer.spliceVerification, projectData.existingStructure.bottom, es.bottomLayer);
                es.bottomLayer.spliceVerification.DesignLapLength(1, projectData.existingStructure.bottom.longitudinal.diameter);

                ns.bottomLayer.spliceVerification = new SpliceVerification();
                PopulateNsSpliceCoeff(ns.bottomLayer.spliceVerification, projectData.newStructure.bottom, ns.bottomLayer, es.bottomLayer);
                ns.bottomLayer.spliceVerification.DesignLapLength(projectData.newStructure.bottom.longitudinal.alphalb, projectData.newStructure.bottom.longitudinal.diameter);

                CalculateDistanceE(ns.bottomLayer, es.bottomLayer, projectData.newStructure.bottom.longitudinal.diameter, projectData.existingStructure.bottom.longitudinal.diameter);
                CalculateInstallationLengthLinstSplice(ns.bottomLayer, es.bottomLayer, projectData.newStructure.bottom.longitudinal.diameter, projectData.existingStructure.bottom.longitudinal.diameter);
            }
        }

        /// <summary>
        /// Unlike the new side, this uses the existing layer's own straight flag and the existing
        /// rebar type's fyk. The minimum area comes from SetAstMinB, so lambda can be negative, and
        /// alpha3 is then capped at 1.
        /// </summary>
        private void PopulateEsSpliceCoeff(SpliceVerification ver, ExistingLayer exProjectLayer, ESLayer exLayer) {
            bool straight = exProjectLayer.straight;
            double tensTot = exLayer.longitudinal.rebars[0].tenstot;
            double cd = exLayer.longitudinal.GetMinCD();
            double d = exProjectLayer.longitudinal.diameter;
            ver.alpha1 = SetAlpha1(straight, cd, d);
            ver.alpha2 = SetAlpha2(straight, tensTot, cd, d);
            ver.RequiredBondLength(exProjectLayer.bondCondition, exProjectLayer.longitudinal.fbd, tensTot, d, projectData.existingStructure.rebarType.fyk);
            ver.ast = SetAst(projectData, ver.lbrqd, exProjectLayer.transverse.ss, d);
            ver.astminb = SetAstMinB(d, exProjectLayer.longitudinal.fbd, ver.sigmasd);
            ver._as = SetAs(d);
            ver.lambda = SetLambda(ver.ast, ver.astminb, ver._as);
            if (projectData.applicationType != ApplicationType.SLAB_TO_WALL) {
                ver.k = SetK(exLayer.longitudinal.rebars[0].coordinates.Z, exLayer.transverse.rebars[0].coordinates.Z, exProjectLayer == projectData.existingStructure.upper, projectData);
            } else {
                ver.k = SetK(exLayer.longitudinal.rebars[0].coordinates.Z, exLayer.transverse.GetMaxZ(), exProjectLayer == projectData.existingStructure.upper, projectData);
            }
            ver.alpha3 = SetAlpha3(tensTot, ver.k, ver.lambda);
            ver.alpha5 = SetAlpha5(tensTot, projectData.loads.transversePressure);
            ver.alpha6 = SetAlpha6();
        }

        /// <summary>
        /// Follows the same steps as the existing side, but straight is fixed to true and SetAst
        /// receives this layer's longitudinal diameter d. k compares the new bar against the
        /// existing layer's transverse bars.
        /// </summary>
        private void PopulateNsSpliceCoeff(SpliceVerification ver, NewLayer nsProjectLayer, NSLayer nsLayer, ESLayer exLayer) {
            bool straight = true;
            double tensTot = nsLayer.longitudinal.rebars[0].tenstot;
            double cd = nsLayer.longitudinal.GetMinCD();
            double d = nsProjectLayer.longitudinal.diameter;
            ver.alpha1 = SetAlpha1(straight, cd, d);
            ver.alpha2 = SetAlpha2(straight, tensTot, cd, d);
            ver.RequiredBondLength(nsProjectLayer.bondCondition, nsProjectLayer.longitudinal.fbd, nsLayer.longitudinal.rebars[0].tenstot, d, projectData.newStructure.rebarType.fyk);
            ver.ast = SetAst(projectData, ver.lbrqd, nsProjectLayer.transverse.ss, d);
            ver.astminb = SetAstMinB(d, nsProjectLayer.longitudinal.fbd, ver.sigmasd);
            ver._as = SetAs(d);
            ver.lambda = SetLambda(ver.ast, ver.astminb, ver._as);
            if (projectData.applicationType != ApplicationType.SLAB_TO_WALL) {
                ver.k = SetK(nsLayer.longitudinal.rebars[0].coordinates.Z, exLayer.transverse.rebars[0].coordinates.Z, nsProjectLayer == projectData.newStructure.upper, projectData);
            } else {
                ver.k = SetK(nsLayer.longitudinal.rebars[0].coordinates.Z, exLayer.transverse.GetMaxZ(), nsProjectLayer == projectData.newStructure.upper, projectData);
            }
            ver.alpha3 = SetAlpha3(tensTot, ver.k, ver.lambda);
            ver.alpha5 = SetAlpha5(tensTot, projectData.loads.transversePressure);
            ver.alpha6 = SetAlpha6();
        }

        /// <summary>
        /// Measures every existing bar against every new bar in the Y–Z plane and keeps the
        /// smallest centre distance minus both radii, floored at 0. For example, centres 30 apart
        /// with d1 = 12 and d2 = 16 give 16. The same clear distance is written to both splice
        /// objects. If either side has no bars, Min throws InvalidOperationException.
        /// </summary>
        private void CalculateDistanceE(NSLayer nsLayer, ESLayer esLayer, double d1, double d2) {
            double[] nsBarsZCoords = nsLayer.longitudinal.rebars.Select(i => i.coordinates.Z).ToArray();
            double[] nsBarsYCoords = nsLayer.longitudinal.rebars.Select(i => i.coordinates.Y).ToArray();
            double[] esBarsZCoords = esLayer.longitudinal.rebars.Select(i => i.coordinates.Z).ToArray();
            double[] esBarsYCoords = esLayer.longitudinal.rebars.Select(i => i.coordinates.Y).ToArray();
            double[,] distanceMatrix = new double[esBarsZCoords.Length, nsBarsZCoords.Length];
            for (int i = 0; i < esBarsZCoords.Length; i++) {
                for (int j = 0; j < nsBarsZCoords.Length; j++) {
                    distanceMatrix[i, j] = Math.Sqrt(Math.Pow((esBarsYCoords[i] - nsBarsYCoords[j]), 2) + Math.Pow((esBarsZCoords[i] - nsBarsZCoords[j]), 2));
                }
            }
            double mindist = distanceMatrix.Cast<double>().Min() - d1/2 - d2/2;
            if (mindist < 0) {
                mindist = 0;
            }
            nsLayer.spliceVerification.mindist = esLayer.spliceVerification.mindist = mindist;
        }

        /// <summary>
        /// Adds the longer of the two lap lengths, the part of the gap beyond 4 times the smaller
        /// diameter, and the larger of the front cover and half the support height. Example:
        /// mindist = 80 and d = 12 give l0e = 32, while mindist = 16 gives 0. All three results are
        /// copied to both sides.
        /// </summary>
        private void CalculateInstallationLengthLinstSplice(NSLayer nsLayer, ESLayer esLayer, double d1, double d2) {
            double d = Math.Min(d1, d2);
            double final = Math.Max(nsLayer.spliceVerification.l0, esLayer.spliceVerification.l0);
            double halfSupportHeight = projectData.applicationType.Equals(ApplicationType.SLAB_TO_SLAB_SUPPORT) ? projectData.existingStructure.dimensions.supportHeight/2 : 0;
            double l0e = Math.Max(nsLayer.spliceVerification.mindist - 4 * d, 0);
            double linst = final + l0e + Math.Max(projectData.existingStructure.coverToFrontFace, halfSupportHeight);
            nsLayer.spliceVerification.l0final = esLayer.spliceVerification.l0final = final;
            nsLayer.spliceVerification.l0e = esLayer.spliceVerification.l0e = l0e;
            nsLayer.spliceVerification.linst = esLayer.spliceVerification.linst = linst;
        }

    }
}
