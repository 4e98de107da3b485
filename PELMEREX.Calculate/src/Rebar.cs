/*
 * Holds one bar's position and its cover results: clear gap a, top cover tcces, side cover scces
 * and their minimum cd.
 */
namespace PELMEREX.Calculate
{
    public class Rebar
    {
        public Point coordinates;

        public double a;
        public double tcces;
        public double scces;
        public double cd;
        public double tensacp;
        public double tensvsd;
        public double tenstot;

        //costruttore vuoto
        public Rebar()
        {
            // Coordinates start at the origin until a layout method sets them.
            coordinates = new Point();
        }
    }
}
