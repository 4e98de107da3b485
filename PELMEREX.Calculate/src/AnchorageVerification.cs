/*
 * Computes the anchorage lengths of one layer of new bars and keeps every intermediate value in
 * public fields. RequiredBondLength must run first, since it fills fbdd, sigmasd, lbrqd, fyd and
 * lbrqdfyd. The alpha factors must be set before DesignAnchorageLength, which derives lbmin and
 * lbd from them. One of the two installation-length methods then turns lbd, and lbmin in the
 * envelope case, into linst.
 */
using PELMEREX.Project;
using System.Linq;
using System;
using Math = System.Math;

namespace PELMEREX.Calculate {
    public class AnchorageVerification {
        public double lbmin;
        public double lbd;
        public double lbrqd;
        public double sigmasd;
        public double fbdd;
        public double lbrqdfyd;
        public double fyd;
        public double linst;
        public double k;
        public double lambda;

        public double alpha1;
        public double alpha2;
        public double alpha3;
        public double alpha4;
        public double alpha5;

        public double ast;
        public double astmin;
        public double _as;

        public AnchorageVerification() { }

        public void InstallationLengthLinstAnchorage(double cf, double w) {
            //linst =  ω/2 + lbd 
            linst = lbd + w / 2; 
        }

        public void InstallationLengthLinstAnchorageEnvelope(double cf, double w, double b, double z, double strutAngle) {
            // z / tan(strut angle), the angle given in degrees like the project's strutAngle.
            double i = z * (1 / Math.Tan(Helper.Helper.DegreeToRadian(strutAngle)));
            // Example: z = 1 and 45° give i = 1; with cf = 30, w = 0, lbd = 300, b = 50 and lbmin
            // = 200, linst = max(250, 330) = 330.
            linst = Math.Max(b + lbmin, lbd + Math.Max(Math.Max(cf, w/2), i));
        }

        public void DesignAnchorageLength(double tens, double alphalb, double d) { // Anchorage
            // Non-negative tension uses 0.3 of the full-yield length and negative tension 0.6. For
            // example, lbrqdfyd = 690, d = 12 and alphalb = 1 give 207 or 414, each at least 10·d
            // and 100.
            if (tens >= 0) {
                double max1 = Math.Max(0.3 * lbrqdfyd, 10 * d);
                lbmin = alphalb * Math.Max(max1, 100);
            } else {
                double max1 = Math.Max(0.6 * lbrqdfyd, 10 * d);
                lbmin = alphalb * Math.Max(max1, 100);
            }

            double alpha235 = alpha2 * alpha3 * alpha5;
            // Only the product of alpha2, alpha3 and alpha5 is floored at 0.7, not each factor.
            if (alpha235 < 0.7) { alpha235 = 0.7; }
            lbd = alpha1 * alpha235 * alpha4 * lbrqd;

            if (lbd < lbmin) {
                lbd = lbmin;
            }
        }

        public void RequiredBondLength(BondCondition bondCond, double fbd, double tens, double d, double fyk) {
            double etabp = 1;
            if (bondCond == BondCondition.POOR) {
                etabp = 0.7;
            }
            fbdd = fbd * etabp;
            // sigmasd is tens over one bar's area made non-negative, so lbrqd ignores the sign of
            // tens.
            sigmasd = Math.Abs((tens / (Math.PI * d * d / 4)));
            lbrqd = d / 4 * (sigmasd / fbdd);
            fyd = fyk / 1.15;
            lbrqdfyd = d / 4 * (fyd / fbdd);
        }
    }

}
