using System;
using System.IO;
using Newtonsoft.Json;

namespace PELMEREX.Project
{
    /// <summary>
    /// This class contains base class object for JSON serialization of input data
    /// </summary>
    public class Base
    {
        /// <summary>
        /// member for preselected application type 
        /// </summary>
        public ApplicationType applicationType;

        /// <summary>
        /// member object for selected product class
        /// </summary>
        public SelectedProduct selectedProduct;

        /// <summary>
        /// member object for existing structure class
        /// </summary>
        public ExistingStructure existingStructure;

        /// <summary>
        /// member object for new structure class
        /// </summary>
        public NewStructure newStructure;

        /// <summary>
        /// member object for loads class
        /// </summary>
        public Loads loads;

        /// <summary>
        /// member for design method
        /// possible values are "Standard", "Yield", "Fire"
        /// </summary>
        public DesignMethod designMethod;

        /// <summary>
        /// member object for project note class 
        /// </summary>
        public ProjectNote projectNote;

        /// <summary>
        /// base constructor
        /// </summary>
        /// <param name="at">Application type</param>
        public Base(ApplicationType at)
        {
            // Only this constructor sets the application type; the parameterless one leaves it at
            // the enum default, SLAB_TO_SLAB.
            applicationType = at;
            // Every part is created here so that no member is null right after construction and
            // copy constructors can dereference them.
            selectedProduct = new SelectedProduct();
            existingStructure = new ExistingStructure();
            newStructure = new NewStructure();
            loads = new Loads();
            designMethod = DesignMethod.STANDARD;
            projectNote = new ProjectNote();
        }

        /// <summary>
        /// base constructor
        /// </summary>
        /// <param name="sourceBase">object of class Base as source data</param>
        public Base(Base sourceBase)
        {
            // Deep copy: each part is rebuilt through its own copy constructor, so editing the
            // copy never changes the source.
            applicationType = sourceBase.applicationType;
            selectedProduct = new SelectedProduct(sourceBase.selectedProduct);
            existingStructure = new ExistingStructure(sourceBase.existingStructure);
            newStructure = new NewStructure(sourceBase.newStructure);
            loads = new Loads(sourceBase.loads);
            designMethod = sourceBase.designMethod;
            projectNote = new ProjectNote(sourceBase.projectNote);
        }

        /// <summary>
        /// base constructor
        /// </summary>
        public Base()
        {
            // Used by JSON deserialization; applicationType is not set here and stays SLAB_TO_SLAB
            // unless the file supplies it.
            selectedProduct = new SelectedProduct();
            existingStructure = new ExistingStructure();
            newStructure = new NewStructure();
            loads = new Loads();
            designMethod = DesignMethod.STANDARD;
            projectNote = new ProjectNote();
        }

        /// <summary>
        /// save method - serialize from structured data to text output
        /// </summary>
        /// <param name="filename">file path + name</param>
        /// <returns></returns>
        public bool Save(string filename)
        {
            // An existing file is overwritten. The writer is not in a using block, so an exception
            // while serializing leaves the file handle open.
            StreamWriter writer = new StreamWriter(filename);
            // Serializes public fields and public properties alike, so every member declared
            // public ends up in the file.
            string serializedText = JsonConvert.SerializeObject(this);
            writer.WriteLine(serializedText);
            writer.Close();
            // Always returns true; failures surface as exceptions, unlike Load, which reports them
            // through false.
            return true;
        }

        /// <summary>
        /// load method - open JSON file and perform serialization from text to structured data
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public bool Load(string filename)
        {
            try
            {
                StreamReader reader = new StreamReader(filename);
                string serializedText = reader.ReadToEnd();
                // The text is read whole, so the reader is closed before parsing, which may throw.
                reader.Close();
                // Deserialization goes through the parameterless constructor, so parts missing
                // from the file keep their default values.
                Base loadedBase = JsonConvert.DeserializeObject<Base>(serializedText);

                applicationType = loadedBase.applicationType;
                // Parts are copied from the loaded object rather than assigned, so the loaded
                // graph is not shared with this instance.
                selectedProduct = new SelectedProduct(loadedBase.selectedProduct);
                existingStructure = new ExistingStructure(loadedBase.existingStructure);
                newStructure = new NewStructure(loadedBase.newStructure);
                loads = new Loads(loadedBase.loads);
                designMethod = loadedBase.designMethod;
                projectNote = new ProjectNote(loadedBase.projectNote);
                return true;
            }
            catch (Exception ex)
            {
                // Any error, such as a missing file or invalid JSON, is only written to the
                // console and reported as false, and fields assigned before the failure keep their
                // new values.
                Console.WriteLine(ex.Message);
                return false;
            }
        }
    }

    /// <summary>
    /// According to preselected application type in which structure is existing
    /// </summary>
    public enum ApplicationType
    {
        /// <summary>
        /// Explicit values matter because enums are stored in JSON as integers; renumbering would
        /// change the meaning of saved files.
        /// </summary>
        SLAB_TO_SLAB = 0,
        SLAB_TO_SLAB_SUPPORT = 1,
        SLAB_TO_WALL = 2,
        WALL_EXTENSION = 3,
        FUNDATION = 4
    }

    /// <summary>
    /// bonding conditions
    /// </summary>
    public enum BondCondition
    {
        /// <summary>
        /// GOOD is the zero value, so it is the default for any layer whose file leaves the field
        /// out.
        /// </summary>
        GOOD,
        POOR
    }

    /// <summary>
    /// design method
    /// </summary>
    public enum DesignMethod
    {
        /// <summary>
        /// Stored as integers in JSON, so reordering these members changes how saved projects are
        /// read back.
        /// </summary>
        STANDARD,
        YIELD,
        FIRE
    }
}
