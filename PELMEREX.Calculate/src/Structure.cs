/*
 * Base for the existing and new structure models. It holds four section corners and shared helpers
 * that place bars and measure cover. Subclasses supply the coordinate and cover steps.
 * EvaluateConcreteCover runs top cover, then side cover, then effective cover; the effective step
 * reads tcces and scces written by the first two, so that order is required.
 */
using System;
using PELMEREX.Project;

namespace PELMEREX.Calculate
{
    public abstract class Structure
    {
        public Point[] vertex;

        public abstract void EvaluateCoordinates(PELMEREX.Project.Base projectData);
        protected abstract void EvaluateTopConcreteCover(PELMEREX.Project.Base projectData);
        protected abstract void EvaluateSideConcreteCover(PELMEREX.Project.Base projectData);
        public abstract void EvaluateEffectiveCover(PELMEREX.Project.Base projectData);

        /// <summary>
        /// Corners of a width by thickness rectangle centred at the origin, in the order (-,-),
        /// (-,+), (+,+), (+,-). Requires vertex to hold four points.
        /// </summary>
        public void EvaluateVertex(double width, double thickness)
        {
            vertex[0].Y = -width / 2; vertex[0].Z = -thickness / 2;
            vertex[1].Y = -width / 2; vertex[1].Z = thickness / 2;
            vertex[2].Y = width / 2; vertex[2].Z = thickness / 2;
            vertex[3].Y = width / 2; vertex[3].Z = -thickness / 2;
        }

        //Layer 
        protected void EvaluateESLongitudinalCoordinates(
            PELMEREX.Project.ReinforcementData reinforce,
            ESLayer layer,
            double t, double tcc, double d, double ey, double ez)
        {
            EvaluateGeneralCoordinates(reinforce,
                layer.longitudinal.rebars,
                t,tcc,d,ey,ez,0,true);
        }

        protected void EvaluateNSLongitudinalCoordinates(
            PELMEREX.Project.ReinforcementData reinforce,
            NSLayer layer,
            double t, double tcc, double d, double ey, double ez)
        {
            EvaluateGeneralCoordinates(reinforce,
                layer.longitudinal.rebars,
                t, tcc, d, ey, ez, 0, true);
        }

        protected void EvaluateGeneralCoordinates(
            PELMEREX.Project.ReinforcementData reinforce,
            Rebar[] rebars,
            double t, double tcc, double d, double ey, double ez, 
            double l, bool isLongitudinal)
        {
            // This centres n bars about zero and shifts them by -ey; ss = 150 and n = 5 give bars
            // at -300 to 300, before any -l/2 shift.
            double init = -reinforce.ss * (reinforce.n - 1) / 2 - ey;
            double value = CoordinatesZ(t, tcc, d, ez);

            for (int i = 0; i < rebars.Length; i++)
            {
                if (isLongitudinal)
                {
                    rebars[i].coordinates.Y =
                        CoordinatesXorY(init, i, reinforce.ss) - l / 2;
                }
                else
                {
                    rebars[i].coordinates.X =
                        CoordinatesXorY(init, i, reinforce.ss) - l / 2;
                }

                rebars[i].coordinates.Z = value;
            }
        }

        protected double CoordinatesXorY(
            double init, int i, double spacing)
        {
            return init + i * spacing;
        }

        protected double CoordinatesZ(
            double thickness, double topcc, double diameter,
            double e)
        {
            // Depth is measured from mid-thickness. Callers flip the signs of thickness, cover and
            // diameter to choose the upper or bottom face.
            return thickness / 2 + topcc + diameter / 2 - e;
        }

        protected double CoordinatesXsw(
            double thickness, double topcc, double diameter)
        {
            // Depth is measured from the wall face at X = 0 rather than from mid-thickness.
            return thickness + topcc + diameter / 2;
        }

        public void EvaluateConcreteCover(
            PELMEREX.Project.Base projectData)
        {
            EvaluateTopConcreteCover(projectData);
            EvaluateSideConcreteCover(projectData);
            EvaluateEffectiveCover(projectData);
        }

        protected double EvaluateGeneralConcreteCover(
            double coordinate, double thickOrLengthOrWidth, 
            double d, double e)
        {
            // Inverts the placement: the distance from the bar centre to the face at half the
            // dimension, minus half the diameter and the offset e. For example, coordinate 112,
            // dimension 300, d = 16 and e = 0 give 30.
            return Math.Abs(Math.Abs(coordinate) -
                thickOrLengthOrWidth / 2) - d / 2 - e;
        }
    }
}
