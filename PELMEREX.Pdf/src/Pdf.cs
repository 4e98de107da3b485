/*
 * Collects everything a PDF report needs from a finished calculation, with its labels in the
 * current language. A Pdf is built from a Calculate instance: it keeps references to the project
 * note, evaluation data and verdict, wraps the project data in PdfProjectData, and creates an
 * empty PdfWords and a PdfInfo holding report settings and folder paths. SetTranslationInPdf then
 * fills PdfWords by looking up fixed keys through Helper.getWords, picking a few texts from the
 * project data (application case, drilling aid, bond condition of each active layer). The
 * constructor must run first, because SetTranslationInPdf reads projectData, and most PdfWords
 * fields stay null until that method runs.
 */
using PELMEREX.Calculate;
using System;

namespace PELMEREX.Pdf {
    /// <summary>
    /// Report model handed to PDF generation: project and calculation data together with the labels
    /// to print beside them.
    /// </summary>
    public class Pdf {
        /// <summary>
        /// Report settings and paths; only the debug flag comes from the caller, the rest starts
        /// empty or is derived from the unpack folder.
        /// </summary>
        public PdfInfo pdfInfo;
        /// <summary>
        /// Taken straight from calculate.projectData.projectNote rather than through
        /// PdfProjectData, which does not carry the note.
        /// </summary>
        public PELMEREX.Project.ProjectNote projectNote;
        /// <summary>
        /// Project data with the application type and design method already converted to enum
        /// names, which SetTranslationInPdf compares as strings.
        /// </summary>
        public PdfProjectData projectData;
        /// <summary>
        /// The evaluation results of the calculation, assigned as they are, with no conversion.
        /// </summary>
        public PELMEREX.Calculate.EvaluationData calcData;
        /// <summary>
        /// Label holder; empty at construction, filled only by SetTranslationInPdf.
        /// </summary>
        public PdfWords pdfWords;
        /// <summary>
        /// Copied from calculate.verdict at construction, so later changes to the Calculate
        /// instance do not reach this value.
        /// </summary>
        public int verdict;

        /// <summary>
        /// calculate and calculate.projectData must be non-null, and so must
        /// projectData.newStructure.drillingMethod, because PdfProjectData reads it; otherwise a
        /// NullReferenceException is thrown. Labels are not loaded here, so callers must call
        /// SetTranslationInPdf before rendering.
        /// </summary>
        public Pdf(PELMEREX.Calculate.Calculate calculate, bool debug) {
            this.pdfInfo = new PdfInfo(debug);
            this.projectNote = calculate.projectData.projectNote;
            this.projectData = new PdfProjectData(calculate.projectData);
            this.calcData = calculate.evaluationData;
            this.pdfWords = new PdfWords();
            this.verdict = calculate.verdict;
        }

        /// <summary>
        /// Looks up every label by its key and stores the result in pdfWords, overwriting what was
        /// there before. Most keys are fixed, but the application case, the drilling-aid text and
        /// the four bond-condition texts are chosen from projectData, so this must run after the
        /// constructor. Nothing is returned; the effect is only on pdfWords.
        /// </summary>
        public void SetTranslationInPdf() {
            this.pdfWords.projectName = Helper.Helper.getWords("972");
            this.pdfWords.referenceCode = Helper.Helper.getWords("0038");
            this.pdfWords.designOffice = Helper.Helper.getWords("0039");
            this.pdfWords.personInCharge = Helper.Helper.getWords("0040");
            this.pdfWords.constructionOffice = Helper.Helper.getWords("0041");
            this.pdfWords.applicationCase = Helper.Helper.getWords("973");
            // Reset first, so an application type that matches none of the five checks below
            // leaves an empty string rather than null or an older value.
            this.pdfWords.applicationCaseValue = "";
            // applicationType was stored as the enum's name, so it is compared with the names of
            // the members. For example, SLAB_TO_WALL is stored as "SLAB_TO_WALL", matches only the
            // check for that member, and loads key "920". The five names differ, so at most one of
            // these ifs assigns a value.
            if (this.projectData.applicationType.Equals(Project.ApplicationType.SLAB_TO_SLAB.ToString()))
                this.pdfWords.applicationCaseValue = Helper.Helper.getWords("917");
            if (this.projectData.applicationType.Equals(Project.ApplicationType.SLAB_TO_SLAB_SUPPORT.ToString()))
                this.pdfWords.applicationCaseValue = Helper.Helper.getWords("919");
            if (this.projectData.applicationType.Equals(Project.ApplicationType.FUNDATION.ToString()))
                this.pdfWords.applicationCaseValue = Helper.Helper.getWords("918");
            if (this.projectData.applicationType.Equals(Project.ApplicationType.SLAB_TO_WALL.ToString()))
                this.pdfWords.applicationCaseValue = Helper.Helper.getWords("920");
            if (this.projectData.applicationType.Equals(Project.ApplicationType.WALL_EXTENSION.ToString()))
                this.pdfWords.applicationCaseValue = Helper.Helper.getWords("921");

            this.pdfWords.designMethod = Helper.Helper.getWords("0923");
            this.pdfWords.standardDesign = Helper.Helper.getWords("0924");
            this.pdfWords.yieldDesign = Helper.Helper.getWords("925");

            this.pdfWords.verification = Helper.Helper.getWords("974");
            this.pdfWords.inputData = Helper.Helper.getWords("0007");

            this.pdfWords.product = Helper.Helper.getWords("922");
            this.pdfWords.name = Helper.Helper.getWords("0400");
            this.pdfWords.type = Helper.Helper.getWords("0447");
            this.pdfWords.assessment = Helper.Helper.getWords("975");

            this.pdfWords.drillingMethod = Helper.Helper.getWords("0954");
            // Unlike the fixed labels around it, this holds a value chosen by the project: key
            // "976" when drillingAID is true, key "977" otherwise.
            this.pdfWords.drillingAid = this.projectData.newStructure.drillingMethod.drillingAID ? Helper.Helper.getWords("976") : Helper.Helper.getWords("977");

            this.pdfWords.concrete = Helper.Helper.getWords("0011");
            this.pdfWords.concreteClass = Helper.Helper.getWords("0764");
            this.pdfWords.shortTermTemperature = Helper.Helper.getWords("0669");
            this.pdfWords.longTermTemperature = Helper.Helper.getWords("0668");

            this.pdfWords.designLoads = Helper.Helper.getWords("0017");
            this.pdfWords.normalForce = Helper.Helper.getWords("961");
            this.pdfWords.moment = Helper.Helper.getWords("962");
            this.pdfWords.shearForce = Helper.Helper.getWords("0635");

            this.pdfWords.designForYieldLoadsText = Helper.Helper.getWords("978");
            this.pdfWords.reinforcementExistingStructure = Helper.Helper.getWords("979");
            this.pdfWords.characteristicYieldStrength = Helper.Helper.getWords("980");

            this.pdfWords.noRebarsInserted = Helper.Helper.getWords("981");
            this.pdfWords.numberOfBars = Helper.Helper.getWords("948");
            this.pdfWords.upperLayer = Helper.Helper.getWords("982");
            this.pdfWords.bottomLayer = Helper.Helper.getWords("983");
            this.pdfWords.bondCondition = Helper.Helper.getWords("0941");
            this.pdfWords.typeOfAnchorage = Helper.Helper.getWords("984");

            this.pdfWords.longitudinalReinforcement = Helper.Helper.getWords("939");
            this.pdfWords.transverseReinforcement = Helper.Helper.getWords("985");
            this.pdfWords.diameter = Helper.Helper.getWords("986");
            this.pdfWords.barSpacing = Helper.Helper.getWords("987");
            this.pdfWords.concreteCover = Helper.Helper.getWords("988");
            this.pdfWords.frontFace = Helper.Helper.getWords("989");

            this.pdfWords.side = Helper.Helper.getWords("990");
            this.pdfWords.top = Helper.Helper.getWords("991");
            this.pdfWords.bottom = Helper.Helper.getWords("992");

            this.pdfWords.reinforcementNewStructure = Helper.Helper.getWords("993");
            this.pdfWords.other = Helper.Helper.getWords("994");
            this.pdfWords.inclinationOfCompressionStruct = Helper.Helper.getWords("995");
            this.pdfWords.transversePressure = Helper.Helper.getWords("963");
            this.pdfWords.concreteCoverOfEcc = Helper.Helper.getWords("996");

            // Bond condition texts are set only for active layers; an inactive layer keeps the
            // empty string set by the PdfWords field initializer. Any condition other than GOOD,
            // not just one named value, maps to key "943".
            if (this.projectData.newStructure.upper.active) {
                this.pdfWords.bondConditionNSUpper = this.projectData.newStructure.upper.bondCondition == Project.BondCondition.GOOD ? Helper.Helper.getWords("942") : Helper.Helper.getWords("943");
            }

            // Same rule as for the upper layer of the new structure, applied to its bottom layer.
            if (this.projectData.newStructure.bottom.active) {
                this.pdfWords.bondConditionNSBottom = this.projectData.newStructure.bottom.bondCondition == Project.BondCondition.GOOD ? Helper.Helper.getWords("942") : Helper.Helper.getWords("943");
            }

            // The existing structure's layers follow the same rule, and both structures share the
            // same pair of keys.
            if (this.projectData.existingStructure.upper.active) {
                this.pdfWords.bondConditionESUpper = this.projectData.existingStructure.upper.bondCondition == Project.BondCondition.GOOD ? Helper.Helper.getWords("942") : Helper.Helper.getWords("943");
            }

            if (this.projectData.existingStructure.bottom.active) {
                this.pdfWords.bondConditionESBottom = this.projectData.existingStructure.bottom.bondCondition == Project.BondCondition.GOOD ? Helper.Helper.getWords("942") : Helper.Helper.getWords("943");
            }
                
            this.pdfWords.anchorageLength = Helper.Helper.getWords("997");
            this.pdfWords.forcePerBar = Helper.Helper.getWords("998");
            this.pdfWords.tensionPerBar = Helper.Helper.getWords("999");
            this.pdfWords.partialSafetyFactors = Helper.Helper.getWords("1000");
            this.pdfWords.designValueOfYieldStrength = Helper.Helper.getWords("1001");
            this.pdfWords.utilOfTheSteelCrossSection = Helper.Helper.getWords("1002");
            this.pdfWords.designBondStrength = Helper.Helper.getWords("1003");
            this.pdfWords.requiredBondLength = Helper.Helper.getWords("1004");
            this.pdfWords.amplificationFactorForMinimumAnchorageLength = Helper.Helper.getWords("1005");
            this.pdfWords.minimumAnchorageLength = Helper.Helper.getWords("1006");
            this.pdfWords.minimumLapLength = Helper.Helper.getWords("1177");
            this.pdfWords.effectiveConcreteCover = Helper.Helper.getWords("1007");
            this.pdfWords.influenceOfReinforcingBarsShape = Helper.Helper.getWords("1008");
            this.pdfWords.influenceOfConcreteCover = Helper.Helper.getWords("1009");
            this.pdfWords.influenceOfTransverseReinforcement = Helper.Helper.getWords("1010");
            this.pdfWords.confinementByWeldedReinforcement = Helper.Helper.getWords("1011");
            this.pdfWords.influenceOfTransversePressure = Helper.Helper.getWords("1012");
            this.pdfWords.influenceOfLappedBars = Helper.Helper.getWords("1013");
            this.pdfWords.designAnchorageLength = Helper.Helper.getWords("1014");
            this.pdfWords.with = Helper.Helper.getWords("1015");

            this.pdfWords.netDistance = Helper.Helper.getWords("1178");
            this.pdfWords.sideConcreteCover = Helper.Helper.getWords("1179");
            this.pdfWords.topConcreteCover = Helper.Helper.getWords("1180");
            this.pdfWords.bottomConcreteCover = Helper.Helper.getWords("1181");
            this.pdfWords.installationDrillHoleDepthEvaluation = Helper.Helper.getWords("1016");
            this.pdfWords.coverToFrontFace = Helper.Helper.getWords("934");
            this.pdfWords.supportWidth = Helper.Helper.getWords("932");
            this.pdfWords.installationDrillHoleDepth = Helper.Helper.getWords("1017");
            this.pdfWords.endOfTensionEnvelope = Helper.Helper.getWords("1018");
            this.pdfWords.leverArm = Helper.Helper.getWords("0121");
            this.pdfWords.shiftRule = Helper.Helper.getWords("1019");
            this.pdfWords.userDefinedInstallationLength = Helper.Helper.getWords("960");
            this.pdfWords.utilizationOfTheInstallationLength = Helper.Helper.getWords("1020");
            this.pdfWords.maximumInstallationDepthAllowedInETA = Helper.Helper.getWords("1021");
            this.pdfWords.designLapLength = Helper.Helper.getWords("1022");
            this.pdfWords.effectiveSpliceLength = Helper.Helper.getWords("1023");
            this.pdfWords.spliceEnlargementDueToTheSpacingOfBars = Helper.Helper.getWords("1024");
            this.pdfWords.utilizationOfSteelCrossSection = Helper.Helper.getWords("1025");
            this.pdfWords.totalCrossSectionSteelArea = Helper.Helper.getWords("1026");
            this.pdfWords.shearSteelStrength = Helper.Helper.getWords("1027");
            this.pdfWords.utilizationFactor = Helper.Helper.getWords("1028");
            this.pdfWords.shearFailureAlertMessage = Helper.Helper.getWords("1043");
            this.pdfWords.newStructure = Helper.Helper.getWords("0928");
            this.pdfWords.existingStructure = Helper.Helper.getWords("0927");

            this.pdfWords.postInstalled = Helper.Helper.getWords("1029");
            this.pdfWords.installed = Helper.Helper.getWords("1175");
            this.pdfWords.spliceLength = Helper.Helper.getWords("1030");

            // Both final messages are loaded whatever the verdict is; choosing between them is not
            // done in this method.
            this.pdfWords.finalWarningError = Helper.Helper.getWords("1135");
            this.pdfWords.finalWarningSuccess = Helper.Helper.getWords("1136");

            this.pdfWords.remarks = Helper.Helper.getWords("0587");
            this.pdfWords.noESverificationRemarks = Helper.Helper.getWords("1031");
            this.pdfWords.remarksText = Helper.Helper.getWords("1032");
            this.pdfWords.importantNotice = Helper.Helper.getWords("0395");
            this.pdfWords.importantNoticeText = Helper.Helper.getWords("1033");
            this.pdfWords.note_title = Helper.Helper.getWords("0601");

            this.pdfWords.installation = Helper.Helper.getWords("0533");
            this.pdfWords.barSize = Helper.Helper.getWords("1142");
            this.pdfWords.brushDiameter = Helper.Helper.getWords("1143");
            this.pdfWords.maximumEmbedmentDepth = Helper.Helper.getWords("1144");
            this.pdfWords.drillBitDiameter = Helper.Helper.getWords("1145");
            this.pdfWords.layers = Helper.Helper.getWords("1146");
        }
    }

    /// <summary>
    /// Settings for one report. The string properties start as empty strings, so they are never
    /// null unless a caller sets them to null.
    /// </summary>
    public class PdfInfo {
        public string programVersion { get; set; }
        public string datafileVersion { get; set; }
        public bool debug { get; set; }
        public string fileName { get; set; }
        public string reportType { get; set; }

        public string reportPath { get; set; }
        public string resourcesPath { get; set; }

        public string companyName { get; set; }

        /// <summary>
        /// isDebug is the only input. Version, company, report type and file name start empty and
        /// are left for callers to fill in after construction.
        /// </summary>
        public PdfInfo(bool isDebug) {
            this.programVersion = "";
            this.datafileVersion = "";
            companyName = "";
            debug = isDebug;
            reportType = "";
            fileName = "";

            // Both paths are built by plain string concatenation from the same static folder, read
            // once here, using backslash separators. resourcesPath is always reportPath with
            // "img\\" appended. If REBunpackDirectory does not end with a separator, "pelmerex" is
            // joined to the last folder name.
            this.reportPath = Helper.Helper.REBunpackDirectory + "pelmerex\\";
            this.resourcesPath = Helper.Helper.REBunpackDirectory + "pelmerex\\img\\";
        }
    }

    /// <summary>
    /// Project data reshaped for the report: two enum values become strings and one nested value is
    /// lifted to the top level.
    /// </summary>
    public class PdfProjectData {
        /// <summary>
        /// Holds the enum member's name as returned by ToString, not a translated text.
        /// </summary>
        public string applicationType;
        public Project.SelectedProduct selectedProduct;
        public Project.ExistingStructure existingStructure;
        public Project.NewStructure newStructure;
        public Project.Loads loads;
        /// <summary>
        /// Copied from newStructure.drillingMethod.method, so it shows what that object held when
        /// this instance was built.
        /// </summary>
        public string drillingMethod;
        public string designMethod;

        /// <summary>
        /// applicationType and designMethod are turned into strings with ToString; selectedProduct,
        /// the two structures and loads are assigned as they are. projectData.newStructure and its
        /// drillingMethod must be non-null, or the last assignment throws.
        /// </summary>
        public PdfProjectData(Project.Base projectData) {
            // ToString gives the member name, for example "FUNDATION", which is the string that
            // SetTranslationInPdf matches against.
            this.applicationType = projectData.applicationType.ToString();
            this.selectedProduct = projectData.selectedProduct;
            this.existingStructure = projectData.existingStructure;
            this.newStructure = projectData.newStructure;
            this.loads = projectData.loads;
            this.designMethod = projectData.designMethod.ToString();
            this.drillingMethod = projectData.newStructure.drillingMethod.method;
        }
    }

    /// <summary>
    /// Plain holder for the localized report texts, filled by SetTranslationInPdf. Fields without
    /// an initializer are null until that method runs.
    /// </summary>
    public class PdfWords {
        public string projectName;
        public string referenceCode;
        public string designOffice;
        public string personInCharge;
        public string constructionOffice;
        public string applicationCase;
        /// <summary>
        /// The translated name of the project's application case, not a label; empty when the type
        /// matches none of the five known cases.
        /// </summary>
        public string applicationCaseValue;
        public string designMethod;
        public string inputData;
        public string verification;
        public string standardDesign;
        public string yieldDesign;
        public string product;
        public string name;
        public string type;
        public string assessment;
        public string drillingMethod;
        /// <summary>
        /// Holds the with or without drilling-aid text chosen from the project, not a heading.
        /// </summary>
        public string drillingAid;
        public string withwithoutDrillingAid;
        public string concrete;
        public string concreteClass;
        public string shortTermTemperature;
        public string longTermTemperature;
        public string designLoads;
        public string normalForce;
        public string moment;
        public string shearForce;
        public string designForYieldLoadsText;
        public string reinforcementExistingStructure;
        public string characteristicYieldStrength;
        public string noRebarsInserted;
        public string numberOfBars;
        public string upperLayer;
        public string bottomLayer;
        public string bondCondition;
        public string typeOfAnchorage;
        public string longitudinalReinforcement;
        public string transverseReinforcement;
        public string diameter;
        public string barSpacing;
        public string concreteCover;
        public string frontFace;
        public string side;
        public string top;
        public string bottom;
        public string reinforcementNewStructure;
        public string other;
        public string inclinationOfCompressionStruct;
        public string transversePressure;
        public string concreteCoverOfEcc;
        #region Bond Condition
        /// <summary>
        /// These four fields start as empty strings because SetTranslationInPdf sets each one only
        /// when the matching layer is active, so an inactive layer yields "" rather than null.
        /// </summary>
        public string bondConditionNSUpper = "";
        public string bondConditionNSBottom = "";
        public string bondConditionESUpper = "";
        public string bondConditionESBottom = "";
        #endregion
        
        public string anchorageLength;
        public string forcePerBar;
        public string tensionPerBar;
        public string partialSafetyFactors;
        public string designValueOfYieldStrength;
        public string utilOfTheSteelCrossSection;
        public string designBondStrength;
        public string requiredBondLength;
        public string amplificationFactorForMinimumAnchorageLength;
        public string minimumAnchorageLength;
        public string minimumLapLength;
        public string effectiveConcreteCover;
        public string influenceOfReinforcingBarsShape;
        public string influenceOfConcreteCover;
        public string influenceOfTransverseReinforcement;
        public string confinementByWeldedReinforcement;
        public string influenceOfTransversePressure;
        public string influenceOfLappedBars;
        public string designAnchorageLength;
        public string with;
        public string netDistance;
        public string sideConcreteCover;
        public string topConcreteCover;
        public string bottomConcreteCover;
        public string installationDrillHoleDepthEvaluation;
        public string coverToFrontFace;
        public string supportWidth;
        public string installationDrillHoleDepth;
        public string endOfTensionEnvelope;
        public string leverArm;
        public string shiftRule;
        public string userDefinedInstallationLength;
        public string utilizationOfTheInstallationLength;
        public string maximumInstallationDepthAllowedInETA;
        public string designLapLength;
        public string effectiveSpliceLength;
        public string spliceEnlargementDueToTheSpacingOfBars;
        public string utilizationOfSteelCrossSection;
        public string totalCrossSectionSteelArea;
        public string shearSteelStrength;
        public string utilizationFactor;
        public string shearFailureAlertMessage;
        public string newStructure;
        public string existingStructure;
        public string postInstalled;
        public string installed;
        public string spliceLength;
        public string finalWarningError;
        public string finalWarningSuccess;
        public string remarks;
        public string noESverificationRemarks;
        public string remarksText;
        public string importantNotice;
        public string importantNoticeText;
        public string note_title;

        public string installation;
        public string barSize;
        public string brushDiameter;
        public string maximumEmbedmentDepth;
        public string drillBitDiameter;
        public string layers;
    }
}
