/*
 * Holds a new layer's steel utilisation and installation-length ratio, as percentages.
 */
namespace PELMEREX.Calculate {
    public class BetaValues {
        public double betas;
        public double betalinst;

        public BetaValues() { }
    }
}
