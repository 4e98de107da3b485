/*
 * Plain value type holding a section's area and eight further double fields, with no methods, so
 * every field starts at zero until it is assigned.
 */
using OpenTK;

namespace PELMEREX
{
	public struct GeometrySection
	{
		public double area;
        public double scx;
        public double scy;
		public double ix;
		public double iy;
		public double ixy;
        public double alfa;
        public double ia;
        public double ib;
	}
}
