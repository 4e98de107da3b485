/*
 * A mutable 3D point used for bar coordinates and section corners.
 */
namespace PELMEREX.Calculate
{
    public class Point
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public Point() { }
    }
}
