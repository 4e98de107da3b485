/*
 * Builds box-shaped solids for the 3D view from the height, width and depth properties, and draws
 * rebars as cylinders. Each box method fills four top and four bottom corners in the same order
 * and passes them to DrawParallelepiped and DrawBorder between EnableTransparency and
 * DisableTransparency, which must stay paired. The existing structure extends from startZ towards
 * -Z, the new structure towards +Z, and the support hangs below startY. The two structures are
 * centred on startY and shifted by offsetY and offsetZ, while the support ignores the offsets.
 */
using System;
using System.Collections.Generic;
using OpenTK.Graphics.OpenGL;
using OpenTK;

namespace PELMEREX.Graphics3D
{
    class Structure : Element
    {
        #region default dimensions
        internal float height { get; set; }
        internal float width { get; set; }
        internal float depth { get; set; } 

        internal float offsetZ { get; set; }
        internal float offsetY { get; set; }
        #endregion

        public Structure()
            : base()
        {
        }

        internal void DrawExistingStructure(float startX, float startY, float startZ, double angle)
        {
            // p1 and p2 are reused struct values: Y is set once, and X and Z are reset before each
            // Add, which stores a copy of the point.
            Vector3 p1, p2;
            List<Vector3> TopFace3dPoints = new List<Vector3>();
            List<Vector3> BottomFace3dPoints = new List<Vector3>();
            // With height 2, width 2, depth 1 at the origin and zero offsets, the corners in (x,
            // z) are (-1,0), (-1,-1), (1,-1), (1,0), with the top at y 1 and the bottom at y -1.
            // The two lists are index-aligned.
            p2.Y = startY - (height / 2) + offsetY;
            p1.Y = startY + (height / 2) + offsetY;
            p1.X = p2.X = startX - (width / 2);
            p1.Z = p2.Z = startZ + offsetZ;
            TopFace3dPoints.Add(p1);
            BottomFace3dPoints.Add(p2);
            p1.X = p2.X = startX - (width / 2);
            p1.Z = p2.Z = startZ - depth + offsetZ;
            TopFace3dPoints.Add(p1);
            BottomFace3dPoints.Add(p2);
            p1.X = p2.X = startX + (width / 2);
            p1.Z = p2.Z = startZ - depth + offsetZ;
            TopFace3dPoints.Add(p1);
            BottomFace3dPoints.Add(p2);
            p1.X = p2.X = startX + (width / 2);
            p1.Z = p2.Z = startZ + offsetZ;
            TopFace3dPoints.Add(p1);
            BottomFace3dPoints.Add(p2);

            generalGeom.EnableTransparency();
            // Only the existing structure passes the second texture; the other two pass 0 in that
            // slot.
            generalGeom.DrawParallelepiped(TopFace3dPoints, BottomFace3dPoints, alpha, r, g, b, true, angle, Texture, Texture2);
            generalGeom.DrawBorder(TopFace3dPoints, BottomFace3dPoints, angle, 255, 0, 0, 0);
            generalGeom.DisableTransparency();
        }

        internal void DrawNewStructure(float startX, float startY, float startZ, double angle)
        {
            Vector3 p1, p2;
            List<Vector3> TopFace3dPoints = new List<Vector3>();
            List<Vector3> BottomFace3dPoints = new List<Vector3>();

            p2.Y = startY - (height / 2) + offsetY;
            p1.Y = startY + (height / 2) + offsetY;
            p1.X = p2.X = startX - (width / 2);
            // Mirrors the existing structure along Z: with depth 1 the corners run from startZ+1
            // to startZ, in the same -X then +X order.
            p1.Z = p2.Z = startZ + depth + offsetZ;
            TopFace3dPoints.Add(p1);
            BottomFace3dPoints.Add(p2);
            p1.X = p2.X = startX - (width / 2);
            p1.Z = p2.Z = startZ + offsetZ;
            TopFace3dPoints.Add(p1);
            BottomFace3dPoints.Add(p2);
            p1.X = p2.X = startX + (width / 2);
            p1.Z = p2.Z = startZ + offsetZ;
            TopFace3dPoints.Add(p1);
            BottomFace3dPoints.Add(p2);
            p1.X = p2.X = startX + (width / 2);
            p1.Z = p2.Z = startZ + depth + offsetZ;
            TopFace3dPoints.Add(p1);
            BottomFace3dPoints.Add(p2);

            generalGeom.EnableTransparency();
            generalGeom.DrawParallelepiped(TopFace3dPoints, BottomFace3dPoints, alpha, r, g, b, true, angle, this.Texture, 0);
            generalGeom.DrawBorder(TopFace3dPoints, BottomFace3dPoints, angle, 255, 0, 0, 0);
            generalGeom.DisableTransparency();
        }

        internal void DrawSupport(float startX, float startY, float startZ, double angle)
        {
            Vector3 p1, p2;
            List<Vector3> TopFace3dPoints = new List<Vector3>();
            List<Vector3> BottomFace3dPoints = new List<Vector3>();

            // The top face is at startY and the bottom face one height lower; no offsets are
            // applied.
            p2.Y = startY - height;
            p1.Y = startY;
            p1.X = p2.X = startX - (width / 2);
            p1.Z = p2.Z = startZ;
            TopFace3dPoints.Add(p1);
            BottomFace3dPoints.Add(p2);
            p1.X = p2.X = startX - (width / 2);
            p1.Z = p2.Z = startZ - depth;
            TopFace3dPoints.Add(p1);
            BottomFace3dPoints.Add(p2);
            p1.X = p2.X = startX + (width / 2);
            p1.Z = p2.Z = startZ - depth;
            TopFace3dPoints.Add(p1);
            BottomFace3dPoints.Add(p2);
            p1.X = p2.X = startX + (width / 2);
            p1.Z = p2.Z = startZ;
            TopFace3dPoints.Add(p1);
            BottomFace3dPoints.Add(p2);

            generalGeom.EnableTransparency();
            generalGeom.DrawParallelepiped(TopFace3dPoints, BottomFace3dPoints, alpha, r, g, b, true, angle, this.Texture, 0);
            generalGeom.DrawBorder(TopFace3dPoints, BottomFace3dPoints, angle, 255, 0, 0, 0);
            generalGeom.DisableTransparency();
        }

        internal void DrawRebar(float startX, float startY, float startZ, float diameter, string direction, float length, bool isES, bool horizontal)
        {
            Vector3 origem = new Vector3(startX, startY, startZ);

            // Axis names depend on orientation. Horizontal maps longitudinal to z, and vertical
            // maps it to y; transverse is always x; any other word gives the remaining axis. A
            // null direction throws at Equals.
            if (horizontal == true)
            {
                if (direction.Equals("longitudinal")) //            z
                    direction = "z";
                else if (direction.Equals("transverse"))      //      x
                    direction = "x";
                else                                          //      y
                    direction = "y";
            }
            else
            {
                if (direction.Equals("longitudinal"))           //      y
                    direction = "y";
                else if (direction.Equals("transverse"))        //      x
                    direction = "x";
                else                                            //      z
                    direction = "z";
            }

            // The colour is written into the inherited r, g, b fields, so it stays on this
            // instance after the call; alpha is left as it was. Only the isES case turns
            // transparency on, and the check below turns it off again.
            if (isES == true)
            {
                r = 135;
                g = 206;
                b = 250;
                generalGeom.EnableTransparency();
            }
            else
            {
                r = 248;
                g = 0;
                b = 0;
            }
            // The cylinder radius is half the diameter.
            generalGeom.DrawCylinder(origem, diameter / 2f, length, nSample, direction, alpha, r, g, b, 0, 0);
            if (isES == true)
                generalGeom.DisableTransparency();
        }
    }
}
