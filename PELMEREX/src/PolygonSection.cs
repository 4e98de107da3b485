/*
 * Holds a polygon cross-section as two parallel coordinate lists plus fixed settings.
 */
using System.Collections.Generic;
using System.Linq;

using PELMEREX.Calculate;

namespace PELMEREX
{
    public class PolygonSection
    {
        public List<double> x, y;
        public int numv;
        public double omog;
        public bool traz;

        public PolygonSection(Structure structure)
        {
            // Vertex Y values become x and Z values become y, while numv is set to 4 whatever the
            // vertex count.
            x = structure.vertex.Select(i => i.Y).ToList();
            y = structure.vertex.Select(j => j.Z).ToList();
            numv = 4;
            omog = 1;
            traz = false;
        }

        public PolygonSection()
        {

        }
    }
}
