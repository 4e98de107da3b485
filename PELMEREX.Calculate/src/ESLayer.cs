/*
 * Holds one existing layer's calculation state: bar containers sized from the project's bar
 * counts, plus the splice result and utilisation that Calculate writes in.
 */
using PELMEREX.Project;

namespace PELMEREX.Calculate {
    public class ESLayer {
        public Reinforcement longitudinal;
        public Reinforcement transverse;
        public SpliceVerification spliceVerification;
        public double betas;
        public int nactive;

        public ESLayer(ExistingLayer existingLayer) {
            this.longitudinal = new Reinforcement(existingLayer.longitudinal.n);
            this.transverse = new Reinforcement(existingLayer.transverse.n);
        }
    }

}
