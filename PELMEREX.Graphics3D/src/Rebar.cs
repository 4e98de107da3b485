/*
 * Defines an Element subclass built with the base constructor's zeroed colours and texture
 * handles.
 */
using OpenTK.Graphics.OpenGL;
using OpenTK;

namespace PELMEREX.Graphics3D
{
    class Rebar : Element
    {
        public Rebar()
            : base()
        {
        }

        internal void DrawRebar(float startX, float startY, float startZ, double angle)
        {

        }
    }
}
