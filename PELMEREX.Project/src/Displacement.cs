namespace PELMEREX.Project
{
    /// <summary>
    /// Class containing displacement data
    /// </summary>
    public class Displacement
    {
        /// <summary>
        /// width direction
        /// </summary>
        public double yDirection { get; set; }
        /// <summary>
        /// height direction
        /// </summary>
        public double zDirection { get; set; }

        /// <summary>
        ///  basic ctor
        /// </summary>
        public Displacement()
        {
            // Zero means no offset in either direction.
            yDirection = 0;
            zDirection = 0;
        }

        /// <summary>
        /// copy ctor
        /// </summary>
        /// <param name="sourceDisplacement"></param>
        public Displacement(Displacement sourceDisplacement)
        {
            // A null source throws NullReferenceException.
            yDirection = sourceDisplacement.yDirection;
            zDirection = sourceDisplacement.zDirection;
        }
    }
}
