/*
 * Validates project input before and after evaluation and reports each problem as a message to the
 * shared OutputManager, mostly carrying on past the first problem. StartSoftPrecheck only adds
 * informational notes. StartGeometryPrechecks works on the raw project data and checks
 * containment, spacing, rebar counts, concrete cover and temperature. StartEvaluationPrechecks
 * needs the EvaluationData produced by evaluation and checks splice distances. Both boolean entry
 * points decide their result by counting the Error-level messages the OutputManager holds, so
 * errors recorded earlier in the same run also make them return false.
 */
using Helper;
using OutputManager;
using PELMEREX.Project;
using System;
using System.Linq;

namespace PELMEREX
{
    public static class Precheck
    {
        public static bool StartEvaluationPrechecks(Base projectData, Calculate.EvaluationData evaluationData)
        {
            OutputManager.OutputManager.AddMessage(Level.Info, "Starting evaluation prechecks...");

            CheckVerticalDistanceBetweenOverlappingBars(projectData, evaluationData);

            OutputManager.OutputManager.AddMessage(Level.Info, "Evaluation precheck finished ");

            // Every Error-level message held at this point counts, including any that were added
            // before this method ran.
            return OutputManager.OutputManager.GetAllOfLevel(Level.Error).Count == 0;
        }

        private static void CheckVerticalDistanceBetweenOverlappingBars(Project.Base projectData, Calculate.EvaluationData evaluationData)
        {
            // These explicit casts throw InvalidCastException if evaluation stored other types in
            // these fields.
            var newStructure = (Calculate.NewStructure)evaluationData.newStructure;
            var existingStructure = (Calculate.ExistingStructure)evaluationData.existingStructure;

            // Only layers verified as a splice are checked. Upper and bottom are tested
            // independently, so both can add the same message.
            if (evaluationData.verificationTypeUpper == Calculate.VerificationType.SPLICE)
            {
                CheckVerticalDistanceBetweenOverlappingBars(newStructure.upperLayer, existingStructure.upperLayer, projectData.newStructure.upper.longitudinal.diameter, projectData.existingStructure.upper.longitudinal.diameter);
            }

            if (evaluationData.verificationTypeBottom == Calculate.VerificationType.SPLICE)
            {
                CheckVerticalDistanceBetweenOverlappingBars(newStructure.bottomLayer, existingStructure.bottomLayer, projectData.newStructure.bottom.longitudinal.diameter, projectData.existingStructure.bottom.longitudinal.diameter);
            }
        }

        /// <summary>
        /// Only the first rebar of each layer is compared, so both rebar lists must be non-empty.
        /// An empty list makes the [0] index throw IndexOutOfRangeException.
        /// </summary>
        private static void CheckVerticalDistanceBetweenOverlappingBars(Calculate.NSLayer nsLayer, Calculate.ESLayer esLayer, double d1, double d2)
        {
            var nsFirstRebarsZCoordinates = nsLayer.longitudinal.rebars.Select(i => i.coordinates.Z).ToArray();
            var esFirstRebarsZCoordinates = esLayer.longitudinal.rebars.Select(i => i.coordinates.Z).ToArray();

            // The tolerance is three times the summed diameters; for example, d1 = 12 and d2 = 16
            // give 84.
            var maxDesignTolerance = 3 * (d1 + d2);

            // If distance between existing and new reinforcement is > max spacing + design tolerance
            if (esFirstRebarsZCoordinates[0] - nsFirstRebarsZCoordinates[0] - d1 / 2 - d2 / 2 > maxDesignTolerance)
            {
                // The clear gap is the signed Z difference minus half of each diameter. With ES at
                // Z 150, NS at Z 50 and the diameters above, the gap is 150 - 50 - 6 - 8 = 86,
                // which exceeds 84, so the error is added. An existing bar lying below the new one
                // gives a negative gap and never triggers it.
                OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1041"));
            }
        }

        /// <summary>
        /// Adds only Message-level notes, so it never changes the error counts that the boolean
        /// entry points return.
        /// </summary>
        public static void StartSoftPrecheck(Base projectData)
        {
            if (!projectData.existingStructure.verificationRequired)
            {
                OutputManager.OutputManager.AddMessage(Level.Message, Helper.Helper.getWords("1042"));
            }

            // Any nonzero shear force, positive or negative, produces the note.
            if (projectData.loads.shearForce != 0)
            {
                OutputManager.OutputManager.AddMessage(Level.Message, Helper.Helper.getWords("1043"));
            }
        }

        public static bool StartGeometryPrechecks(Base projectData)
        {
            OutputManager.OutputManager.AddMessage(Level.Info, "Starting geometry prechecks...");


            // A missing rebar type name is reported, but the remaining checks still run.
            if (projectData.existingStructure.rebarType.name == null)
            {
                OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1129"));
            }

            if (projectData.newStructure.rebarType.name == null)
            {
                OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1130"));
            }

            // Check NS within ES
            if (projectData.applicationType == ApplicationType.FUNDATION || projectData.applicationType == ApplicationType.SLAB_TO_WALL)
            {
                // For these two cases the new member's height is checked against the existing
                // length, not its thickness.
                if (projectData.newStructure.dimensions.width / 2 + Math.Abs(projectData.newStructure.displacement.yDirection) > projectData.existingStructure.dimensions.width / 2 ||
                projectData.newStructure.dimensions.thickness / 2 + Math.Abs(projectData.newStructure.displacement.zDirection) > projectData.existingStructure.dimensions.length / 2)
                {
                    // The new member fits when its half-width plus the absolute offset stays
                    // within the existing half-size in each direction. For example, NS width 300
                    // with yDirection -50 gives 200, which passes against an ES width of 400 (half
                    // 200) because the test is strictly greater-than.
                    OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1044"));
                }
            }
            else
            {
                // All other application types compare against the existing thickness rather than
                // its length.
                if (projectData.newStructure.dimensions.width / 2 + Math.Abs(projectData.newStructure.displacement.yDirection) > projectData.existingStructure.dimensions.width / 2 ||
                projectData.newStructure.dimensions.thickness / 2 + Math.Abs(projectData.newStructure.displacement.zDirection) > projectData.existingStructure.dimensions.thickness / 2)
                {
                    OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1044"));
                }
            }

            // The side of the y offset picks the message key: a negative offset uses 1045 and a
            // positive offset uses 1046. A zero offset is not checked against the support width.
            if (projectData.applicationType == ApplicationType.SLAB_TO_SLAB_SUPPORT)
            {
                // Check NS within ES supportwidth
                if (projectData.newStructure.displacement.yDirection < 0 &&
                projectData.newStructure.dimensions.width / 2 + Math.Abs(projectData.newStructure.displacement.yDirection) > projectData.existingStructure.dimensions.supportWidth / 2)
                {
                    OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1045"));
                }
                else if (projectData.newStructure.displacement.yDirection > 0 &&
                projectData.newStructure.dimensions.width / 2 + projectData.newStructure.displacement.yDirection > projectData.existingStructure.dimensions.supportWidth / 2)
                {
                    OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1046"));
                }
            }

            // Check minimum spacing between longitudinal and transverse rebars within a layer
            SpacingPrecheck(projectData);

            // Check minimum amoutn of rebars : 2
            RebarsPrecheck(projectData);

            // Has the structure rebars?
            if (!projectData.newStructure.upper.active && !projectData.newStructure.bottom.active)
            {
                // This is reported when neither new-structure layer is active, whatever their
                // longitudinal or transverse flags are.
                OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1047"));
            }

            // Check minimum concrete cover
            MinimumConcreteCoverCheck(projectData);

            // Check Concrete cover top
            TopConcreteCover(projectData);

            // Check max temperature
            if (projectData.existingStructure.temp.shortTerm > projectData.selectedProduct.anchorTempShortTerm ||
                projectData.existingStructure.temp.longTerm > projectData.selectedProduct.anchorTempLongTerm)
            {
                // Either temperature exceeding the selected product's limit is enough to add the
                // error; equal values pass.
                OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1048"));
            }

            OutputManager.OutputManager.AddMessage(Level.Info, "Geometry precheck finished");

            // Errors from the helper checks above count here too, along with any Error-level
            // message already held.
            return OutputManager.OutputManager.GetAllOfLevel(Level.Error).Count == 0;
        }

        /// <summary>
        /// For the existing structure, a spacing fails when it is below 20 in an active layer and
        /// direction. It also fails when it is below twice the diameter, and that second test does
        /// not depend on the active flags.
        /// </summary>
        private static void SpacingPrecheck(Base projectData)
        {
            Project.ExistingStructure es = projectData.existingStructure;

            // Upper ST
            if ((es.upper.active && es.upper.longitudinal.active && es.upper.longitudinal.ss < 20) ||
                es.upper.longitudinal.ss < es.upper.longitudinal.diameter * 2)
            {
                OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1050") + " " + Helper.Helper.getWords("1049"));
            }
            else if ((es.upper.active && es.upper.transverse.active && es.upper.transverse.ss < 20) ||
                es.upper.transverse.ss < es.upper.transverse.diameter * 2)
            {
                // Because this is an else-if, transverse spacing is only checked when the
                // longitudinal check passed, so each layer reports at most one spacing error.
                OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1051") + " " + Helper.Helper.getWords("1049"));
            }
            // Bottom ST
            if ((es.bottom.active && es.bottom.longitudinal.active && es.bottom.longitudinal.ss < 20) ||
                es.bottom.longitudinal.ss < es.bottom.longitudinal.diameter * 2)
            {
                OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1052") + " " + Helper.Helper.getWords("1049"));
            }
            else if ((es.bottom.active && es.bottom.transverse.active && es.bottom.transverse.ss < 20) ||
                es.bottom.transverse.ss < es.bottom.transverse.diameter * 2)
            {
                OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1053") + " " + Helper.Helper.getWords("1049"));
            }
            // Overlap ST
            if (es.bottom.active && es.bottom.longitudinal.active && es.upper.active && es.upper.longitudinal.active)
            {
                // The clear height between the layers is the thickness minus both covers. For
                // example, thickness 200 with covers of 30 and 30 gives 140, which must be at
                // least twice the larger diameter (32 for a 16 bar).
                double maxD = Math.Max(es.upper.longitudinal.diameter, es.bottom.longitudinal.diameter);
                double calcThick = projectData.existingStructure.dimensions.thickness - es.upper.longitudinal.ConcreteCover - es.bottom.longitudinal.ConcreteCover;

                if (calcThick < 2 * maxD)
                {
                    OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1139") + " " + Helper.Helper.getWords("1140"));
                }
            }

            // Upper NS

            Project.NewStructure ns = projectData.newStructure;

            // The minimum clear spacing for new bars is two diameters with drilling aid and four
            // without, capped at 40. For example, diameter 12 gives 24 with aid and min(40, 48) =
            // 40 without.
            double minST = Math.Min(40, (ns.drillingMethod.drillingAID ? 2 : 4) * ns.upper.longitudinal.diameter);
            // Unlike the existing-structure test, this one uses clear spacing, ss minus one
            // diameter. For example, ss 50 with diameter 12 gives 38, which is below 40, so it
            // fails without drilling aid.
            if ((ns.upper.active && ns.upper.longitudinal.active && ns.upper.longitudinal.ss < 20) ||
                ns.upper.longitudinal.ss - ns.upper.longitudinal.diameter < minST)
            {
                OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1054") + " " + Helper.Helper.getWords("1049"));
            }
            // Bottom NS
            minST = Math.Min(40, (ns.drillingMethod.drillingAID ? 2 : 4) * ns.bottom.longitudinal.diameter);
            // minST was recomputed from the bottom diameter. Only longitudinal spacing is checked
            // for the new structure.
            if ((ns.bottom.active && ns.bottom.longitudinal.active && ns.bottom.longitudinal.ss < 20) ||
                ns.bottom.longitudinal.ss - ns.bottom.longitudinal.diameter < minST)
            {
                OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1055") + " " + Helper.Helper.getWords("1049"));
            }
            // Overlap ST
            if (ns.bottom.active && ns.bottom.longitudinal.active && ns.upper.active && ns.upper.longitudinal.active)
            {
                double maxD = Math.Max(ns.upper.longitudinal.diameter, ns.bottom.longitudinal.diameter);
                // The overlap minimum is based on the larger diameter, and the clear height is
                // reduced by that diameter before the comparison.
                minST = Math.Min(40, (ns.drillingMethod.drillingAID ? 2 : 4) * maxD);
                double calcThick = projectData.newStructure.dimensions.thickness - ns.upper.longitudinal.ConcreteCover - ns.bottom.longitudinal.ConcreteCover;

                if (calcThick - maxD < minST)
                {
                    OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1138") + " " + Helper.Helper.getWords("1140"));
                }
            }
        }

        /// <summary>
        /// Each active layer needs at least two bars in each active direction. For the existing
        /// structure, the else-if reports at most one shortfall per layer, and the new structure is
        /// only checked longitudinally.
        /// </summary>
        private static void RebarsPrecheck(Base projectData)
        {
            Project.ExistingStructure es = projectData.existingStructure;
            // Upper ES
            if (es.upper.active && es.upper.longitudinal.active && es.upper.longitudinal.n < 2)
            {
                OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1056"));
            }
            else if (es.upper.active && es.upper.transverse.active && es.upper.transverse.n < 2)
            {
                OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1057"));
            }
            // Bottom ES
            if (es.bottom.active && es.bottom.longitudinal.active && es.bottom.longitudinal.n < 2)
            {
                OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1058"));
            }
            else if (es.bottom.active && es.bottom.transverse.active && es.bottom.transverse.n < 2)
            {
                OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1059"));
            }

            // Upper NS
            Project.NewStructure ns = projectData.newStructure;
            if (ns.upper.active && ns.upper.longitudinal.active && ns.upper.longitudinal.n < 2)
            {
                OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1060"));
            }
            // Bottom NS
            if (ns.bottom.active && ns.bottom.longitudinal.active && ns.bottom.longitudinal.n < 2)
            {
                OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1061"));
            }
        }

        /// <summary>
        /// Visits each active direction of each active layer, existing structure first and then
        /// new. The flags it passes only choose the wording of any error message.
        /// </summary>
        private static void MinimumConcreteCoverCheck(Base projectData)
        {
            var es = projectData.existingStructure;

            bool isExisting = true;
            bool isUpper = true;
            bool isLongitudinal = true;

            if (es.upper.active)
            {
                if (es.upper.longitudinal.active)
                    CheckReinforcementConcreteCover(es.upper.longitudinal, isExisting, isUpper, isLongitudinal);

                if (es.upper.transverse.active)
                    CheckReinforcementConcreteCover(es.upper.transverse, isExisting, isUpper, !isLongitudinal);
            }

            if (es.bottom.active)
            {
                if (es.bottom.longitudinal.active)
                    CheckReinforcementConcreteCover(es.bottom.longitudinal, isExisting, !isUpper, isLongitudinal);

                if (es.bottom.transverse.active)
                    CheckReinforcementConcreteCover(es.bottom.transverse, isExisting, !isUpper, !isLongitudinal);
            }

            var ns = projectData.newStructure;

            // Only isExisting changes between the two passes; isUpper and isLongitudinal stay true
            // and are negated inline.
            isExisting = false;

            if (ns.upper.active)
            {
                if (ns.upper.longitudinal.active)
                    CheckReinforcementConcreteCover(ns.upper.longitudinal, isExisting, isUpper, isLongitudinal);

                if (ns.upper.transverse.active)
                    CheckReinforcementConcreteCover(ns.upper.transverse, isExisting, isUpper, !isLongitudinal);
            }

            if (ns.bottom.active)
            {
                if (ns.bottom.longitudinal.active)
                    CheckReinforcementConcreteCover(ns.bottom.longitudinal, isExisting, !isUpper, isLongitudinal);

                if (ns.bottom.transverse.active)
                    CheckReinforcementConcreteCover(ns.bottom.transverse, isExisting, !isUpper, !isLongitudinal);
            }
        }

        /// <summary>
        /// The smaller of side and face cover must be at least the bar diameter, with a floor of
        /// 10. For example, diameter 8 needs 10 and diameter 16 needs 16, so covers of 15 and 20
        /// fail for a 16 bar.
        /// </summary>
        private static void CheckReinforcementConcreteCover(Project.ReinforcementData reinforcementData, bool isExisting, bool isUpper, bool isLongitudinal)
        {
            var minConcreteCover = Math.Min(reinforcementData.sideConcreteCover, reinforcementData.ConcreteCover);
            var requiredCover = Math.Max(reinforcementData.diameter, 10);

            if (minConcreteCover < requiredCover)
            {
                // The message is built from looked-up words for structure, layer and direction,
                // followed by the shared cover text, giving one message per failing reinforcement.
                string message = (isExisting ? Helper.Helper.getWords("927") : Helper.Helper.getWords("928"))
                + " - "
                + (isUpper ? Helper.Helper.getWords("982") : Helper.Helper.getWords("983"))
                + " "
                + (isLongitudinal ? Helper.Helper.getWords("939") : Helper.Helper.getWords("985"))
                + ": "
                + Helper.Helper.getWords("1062");


                OutputManager.OutputManager.AddMessage(Level.Error, message);
            }
        }

        /// <summary>
        /// Rejects a face cover that leaves less than one diameter to mid-depth, that is, cover
        /// &gt; thickness / 2 - diameter. For example, thickness 200 with a 16 bar allows a cover
        /// of up to 84. The if/else chain stops at the first failure, so at most one message is
        /// added, and the existing structure is only checked when both new layers pass.
        /// </summary>
        private static void TopConcreteCover(Base projectData)
        {
            var ns = projectData.newStructure;

            // NS
            if (ns.upper.active && ns.upper.longitudinal.active && ns.upper.longitudinal.ConcreteCover > ns.dimensions.thickness / 2 - ns.upper.longitudinal.diameter)
            {
                OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1063"));
            }
            else if (ns.bottom.active && ns.bottom.longitudinal.active && ns.bottom.longitudinal.ConcreteCover > ns.dimensions.thickness / 2 - ns.bottom.longitudinal.diameter)
            {
                OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1063"));
            }
            else
            {
                // ES
                var es = projectData.existingStructure;
                // For a foundation the existing member's length takes the place of its
                // thickness.
                if (projectData.applicationType != ApplicationType.FUNDATION)
                {
                    if (es.upper.active && es.upper.longitudinal.active && es.upper.longitudinal.ConcreteCover > es.dimensions.thickness / 2 - es.upper.longitudinal.diameter)
                    {
                        OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1063"));
                    }
                    else if (es.bottom.active && es.bottom.longitudinal.active && es.bottom.longitudinal.ConcreteCover > es.dimensions.thickness / 2 - es.bottom.longitudinal.diameter)
                    {
                        OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1063"));
                    }
                }
                else
                {
                    // Only FUNDATION uses half the existing length here; SLAB_TO_WALL keeps using
                    // thickness in this check.
                    if (es.upper.active && es.upper.longitudinal.active && es.upper.longitudinal.ConcreteCover > es.dimensions.length / 2 - es.upper.longitudinal.diameter)
                    {
                        OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1063"));
                    }
                    else if (es.bottom.active && es.bottom.longitudinal.active && es.bottom.longitudinal.ConcreteCover > es.dimensions.length / 2 - es.bottom.longitudinal.diameter)
                    {
                        OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1063"));
                    }
                }
            }
        }
    }
}
