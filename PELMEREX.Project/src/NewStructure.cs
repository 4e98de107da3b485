namespace PELMEREX.Project
{
    /// <summary>
    /// class containing data about new structure
    /// </summary>
    public class NewStructure
    {

        /// <summary>
        /// width, thickness
        /// </summary>
        public ShortDimensions dimensions { get; set; }

        /// <summary>
        /// displacement of the new structure in each direction
        /// </summary>
        public Displacement displacement { get; set; }

        /// <summary>
        /// drilling method
        /// </summary>
        public DrillingMethod drillingMethod { get; set; }

        /// <summary>
        /// upper and bottom layer
        /// </summary>
        public NewLayer upper { get; set; }
        public NewLayer bottom { get; set; }

        /// <summary>
        /// Rebar
        /// </summary>
        public Rebar rebarType { get; set; }

        public ShearReinforcement shearReinforcement { get; set; }

        public EnvelopeTensile envelopeTensile { get; set; }

        public NewStructure()
        {
            // New structure dimensions carry no length or support values, unlike the existing
            // structure.
            dimensions = new ShortDimensions();
            displacement = new Displacement();
            drillingMethod = new DrillingMethod();
            // Both new layers start active, each with default reinforcement of 5 bars of diameter
            // 10.
            upper = new NewLayer();
            bottom = new NewLayer();
            rebarType = new Rebar();
            shearReinforcement = new ShearReinforcement();
            envelopeTensile = new EnvelopeTensile();
        }

        /// <summary>
        /// Deep copy; every part must be non-null in the source, or a NullReferenceException
        /// follows.
        /// </summary>
        public NewStructure(NewStructure sourceStructure)
        {
            dimensions = new ShortDimensions(sourceStructure.dimensions);
            displacement = new Displacement(sourceStructure.displacement);
            drillingMethod = new DrillingMethod(sourceStructure.drillingMethod);
            upper = new NewLayer(sourceStructure.upper);
            bottom = new NewLayer(sourceStructure.bottom);
            rebarType = new Rebar(sourceStructure.rebarType);
            shearReinforcement = new ShearReinforcement(sourceStructure.shearReinforcement);
            // The envelope copy includes the enabled flag and the spacing value.
            envelopeTensile = new EnvelopeTensile(sourceStructure.envelopeTensile);
        }
    }

    /// <summary>
    /// Class representing drilling method of new structure
    /// </summary>
    public class DrillingMethod
    {
        /// <summary>
        /// id of drilling
        /// </summary>
        public int drillingID { get; set; }

        /// <summary>
        /// drilling method with compressed air (AID system)
        /// </summary>
        public bool drillingAID { get; set; }

        /// <summary>
        /// drilling method
        /// </summary>
        public string method { get; set; }

        /// <summary>
        /// default ctor
        /// </summary>
        public DrillingMethod()
        {
            // ID 0 with an empty method name is the unselected state.
            drillingID = 0;
            drillingAID = false;
            method = string.Empty;
        }

        /// <summary>
        /// source ctor
        /// </summary>
        /// <param name="sourceDrillingMethod"></param>
        public DrillingMethod(DrillingMethod sourceDrillingMethod)
        {
            drillingID = sourceDrillingMethod.drillingID;
            drillingAID = sourceDrillingMethod.drillingAID;
            method = sourceDrillingMethod.method;
        }
    }
}
