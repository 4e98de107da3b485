/*
 * Holds the loads and results of an anchor-group check as public fields, with no logic beyond
 * constructors. CalcData is the root: it carries per-anchor load lists, two totals, an index, one
 * object per tension and shear failure mode, and a combined-utilization object. The cone,
 * splitting and combined modes each keep a few shared values and a list of group objects, and each
 * group has its own decimal record of characteristic values. Constructors set every list to a new
 * empty instance, strings to empty and numbers to zero. The exceptions are winningAnchorIndex,
 * which starts at -1, and alphagap and alphaseis in the two decimal records that have them, which
 * start at 1.
 */
using System.Collections.Generic;

namespace PELRETIX.Data
{
    public class CalcData
    {
        public List<double> loadOnPoliVertex;

        //tension
        //tension load on anchor
        //respected to polygon centerpoint
        public List<double> tensionLoadOnAnchor;

        //shear
        //shear load on anchor in global XY axis
        public List<double> ShearLoadX;
        public List<double> ShearLoadY;
        //shear load on anchor in local X axis
        public List<double> ShearOnAnchor;
        //shear load angle local X axis
        public List<double> ShearAngleOnAnchor;
        /// <summary>
        /// Totals start at 0; nothing in these types keeps them in step with the per-anchor lists.
        /// </summary>
        public double vgsdtot;
        public double alphatot;
        /// <summary>
        /// A value of -1 means no anchor has been picked yet. Code using it as a list index must
        /// check for -1 first, because the List indexer throws ArgumentOutOfRangeException on a
        /// negative index.
        /// </summary>
        public int winningAnchorIndex;

        //tension failures

        public ConcreteConeFailure tensionConcreteConeFailure;
        public SplittingFailure tensionsplittingFailure;
        public CombinedFailure tensionCombinedFailure;
        public TensionSteelFailure tensionSteelFailure;
        public TensionPulloutFailure tensionPulloutFailure;
        

        //shear failures
        public ConcreteConeFailure shearConcreteConeFailure;
        public CombinedFailure shearCombinedFailure;
        public ShearPryoutFailure shearPryoutFailure;
        /// <summary>
        /// Starts empty; each FailureBody added here builds its own ConcreteEdgeFailureValue when
        /// it is constructed.
        /// </summary>
        public List<FailureBody> shearFailBodyList;
        public ShearSteelFailure shearSteelFailure;
        public ShearLeverArmSteelFailure shearLeverSteelFailure;

        //Combined Failures
        public CombinedUtilizationFactors totalCombined;

        /// <summary>
        /// Builds the whole object tree at once, so every nested failure object and list exists
        /// before any step writes into it.
        /// </summary>
        public CalcData()
        {
            loadOnPoliVertex = new List<double>();
            tensionLoadOnAnchor = new List<double>();
            ShearLoadX = new List<double>();
            ShearLoadY = new List<double>();
            ShearOnAnchor = new List<double>();
            ShearAngleOnAnchor = new List<double>();
            vgsdtot = 0;
            alphatot = 0;
            winningAnchorIndex = -1;

            // The tension and shear cone objects, like the two CombinedFailure fields, are
            // separate instances of one type, so filling one side leaves the other at its
            // defaults.
            tensionConcreteConeFailure = new ConcreteConeFailure();
            tensionsplittingFailure = new SplittingFailure();
            tensionCombinedFailure = new CombinedFailure();
            tensionSteelFailure = new TensionSteelFailure();
            tensionPulloutFailure = new TensionPulloutFailure();
            

            shearConcreteConeFailure = new ConcreteConeFailure();
            shearCombinedFailure = new CombinedFailure();
            shearPryoutFailure = new ShearPryoutFailure();
            shearFailBodyList = new List<FailureBody>();
            shearSteelFailure = new ShearSteelFailure();
            shearLeverSteelFailure = new ShearLeverArmSteelFailure();

            totalCombined = new CombinedUtilizationFactors();
        }
    }

    /// <summary>
    /// Shared cone values are stored here once, while each anchor group gets its own entry in
    /// concreteConeFailureGroup.
    /// </summary>
    public class ConcreteConeFailure
    {
        //concrete cone failure
        public double hdeff;
        public double sdcrn;
        public double cdcrn;
        public double a0cn;
        public List<ConcreteConeFailureGroup> concreteConeFailureGroup;

        public ConcreteConeFailure()
        {
            hdeff = 0;
            sdcrn = 0;
            cdcrn = 0;
            a0cn = 0;
            concreteConeFailureGroup = new List<ConcreteConeFailureGroup>();
        }
    }
    /// <summary>
    /// TensConFailVal is created with the group, so it is never null on a new group. It holds
    /// decimals while the group's own fields are doubles, so moving a value between them needs an
    /// explicit cast in either direction.
    /// </summary>
    public class ConcreteConeFailureGroup
    {
        public ConcreteConeFailureValues TensConFailVal;
        public double acn;
        /// <summary>
        /// Each group builds its own list, so two groups share one id list only if code assigns the
        /// same instance to both.
        /// </summary>
        public List<int> anchorId;
        //Centroid values
        public double gcdxp;
        public double gcdxn;
        public double gcdyp;
        public double gcdyn;
        public double enx;
        public double eny;
        public double nsdg;
        public double vsdg;
        public double betanccone;

        public ConcreteConeFailureGroup()
        {
            TensConFailVal = new ConcreteConeFailureValues();
            acn = 0;
            anchorId = new List<int>();
            //Centroid values
            gcdxp = 0;
            gcdxn = 0;
            gcdyp = 0;
            gcdyn = 0;
            enx = 0;
            eny = 0;
            nsdg = 0;
            vsdg = 0;
            betanccone = 0;
        }
    }
    /// <summary>
    /// Same layout as ConcreteConeFailure, with split-specific names for three of the shared values
    /// and a0cn under the same name.
    /// </summary>
    public class SplittingFailure
    {
        public double hdeffsp;
        public double sdcrsp;
        public double cdcrsp;
        public double a0cn;
        public List<SplittingFailureGroup> splittingFailureGroup;

        public SplittingFailure()
        {
            hdeffsp = 0;
            sdcrsp = 0;
            cdcrsp = 0;
            a0cn = 0;
            splittingFailureGroup = new List<SplittingFailureGroup>();
        }
    }
    /// <summary>
    /// TensSplFailVal is a SplittingFailureValues, which has nrksp and psihsp but no alphagap or
    /// alphaseis, unlike the cone record.
    /// </summary>
    public class SplittingFailureGroup
    {
        public SplittingFailureValues TensSplFailVal;
        public double acn;
        public List<int> anchorId;
        //Centroid values
        public double gcdxp;
        public double gcdxn;
        public double gcdyp;
        public double gcdyn;
        public double enx;
        public double eny;
        public double nsdg;
        public double vsdg;
        public double betansplit;

        public SplittingFailureGroup()
        {
            TensSplFailVal = new SplittingFailureValues();
            acn = 0;
            anchorId = new List<int>();
            //Centroid values
            gcdxp = 0;
            gcdxn = 0;
            gcdyp = 0;
            gcdyn = 0;
            enx = 0;
            eny = 0;
            nsdg = 0;
            vsdg = 0;
            betansplit = 0;
        }
    }
    /// <summary>
    /// Same fields as ConcreteConeFailure; its groups differ from cone groups by the extra s value.
    /// </summary>
    public class CombinedFailure
    {
        public double hdeff;
        public double sdcrn;
        public double cdcrn;
        public double a0cn;
        public List<CombinedFailureGroup> combinedFailureGroup;

        public CombinedFailure()
        {
            hdeff = 0;
            sdcrn = 0;
            cdcrn = 0;
            a0cn = 0;
            combinedFailureGroup = new List<CombinedFailureGroup>();
        }
    }
    public class CombinedFailureGroup
    {
        /// <summary>
        /// Uses the same ConcreteConeFailureValues record type as the cone group, so its alphagap
        /// and alphaseis also start at 1.
        /// </summary>
        public ConcreteConeFailureValues TensCombFailVal;
        public double acn;
        public List<int> anchorId;
        //Centroid values
        public double gcdxp;
        public double gcdxn;
        public double gcdyp;
        public double gcdyn;
        public double enx;
        public double eny;
        public double nsdg;
        public double vsdg;
        public double s;
        public double betancombined;

        public CombinedFailureGroup()
        {
            TensCombFailVal = new ConcreteConeFailureValues();
            acn = 0;
            anchorId = new List<int>();
            //Centroid values
            gcdxp = 0;
            gcdxn = 0;
            gcdyp = 0;
            gcdyn = 0;
            enx = 0;
            eny = 0;
            nsdg = 0;
            vsdg = 0;
            s = 0;
            betancombined = 0;
        }
    }

    /// <summary>
    /// closeEdge starts as an empty string rather than null, so comparing or reading it is possible
    /// before any value is set.
    /// </summary>
    public class FailureBody
    {
        public ConcreteEdgeFailureValue shearEdgeFailureVal;
        public string closeEdge;
        /// <summary>
        /// involvedAnchorId and anchorId are two separate lists, both created empty by the
        /// constructor.
        /// </summary>
        public List<int> involvedAnchorId;
        public List<int> anchorId;
        public double c1;
        public double c2;
        public double a0cv;
        public double acv;
        public double vsdg;
        public double alphav;
        public double ev;
        public double betasedge;

        public FailureBody()
        {
            shearEdgeFailureVal = new ConcreteEdgeFailureValue();
            closeEdge = "";
            involvedAnchorId = new List<int>();
            anchorId = new List<int>();
            c1 = 0;
            c2 = 0;
            a0cv = 0;
            acv = 0;
            vsdg = 0;
            alphav = 0;
            ev = 0;
            betasedge = 0;
        }
    }

    /// <summary>
    /// Here alphagap and alphaseis start at 0, not 1 as in the decimal records, so a product that
    /// uses them before they are set comes out as 0.
    /// </summary>
    public class ShearSteelFailure
    {
        public List<double> betasSteel;
        public double gammavrks;
        public double vrks;
        public double k51;
        //betas for the most ecxenrticly loaded anchor
        public double alphagap;
        public double alphaseis;

        public ShearSteelFailure()
        {
            betasSteel = new List<double>();
            gammavrks = 0;
            vrks = 0;
            k51 = 0;
            alphagap = 0;
            alphaseis = 0;
        }
    }
    public class ShearLeverArmSteelFailure
    {
        /// <summary>
        /// betasSfla, vrksla and vrds are lists that start empty, while m0rks, gammam0rks and
        /// alpham are single values starting at 0.
        /// </summary>
        public List<double> betasSfla;
        public double gammam0rks;
        public List<double> vrksla;
        public List<double> vrds;
        public double m0rks;
        public double alpham;

        public ShearLeverArmSteelFailure()
        {
            betasSfla = new List<double>();
            gammam0rks = 0;
            vrksla = new List<double>();
            vrds = new List<double>();
            m0rks = 0;
            alpham = 0;
        }
    }

    /// <summary>
    /// alphaseis starts at 0 here, like the other numeric fields of this type.
    /// </summary>
    public class TensionSteelFailure
    {
        public List<double> betanSteel;
        public double gammanrks;
        public double nrks;
        //betas for the most ecxenrticly loaded anchor
        public double alphaseis;

        public TensionSteelFailure()
        {
            betanSteel = new List<double>();
            gammanrks = 0;
            nrks = 0;
            alphaseis = 0;
        }
    }

    /// <summary>
    /// psic is not assigned in the constructor, so it keeps the C# default of 0, like the other
    /// values set to 0 there.
    /// </summary>
    public class TensionPulloutFailure
    {
        public List<double> betanPullout;
        public double gammanrkp;
        public double local_nrkp;
        public double psic;
        //betas for the most ecxenrticly loaded anchor
        public double alphaseis;

        public TensionPulloutFailure()
        {
            betanPullout = new List<double>();
            gammanrkp = 0;
            local_nrkp = 0;
            alphaseis = 0;
        }
    }

    /// <summary>
    /// calculated starts false. scefMaxId is a ushort, limited to 0 through 65535; it starts at 0,
    /// which is also a valid value, so unlike winningAnchorIndex it cannot mark "not yet set" by
    /// itself.
    /// </summary>
    public class ConcreteEdgeFailureValue
    {
        public decimal gammavrkc;
        public decimal vrkc;
        public decimal v0rkc;
        public decimal acv;
        public decimal psisv;
        public decimal psihv;
        public decimal psialphav;
        public decimal psiecv;
        public decimal psirev;
        public decimal a0cv;
        public ushort scefMaxId;
        public decimal alphaseis;
        public decimal alphagap;
        public bool calculated;

        public ConcreteEdgeFailureValue()
        {
            gammavrkc = 0.0m;
            vrkc = 0.0m;
            v0rkc = 0.0m;
            acv = 0.0m;
            psisv = 0.0m;
            psihv = 0.0m;
            psialphav = 0.0m;
            psiecv = 0.0m;
            psirev = 0.0m;
            a0cv = 0.0m;
            scefMaxId = 0;
            calculated = false;
            // alphagap and alphaseis start at 1, while every other number in this record starts at
            // 0.
            alphagap = 1.0m;
            alphaseis = 1.0m;
        }
    }
    public class ConcreteConeFailureValues
    {
        public decimal n0rkc;
        public decimal a0cn;
        public decimal acn;
        public decimal psisn;
        public decimal psiucrn;
        public decimal nrkc;
        public decimal psiren;
        public decimal psiecn;
        public decimal psignp;
        /// <summary>
        /// tccfMaxId is a ushort, so it holds only 0 through 65535 and starts at 0.
        /// </summary>
        public ushort tccfMaxId;
        public decimal alphaseis = new decimal(1);
        public decimal alphagap = new decimal(1);

        public ConcreteConeFailureValues()
        {
            n0rkc = new decimal(0);
            a0cn = new decimal(0);
            acn = new decimal(0);
            psisn = new decimal(0);
            psiucrn = new decimal(0);
            psignp = new decimal(0);
            nrkc = new decimal(0);
            psiren = new decimal(0);
            psiecn = new decimal(0);
            tccfMaxId = 0;
            alphagap = new decimal(1);
            alphaseis = new decimal(1);//gap * seismic
        }
    }
    /// <summary>
    /// Every value starts at zero, including tspMaxId; unlike the cone record, this type has no
    /// alpha factors.
    /// </summary>
    public class SplittingFailureValues
    {
        public decimal n0rkc;
        public decimal a0cn;
        public decimal acn;
        public decimal psisn;
        public decimal psiucrn;
        public decimal psihsp;
        public decimal psiren;
        public decimal psiecn;
        public decimal nrksp;
        public ushort tspMaxId;

        public SplittingFailureValues()
        {
            n0rkc = new decimal(0);
            a0cn = new decimal(0);
            acn = new decimal(0);
            psisn = new decimal(0);
            psiucrn = new decimal(0);
            psihsp = new decimal(0);
            psiren = new decimal(0);
            psiecn = new decimal(0);
            nrksp = new decimal(0);
            tspMaxId = 0;
        }
    }

    /// <summary>
    /// origin starts as an empty string and betasPryout as an empty list; alphagap and alphaseis
    /// start at 0 here, as in the steel types.
    /// </summary>
    public class ShearPryoutFailure
    {
        public string origin;
        public List<double> betasPryout;
        public double gammavrkcp;
        public double k3;
        public double nrkc;
        public double nrkpb;
        //betas for the most ecxenrticly loaded anchor
        public double alphagap;
        public double alphaseis;

        public ShearPryoutFailure()
        {
            origin = "";
            betasPryout = new List<double>();
            gammavrkcp = 0;
            k3 = 0;
            nrkc = 0;
            nrkpb = 0;
            alphagap = 0;
            alphaseis = 0;
        }
    }
}
