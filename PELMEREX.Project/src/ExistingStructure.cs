namespace PELMEREX.Project
{
    /// <summary>
    /// class containing data about existing structure/original state before strengthening
    /// </summary>
    public class ExistingStructure
    {
        /// <summary>
        /// existing structure strength class
        /// </summary>
        public string strengthClass { get; set; }

        /// <summary>
        /// Dimensions
        /// </summary>
        public Dimensions dimensions { get; set; }

        /// <summary>
        /// temperature
        /// </summary>
        public Temperature temp { get; set; }

        /// <summary>
        /// upper and bottom layer
        /// </summary>
        public ExistingLayer upper { get; set; }
        public ExistingLayer bottom { get; set; } 
        
        /// <summary>
        /// Rebar
        /// </summary>
        public Rebar rebarType { get; set; }

        /// <summary>
        /// should software physically check the existing reinforcement
        /// </summary>
        public bool verificationRequired { get; set; }

        /// <summary>
        /// cover to the front face - distance from front face to the rear face
        /// to estimate eventual stink bars etc.
        /// </summary>
        public double coverToFrontFace { get; set; }

        /// <summary>
        /// Basic constructor
        /// </summary>
        public ExistingStructure()
        {
            // Empty strength class means none chosen yet; a copy carries it over as is.
            strengthClass = "";
            dimensions = new Dimensions();
            temp = new Temperature();
            upper = new ExistingLayer();
            bottom = new ExistingLayer();
            rebarType = new Rebar();
            // Checking existing reinforcement is on by default.
            verificationRequired = true;
            // Default cover to the front face is 30.
            coverToFrontFace = 30;
        }

        /// <summary>
        /// Costructor from source
        /// </summary>
        /// <param name="sourceStructure"></param>
        public ExistingStructure(ExistingStructure sourceStructure)
        {
            // Child objects are copied through their own copy constructors, so the copy shares no
            // mutable part with the source.
            strengthClass = sourceStructure.strengthClass;
            // A null part in the source throws NullReferenceException here, since the copy
            // constructors dereference their argument.
            dimensions = new Dimensions(sourceStructure.dimensions);
            temp = new Temperature(sourceStructure.temp);
            upper = new ExistingLayer(sourceStructure.upper);
            bottom = new ExistingLayer(sourceStructure.bottom);
            rebarType = new Rebar(sourceStructure.rebarType);
            verificationRequired = sourceStructure.verificationRequired;
            coverToFrontFace = sourceStructure.coverToFrontFace;
        }
    }
}
