namespace PELMEREX.Project
{
    /// <summary>
    /// Base of Dimensions; the new structure uses only width and thickness.
    /// </summary>
    public class ShortDimensions
    {
        /// <summary>
        /// width of the structure
        /// </summary>
        public double width { get; set; }

        /// <summary>
        /// thickness of the structure
        /// </summary>
        public double thickness { get; set; }

        /// <summary>
        /// Basic ctor
        /// </summary>
        public ShortDimensions()
        {
            // Defaults are 1000 wide and 250 thick.
            width = 1000;
            thickness = 250;
        }

        /// <summary>
        /// Copy ctor
        /// </summary>
        /// <param name="sourceShortDimensions"></param>
        public ShortDimensions(ShortDimensions sourceShortDimensions)
        {
            // Copies only these two values; a Dimensions passed here loses length and support
            // sizes.
            width = sourceShortDimensions.width;
            thickness = sourceShortDimensions.thickness;
        }
    }
}
