/*
 * Groups a new-structure layer's results. The constructor allocates only the longitudinal bars,
 * sized from the project layer's count, and leaves the other members unset.
 */
using PELMEREX.Project;

namespace PELMEREX.Calculate
{
    public class NSLayer
    {
        public Reinforcement longitudinal;
        public SpliceVerification spliceVerification;
        public AnchorageVerification anchorageVerification;
        public BetaValues betaValues;
        public double cmin;

        public NSLayer(
            PELMEREX.Project.NewLayer newLayer)
        {
            longitudinal =
                new Reinforcement(
                    newLayer.longitudinal.n);
        }
    }
}
