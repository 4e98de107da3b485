/*
 * Lays out the bars of the existing structure's upper and bottom layers in section coordinates,
 * then derives each bar's top, side and effective concrete cover and the design bond strength.
 * EvaluateCoordinates chooses one of two layouts: a Y/Z layout centred on the section, or for
 * slab-to-wall an X-based layout measured from the wall face. Both fill, in place, the Rebar
 * objects held by the two ESLayer fields. EvaluateConcreteCover from the base class reads those
 * coordinates, so coordinates must be evaluated first. EvaluateConcreteData writes alphalb and fbd
 * back into the project reinforcement data rather than into this object.
 */
using System;
using System.Linq;
using PELMEREX.Project;
using Helper;

namespace PELMEREX.Calculate
{
    public class ExistingStructure : Structure
    {
        /// <summary>
        /// Each layer exposes longitudinal and transverse rebar arrays that the coordinate and
        /// cover methods below write into directly.
        /// </summary>
        public ESLayer upperLayer;
        public ESLayer bottomLayer;

        public ExistingStructure(
            PELMEREX.Project.ExistingStructure existingStructure)
        {
            // Four corners are needed because the base EvaluateVertex writes indices 0 to 3.
            vertex = new Point[] { new Point(), new Point(), new Point(), new Point() };
            bottomLayer = new ESLayer(existingStructure.bottom);
            upperLayer = new ESLayer(existingStructure.upper);
        }

        /// <summary>
        /// Design bond strength for a bar of diameter d in concrete of cylinder strength fccyl. For
        /// example, fccyl = 27 and d = 16 give fctm = 0.30 * 9 = 2.7, fctd = 0.7 * 2.7 / 1.5 = 1.26
        /// and fbd = 2.25 * 1 * 1.26 = 2.835.
        /// </summary>
        private double EvaluateFbdes(int fccyl, double d)
        {
            // Bars up to 32 keep factor 1; above that it falls linearly, so d = 40 gives (132 -
            // 40) / 100 = 0.92.
            double eta1 = d <= 32 ? 1 : (132 - d) / 100;
            double fctm = 0.30 * Math.Pow(fccyl, 2.0 / 3.0);
            double fctd = 0.7 * fctm / 1.5;
            double fbd = 2.25 * eta1 * fctd;
            return fbd;
        }

        public override void EvaluateCoordinates(PELMEREX.Project.Base projectData)
        {
            // Slab to wall uses the X-based layout; every other application type uses Y/Z.
            if (!projectData.applicationType.Equals(ApplicationType.SLAB_TO_WALL))
            {
                EvaluateApplicationCoordinates(projectData);
            }
            else
            {
                EvaluateSW(projectData);
            }
        }

        /// <summary>
        /// Places bars on a section centred at the origin. Longitudinal bars get Y spread and a Z
        /// depth; transverse bars get X spread and a Z depth. Each layer is handled only when both
        /// the layer and that bar set are active, and inactive sets keep their previous
        /// coordinates.
        /// </summary>
        private void EvaluateApplicationCoordinates(PELMEREX.Project.Base projectData)
        {
            //longitudinal
            PELMEREX.Project.ReinforcementData reinforce;

            // For a foundation length and thickness are swapped, so t is always the dimension
            // across which the layers sit.
            double t =
                projectData.applicationType.Equals(ApplicationType.FUNDATION) ?
                projectData.existingStructure.dimensions.length :
                projectData.existingStructure.dimensions.thickness;
            // l is the other in-plane dimension and is used only to shift transverse bars by l/2.
            double l =
                projectData.applicationType.Equals(ApplicationType.FUNDATION) ?
                projectData.existingStructure.dimensions.thickness :
                projectData.existingStructure.dimensions.length;

            // Existing bars are shifted by minus the new structure's displacement. NewStructure
            // lays out its own bars with no offset, so this places the existing bars relative to
            // them.
            double ey =
                projectData.newStructure.displacement.yDirection;

            double ez =
                projectData.newStructure.displacement.zDirection;

            // Upper bars pass +t with negative cover and diameter, so CoordinatesZ gives t/2 -
            // cover - d/2 - ez; t = 300, cover 30 and d = 16 give 112 when ez = 0.
            if (
                projectData.existingStructure.upper.active &&
                projectData.existingStructure.upper.longitudinal.active)
            {
                reinforce = projectData.existingStructure.upper.longitudinal;
                EvaluateESLongitudinalCoordinates(
                    reinforce,
                    upperLayer,
                    t,
                    -reinforce.ConcreteCover,
                    -reinforce.diameter,
                    ey,
                    ez);
            }
            // The bottom layer mirrors the upper one with the signs flipped: -150 + 30 + 8 = -112
            // for the same numbers.
            if (
                projectData.existingStructure.bottom.active &&
                projectData.existingStructure.bottom.longitudinal.active)
            {
                reinforce = projectData.existingStructure.bottom.longitudinal;
                EvaluateESLongitudinalCoordinates(
                    reinforce,
                    bottomLayer,
                    -t,
                    reinforce.ConcreteCover,
                    reinforce.diameter,
                    ey,
                    ez);
            }

            //transversal
            ey = 0;
            // ey is zero here, so transverse bars are centred along X with no Y displacement; only
            // ez still moves their depth.
            if (
                projectData.existingStructure.upper.active &&
                projectData.existingStructure.upper.transverse.active)
            {
                reinforce = projectData.existingStructure.upper.transverse;
                EvaluateTransversalCoordinates(
                    reinforce,
                    upperLayer,
                    t,
                    -reinforce.ConcreteCover,
                    -reinforce.diameter,
                    ey,
                    ez,
                    l);
            }
            if (
                projectData.existingStructure.bottom.active &&
                projectData.existingStructure.bottom.transverse.active)
            {
                reinforce = projectData.existingStructure.bottom.transverse;
                EvaluateTransversalCoordinates(
                    reinforce,
                    bottomLayer,
                    -t,
                    reinforce.ConcreteCover,
                    reinforce.diameter,
                    ey,
                    ez,
                    l);
            }
        }

        /// <summary>
        /// Transverse bars set X instead of Y and are shifted by -l/2. For example, n = 3, ss = 200
        /// and l = 1000 give X = -700, -500 and -300.
        /// </summary>
        private void EvaluateTransversalCoordinates(
            PELMEREX.Project.ReinforcementData reinforce,
            ESLayer layer,
            double t, double tcc, double d, double ey, double ez,
            double l)
        {
            EvaluateGeneralCoordinates(
                reinforce, layer.transverse.rebars, t, tcc, d, ey, ez, l, false);
        }

        /// <summary>
        /// Slab-to-wall layout in which X is the depth measured from the face at X = 0. The spread
        /// runs along Y for longitudinal bars, using the Y displacement, and along Z for transverse
        /// bars, using the Z displacement.
        /// </summary>
        private void EvaluateSW(
            PELMEREX.Project.Base projectData)
        {
            //longitudinal
            PELMEREX.Project.ReinforcementData reinforce;

            double ey =
                projectData.newStructure.displacement.yDirection;

            double ez =
                projectData.newStructure.displacement.zDirection;

            double t =
                projectData.existingStructure.dimensions.thickness;

            if (
                projectData.existingStructure.upper.active &&
                projectData.existingStructure.upper.longitudinal.active)
            {
                reinforce = projectData.existingStructure.upper.longitudinal;
                // With t = 0 and negative cover and diameter, CoordinatesXsw gives X = -(cover +
                // d/2); cover 30 and d = 16 give -38.
                EvaluateSWLongitudinalCoordinates(
                    reinforce,
                    upperLayer,
                    0,
                    -reinforce.ConcreteCover,
                    -reinforce.diameter,
                    ey);
            }
            if (
                projectData.existingStructure.bottom.active &&
                projectData.existingStructure.bottom.longitudinal.active)
            {
                reinforce = projectData.existingStructure.bottom.longitudinal;
                // Bottom longitudinal bars sit at X = thickness + cover + d/2, for example 300 +
                // 30 + 8 = 338.
                EvaluateSWLongitudinalCoordinates(
                    reinforce,
                    bottomLayer,
                    t,
                    reinforce.ConcreteCover,
                    reinforce.diameter,
                    ey);
            }

            //transversal
            ez = projectData.newStructure.displacement.zDirection;
            // Bottom transverse bars into a wall are measured from X = 0 like the upper ones, so the
            // thickness offset used for longitudinal bars is dropped here.
            t = 0;
            if (
                projectData.existingStructure.upper.active &&
                projectData.existingStructure.upper.transverse.active)
            {
                reinforce = projectData.existingStructure.upper.transverse;
                // Transverse bars take their spread along Z, so the Z displacement is passed as e.
                EvaluateSWTransversalCoordinates(
                    reinforce,
                    upperLayer,
                    0,
                    -reinforce.ConcreteCover,
                    -reinforce.diameter,
                    ez);
            }
            if (
                projectData.existingStructure.bottom.active &&
                projectData.existingStructure.bottom.transverse.active)
            {
                reinforce = projectData.existingStructure.bottom.transverse;
                EvaluateSWTransversalCoordinates(
                    reinforce,
                    bottomLayer,
                    t,
                    reinforce.ConcreteCover,
                    reinforce.diameter,
                    ez);
            }
        }

        private void EvaluateSWLongitudinalCoordinates(
            PELMEREX.Project.ReinforcementData reinforce,
            ESLayer layer,
            double t, double tcc, double d, double e)
        {
            EvaluateSWGeneralCoordinates(
                reinforce, layer.longitudinal.rebars, t, tcc, d, e, true);
        }

        private void EvaluateSWTransversalCoordinates(
            PELMEREX.Project.ReinforcementData reinforce,
            ESLayer layer,
            double t, double tcc, double d, double e)
        {
            EvaluateSWGeneralCoordinates(
                reinforce, layer.transverse.rebars, t, tcc, d, e, false);
        }

        /// <summary>
        /// Shared slab-to-wall placement: every bar of the set gets the same X depth and is spread
        /// at spacing ss along Y (longitudinal) or Z (transverse).
        /// </summary>
        private void EvaluateSWGeneralCoordinates(
            PELMEREX.Project.ReinforcementData reinforce,
            Rebar[] rebars,
            double t, double tcc, double d, double e, bool isLongitudinal)
        {
            // This centres n bars about zero and shifts them by -e. For example, ss = 150 and n =
            // 5 give init = -300, so bars sit at -300, -150, 0, 150 and 300. The centring holds
            // only when rebars.Length equals reinforce.n.
            double init = -reinforce.ss * (reinforce.n - 1) / 2 - e;
            double value = CoordinatesXsw(t, tcc, d);

            for (int i = 0; i < rebars.Length; i++)
            {
                if (isLongitudinal)
                {
                    rebars[i].coordinates.Y = CoordinatesXorY(init, i, reinforce.ss);
                }
                else
                {
                    rebars[i].coordinates.Z = CoordinatesXorY(init, i, reinforce.ss);
                }
                rebars[i].coordinates.X = value;
            }
        }

        /// <summary>
        /// Top cover of longitudinal bars only. Off slab-to-wall it is measured from Z against half
        /// the thickness, or half the length for a foundation. On slab-to-wall it is measured from
        /// X against the face at 0. No displacement is subtracted here.
        /// </summary>
        protected override void EvaluateTopConcreteCover(
            PELMEREX.Project.Base projectData)
        {
            double thickOrLength =
                projectData.applicationType.Equals(ApplicationType.FUNDATION) ?
                projectData.existingStructure.dimensions.length :
                projectData.existingStructure.dimensions.thickness;

            //Copriferro delle strutture di applicazione
            //all'estremo superiore
            if (projectData.existingStructure.upper.active &&
                projectData.existingStructure.upper.longitudinal.active)
            {
                foreach (Rebar rebar in upperLayer.longitudinal.rebars)
                {
                    if (!projectData.applicationType.Equals(ApplicationType.SLAB_TO_WALL))
                    {
                        rebar.tcces = EvaluateGeneralConcreteCover(
                            rebar.coordinates.Z,
                            thickOrLength,//non sommato *2 per comparare con la z
                            projectData.existingStructure.upper.longitudinal.diameter,
                            0);
                    }
                    else
                    {
                        // With dimension 0 this reduces to |X| - d/2; X = -38 and d = 16 give 30,
                        // the cover used to place the bar.
                        rebar.tcces = EvaluateGeneralConcreteCover(
                            rebar.coordinates.X,
                            0,
                            projectData.existingStructure.upper.longitudinal.diameter,
                            0);
                    }
                }
            }
            //Copriferro delle incamiciature
            //all'estremo inferiore
            if (projectData.existingStructure.bottom.active &&
                projectData.existingStructure.bottom.longitudinal.active)
            {
                foreach (Rebar rebar in bottomLayer.longitudinal.rebars)
                {
                    if (!projectData.applicationType.Equals(ApplicationType.SLAB_TO_WALL))
                    {
                        rebar.tcces = EvaluateGeneralConcreteCover(
                            rebar.coordinates.Z,
                            thickOrLength,//non sommato *2 per comparare con la z
                            projectData.existingStructure.bottom.longitudinal.diameter,
                            0);
                    }
                    else
                    {
                        // Bottom wall bars are placed from their face at X = thickness, passed
                        // here as twice the half dimension.
                        rebar.tcces = EvaluateGeneralConcreteCover(
                            rebar.coordinates.X,
                            2 * thickOrLength,
                            projectData.existingStructure.bottom.longitudinal.diameter,
                            0);
                    }
                }
            }
        }

        /// <summary>
        /// Side cover is measured from Y against half the existing width, with no displacement. For
        /// example, Y = 300, width 1000 and d = 16 give |300 - 500| - 8 = 192.
        /// </summary>
        protected override void EvaluateSideConcreteCover(
            PELMEREX.Project.Base projectData)
        {
            //Copriferro delle strutture di applicazione
            //superiore
            if (projectData.existingStructure.upper.active &&
                projectData.existingStructure.upper.longitudinal.active)
            {
                foreach (Rebar rebar in upperLayer.longitudinal.rebars)
                {
                    rebar.scces = EvaluateGeneralConcreteCover(
                        rebar.coordinates.Y,
                        projectData.existingStructure.dimensions.width,
                        projectData.existingStructure.upper.longitudinal.diameter,
                        0);
                }
            }
            //inferiore
            if (projectData.existingStructure.bottom.active &&
                projectData.existingStructure.bottom.longitudinal.active)
            {
                foreach (Rebar rebar in bottomLayer.longitudinal.rebars)
                {
                    rebar.scces = EvaluateGeneralConcreteCover(
                        rebar.coordinates.Y,
                        projectData.existingStructure.dimensions.width,
                        projectData.existingStructure.bottom.longitudinal.diameter,
                        0);
                }
            }
        }

        /// <summary>
        /// cd is the smallest of half the clear spacing, the side cover and, for straight layers
        /// only, the top cover. For example, ss = 150, d = 16, scces = 192 and tcces = 30 give a =
        /// 134 and cd = 30 when straight, and cd = 67 otherwise. The top and side cover must
        /// already be evaluated.
        /// </summary>
        public override void EvaluateEffectiveCover(
            PELMEREX.Project.Base projectData)
        {
            int ccs = 0;
            double[] ccsvet = null;

            if (projectData.existingStructure.upper.active)
            {
                // Non-straight layers leave top cover out of the minimum, so the array has only
                // two slots.
                ccs =
                    projectData.existingStructure.upper.straight ?
                    3 : 2;

                ccsvet = new double[ccs];

                //Barre longitudinali
                if (projectData.existingStructure.upper.longitudinal.active)
                {
                    ReinforcementData reinforce =
                        projectData.existingStructure.upper.longitudinal;

                    // Half the clear gap between neighbouring bars; it is the same for every bar
                    // of the set.
                    ccsvet[0] = (reinforce.ss - reinforce.diameter) / 2;

                    foreach (Rebar rebar in upperLayer.longitudinal.rebars)
                    {
                        // The array is reused across bars: slot 0 stays fixed while slots 1 and 2
                        // are overwritten before each Min.
                        rebar.a = ccsvet[0] * 2;
                        ccsvet[1] = rebar.scces;
                        if (ccs == 3) { ccsvet[2] = rebar.tcces; }
                        rebar.cd = ccsvet.Min();
                    }
                }
            }

            // The bottom layer repeats the same rule with its own straight flag and array size.
            if (projectData.existingStructure.bottom.active)
            {
                ccs =
                    projectData.existingStructure.bottom.straight ?
                    3 : 2;

                ccsvet = new double[ccs];

                //Barre longitudinali
                if (projectData.existingStructure.bottom.active &&
                    projectData.existingStructure.bottom.longitudinal.active)
                {
                    ReinforcementData reinforce =
                        projectData.existingStructure.bottom.longitudinal;

                    ccsvet[0] = (reinforce.ss - reinforce.diameter) / 2;

                    foreach (Rebar rebar in bottomLayer.longitudinal.rebars)
                    {
                        rebar.a = ccsvet[0] * 2;
                        ccsvet[1] = rebar.scces;
                        if (ccs == 3) { ccsvet[2] = rebar.tcces; }
                        rebar.cd = ccsvet.Min();
                    }
                }
            }
        }

        /// <summary>
        /// Sets alphalb to 1 and computes fbd for all four reinforcement sets, whether or not they
        /// are active, each from its own diameter.
        /// </summary>
        public void EvaluateConcreteData(PELMEREX.Project.ExistingStructure existingStructure)
        {
            // The integer cylinder strength is looked up from the strength class and shared by all
            // four sets.
            int fccyl = Helper.Helper.GetCylindricalResistanceFccyl(existingStructure.strengthClass);

            existingStructure.upper.longitudinal.alphalb = 1;
            existingStructure.upper.longitudinal.fbd = EvaluateFbdes(fccyl, existingStructure.upper.longitudinal.diameter);

            existingStructure.upper.transverse.alphalb = 1;
            existingStructure.upper.transverse.fbd = EvaluateFbdes(fccyl, existingStructure.upper.transverse.diameter);

            existingStructure.bottom.longitudinal.alphalb = 1;
            existingStructure.bottom.longitudinal.fbd = EvaluateFbdes(fccyl, existingStructure.bottom.longitudinal.diameter);

            existingStructure.bottom.transverse.alphalb = 1;
            existingStructure.bottom.transverse.fbd = EvaluateFbdes(fccyl, existingStructure.bottom.transverse.diameter);
        }
    }
}
