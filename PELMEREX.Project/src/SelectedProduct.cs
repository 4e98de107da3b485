using System.Collections.Generic;

namespace PELMEREX.Project
{
    /// <summary>
    /// Mix of public fields and no-argument defaults; the field initializers run in every
    /// constructor, including the copy one.
    /// </summary>
    public class SelectedProduct
    {
        // TAB 1 - user input
            public int familyID;
            // development length
                public double length = 1;
            // diameter between connections
                public double dinter = 6;
            // distance for length coeficient
                public double a1 = 1;
                /// <summary>
                /// All six distance coefficients default to 1.
                /// </summary>
                public double a2 = 1;
                public double b1 = 1;
                public double b2 = 1;
                public double c1 = 1;
                public double c2 = 1;
            // temperature at the anchor
                public double anchorTempShortTerm = 30;
                /// <summary>
                /// These defaults of 30 are separate from ExistingStructure.temp, which defaults to
                /// 40 short term and 24 long term.
                /// </summary>
                public double anchorTempLongTerm = 30;
            // name
            public string name;
            // type
            public string type;
            // primary relevant approval
            public string approval = "";
            // image ID
            public int imgID;
            // installation drawing ID
            public int installationDrawingID;
            // installation data
            public List<InstallationData> instData;
            // primary text description
            public string primaryText;

        // values for DWG plugin
        public decimal brushDiameter;
        /// <summary>
        /// Same field names as in NewLayer, but these are distinct values held on the product.
        /// </summary>
        public double drillBitDiam;
        public double lvmax;

        /// <summary>
        /// Basic constructor
        /// </summary>
        public SelectedProduct()
        {
            // The list is always non-null after construction, so callers may add to it without a
            // null check.
            instData = new List<InstallationData>();
        }

        /// <summary>
        /// Basic constructor with pre-selected family
        /// </summary>
        public SelectedProduct(int id)
        {
            instData = new List<InstallationData>();
            // Only the family is set; the other fields keep their initializer defaults.
            familyID = id;
        }

        /// <summary>
        /// Constructor from source product
        /// </summary>
        /// <param name="sourceProduct"></param>
        public SelectedProduct(SelectedProduct sourceProduct)
        {
            // Each installation data row is copied, so the new product has rows of its own.
            instData = sourceProduct.instData.ConvertAll(x => new InstallationData { Rebar_diam = x.Rebar_diam, Drill_bit_diam = x.Drill_bit_diam, Max_embed_depth = x.Max_embed_depth, Brush_diameter = x.Brush_diameter });
            familyID = sourceProduct.familyID;
            length = sourceProduct.length;
            dinter = sourceProduct.dinter;
            a1 = sourceProduct.a1;
            a2 = sourceProduct.a2;
            b1 = sourceProduct.b1;
            b2 = sourceProduct.b2;
            c1 = sourceProduct.c1;
            c2 = sourceProduct.c2;
            anchorTempShortTerm = sourceProduct.anchorTempShortTerm;
            anchorTempLongTerm = sourceProduct.anchorTempLongTerm;
            name = sourceProduct.name;
            type = sourceProduct.type;
            approval = sourceProduct.approval;
            imgID = sourceProduct.imgID;
            installationDrawingID = sourceProduct.installationDrawingID;
            primaryText = sourceProduct.primaryText;
            brushDiameter = sourceProduct.brushDiameter;
            drillBitDiam = sourceProduct.drillBitDiam;
            lvmax = sourceProduct.lvmax;
        }
    }

    /// <summary>
    /// Class for values of installation data
    /// </summary>
    public class InstallationData
    {
        public int Rebar_diam;
        public int Drill_bit_diam;
        public int Max_embed_depth;
        public decimal Brush_diameter;

        /// <summary>
        /// Needed by JSON deserialization of the instData list.
        /// </summary>
        public InstallationData()
        {

        }
    }
}
