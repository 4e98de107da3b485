using System;
using System.Collections.Generic;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace CommonData
{
    /// <summary>
    /// Solids and dimension lines of the GL view, drawn in immediate mode like Label. Colours are
    /// 0-255 ints; an alpha of 0 is an element whose alpha was never set and is drawn opaque, or
    /// at translucentAlpha between EnableTransparency and DisableTransparency. angle turns a shape
    /// by that many degrees about the Y axis; a texture id of 0 draws the plain colour.
    /// </summary>
    public class Geometry
    {
        /// <summary>
        /// Size of the scene, as Label.Zfit: dimension-line arrowheads are Zfit / 80 long.
        /// </summary>
        public float Zfit = 15.0f;
        int translucentAlpha = 150;
        bool transparent = false;

        public Geometry()
        {
        }

        /// <summary>
        /// Blending on and depth writes off, so what lies inside a member shows through it.
        /// </summary>
        public void EnableTransparency()
        {
            transparent = true;
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);
            GL.DepthMask(false);
        }

        public void DisableTransparency()
        {
            transparent = false;
            GL.DepthMask(true);
            GL.Disable(EnableCap.Blend);
        }

        /// <summary>
        /// A cylinder of the given radius from origin back to origin - length along direction
        /// ("x", "y" or "z"): the axes pass their arrow end as origin, a negative length runs forward.
        /// </summary>
        public void DrawCylinder(Vector3 origin, float radius, float length, int nSample, string direction, int alpha, int r, int g, int b, double angle, uint texture)
        {
            Begin(angle, texture, alpha, r, g, b);
            Tube(origin, origin - Direction(direction) * length, radius, nSample);
            End();
        }

        /// <summary>
        /// An arrowhead: a cone with its base of radius thick centred on origin and its tip height
        /// further along direction ("x+", "y-", ...).
        /// </summary>
        public void DrawPyramid(Vector3 origin, float thick, float height, int nSample, string direction, int alpha, int r, int g, int b)
        {
            Begin(0, 0, alpha, r, g, b);
            Cone(origin, origin + Direction(direction) * height, thick, nSample);
            End();
        }

        /// <summary>
        /// A moment arrow: three quarters of a ring of the given radius around the X axis through
        /// origin, a tube of diameter thick, with an arrowhead turning right-handed about +X for
        /// "x+" and the other way for "x-".
        /// </summary>
        public void Draw3dMomentum(Vector3 origin, float radius, float thick, int nSample, string direction, int alpha, int r, int g, int b, double angle)
        {
            Begin(angle, 0, alpha, r, g, b);
            float sense = direction.EndsWith("-") ? -1 : 1;
            Vector3 last = origin + new Vector3(0, radius, 0);
            Vector3 tangent = Vector3.Zero;
            for (int i = 1; i <= nSample; i++)
            {
                double t = sense * 1.5 * Math.PI * i / nSample;
                Vector3 next = origin + new Vector3(0, (float)(radius * Math.Cos(t)), (float)(radius * Math.Sin(t)));
                Tube(last, next, thick / 2, 12);
                tangent = Vector3.Normalize(next - last);
                last = next;
            }
            Cone(last, last + tangent * thick * 3, thick, nSample);
            End();
        }

        /// <summary>
        /// A box from four top and four bottom corners, paired by index and in order round the
        /// face. texture covers the top and bottom faces, texture2 the four sides; closed = false
        /// leaves the top and bottom open.
        /// </summary>
        public void DrawParallelepiped(List<Vector3> top, List<Vector3> bottom, int alpha, int r, int g, int b, bool closed, double angle, uint texture, uint texture2)
        {
            if (closed)
            {
                Begin(angle, texture, alpha, r, g, b);
                GL.Begin(PrimitiveType.Quads);
                Face(top[0], top[1], top[2], top[3]);
                Face(bottom[3], bottom[2], bottom[1], bottom[0]);
                GL.End();
                End();
            }
            Begin(angle, texture2, alpha, r, g, b);
            GL.Begin(PrimitiveType.Quads);
            for (int i = 0; i < 4; i++)
            {
                Face(bottom[i], bottom[(i + 1) % 4], top[(i + 1) % 4], top[i]);
            }
            GL.End();
            End();
        }

        /// <summary>
        /// The twelve edges of the box DrawParallelepiped draws from the same corners.
        /// </summary>
        public void DrawBorder(List<Vector3> top, List<Vector3> bottom, double angle, int alpha, int r, int g, int b)
        {
            Begin(angle, 0, alpha, r, g, b);
            GL.Begin(PrimitiveType.Lines);
            for (int i = 0; i < 4; i++)
            {
                Line(top[i], top[(i + 1) % 4]);
                Line(bottom[i], bottom[(i + 1) % 4]);
                Line(top[i], bottom[i]);
            }
            GL.End();
            End();
        }

        /// <summary>
        /// A black dimension line for the measure from startPoint to endPoint, drawn distance away
        /// from it: above for "y+", below for "y-", and for "xz" in the horizontal plane at angle
        /// degrees from +Z towards +X (90 is +X, 270 is -X). Extension lines join the two.
        /// </summary>
        public void DrawQuote(Vector3 startPoint, Vector3 endPoint, float distance, string direction, int angle)
        {
            Vector3 side;
            if (direction == "xz")
                side = new Vector3((float)Math.Sin(angle * Math.PI / 180.0), 0, (float)Math.Cos(angle * Math.PI / 180.0));
            else
                side = Direction(direction);
            Vector3 a = startPoint + side * distance;
            Vector3 b = endPoint + side * distance;
            float arrow = Zfit / 80.0f;
            Vector3 along = (b - a).Length > 0 ? Vector3.Normalize(b - a) * arrow : Vector3.Zero;
            Vector3 wide = side * arrow / 3;

            Begin(0, 0, 255, 0, 0, 0);
            GL.Begin(PrimitiveType.Lines);
            Line(startPoint, a + side * arrow);
            Line(endPoint, b + side * arrow);
            Line(a, b);
            GL.End();
            GL.Begin(PrimitiveType.Triangles);
            GL.Vertex3(a);
            GL.Vertex3(a + along + wide);
            GL.Vertex3(a + along - wide);
            GL.Vertex3(b);
            GL.Vertex3(b - along + wide);
            GL.Vertex3(b - along - wide);
            GL.End();
            End();
        }

        /// <summary>
        /// Unit vector of "x", "y" or "z", negated when the name ends in "-".
        /// </summary>
        Vector3 Direction(string direction)
        {
            Vector3 v = direction.StartsWith("x") ? Vector3.UnitX : direction.StartsWith("y") ? Vector3.UnitY : Vector3.UnitZ;
            return direction.EndsWith("-") ? -v : v;
        }

        /// <summary>
        /// Turns the shape about Y, binds its texture (0 unbinds, so no texture tints the colour)
        /// and sets the colour: white under a texture, so the texture shows as it is.
        /// </summary>
        void Begin(double angle, uint texture, int alpha, int r, int g, int b)
        {
            GL.PushMatrix();
            GL.Rotate(angle, 0, 1, 0);
            GL.BindTexture(TextureTarget.Texture2D, texture);
            if (alpha == 0)
                alpha = transparent ? translucentAlpha : 255;
            if (texture != 0)
                r = g = b = 255;
            GL.Color4((byte)r, (byte)g, (byte)b, (byte)alpha);
        }

        /// <summary>
        /// Leaves the colour white: Label draws its texture in the current colour.
        /// </summary>
        void End()
        {
            GL.BindTexture(TextureTarget.Texture2D, 0);
            GL.Color4((byte)255, (byte)255, (byte)255, (byte)255);
            GL.PopMatrix();
        }

        void Face(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4)
        {
            GL.TexCoord2(0, 0);
            GL.Vertex3(p1);
            GL.TexCoord2(1, 0);
            GL.Vertex3(p2);
            GL.TexCoord2(1, 1);
            GL.Vertex3(p3);
            GL.TexCoord2(0, 1);
            GL.Vertex3(p4);
        }

        void Line(Vector3 p1, Vector3 p2)
        {
            GL.Vertex3(p1);
            GL.Vertex3(p2);
        }

        /// <summary>
        /// Two unit vectors square to axis and to each other, for the circles round it.
        /// </summary>
        void Basis(Vector3 axis, out Vector3 u, out Vector3 v)
        {
            u = Vector3.Normalize(Vector3.Cross(axis, Math.Abs(axis.X) < 0.9f ? Vector3.UnitX : Vector3.UnitY));
            v = Vector3.Normalize(Vector3.Cross(axis, u));
        }

        void Tube(Vector3 from, Vector3 to, float radius, int nSample)
        {
            if ((to - from).Length == 0)
                return;
            Vector3 u, v;
            Basis(to - from, out u, out v);
            GL.Begin(PrimitiveType.QuadStrip);
            for (int i = 0; i <= nSample; i++)
            {
                double t = 2 * Math.PI * i / nSample;
                Vector3 rim = (u * (float)Math.Cos(t) + v * (float)Math.Sin(t)) * radius;
                GL.Vertex3(from + rim);
                GL.Vertex3(to + rim);
            }
            GL.End();
        }

        void Cone(Vector3 centre, Vector3 tip, float radius, int nSample)
        {
            Vector3 u, v;
            Basis(tip - centre, out u, out v);
            // The side, then the base closing it.
            foreach (Vector3 hub in new[] { tip, centre })
            {
                GL.Begin(PrimitiveType.TriangleFan);
                GL.Vertex3(hub);
                for (int i = 0; i <= nSample; i++)
                {
                    double t = 2 * Math.PI * i / nSample;
                    GL.Vertex3(centre + (u * (float)Math.Cos(t) + v * (float)Math.Sin(t)) * radius);
                }
                GL.End();
            }
        }
    }
}
