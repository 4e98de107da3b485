/*
 * Describes one reinforcement layer of the new structure and adds installation length settings
 * plus three values that SelectedProduct also holds; NewStructure creates an upper and a bottom
 * instance and copies them field by field.
 */
namespace PELMEREX.Project
{
    public class NewLayer : Layer
    {
        /// <summary>
        /// is installation length manually active or passive (computed automatically)
        /// </summary>
        public bool installationLengthActive;

        /// <summary>
        /// installation length in mm (if active)
        /// </summary>
        public double installationLength { get; set; }

        /// <summary>
        /// brushDiameter is decimal, like Brush_diameter in InstallationData, while the drill bit
        /// and lvmax values are double.
        /// </summary>
        public decimal brushDiameter;
        public double drillBitDiam;
        public double lvmax;

        /// <summary>
        /// Basic ctor
        /// </summary>
        public NewLayer()
        {
            active = true;
            longitudinal = new ReinforcementData();
            transverse = new ReinforcementData();
            bondCondition = BondCondition.GOOD;
            // installationLength is not set here and keeps its default of 0, since the manual flag
            // starts false.
            installationLengthActive = false;
            brushDiameter = 0;
            drillBitDiam = 0;
            lvmax = 0;
        }

        /// <summary>
        /// Copy ctor
        /// </summary>
        /// <param name="sourceLayer"></param>
        public NewLayer(NewLayer sourceLayer)
        {
            active = sourceLayer.active;
            // Both ReinforcementData objects are rebuilt, so the copy shares no reinforcement data
            // with the source.
            longitudinal = new ReinforcementData(sourceLayer.longitudinal);
            transverse = new ReinforcementData(sourceLayer.transverse);
            bondCondition = sourceLayer.bondCondition;
            installationLengthActive = sourceLayer.installationLengthActive;
            installationLength = sourceLayer.installationLength;
            brushDiameter = sourceLayer.brushDiameter;
            drillBitDiam = sourceLayer.drillBitDiam;
            lvmax = sourceLayer.lvmax;
        }
    }
}
