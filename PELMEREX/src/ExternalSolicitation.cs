/*
 * Groups three doubles n, mx and my with an int type, which the constructor always sets to zero.
 */
namespace PELMEREX
{
    public struct ExternalSolicitation
    {
        public double n, mx, my;
        public int type;

        public ExternalSolicitation(double nsdd, double msd1d, double msd2d)
        {
            n = nsdd;
            mx = msd1d;
            my = msd2d;
            type = 0;
        }
    }
}
