/*
 * Lays out the new structure's upper and bottom longitudinal bars and derives their cover, with no
 * transverse bars. Bars are placed around the section centre with ey = ez = 0. The new structure's
 * displacement enters only when cover is measured, as the e term in EvaluateGeneralConcreteCover,
 * and the distances are checked against the existing structure's dimensions. Coordinates must be
 * evaluated before EvaluateConcreteCover, and its top and side steps feed the effective cover.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELMEREX.Project;
using Pair = System.Collections.Generic.KeyValuePair<System.Type, System.Collections.Generic.Dictionary<System.String, System.Object>>;

namespace PELMEREX.Calculate
{
    public class NewStructure : Structure
    {
        /// <summary>
        /// Only each layer's longitudinal bars are positioned and checked here.
        /// </summary>
        public NSLayer upperLayer;
        public NSLayer bottomLayer;
        public AdditionalShearVerification additionalShearVerification;

        public NewStructure(
            PELMEREX.Project.NewStructure newStructure)
        {
            // Four corners, matching the indices EvaluateVertex writes.
            vertex = new Point[] { new Point(), new Point(), new Point(), new Point() };
            bottomLayer = new NSLayer(newStructure.bottom);
            upperLayer = new NSLayer(newStructure.upper);
        }

        /// <summary>
        /// Uses the new thickness and zero offsets. For example, t = 250, cover 25 and d = 12 give
        /// Z = 125 - 25 - 6 = 94 for the upper layer and -94 for the bottom.
        /// </summary>
        public override void EvaluateCoordinates(PELMEREX.Project.Base projectData)
        {
            //longitudinal
            PELMEREX.Project.ReinforcementData reinforce;

            double t = projectData.newStructure.dimensions.thickness;

            double ey = 0;
            double ez = 0;

            if (projectData.newStructure.upper.active &&
                projectData.newStructure.upper.longitudinal.active)
            {
                reinforce = projectData.newStructure.upper.longitudinal;
                EvaluateNSLongitudinalCoordinates(
                    reinforce,
                    upperLayer,
                    t,
                    -reinforce.ConcreteCover,
                    -reinforce.diameter,
                    ey,
                    ez);
            }
            if (projectData.newStructure.bottom.active &&
                projectData.newStructure.bottom.longitudinal.active)
            {
                reinforce = projectData.newStructure.bottom.longitudinal;
                EvaluateNSLongitudinalCoordinates(
                    reinforce,
                    bottomLayer,
                    -t,
                    reinforce.ConcreteCover,
                    reinforce.diameter,
                    ey,
                    ez);
            }
        }

        /// <summary>
        /// Top cover is computed from Z against the chosen existing dimension, minus the Z
        /// displacement.
        /// </summary>
        protected override void EvaluateTopConcreteCover(
            PELMEREX.Project.Base projectData)
        {
            // The in-line cases measure top cover against the existing thickness; other types use the
            // existing length.
            double thickOrLength =
                    projectData.applicationType.Equals(ApplicationType.SLAB_TO_SLAB) ||
                    projectData.applicationType.Equals(ApplicationType.SLAB_TO_SLAB_SUPPORT) ||
                    projectData.applicationType.Equals(ApplicationType.WALL_EXTENSION) ?
                    projectData.existingStructure.dimensions.thickness :
                    projectData.existingStructure.dimensions.length;

            //Copriferro della soletta
            //all'estremo superiore
            if (projectData.newStructure.upper.active &&
                projectData.newStructure.upper.longitudinal.active)
            {
                foreach (Rebar rebar in upperLayer.longitudinal.rebars)
                {
                    // For example, Z = 94, existing thickness 300, d = 12 and zDirection 10 give
                    // |94 - 150| - 6 - 10 = 40.
                    rebar.tcces = EvaluateGeneralConcreteCover(
                        rebar.coordinates.Z,
                        thickOrLength,
                        projectData.newStructure.upper.longitudinal.diameter,
                        projectData.newStructure.displacement.zDirection);
                }
            }
            //all'estremo inferiore
            if (projectData.newStructure.bottom.active &&
                projectData.newStructure.bottom.longitudinal.active)
            {
                foreach (Rebar rebar in bottomLayer.longitudinal.rebars)
                {
                    rebar.tcces = EvaluateGeneralConcreteCover(
                        rebar.coordinates.Z,
                        thickOrLength,
                        projectData.newStructure.bottom.longitudinal.diameter,
                        projectData.newStructure.displacement.zDirection);
                }
            }
        }

        /// <summary>
        /// Side cover is computed from Y against half the existing width, minus the Y displacement.
        /// For example, Y = 300, width 1000, d = 12 and yDirection 50 give 200 - 6 - 50 = 144.
        /// </summary>
        protected override void EvaluateSideConcreteCover(
            PELMEREX.Project.Base projectData)
        {
            //Copriferro della soletta superiore
            if (projectData.newStructure.upper.active &&
                projectData.newStructure.upper.longitudinal.active)
            {
                foreach (Rebar rebar in upperLayer.longitudinal.rebars)
                {
                    rebar.scces = EvaluateGeneralConcreteCover(
                        rebar.coordinates.Y,
                        projectData.existingStructure.dimensions.width,
                        projectData.newStructure.upper.longitudinal.diameter,
                        projectData.newStructure.displacement.yDirection);
                }
            }
            //Copriferro della soletta inferiore
            if (projectData.newStructure.bottom.active &&
                projectData.newStructure.bottom.longitudinal.active)
            {
                foreach (Rebar rebar in bottomLayer.longitudinal.rebars)
                {
                    rebar.scces = EvaluateGeneralConcreteCover(
                        rebar.coordinates.Y,
                        projectData.existingStructure.dimensions.width,
                        projectData.newStructure.bottom.longitudinal.diameter,
                        projectData.newStructure.displacement.yDirection);
                }
            }
        }

        /// <summary>
        /// Unlike the existing structure, top cover always enters the minimum, so each array has
        /// three slots.
        /// </summary>
        public override void EvaluateEffectiveCover(
            PELMEREX.Project.Base projectData)
        {
            //Barre longitudinali superiori
            if (projectData.newStructure.upper.active &&
                projectData.newStructure.upper.longitudinal.active)
            {
                // A fresh array per layer keeps slot 0 tied to that layer's spacing and diameter.
                double[] ccsvet = new double[3];

                ReinforcementData reinforce =
                    projectData.newStructure.upper.longitudinal;

                ccsvet[0] = (reinforce.ss - reinforce.diameter) / 2;

                foreach (Rebar rebar in upperLayer.longitudinal.rebars)
                {
                    // a is the full clear gap. cd takes the smallest of half that gap, the side
                    // cover and the top cover; for example, ss = 150, d = 12, scces = 144 and
                    // tcces = 40 give a = 138 and cd = 40.
                    rebar.a = ccsvet[0] * 2;
                    ccsvet[1] = rebar.scces;
                    ccsvet[2] = rebar.tcces;
                    rebar.cd = ccsvet.Min();
                }
            }
            //Barre longitudinali inferiori
            if (projectData.newStructure.bottom.active &&
                projectData.newStructure.bottom.longitudinal.active)
            {
                double[] ccsvet = new double[3];

                ReinforcementData reinforce =
                    projectData.newStructure.bottom.longitudinal;

                ccsvet[0] = (reinforce.ss - reinforce.diameter) / 2;

                foreach (Rebar rebar in bottomLayer.longitudinal.rebars)
                {
                    rebar.a = ccsvet[0] * 2;
                    ccsvet[1] = rebar.scces;
                    ccsvet[2] = rebar.tcces;
                    rebar.cd = ccsvet.Min();
                }
            }
        }
    }
}
