/*
 * Holds a distance and, on each DrawQuote, copies the scene-wide Scene.Zfit into the geometry
 * helper before delegating the drawing to it.
 */
using OpenTK;
using OpenTK.Graphics.OpenGL;


namespace PELMEREX.Graphics3D
{
    class Quote : Element
    {
        internal float distance { get; set; }

        public Quote(float d)
        {
            distance = d;
        }

        internal void DrawQuote(Vector3 startPoint, Vector3 endPoint, string direction, int angle)
        {
            generalGeom.Zfit = (float)Scene.Zfit;
            generalGeom.DrawQuote(startPoint, endPoint, distance, direction, angle);
        }
    }
}
