namespace PELMEREX.Project
{
    /// <summary>
    /// class containing reinforcement data
    /// </summary>
    public class ReinforcementData
    {
        /// <summary>
        /// does reinforcement item active(is it being accounted in calculations)
        /// </summary>
        public bool active { get; set; }
        /// <summary>
        /// diameter of reinforcement
        /// </summary>
        public double diameter { get; set; }
        /// <summary>
        /// how the reinforcement amount is entered
        /// default = 0 => NUMBER
        /// 1 => SPACING
        /// </summary>
        public InputType inputType { get; set; }
        /// <summary>
        /// spacing of bars
        /// </summary>
        public int ss { get; set; }
        /// <summary>
        /// number of bars
        /// </summary>
        public int n { get; set; }
        /// <summary>
        /// factor of development length
        /// </summary>
        public double fbd { get; set; }
        /// <summary>
        /// alpha factor of length
        /// </summary>
        public double alphalb { get; set; }
        /// <summary>
        /// concrete cover on sides of structure
        /// </summary>
        public double sideConcreteCover { get; set; }
        /// <summary>
        /// concrete cover on rear side of structure
        /// </summary>
        public double ConcreteCover { get; set; }

        /// <summary>
        /// Basic Reinforcement Data Constructor
        /// </summary>
        public ReinforcementData()
        {
            // The reinforcement is counted in calculations by default.
            active = true;
            // NUMBER mode uses n, SPACING mode uses ss; both are always stored, so switching modes
            // keeps the other value.
            inputType = InputType.NUMBER;
            // Defaults are diameter 10, spacing 200 and 5 bars.
            diameter = 10;
            ss = 200;
            n = 5;
            // fbd and alphalb default to 1, so a fresh layer has no reduction from them.
            fbd = 1;
            alphalb = 1;
            // Both covers default to 50.
            sideConcreteCover = 50;
            ConcreteCover = 50;
        }

        /// <summary>
        /// Source Data Reinforcement Constructor
        /// </summary>
        /// <param name="sourceReinforcementData"></param>
        public ReinforcementData(ReinforcementData sourceReinforcementData)
        {
            active = sourceReinforcementData.active;
            // Both amount fields are copied whatever the input type, so the inactive one survives
            // a round trip.
            inputType = sourceReinforcementData.inputType;
            diameter = sourceReinforcementData.diameter;
            ss = sourceReinforcementData.ss;
            n = sourceReinforcementData.n;
            fbd = sourceReinforcementData.fbd;
            alphalb = sourceReinforcementData.alphalb;
            sideConcreteCover = sourceReinforcementData.sideConcreteCover;
            ConcreteCover = sourceReinforcementData.ConcreteCover;
        }
    }

    /// <summary>
    /// reinforcement input data check - define input data
    /// default = 0 => NUMBER,
    /// 1 => SPACING
    /// </summary>
    public enum InputType
    {
        /// <summary>
        /// Stored as 0 and 1 in JSON; keep this order for saved files to load correctly.
        /// </summary>
        NUMBER,
        SPACING
    }
}
