namespace PELMEREX.Project
{
    /// <summary>
    /// Temperature class for short and long term temperature
    /// </summary>
    public class Temperature
    {
        /// <summary>
        /// short term temperature at the anchor
        /// </summary>
        public int shortTerm { get; set; }       
        
        /// <summary>
        /// long term temperature at the anchor
        /// </summary>
        public int longTerm { get; set; }

        /// <summary>
        /// basic ctor
        /// </summary>
        public Temperature()
        {
            // Whole degrees only, since the properties are int; defaults are 40 short term and 24
            // long term.
            shortTerm = 40;
            longTerm = 24;
        }

        /// <summary>
        /// copy ctor
        /// </summary>
        /// <param name="sourceTemperature"></param>
        public Temperature(Temperature sourceTemperature)
        {
            // A null source throws NullReferenceException.
            shortTerm = sourceTemperature.shortTerm;
            longTerm = sourceTemperature.longTerm;
        }
    }
}
