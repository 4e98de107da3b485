/*
 * Draws the 3D view's reference axes and force diagram as cylinders with pyramid arrowheads, using
 * the geometry helper inherited from Element. The constructor sets default lengths, thicknesses
 * and three colour sets. The first DrawElement overload lays out the X, Y and Z axes from a start
 * point. The second places a normal-force arrow on Z, a shear arrow on Y and a moment symbol on X,
 * choosing positions by application type and arrow directions by the signs of the given values.
 * The origin fields are overwritten on every call, so nothing carries over between draws.
 */
using OpenTK;
using OpenTK.Graphics.OpenGL;
using PELMEREX.Project;

namespace PELMEREX.Graphics3D
{
    class Axis : Element
    {
        #region default characteristics
        internal float axisLenghtX { get; set; }
        internal float axisLenghtY { get; set; }
        internal float axisLenghtZ { get; set; }

        internal float normalForceLength { get; set; }
        internal float shearForceLength { get; set; }
        internal float momentumLength { get; set; }

        internal float arrowHeight { get; set; }
        internal float arrowThick { get; set; }

        internal float pace { get; set; }
        internal float axisThick { get; set; }
        internal float forceAxisThick { get; set; }

        internal float momentumRadius { get; set; }

        internal int forceR { get; set; }
        internal int forceG { get; set; }
        internal int forceB { get; set; }

        internal int momentR { get; set; }
        internal int momentG { get; set; }
        internal int momentB { get; set; }


        private Vector3 axisOriginX;
        private Vector3 axisOriginY;
        private Vector3 axisOriginZ;

        private Vector3 normalForceOrigin;
        private Vector3 shearOrigin;
        private Vector3 momentOrigin;
        #endregion

        #region constructor
        internal Axis()
        {
            // Default reference axes: X and Z are 3.2 long, and Y is half that at 1.6.
            axisLenghtX = axisLenghtZ = 3.2f;
            axisLenghtY = 1.6f;

            normalForceLength = shearForceLength = momentumLength = 0.8f;

            momentumRadius = 0.5f;

            axisThick = 0.003f;
            arrowHeight = 0.06f;
            // Computed once from axisThick (0.003 × 4 = 0.012), so changing axisThick later leaves
            // arrowThick unchanged.
            arrowThick = axisThick * 4;
            pace = 0.3f;

            #region base colors
            // The primary colour (dark green) is used for the reference axes and their arrowheads.
            alpha = 255;
            r = 0;
            g = 50;
            b = 0;

            forceR = 158;
            forceG = 233;
            forceB = 158;

            momentR = 255;
            momentG = 201;
            momentB = 153;

            secondAlpha = 255;
            secondR = 0;
            secondG = 0;
            secondB = 0;
            #endregion
        }
        #endregion

        #region draw methods
        internal virtual void DrawElement(float startX, float startY, float startZ, bool inverted)
        {

            // With the defaults and start (0,0,0), the X cylinder and its arrowhead both take the
            // far point (3.2,0,0). The Y cylinder starts at the origin with a negative length, and
            // its arrowhead sits at (0,1.6,0).
            axisOriginX = new Vector3(startX + axisLenghtX, startY, startZ);
            axisOriginY = new Vector3(startX, startY, startZ);
            // When inverted, the Z cylinder origin stays at the start and a z- arrowhead goes at
            // startZ-3.2; otherwise both the cylinder origin and a z+ arrowhead sit at startZ+3.2.
            if (inverted == true)
                axisOriginZ = new Vector3(startX, startY, startZ);
            else
                axisOriginZ = new Vector3(startX, startY, startZ + axisLenghtZ);

            #region draw cylinder for axis
            generalGeom.DrawCylinder(axisOriginX, axisThick, axisLenghtX, nSample, "x", alpha, r, g, b,0,0);

            generalGeom.DrawCylinder(axisOriginY, axisThick, -axisLenghtY, nSample, "y", alpha, r, g, b, 0, 0);

            generalGeom.DrawCylinder(axisOriginZ, axisThick, axisLenghtZ, nSample, "z", alpha, r, g, b, 0, 0);
            #endregion


            #region draw pyramids for axis
            generalGeom.DrawPyramid(axisOriginX, arrowThick, arrowHeight, nSample, "x+", alpha, r, g, b);
            generalGeom.DrawPyramid(new Vector3(startX, startY + axisLenghtY, startZ), arrowThick, arrowHeight, nSample, "y+", alpha, r, g, b);
            if (inverted == true)
                generalGeom.DrawPyramid(new Vector3(startX, startY, startZ - axisLenghtZ), arrowThick, arrowHeight, nSample, "z-", alpha, r, g, b);
            else
                generalGeom.DrawPyramid(axisOriginZ, arrowThick, arrowHeight, nSample, "z+", alpha, r, g, b);
            #endregion
        }

        internal virtual void DrawElement(ApplicationType type, float startMoment, float startShear, float startNormal, double momValue, double shearValue, double normValue)
        {
            #region definition of body
            // Normal-force arrow: at startNormal-2 for WALL_EXTENSION, otherwise at startNormal+3.
            if (type == ApplicationType.WALL_EXTENSION)
                normalForceOrigin = new Vector3(0, 0, startNormal - 2);
            else
                normalForceOrigin = new Vector3(0, 0, startNormal + 3);

            // Only WALL_EXTENSION and FUNDATION place shear above the axis at +startShear+3, so
            // startShear 2 gives y = 5; every other type uses the negated form below.
            if (type == ApplicationType.WALL_EXTENSION || type == ApplicationType.FUNDATION)
                shearOrigin = new Vector3(0, startShear + 3, 0);
            else
            {
                // Shear offset: SLAB_TO_SLAB_SUPPORT -6, SLAB_TO_WALL 0, other types -3. It is added
                // to the negated startShear, so startShear 1 on SLAB_TO_WALL gives y = -1.
                float shearOffSet = -3;
                if (type == ApplicationType.SLAB_TO_SLAB_SUPPORT)
                    shearOffSet = -6;
                else if (type == ApplicationType.SLAB_TO_WALL)
                    shearOffSet = 0;

                shearOrigin = new Vector3(0, -startShear + shearOffSet, 0);
            }
            // The moment symbol sits on the X axis at startMoment, whatever the type.
            momentOrigin = new Vector3(startMoment, 0, 0);
            #endregion

            #region define darkened color
            // Arrowheads use the force colour darkened by 80 per channel and floored at 0, so the
            // default (158,233,158) becomes (78,153,78). The floor matters only for channels set
            // below 80.
            int darken = 80;
            int darkForceR = forceR - darken;
            int darkForceG = forceG - darken;
            int darkForceB = forceB - darken;
            if (darkForceR < 0)
                darkForceR = 0;
            if (darkForceG < 0)
                darkForceG = 0;
            if (darkForceB < 0)
                darkForceB = 0;
            #endregion

            #region draw cylinder for forces axis
            // Both force cylinders use forceAxisThick and the force colour with a fixed length of
            // 0.8. The values' magnitudes do not change the drawing; only their signs matter,
            // below.
            generalGeom.DrawCylinder(normalForceOrigin, forceAxisThick, normalForceLength, nSample, "z", alpha, forceR, forceG, forceB, 0, 0);
            generalGeom.DrawCylinder(shearOrigin, forceAxisThick, shearForceLength, nSample, "y", alpha, forceR, forceG, forceB, 0, 0);
            #endregion

            #region draw pyramids for forces axis
            // Zero counts as positive. A negative normal value puts a z- arrowhead 0.8 below the
            // origin on Z instead of a z+ one at the origin.
            if (normValue >= 0)
                generalGeom.DrawPyramid(normalForceOrigin, arrowThick, arrowHeight, nSample, "z+", alpha, darkForceR, darkForceG, darkForceB);
            else
                generalGeom.DrawPyramid(new Vector3(normalForceOrigin.X, normalForceOrigin.Y, normalForceOrigin.Z - normalForceLength), arrowThick, arrowHeight, nSample, "z-", alpha, darkForceR, darkForceG, darkForceB);


            // The shear sign convention is reversed between the two groups. For WALL_EXTENSION and
            // FUNDATION a value ≥ 0 gets y+ at the origin; for every other type it gets y- at
            // origin.Y - 0.8.
            if (type == ApplicationType.WALL_EXTENSION || type == ApplicationType.FUNDATION)
            {
                if (shearValue >= 0)
                    generalGeom.DrawPyramid(shearOrigin, arrowThick, arrowHeight, nSample, "y+", alpha, darkForceR, darkForceG, darkForceB);
                else
                    generalGeom.DrawPyramid(new Vector3(shearOrigin.X, (shearOrigin.Y - shearForceLength), shearOrigin.Z), arrowThick, arrowHeight, nSample, "y-", alpha, darkForceR, darkForceG, darkForceB);
            }
            else
            {
                if (shearValue >= 0)
                    generalGeom.DrawPyramid(new Vector3(shearOrigin.X, (shearOrigin.Y - shearForceLength), shearOrigin.Z), arrowThick, arrowHeight, nSample, "y-", alpha, darkForceR, darkForceG, darkForceB);
                else
                    generalGeom.DrawPyramid(shearOrigin, arrowThick, arrowHeight, nSample, "y+", alpha, darkForceR, darkForceG, darkForceB);
            }
            #endregion

            #region draw cylinder for momentum axis
            // Only the sign of momValue matters: ≥ 0 passes x+, negative passes x-. The ring uses
            // momentumRadius 0.5 and a thickness of three times forceAxisThick.
            if (momValue >= 0)
                generalGeom.Draw3dMomentum(momentOrigin, momentumRadius, forceAxisThick * 3, nSample, "x+", alpha, momentR, momentG, momentB, 0);
            else
                generalGeom.Draw3dMomentum(momentOrigin, momentumRadius, forceAxisThick * 3, nSample, "x-", alpha, momentR, momentG, momentB, 0);
            #endregion
        }
        #endregion

    }
}
