namespace PELMEREX.Project
{
    /// <summary>
    /// Shear reinforcement is on by default, with the strut angle starting at its 45° bound.
    /// </summary>
    public class ShearReinforcement
    {
        /// <summary>
        /// check if shear reinforcement is enabled
        /// </summary>
        public bool enabled { get; set; }
        /// <summary>
        /// Strut angle between defined value and 45°
        /// </summary>
        public double strutAngle { get; set; }

        /// <summary>
        /// Basic ctor
        /// </summary>
        public ShearReinforcement()
        {
            // Enabled by default, unlike EnvelopeTensile.
            enabled = true;
            // The default 45 is the upper end of the documented range.
            strutAngle = 45;
        }

        /// <summary>
        /// Source ctor
        /// </summary>
        /// <param name="sourceShearReinforcement"></param>
        public ShearReinforcement(ShearReinforcement sourceShearReinforcement)
        {
            enabled = sourceShearReinforcement.enabled;
            strutAngle = sourceShearReinforcement.strutAngle;
        }
    }
}
