namespace PELMEREX.Project
{
    /// <summary>
    /// class representing dimensions of structure
    /// </summary>
    public class Dimensions : ShortDimensions
    {
        /// <summary>
        /// Length of the structure
        /// </summary>
        public double length { get; set; }

        /// <summary>
        /// width of the support
        /// </summary>
        public double supportWidth { get; set; }

        /// <summary>
        /// height of the support
        /// </summary>
        public double supportHeight { get; set; }

        /// <summary>
        /// basic ctor
        /// </summary>
        public Dimensions()
        {
            // The base constructor runs first, so width 1000 and thickness 250 are also set.
            length = 1000;
            supportWidth = 1000;
            supportHeight = 300;
        }

        /// <summary>
        /// costructor from source
        /// </summary>
        /// <param name="sourceDimensions"></param>
        public Dimensions(Dimensions sourceDimensions)
        {
            // Sets the inherited values directly; the implicit base call has already set the
            // defaults, which are overwritten here.
            thickness = sourceDimensions.thickness;
            width = sourceDimensions.width;
            length = sourceDimensions.length;
            supportWidth = sourceDimensions.supportWidth;
            supportHeight = sourceDimensions.supportHeight;
        }
    }
}
