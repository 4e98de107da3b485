/*
 * Describes one reinforcement layer of the existing structure and adds a straight flag to the
 * shared layer fields; ExistingStructure creates an upper and a bottom instance and deep-copies
 * them through the copy constructor.
 */
namespace PELMEREX.Project
{
    public class ExistingLayer : Layer
    {
        /// <summary>
        /// straight or bended
        /// </summary>
        public bool straight { get; set; }

        /// <summary>
        /// Basic ctor
        /// </summary>
        public ExistingLayer()
        {
            // Existing layers start inactive, whereas NewLayer starts active.
            active = false;
            longitudinal = new ReinforcementData();
            transverse = new ReinforcementData();
            bondCondition = BondCondition.GOOD;
            straight = true;
        }

        /// <summary>
        /// Copy ctor
        /// </summary>
        /// <param name="sourceLayer"></param>
        public ExistingLayer(ExistingLayer sourceLayer)
        {
            active = sourceLayer.active;
            longitudinal = new ReinforcementData(sourceLayer.longitudinal);
            transverse = new ReinforcementData(sourceLayer.transverse);
            bondCondition = sourceLayer.bondCondition;
            straight = sourceLayer.straight;
        }
    }
}
