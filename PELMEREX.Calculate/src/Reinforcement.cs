/*
 * Holds one set of bars, each created up front from a count, with scans for the highest Z and the
 * smallest effective cover.
 */
namespace PELMEREX.Calculate
{
    public class Reinforcement
    {
        public Rebar[] rebars;
        public double af;

        public Reinforcement(
            int nRebar)
        {
            rebars = new Rebar[nRebar];
            for (int i = 0; i < nRebar; i++)
            {
                rebars[i] = new Rebar();
            }
        }

        public double GetMaxZ()
        {
            // The scan starts from 0, so it returns 0 when the array is empty or no bar has a
            // positive Z.
            double maxz = 0;
            for (int i = 0; i < rebars.Length; i++)
            {
                if (rebars[i].coordinates.Z > maxz)
                {
                    maxz = rebars[i].coordinates.Z;
                }
            }
            return maxz;
        }

        public double GetMinCD()
        {
            // Requires at least one bar, since an empty array throws on rebars[0].
            double minCD = rebars[0].cd;
            for (int i = 1; i < rebars.Length; i++)
            {
                if (rebars[i].cd < minCD)
                {
                    minCD = rebars[i].cd;
                }
            }
            return minCD;
        }
    }
}
