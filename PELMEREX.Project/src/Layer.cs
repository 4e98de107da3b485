namespace PELMEREX.Project
{
    /// <summary>
    /// Abstract class Layer, which contains data about one layer of reinforcement
    /// bot existing and new
    /// </summary>
    public abstract class Layer
    {
        /// <summary>
        /// if this layer is active at all - should software consider this layer?
        /// </summary>
        public bool active { get; set; }

        /// <summary>
        /// longitudinal and transverse reinforcement
        /// </summary>
        public ReinforcementData longitudinal { get; set; }
        /// <summary>
        /// Derived constructors must assign both; the base class leaves them null.
        /// </summary>
        public ReinforcementData transverse { get; set; }

        /// <summary>
        /// bond condition
        /// </summary>
        public BondCondition bondCondition { get; set; }
    }
}
