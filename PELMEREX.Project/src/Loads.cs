namespace PELMEREX.Project
{
    /// <summary>
    /// class containing loads data
    /// </summary>
    public class Loads
    {
        /// <summary>
        /// normal force in [kN] input/output unit
        /// </summary>
        public double normalForce { get; set; }
        
        /// <summary>
        /// moment force in [kNm] input/output unit
        /// </summary>
        public double moment { get; set; }
        
        /// <summary>
        /// shear forc in [kN] input/output unit
        /// </summary>
        public double shearForce { get; set; }

        /// <summary>
        /// transverse pressure in [kPa] input/output unit
        /// </summary>
        public double transversePressure { get; set; }

        /// <summary>
        /// basic ctor
        /// </summary>
        public Loads()
        {
            normalForce = 0;
            moment = 0;
            shearForce = 0;
            transversePressure = 0;
        }

        /// <summary>
        /// copy ctor
        /// </summary>
        /// <param name="sourceLoads"></param>
        public Loads(Loads sourceLoads)
        {
            // Values are copied unchanged; units stay kN, kNm and kPa as documented above.
            normalForce = sourceLoads.normalForce;
            moment = sourceLoads.moment;
            shearForce = sourceLoads.shearForce;
            transversePressure = sourceLoads.transversePressure;
        }
    }
}
