/*
 * Computes required bond length and design lap length for a splice. RequiredBondLength must run
 * first because DesignLapLength reads lbrqd and lbrqdfyd. The alpha factors must be set
 * beforehand; left at 0, they make l0 fall back to l0min.
 */
using System;
using System.Linq;
using PELMEREX.Project;

namespace PELMEREX.Calculate
{
    public class SpliceVerification
    {
        public double l0min;
        public double l0;
        public double lbrqd;
        public double sigmasd;
        public double fbdd;
        public double lbrqdfyd;
        public double fyd;
        public double mindist;
        public double l0final;
        public double l0e;
        public double linst;
        public double k;
        public double lambda;
        public double alpha1;
        public double alpha2;
        public double alpha3;
        public double alpha5;
        public double alpha6;
        public double ast;
        public double astminb;
        public double _as;

        /// <summary>
        /// For example, fyk = 500 gives fyd = 434.78. With fbd = 2.835 in good bond and d = 16,
        /// lbrqdfyd = 4 * 434.78 / 2.835, about 613. The bar stress comes from the absolute force
        /// over the bar area, so the sign of tens is ignored.
        /// </summary>
        public void RequiredBondLength(
            BondCondition bondCond, double fbd, double tens,
            double d, double fyk)
        {
            double alphab = 1;
            if (bondCond == BondCondition.POOR)
            {
                alphab = 0.7;
            }

            fbdd = fbd * alphab;
            sigmasd = Math.Abs(tens / (Math.PI * d * d / 4));
            lbrqd = (d / 4) * (sigmasd / fbdd);
            fyd = fyk / 1.15;
            lbrqdfyd = (d / 4) * (fyd / fbdd);
        }

        /// <summary>
        /// For example, alpha6 = 1.5 and lbrqdfyd = 613 give max(276, 240, 200) = 276 for alphalb =
        /// 1. The product of the alphas times lbrqd is then raised to that floor when smaller.
        /// </summary>
        public void DesignLapLength(double alphalb, double d)
        {
            l0min = alphalb * Math.Max(Math.Max(0.3 * alpha6 * lbrqdfyd, 15 * d), 200);
            l0 = alpha1 * alpha2 * alpha3 * alpha5 * alpha6 * lbrqd;
            if (l0 < l0min)
            {
                l0 = l0min;
            }
        }
    }
}
