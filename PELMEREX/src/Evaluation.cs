/*
 * Computes the bar forces in the new structure's longitudinal reinforcement and then picks, for
 * each layer, a splice check, an anchorage check or neither. StartEvaluation is the only entry
 * point and runs the steps in order: concrete data, vertices, bar coordinates and cover, bar
 * forces, and then how tension passes to the existing bars. For axial force and moment,
 * ACPVerifySLE finds a linear stress plane by fixed-point iteration: each pass cuts the section
 * polygon along the last plane, recomputes the homogenised section properties and solves the plane
 * again. All working values live in static fields that every run overwrites, and the helpers read
 * them in the order ACPVerifySLE sets them. The result is reported through OutputManager: any
 * Error-level message makes StartEvaluation return false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OutputManager;
using PELMEREX.Calculate;
using Input = PELMEREX.Project;
using Output = PELMEREX.Calculate;

namespace PELMEREX
{
  /// <summary>
  /// Stateless only on the surface: each ACPVerifySLE run fills the static fields below, and
  /// CalcDefVector, AnchorsCentroid, Calc_geometric_characteristics and SectionsTensions read them
  /// back.
  /// </summary>
  public static class Evaluation
  {
    /// <summary>
    /// External loads passed to ExternalSolicitation; the general branch of CalcDefVector reads
    /// them as n, mx and my.
    /// </summary>
    private static ExternalSolicitation sollec = new ExternalSolicitation();
    /// <summary>
    /// TruncateToSignificantDigits uses this as a multiplier, 10 * 20 = 200, so values are cut to
    /// multiples of 0.005, not to 20 significant digits.
    /// </summary>
    private static readonly int significantDigits = 20;

    /// <summary>
    /// Set on each iteration pass when any vertex has a plane value of at least zero; while true,
    /// both CalcDefVector methods skip their degenerate branches and use the general 3x3 solve.
    /// </summary>
    private static bool atLeastOneCompressedVertex;

    // of anchors
    private static double msd1da;
    /// <summary>
    /// Loads moved to the anchor centroid (xga, yga) by AnchorsCentroid, for the solve on the
    /// bars-only section.
    /// </summary>
    private static double msd2da;

    private static double nsdda;

    // of total solicitation
    private static double nsdd;
    /// <summary>
    /// Loads taken from the project, with their sign reversed and scaled by 1000 for the force and
    /// by 1000000 for the moment; msd2d is always 0 here.
    /// </summary>
    private static double msd1d;
    private static double msd2d;

    // (Solicitation relative to the centroid of the ideal section)
    private static double xg;
    /// <summary>
    /// Reference point for the polygon and for the bar offsets; ElasticCalculation sets it to the
    /// origin when the section area is nonzero.
    /// </summary>
    private static double yg;
    /// <summary>
    /// Average of the bar coordinates: the bar's Y coordinate is the section x, and its Z
    /// coordinate is the section y.
    /// </summary>
    private static double xga;
    private static double yga;

    /// <summary>
    /// Section polygon of the new structure, built once per ACPVerifySLE run and cut along the
    /// current plane on each pass.
    /// </summary>
    private static PolygonSection poli;

    /// <summary>
    /// True when CalcDefVectorLA finds no plane for the bars alone; it allows the loop to shift the
    /// plane's constant term when no vertex is compressed.
    /// </summary>
    private static bool compressionFlag;

    private static double afUpper; // area armatura superiore
    private static double afBottom; // area armatura inferiore

    /// <summary>
    /// Ratio of the steel modulus to the concrete modulus, set by CalculateOmogarm; it weights
    /// every bar area in the section sums and in SectionsTensions.
    /// </summary>
    private static double omogarm;
    /// <summary>
    /// Input and output reinforcement of each layer, set only for active layers; the helpers index
    /// them only when the matching active flag is true.
    /// </summary>
    private static Input.ReinforcementData projectReinforceUpper;
    private static Input.ReinforcementData projectReinforceBottom;

    /// <summary>
    /// Output reinforcement objects; af is written here and SectionsTensions writes each bar's
    /// tensacp.
    /// </summary>
    private static PELMEREX.Calculate.Reinforcement calcReinforceUpper;
    private static PELMEREX.Calculate.Reinforcement calcReinforceBottom;

    /// <summary>
    /// Neither q nor r is assigned or read.
    /// </summary>
    private static Func<Output.Rebar, double> q;
    private static Func<Output.Rebar, double> r;

    /// <summary>
    /// Verify that the stress is within the admissible range
    /// </summary>
    /// <param name="calculate">Calculation data</param>
    /// <param name="upperActive">Whether the upper layer is active</param>
    /// <param name="bottomActive">Whether the bottom layer is active</param>
    /// <returns>False if the calculation could not be completed</returns>
    private static bool ACPVerifySLE(Output.Calculate calculate, bool upperActive, bool bottomActive)
    {
      int i;
      var norm = 1.0;
      var conditionOut = 0.001;


      // EvaluateNsdAndMsd catches this exception and logs it as an Error message.
      if (!upperActive && !bottomActive)
      {
        throw new Exception("Neither upper nor bottom layer active: this should not happen");
      }

      if (upperActive)
      {
        projectReinforceUpper = calculate.projectData.newStructure.upper.longitudinal;
        calcReinforceUpper = ((Output.NewStructure) calculate.evaluationData.newStructure).upperLayer.longitudinal;
        // Area of one bar, pi*d^2/4; for d = 16 this is about 201.06. Every bar in a layer gets
        // the same area.
        afUpper = Math.PI * Math.Pow(projectReinforceUpper.diameter, 2) / 4;
        calcReinforceUpper.af = afUpper;
      }

      if (bottomActive)
      {
        projectReinforceBottom = calculate.projectData.newStructure.bottom.longitudinal;
        calcReinforceBottom = ((Output.NewStructure) calculate.evaluationData.newStructure).bottomLayer.longitudinal;
        afBottom = Math.PI * Math.Pow(projectReinforceBottom.diameter, 2) / 4;
        calcReinforceBottom.af = afBottom;
      }
      // Built from the vertices that EvaluateVertex computed, so EvaluateCoordinates has to run
      // before this.
      poli = new PolygonSection(calculate.evaluationData.newStructure);

      // A project normal force of 50 gives nsdd = -50000, and a moment of 20 gives msd1d =
      // -20000000.
      nsdd = -calculate.projectData.loads.normalForce * 1000;
      msd1d = -calculate.projectData.loads.moment * 1000000;
      msd2d = 0;

      // Note that the external loads are with sign opposite to the sign of the project loads
      sollec = new ExternalSolicitation(nsdd, msd1d, msd2d);

      // Plane [e0, k1, k2]: the value at a point is e0 + k1*(y - yg) + k2*(x - xg). Eq,
      // SectionsTensions and the vertex tests all use this form.
      var defVector = new[]
      {
        0.0, 0.0, 0.0
      }; // Current deformation vector of calculation cycle.

      GeometrySection geoid; //ideal
      // Empty polygon (numv 0): the bars-only section below reads no vertices.
      var xd = new PolygonSection();

      xd.numv = default(int);

      // Needs the layer fields set above; it also fills msd1da and msd2da from the current xg and
      // yg.
      AnchorsCentroid(upperActive, bottomActive);

      // Geometry for homogenized section
      geoid = Calc_geometric_characteristicsLA(xd, false, upperActive, bottomActive);

      // Calculation of elastic constants. A run starts from its own state, not the previous run's.
      compressionFlag = false;
      atLeastOneCompressedVertex = false;
      // Solves the plane for the bars alone. It returns false only when the bar layout cannot
      // carry the moment about the anchor centroid; when it succeeds, defVector holds that plane
      // until the loop overwrites it.
      if (!CalcDefVectorLA(geoid, geoid, defVector))
      {
        compressionFlag = true;
      }

      // Calculation of elastic constants for given poligon
      CalculateOmogarm(calculate.projectData.existingStructure.strengthClass);

      GeometrySection sezTeo;
      GeometrySection sezR;

      var xf = new PolygonSection();

      xf.x = new List<double>();
      xf.y = new List<double>();

      // A constant positive plane makes every vertex positive on the first pass, so the whole
      // polygon is kept at first.
      var eq = new[]
      {
        1.0, 0.0, 0.0
      };

      // EvaluateNsdAndMsd calls this method only when the normal force or the moment is nonzero,
      // so this branch is not reached from there.
      if (sollec.n == 0 && sollec.mx == 0 && sollec.my == 0)
      {
        // NSD == 0, MSD1 == 0, MSD2 == 0
        eq[0] = 0;
        eq[1] = 0;
        eq[2] = 0;
      }

      // Fails on a zero-area polygon; the caller then logs message 1036.
      if (!ElasticCalculation(poli))
      {
        return false;
      }

      // Position of the center barre metalliche
      AnchorsCentroid(upperActive, bottomActive);

      var previousNorm = 0.0;

      // If compression input parameters do not fulfill conditions, ignore input forces by increasing parameter a by 1000 (every step). End condition to loop
      var iteration = 0;

      // Each pass cuts poli along eq, solves a new plane on the cut section and copies it into eq.
      // The loop stops when the change in the plane's norm falls within GetExitCondition's
      // tolerance, and it throws after more than 1000 passes.
      do
      {
        if (iteration > 1000)
        {
          throw new TimeoutException("Stuck in geometry loop");
        }
        var eqNx = new List<double>();
        // Calculation if compression
        previousNorm = norm;
        if (poli.traz)
        {
          xf = poli;
        }
        // Verify for 0 in x0, parameter output of iterations
        eqNx.Add(eq[0] + (poli.y[poli.numv - 1] - yg)*eq[1] + (poli.x[poli.numv - 1] - xg)*eq[2]);

        xf = new PolygonSection();
        xf.x = new List<double>();
        xf.y = new List<double>();

        // Always 0 here, since the lists were just created.
        xf.numv = xf.x.Count;
        xf.omog = poli.omog;

        // Verify in all remaining vertex the input parameters for compression
        for (i = 0; i <= poli.numv - 1; i++)
        {
          // Vertex within section boundaries?
          var im = i - 1;
          // Previous vertex index, wrapping from 0 to the last vertex.
          if (i == 0)
          {
            im = poli.numv - 1;
          }

          eqNx.Add(eq[0] + (poli.y[i] - yg)*eq[1] + (poli.x[i] - xg)*eq[2]); // first access x-1, search input parameters

          // If changing the sign of the parameter, add to the resulting section an item (x, y)
          if (eqNx[eqNx.Count - 2]*eqNx[eqNx.Count - 1] <= 0)
          {
            xf.x.Insert(xf.numv, poli.x[i] - eqNx[eqNx.Count - 1]*(poli.x[i] - poli.x[im])/(eqNx[eqNx.Count - 1] - eqNx[eqNx.Count - 2]));
            xf.y.Insert(xf.numv, poli.y[i] - eqNx[eqNx.Count - 1]*(poli.y[i] - poli.y[im])/(eqNx[eqNx.Count - 1] - eqNx[eqNx.Count - 2]));

            xf.numv = xf.numv + 1;
          }

          // In the end, if the parameter is positive, keep the point in the section
          if (eqNx[eqNx.Count - 1] > 0)
          {
            xf.x.Insert(xf.numv, poli.x[i]);
            xf.y.Insert(xf.numv, poli.y[i]);
            ++xf.numv;
          }
        }
        atLeastOneCompressedVertex = false;

        // Drops the last vertex's value, which is already the first entry, so eqNx holds one value
        // per vertex as a ring.
        if (eqNx.Count > 0)
        {
          eqNx.RemoveAt(eqNx.Count - 1);
        }
        for (int i1 = 0; i1 < eqNx.Count; i1++)
        {
          if (eqNx[i1] >= 0)
          {
            atLeastOneCompressedVertex = true;
          }
        }
        // Nothing in the condition below changes inside this loop, so the branch taken is the same
        // for every entry of eqNx.
        for (var i1 = 0; i1 < eqNx.Count; i1++)
        {
          // No vertex is compressed even though the bars alone have no solution. The plane's
          // constant term is raised so the highest vertex comes just above zero, and the next pass
          // then keeps a small compressed zone.
          if (compressionFlag && (xf.numv == 0 || !atLeastOneCompressedVertex))
          {
            // Eliminate compression problems
            var maxIndex = eqNx.IndexOf(eqNx.Max()); // Found high tension point in compression segment.

            double values1;
            if (maxIndex == 0)
            {
              // Neighbours are taken around the ring: index 0 wraps to the last entry, and the
              // modulo on the next neighbour wraps the last entry back to 0.
              values1 = eqNx[eqNx.Count - 1] - eqNx[maxIndex];
            }
            else
            {
              values1 = eqNx[(maxIndex - 1)%eqNx.Count] - eqNx[maxIndex];
            }
            var values2 = eqNx[(maxIndex + 1)%eqNx.Count] - eqNx[maxIndex]; // Gets results for neighbours of high tension point

            double step;
            double largerGap;
            // Both gaps are zero or negative; step is the smaller of the two in magnitude. For
            // eqNx = [-5, -2, -8], the gaps are -3 and -6, so step = 3.
            if (Math.Abs(values1) < Math.Abs(values2)) // Selects max of absolute values of intermediate results
            {
              step = Math.Abs(values1);
              largerGap = Math.Abs(values2);
            }
            else
            {
              step = Math.Abs(values2);
              largerGap = Math.Abs(values1);
            }

            // Falls back to the larger gap, then to the peak's own size, so the step is not zero
            // when one neighbour ties with the peak.
            if (step == 0)
            {
              //valore1 e valore2
              step = largerGap;
            }

            if (step == 0)
            {
              //valore1 e valore 2 =0
              step = Math.Abs(eqNx[maxIndex]);
            }
            // Continuing the example: step = 0.003 and defVector[0] grows by 0.003 + 2 = 2.003, so
            // the peak reaches just above zero.
            step = step/1000;
            defVector[0] += step + Math.Abs(eqNx[maxIndex]);
            // Raising previousNorm by 1000 keeps the norm difference large, so the loop does not
            // stop on a shifted plane unless the tolerance is very loose.
            previousNorm = Math.Sqrt(Math.Pow(defVector[0], 2) + Math.Pow(defVector[1], 2) + Math.Pow(defVector[2], 2)) + 1000;
            continue;
          }

          // Assigns intermediary results
          sezTeo = Calc_geometric_characteristics(xf, true, upperActive, bottomActive);
          sezR = Calc_geometric_characteristics(xf, false, upperActive, bottomActive);

          // Input parameters compression verification
          if (!CalcDefVector(sezR, sezTeo, defVector))
          {
            return false;
          }
        }
        // The next pass cuts the section along the plane just solved.
        defVector.CopyTo(eq, 0);
        iteration++;
        // Euclidean norm of [e0, k1, k2]; the exit test compares it with the value from the
        // previous pass.
        norm = Math.Sqrt(Math.Pow(defVector[0], 2) + Math.Pow(defVector[1], 2) + Math.Pow(defVector[2], 2));
        conditionOut = GetExitCondition(previousNorm, norm, iteration);
      } while (Math.Abs(norm - previousNorm) > conditionOut);

      // Locating section anchors to the material axis
      SectionsTensions(defVector, calculate, upperActive, bottomActive);

      // No errors
      return true;
    }

    /// <summary>
    /// Calculus of the homogenising variable for concrete
    /// </summary>
    /// <param name="strengthClass">Concrete's compressive rupture tension</param>
    private static void CalculateOmogarm(string strengthClass)
    {
      // 30 - calcestruzzo classe usata
      var resistenzaCilindrica = Helper.Helper.GetCylindricalResistanceFccyl(strengthClass);
      // Steel modulus 210000. For a cylinder strength of 30, ec0 = 9500*38^(1/3), about 31940, so
      // omogarm is about 6.57.
      var eArm = 210000;
      var ec0 = 9500 * Math.Pow(resistenzaCilindrica + 8, 1.0 / 3);
      var n0 = eArm / ec0;

      omogarm = n0;
    }

    /// <summary>
    /// Calculate exit condition of evaluation
    /// </summary>
    /// <param name="n0">Previous norm of the deformation vector</param>
    /// <param name="n1">Current norm of the deformation vector</param>
    /// <param name="loopCount">Number of iterations done</param>
    /// <returns>Tolerance for the difference of the two norms</returns>
    private static double GetExitCondition(double n0, double n1, int loopCount)
    {
      // The tolerance grows with the pass count: a base of 100 for up to 20 passes, 1000 for
      // 21-30, 10000 for 31-35, 100000 for 36-40 and 10000000 beyond that.
      var i = 0;

      int condOut;

      if (loopCount <= 20)
      {
        condOut = 100;
      }
      else if (loopCount > 20 && loopCount <= 30)
      {
        condOut = 1000;
      }
      else if (loopCount > 30 && loopCount <= 35)
      {
        condOut = 10000;
      }
      else if (loopCount > 35 && loopCount <= 40)
      {
        condOut = 100000;
      }
      else
      {
        condOut = 10000000;
      }

      // The base is multiplied by 10 until it exceeds the smaller norm, then divided by 1000000.
      // For pass 5 with norms 3500 and 3600: 100, 1000 and then 10000 > 3500, so the tolerance is
      // 0.01. The method throws if no multiple exceeds the norm within 1001 steps.
      double minvalore;
      if (n0 < n1)
      {
        minvalore = n0;
      }
      else
      {
        minvalore = n1;
      }

      do
      {
        i++;
        if (minvalore - condOut < 0) return condOut/1000000.0;
        condOut *= 10;
      } while (i <= 1000);

      throw new Exception("Exit condition not met, can't continue with calc");
    }

    /// <summary>
    /// Solves the plane [e0, k1, k2] on geo from N = A*e0 + Sx*k1 + Sy*k2, Mx = Sx*e0 + Ix*k1 +
    /// Ixy*k2 and My = Sy*e0 + Ixy*k1 + Iy*k2. geoA chooses the branch: a bars-only section with
    /// zero inertia about an axis, or with all bars on one line, reduces the system.
    /// </summary>
    private static bool CalcDefVector(GeometrySection geo, GeometrySection geoA, double[] def)
    {
      // c4 = Ix*A - Sx^2 is the denominator that remains after e0 is removed from the Mx equation.
      var c4 = geo.ix*geo.area - Math.Pow(geo.scx, 2);

      // The degenerate branches apply only while no vertex is compressed, that is, when only the
      // bars resist; otherwise the general solve runs.
      if (geoA.ix == 0 && geoA.iy != 0 && !atLeastOneCompressedVertex)
      {
        def[2] = (msd2d - geo.scy*nsdd/geo.area)/(geo.iy - Math.Pow(geo.scy, 2)/geo.area);
        def[1] = 0; // collimazione -90?
        def[0] = (nsdd - geo.scy*def[2])/geo.area;
      }
      else if (geoA.ix != 0 && geoA.iy == 0 && !atLeastOneCompressedVertex)
      {
        def[2] = 0;
        def[1] = (msd1d - geo.scx*nsdd/geo.area)/(geo.ix - Math.Pow(geo.scx, 2)/geo.area);
        def[0] = (nsdd - geo.scx*def[1])/geo.area;
      }
      else if (geoA.ix == 0 && geoA.iy == 0 && !atLeastOneCompressedVertex)
      {
        def[2] = 0;
        def[1] = 0;
        def[0] = nsdd/geo.area;
      }
      else if (geoA.ix != 0 && geoA.iy != 0
               && CompareCloseNumbers(Math.Pow(geoA.ixy, 2), geoA.ix*geoA.iy, 0.1f)
               && !atLeastOneCompressedVertex)
      {
        def[2] = (msd1d - nsdd*geo.scx/geo.area)/(geo.ixy/geo.iy*geo.ix + geo.ixy - geo.scx*geo.scx*geo.ixy/geo.iy/geo.area - geo.scx*geo.scy/geo.area);
        def[1] = geo.ixy/geo.iy*def[2];
        def[0] = (nsdd - geo.ixy/geo.iy*geo.scx*def[2] - geo.scy*def[2])/geo.area;
      }
      else
      {
        // General case, solved by Cramer's rule after removing e0; it reads the loads from sollec.
        def[2] = ((sollec.my*geo.area - sollec.n*geo.scy)*c4 - (sollec.mx*geo.area - sollec.n*geo.scx)*(geo.ixy*geo.area - geo.scy*geo.scx))/((geo.iy*geo.area - geo.scy*geo.scy)*c4 - Math.Pow((geo.ixy*geo.area - geo.scy*geo.scx), 2));
        def[1] = (sollec.mx*geo.area - sollec.n*geo.scx - (geo.ixy*geo.area - geo.scx*geo.scy)*def[2])/c4;
        def[0] = sollec.n/geo.area - def[1]*geo.scx/geo.area - def[2]*geo.scy/geo.area;
      }
      return true;
    }

    /// <summary>
    /// Same solve as CalcDefVector but on the bars alone with loads moved to the anchor centroid.
    /// It returns false when a moment acts about an axis along which the bars have no inertia.
    /// </summary>
    private static bool CalcDefVectorLA(GeometrySection geo, GeometrySection geoA, double[] def)
    {
      var c1 = geoA.ix*geoA.area - Math.Pow(geoA.scx, 2);

      if (geoA.ix == 0 && geoA.iy != 0 && !atLeastOneCompressedVertex)
      {
        if (msd1da != 0)
        {
          // There no solution
          return false;
        }

        def[2] = (msd2da - geoA.scy*nsdda/geoA.area)/(geoA.iy - Math.Pow(geoA.scy, 2)/geoA.area);
        def[1] = 0;
        def[0] = (nsdda - geoA.scy*def[2])/geoA.area;
      }
      else if (geoA.ix != 0 && geoA.iy == 0 && !atLeastOneCompressedVertex)
      {
        if (msd2da != 0)
        {
          // There no solution
          return false;
        }

        def[2] = 0;
        def[1] = (msd1da - geoA.scx*nsdda/geoA.area)/(geoA.ix - Math.Pow(geoA.scx, 2)/geoA.area);
        def[0] = (nsdda - geoA.scx*def[1])/geoA.area;
      }
      else if (geoA.ix == 0 && geoA.iy == 0 && !atLeastOneCompressedVertex)
      {
        // With no inertia about either axis, only a pure axial force can be carried.
        if (msd1da != 0 || msd2da != 0)
        {
          // There no solution
          return false;
        }

        def[2] = 0;
        def[1] = 0;
        def[0] = nsdda/geoA.area;
      }
      else if (geoA.ix != 0 && geoA.iy != 0
               && CompareCloseNumbers(Math.Pow(geoA.ixy, 2), geoA.ix*geoA.iy, 0.1f)
               && !atLeastOneCompressedVertex)
      {
        // The moments must lie in the line's direction; the ratio is compared with exact
        // floating-point equality.
        if (msd2da != 0)
        {
          // If msd2da != 0, then the ratio of msd1da/msd2da should be the same as ixy/iy
          if (msd1da/msd2da != geoA.ixy/geoA.iy)
          {
            // There no solution
            return false;
          }
        }
        else if (msd2da == 0 && msd1da != 0)
        {
          // There no solution
          return false;
        }

        def[2] = (msd1da - nsdda*geoA.scx/geoA.area)/
                 (geoA.ixy/geoA.iy*geoA.ix + geoA.ixy - geoA.scx*geoA.scx*geoA.ixy/geoA.iy/geoA.area - geoA.scx*geoA.scy/geoA.area);
        def[1] = geoA.ixy/geoA.iy*def[2];
        def[0] = (nsdda - geoA.ixy/geoA.iy*geoA.scx*def[2] - geoA.scy*def[2])/geoA.area;
      }
      else
      {
        def[2] = ((msd2da*geoA.area - nsdda*geoA.scy)*c1 - (msd1da*geoA.area - nsdda*geoA.scx)*(geoA.ixy*geoA.area - geoA.scy*geoA.scx))/
                 ((geoA.iy*geoA.area - geoA.scy*geoA.scy)*c1 - Math.Pow((geoA.ixy*geoA.area - geoA.scy*geoA.scx), 2));
        def[1] = (msd1da*geoA.area - nsdda*geoA.scx - (geoA.ixy*geoA.area - geoA.scx*geoA.scy)*def[2])/c1;
        def[0] = nsdda/geoA.area - def[1]*geoA.scx/geoA.area - def[2]*geoA.scy/geoA.area;
      }
      return true;
    }

    /// <summary>
    /// Computes the weighted area of the polygon with the shoelace sum. A unit square listed
    /// counter-clockwise gives -omog and clockwise gives +omog, so the sign depends on vertex order
    /// and only zero is rejected.
    /// </summary>
    private static bool ElasticCalculation(PolygonSection inputPoligon)
    {
      int i;
      int j;
      double xl;
      double yl;
      double yi;
      double xi;

      var feTeo = new GeometrySection();
      feTeo.area = 0;
      feTeo.scx = 0;
      feTeo.scy = 0;
      feTeo.ix = 0;
      feTeo.iy = 0;
      feTeo.ixy = 0;
      // Edge i->j, wrapping from the last vertex back to the first.
      for (i = 0; i <= inputPoligon.numv - 1; i++)
      {
        // Posizionamento sul vertice successivo
        if (i == inputPoligon.numv - 1)
        {
          j = 0;
        }
        else
        {
          j = i + 1;
        }

        // Lati del trapezio (X)
        xl = (inputPoligon.x[j] - inputPoligon.x[i]);
        // Lati del trapezio (Y)
        yl = (inputPoligon.y[j] - inputPoligon.y[i]);
        yi = inputPoligon.y[i];
        xi = inputPoligon.x[i];
        // Truncate things because of floating point trouble

        xl = TruncateToSignificantDigits(xl, significantDigits);
        yl = TruncateToSignificantDigits(yl, significantDigits);
        // Aree trapezio
        feTeo.area = feTeo.area + inputPoligon.omog*xl*(yi + yl/2);
        feTeo.scx = feTeo.scx + inputPoligon.omog*xl/2*(yi*yi + yl*yl/3 + yl*yi);
        feTeo.scy = feTeo.scy - inputPoligon.omog*yl/2*(xi*xi + xl*xl/3 + xl*xi);

        feTeo.area = TruncateToSignificantDigits(feTeo.area, significantDigits);
        feTeo.scx = TruncateToSignificantDigits(feTeo.scx, significantDigits);
        feTeo.scy = TruncateToSignificantDigits(feTeo.scy, significantDigits);
      }

      // Posiziona il centroide della sezione
      if (feTeo.area != 0)
      {
        xg = 0;
        yg = 0;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Averages the coordinates of the active layers' bars, taking the count from each layer's
    /// input n, and moves the external loads to that point.
    /// </summary>
    private static void AnchorsCentroid(bool upperActive, bool bottomActive)
    {
      int i;

      int totaleBarre = 0;
      var xp = 0.0;
      var yp = 0.0;

      if (upperActive)
      {
        var numSuper = projectReinforceUpper.n;

        for (i = 0; i <= numSuper - 1; i++)
        {
          xp += calcReinforceUpper.rebars[i].coordinates.Y;
          yp += calcReinforceUpper.rebars[i].coordinates.Z;
        }

        totaleBarre += numSuper;
      }

      if (bottomActive)
      {
        var numInf = projectReinforceBottom.n;

        for (i = 0; i <= numInf - 1; i++)
        {
          xp += calcReinforceBottom.rebars[i].coordinates.Y;
          yp += calcReinforceBottom.rebars[i].coordinates.Z;
        }

        totaleBarre += numInf;
      }

      // The sums are truncated before the division. With no active bars the divisor is 0.
      xga = TruncateToSignificantDigits(xp, significantDigits)/totaleBarre;
      yga = TruncateToSignificantDigits(yp, significantDigits)/totaleBarre;

      nsdda = nsdd;
      // Moves the axial force's moment from (xg, yg) to the anchor centroid: with nsdd = 10000, yg
      // = 0 and yga = 50, msd1da = msd1d - 500000.
      msd1da = msd1d + nsdd*(yg - yga);
      msd2da = msd2d + nsdd*(xg - xga);
    }

    /// <summary>
    /// Returns the weighted area, first moments, inertias and principal inertias. When forzato is
    /// true, only the bars are summed, about (xga, yga). Otherwise the polygon, weighted by omog,
    /// and the bars are summed about (xg, yg).
    /// </summary>
    private static GeometrySection Calc_geometric_characteristics(PolygonSection inputPoligon, bool forzato, bool upperActive, bool bottomActive)
    {
      int i;
      int j;
      double xl;
      double yl;
      double yi;
      double xi;
      var sez = new GeometrySection();

      sez.area = 0;
      sez.scx = 0;
      sez.scy = 0;
      sez.ix = 0;
      sez.iy = 0;
      sez.ixy = 0;

      int numSuper = upperActive ? projectReinforceUpper.n : 0;
      int numInf = bottomActive ? projectReinforceBottom.n : 0;

      if (forzato)
      {
        // Section composed only by rebars
        for (i = 0; i <= numSuper - 1; i++)
        {
          // Each bar counts as a point area omogarm*af; its own inertia about its centre is not
          // added.
          if (afUpper != 0)
          {
            sez.area = sez.area + omogarm*afUpper;
            sez.scx = sez.scx + omogarm*afUpper*(calcReinforceUpper.rebars[i].coordinates.Z - yga);
            sez.scy = sez.scy + omogarm*afUpper*(calcReinforceUpper.rebars[i].coordinates.Y - xga);
            sez.ix = sez.ix + omogarm*afUpper*Math.Pow(calcReinforceUpper.rebars[i].coordinates.Z - yga, 2);
            sez.iy = sez.iy + omogarm*afUpper*Math.Pow(calcReinforceUpper.rebars[i].coordinates.Y - xga, 2);
            sez.ixy = sez.ixy + omogarm*afUpper*(calcReinforceUpper.rebars[i].coordinates.Y - xga)*(calcReinforceUpper.rebars[i].coordinates.Z - yga);
          }
        }
        for (i = 0; i <= numInf - 1; i++)
        {
          if (afBottom != 0)
          {
            sez.area = sez.area + omogarm*afBottom;
            sez.scx = sez.scx + omogarm*afBottom*(calcReinforceBottom.rebars[i].coordinates.Z - yga);
            sez.scy = sez.scy + omogarm*afBottom*(calcReinforceBottom.rebars[i].coordinates.Y - xga);
            sez.ix = sez.ix + omogarm*afBottom*Math.Pow(calcReinforceBottom.rebars[i].coordinates.Z - yga, 2);
            sez.iy = sez.iy + omogarm*afBottom*Math.Pow(calcReinforceBottom.rebars[i].coordinates.Y - xga, 2);
            sez.ixy = sez.ixy + omogarm*afBottom*(calcReinforceBottom.rebars[i].coordinates.Y - xga)*(calcReinforceBottom.rebars[i].coordinates.Z - yga);
          }
        }
      }
      else
      {
        // • Calculation of the section's geometric features' values: area, center of mass, inertia moment and main axis inertia moment
        for (i = 0; i <= inputPoligon.numv - 1; i++)
        {
          // Vertex m+1 of polygon

          if (i == inputPoligon.numv - 1)
          {
            j = 0;
          }
          else
          {
            j = i + 1;
          }

          xl = (inputPoligon.x[j] - inputPoligon.x[i]);
          yl = (inputPoligon.y[j] - inputPoligon.y[i]);

          yi = inputPoligon.y[i] - yg;
          xi = inputPoligon.x[i] - xg;

          sez.area = sez.area + inputPoligon.omog*xl*(yi + yl/2);
          sez.scx = sez.scx + inputPoligon.omog*xl/2*(yi*yi + yl*yl/3 + yl*yi);
          sez.scy = sez.scy - inputPoligon.omog*yl/2*(xi*xi + xl*xl/3 + xl*xi);

          sez.ix = sez.ix + inputPoligon.omog*xl/3*(Math.Pow(yi, 3) + yi*yl*yl + 3*yi*yi*yl/2 + Math.Pow(yl, 3)/4);
          sez.iy = sez.iy - inputPoligon.omog*yl/3*(Math.Pow(xi, 3) + xi*xl*xl + 3*xi*xi*xl/2 + Math.Pow(xl, 3)/4);
          sez.ixy = sez.ixy + inputPoligon.omog*xl*(xi/2*(yi*yi + yl*yl/3 + yl*yi) + xl/2*(yi*yi/2 + yl*yl/4 + 2*yl*yi/3));
        }

        // Obtained central core quants are added
        // • (Single anchors) rebars section add its to the section
        for (i = 0; i <= numSuper - 1; i++)
        {
          if (afUpper != 0)
          {
            sez.area = sez.area + omogarm*afUpper;
            sez.scx = sez.scx + omogarm*afUpper*(calcReinforceUpper.rebars[i].coordinates.Z - yg);
            sez.scy = sez.scy + omogarm*afUpper*(calcReinforceUpper.rebars[i].coordinates.Y - xg);
            sez.ix = sez.ix + omogarm*afUpper*Math.Pow(calcReinforceUpper.rebars[i].coordinates.Z - yg, 2);
            sez.iy = sez.iy + omogarm*afUpper*Math.Pow(calcReinforceUpper.rebars[i].coordinates.Y - xg, 2);
            sez.ixy = sez.ixy + omogarm*afUpper*(calcReinforceUpper.rebars[i].coordinates.Y - xg)*(calcReinforceUpper.rebars[i].coordinates.Z - yg);
          }
        }
        for (i = 0; i <= numInf - 1; i++)
        {
          if (afBottom != 0)
          {
            sez.area = sez.area + omogarm*afBottom;
            sez.scx = sez.scx + omogarm*afBottom*(calcReinforceBottom.rebars[i].coordinates.Z - yg);
            sez.scy = sez.scy + omogarm*afBottom*(calcReinforceBottom.rebars[i].coordinates.Y - xg);
            sez.ix = sez.ix + omogarm*afBottom*Math.Pow(calcReinforceBottom.rebars[i].coordinates.Z - yg, 2);
            sez.iy = sez.iy + omogarm*afBottom*Math.Pow(calcReinforceBottom.rebars[i].coordinates.Y - xg, 2);
            sez.ixy = sez.ixy + omogarm*afBottom*(calcReinforceBottom.rebars[i].coordinates.Y - xg)*(calcReinforceBottom.rebars[i].coordinates.Z - yg);
          }
        }
      }
      // centraggio quantità 
      sez.area = TruncateToSignificantDigits(sez.area, significantDigits);
      sez.scx = TruncateToSignificantDigits(sez.scx, significantDigits);
      sez.scy = TruncateToSignificantDigits(sez.scy, significantDigits);
      sez.ix = TruncateToSignificantDigits(sez.ix, significantDigits);
      sez.iy = TruncateToSignificantDigits(sez.iy, significantDigits);
      sez.ixy = TruncateToSignificantDigits(sez.ixy, significantDigits);
      // calcolo centraggio assi principali d'inerzia
      // • Calculus of principal axes of inertia and related moments of inertia
      if (sez.ix - sez.iy != 0)
      {
        sez.alfa = Math.Atan(-2*sez.ixy/(sez.ix - sez.iy))/2;
      }
      else
      {
        sez.alfa = 0;
      }

      if (sez.ix < sez.iy)
      {
        sez.alfa = sez.alfa + (float) Math.PI/2;
      }

      // ia and ib are the centre of Mohr's circle plus and minus its radius, so ia >= ib.
      sez.ia = (sez.ix + sez.iy)/2 + Math.Sqrt(Math.Pow(sez.ix - sez.iy, 2) + 4*Math.Pow(sez.ixy, 2))/2;
      sez.ib = (sez.ix + sez.iy)/2 - Math.Sqrt(Math.Pow(sez.ix - sez.iy, 2) + 4*Math.Pow(sez.ixy, 2))/2;

      sez.ia = TruncateToSignificantDigits(sez.ia, significantDigits);
      sez.ib = TruncateToSignificantDigits(sez.ib, significantDigits);

      return sez;
    }

    private static GeometrySection Calc_geometric_characteristicsLA(PolygonSection fakePoli, bool forzato, bool upperActive, bool bottomActive)
    {
      // fakePoli always has numv equal to 0, so the ordinary calculation serves and forzato is not read.
      return Calc_geometric_characteristics(fakePoli, true, upperActive, bottomActive);
    }

    /// <summary>
    /// Evaluates the plane at each bar and multiplies it by omogarm and by the bar area. The sign
    /// is reversed because the loads were negated at the start; a NaN or infinite result is stored
    /// as 0.
    /// </summary>
    private static void SectionsTensions(double[] def, Output.Calculate calculate, bool upperActive, bool bottomActive)
    {
      double val;

      int numSuper = upperActive ? projectReinforceUpper.n : 0;
      int numInf = bottomActive ? projectReinforceBottom.n : 0;

      for (int i = 0; i <= numSuper - 1; i++)
      {
        val = omogarm*(def[0] + def[1]*(calcReinforceUpper.rebars[i].coordinates.Z - yg) + def[2]*(calcReinforceUpper.rebars[i].coordinates.Y - xg));
        val *= -afUpper;
        if (double.IsNaN(val) || double.IsInfinity(val))
        {
          val = 0;
        }

        calcReinforceUpper.rebars[i].tensacp = val;
      }

      for (int i = 0; i <= numInf - 1; i++)
      {
        val = omogarm*(def[0] + def[1]*(calcReinforceBottom.rebars[i].coordinates.Z - yg) + def[2]*(calcReinforceBottom.rebars[i].coordinates.Y - xg));

        val *= -afBottom;

        if (double.IsNaN(val) || double.IsInfinity(val))
        {
          val = 0;
        }
        calcReinforceBottom.rebars[i].tensacp = val;
      }
    }

    /// <summary>
    /// Cuts toward zero to a multiple of 1/(10*digits), not to significant digits. With digits =
    /// 20, 1.2345 -&gt; 246.9 -&gt; 246 -&gt; 1.23, and 0.004 becomes 0.
    /// </summary>
    private static double TruncateToSignificantDigits(double d, int digits)
    {
      var separazioneDecimali = d*10*digits;
      var truncated = Math.Truncate(separazioneDecimali);
      return truncated/(10*digits);
    }

    /// <summary>
    /// maxVariance is a percentage: 0.1 gives a band of +/-0.1% around the larger number. For 1000
    /// and 999.5 the band is [999, 1001], so the result is true; 998 gives false.
    /// </summary>
    private static bool CompareCloseNumbers(double num1, double num2, double maxVariance)
    {
      maxVariance /= 100;

      double segmaggiore;
      double minore;
      double maggiore;

      if (num1 > num2)
      {
        maggiore = num1;
        minore = num2;
      }
      else
      {
        maggiore = num2;
        minore = num1;
      }

      segmaggiore = maggiore + maggiore*maxVariance;

      var segminore = maggiore - maggiore*maxVariance;

      // When maggiore is negative, segminore is larger than segmaggiore and no value can fall in the
      // band, so the result is false even for equal numbers. This case does not arise here,
      // because callers pass ixy squared and ix*iy, which are not negative for the inertia sums
      // built here.
      if (segminore <= minore && segmaggiore >= minore)
      {
        return true;
      }
      return false;
    }

    private static void EvaluateConcreteData(Input.Base projectData, Output.Calculate calculate)
    {
      var existingStructure = (ExistingStructure) calculate.evaluationData.existingStructure;
      existingStructure.EvaluateConcreteData(projectData.existingStructure);
    }

    /// <summary>
    /// Vertices must come first: the bar coordinates and the cover are evaluated after them.
    /// </summary>
    private static void EvaluateCoordinates(Input.Base projectData, Output.Calculate calculate)
    {
      var msg = "Start vertex evaluation";
      OutputManager.OutputManager.AddMessage(Level.Debug, msg);
      EvaluateVertex(projectData, calculate);

      msg = "Start rebars coordinates evaluation";
      OutputManager.OutputManager.AddMessage(Level.Debug, msg);
      EvaluateRebarsCoordinates(projectData, calculate);

      msg = "Start concrete cover evaluation";
      OutputManager.OutputManager.AddMessage(Level.Debug, msg);
      EvaluateConcreteCover(projectData, calculate);
    }

    private static void EvaluateVertex(Input.Base projectData, Output.Calculate calculate)
    {
      calculate.evaluationData.newStructure.EvaluateVertex(projectData.newStructure.dimensions.width, projectData.newStructure.dimensions.thickness);
      calculate.evaluationData.existingStructure.EvaluateVertex(projectData.existingStructure.dimensions.width,
        projectData.existingStructure.dimensions.thickness);
    }

    private static void EvaluateRebarsCoordinates(Input.Base projectData, Output.Calculate calculate)
    {
      calculate.evaluationData.newStructure.EvaluateCoordinates(projectData);
      calculate.evaluationData.existingStructure.EvaluateCoordinates(projectData);
    }

    private static void EvaluateConcreteCover(Input.Base projectData, Output.Calculate calculate)
    {
      calculate.evaluationData.newStructure.EvaluateConcreteCover(projectData);
      calculate.evaluationData.existingStructure.EvaluateConcreteCover(projectData);
    }

    /// <summary>
    /// Both types start as NONE. Shear only -&gt; EvaluateShearOnlyTension; axial force or moment
    /// without shear -&gt; EvaluateNormalOnlyTension; both -&gt; EvaluateAllTension; all loads zero
    /// -&gt; EvaluateSpecialCaseTension.
    /// </summary>
    private static void EvaluateTensionDistribution(Input.Base projectData, Output.Calculate calculate)
    {
      calculate.evaluationData.verificationTypeUpper = calculate.evaluationData.verificationTypeBottom = VerificationType.NONE;
      var vSd = projectData.loads.shearForce;
      var mSd = projectData.loads.moment;
      var nSd = projectData.loads.normalForce;

      var msg = "Start Tension distribution evaluation";
      OutputManager.OutputManager.AddMessage(Level.Debug, msg);

      if (vSd != 0.0 && mSd == 0.0 && nSd == 0.0)
      {
        msg = "Start Shear only tension distribution evaluation";
        OutputManager.OutputManager.AddMessage(Level.Debug, msg);
        EvaluateShearOnlyTension(projectData, calculate);
      }
      else if ((mSd != 0.0 || nSd != 0.0) && vSd == 0.0)
      {
        msg = "Start Normal only tension distribution evaluation";
        OutputManager.OutputManager.AddMessage(Level.Debug, msg);
        EvaluateNormalOnlyTension(projectData, calculate);
      }
      else if ((mSd != 0.0 || nSd != 0.0) && vSd != 0.0)
      {
        msg = "Start all tension distribution evaluation";
        OutputManager.OutputManager.AddMessage(Level.Debug, msg);
        EvaluateAllTension(projectData, calculate);
      }
      else
      {
        msg = "Start special case tension distribution evaluation";
        OutputManager.OutputManager.AddMessage(Level.Debug, msg);
        EvaluateSpecialCaseTension(projectData, calculate);
      }
    }

    /// <summary>
    /// Slab to wall and foundation, whose new bars run into the existing member's thickness: they
    /// are not lapped with the existing bars, and positive shear loads the bottom layer only.
    /// </summary>
    private static bool IsSlabToWallOrFoundation(Input.Base projectData)
    {
      return projectData.applicationType == Input.ApplicationType.SLAB_TO_WALL || projectData.applicationType == Input.ApplicationType.FUNDATION;
    }

    private static void EvaluateShearOnlyTension(Input.Base projectData, Output.Calculate calculate)
    {
      // Shear is transmitted only when both new layers are active. Otherwise both verification
      // types stay NONE.
      if (!projectData.newStructure.upper.active
          || !projectData.newStructure.bottom.active) return;

      // Upper layer
      var rebarsES = ((ExistingStructure) calculate.evaluationData.existingStructure).upperLayer.longitudinal.rebars;
      var rebarsNS = ((NewStructure) calculate.evaluationData.newStructure).upperLayer.longitudinal.rebars;

      if (projectData.existingStructure.upper.active)
      {
        // Only the shear component is passed on to the existing bars.
        EvaluateTensionTransmission(true, false, rebarsES, rebarsNS);
        if (!IsSlabToWallOrFoundation(projectData) && projectData.existingStructure.verificationRequired)
        {
          calculate.evaluationData.verificationTypeUpper = VerificationType.SPLICE;
        }
        else
        {
          calculate.evaluationData.verificationTypeUpper = VerificationType.ANCHORAGE;
        }
      }
      else
      {
        calculate.evaluationData.verificationTypeUpper = VerificationType.ANCHORAGE;
      }

      rebarsES = ((ExistingStructure) calculate.evaluationData.existingStructure).bottomLayer.longitudinal.rebars;
      rebarsNS = ((NewStructure) calculate.evaluationData.newStructure).bottomLayer.longitudinal.rebars;

      if (projectData.existingStructure.bottom.active)
      {
        EvaluateTensionTransmission(true, false, rebarsES, rebarsNS);
        if (!IsSlabToWallOrFoundation(projectData) && projectData.existingStructure.verificationRequired)
        {
          calculate.evaluationData.verificationTypeBottom = VerificationType.SPLICE;
        }
        else
        {
          calculate.evaluationData.verificationTypeBottom = VerificationType.ANCHORAGE;
        }
      }
      else
      {
        calculate.evaluationData.verificationTypeBottom = VerificationType.ANCHORAGE;
      }
    }

    /// <summary>
    /// For each active new layer: if the existing layer is active, tensacp passes to the existing
    /// bars and the type is SPLICE or ANCHORAGE. Slab-to-wall or foundation with a required
    /// verification leaves the type NONE and raises warning 1035.
    /// </summary>
    private static void EvaluateNormalOnlyTension(Input.Base projectData, Output.Calculate calculate)
    {
      Output.Rebar[] rebarsES;
      Output.Rebar[] rebarsNS;
      var tensionWarning = false;

      if (projectData.newStructure.upper.active)
      {
        rebarsES = ((ExistingStructure) calculate.evaluationData.existingStructure).upperLayer.longitudinal.rebars;
        rebarsNS = ((NewStructure) calculate.evaluationData.newStructure).upperLayer.longitudinal.rebars;

        if (projectData.existingStructure.upper.active)
        {
          EvaluateTensionTransmission(false, true, rebarsES, rebarsNS);
          if (!IsSlabToWallOrFoundation(projectData) && projectData.existingStructure.verificationRequired)
          {
            calculate.evaluationData.verificationTypeUpper = VerificationType.SPLICE;
          }
          else if (IsSlabToWallOrFoundation(projectData) && projectData.existingStructure.verificationRequired)
          {
            tensionWarning = true;
          }
          else
          {
            calculate.evaluationData.verificationTypeUpper = VerificationType.ANCHORAGE;
          }
        }
        else if (rebarsNS[0].tensacp > 0 && projectData.existingStructure.verificationRequired)
        {
          if (!IsSlabToWallOrFoundation(projectData))
          {
            var msg = Helper.Helper.getWords("1034");
            OutputManager.OutputManager.AddMessage(Level.Error, msg);
          }
          else
          {
            tensionWarning = true;
          }
        }
        else
        {
          calculate.evaluationData.verificationTypeUpper = VerificationType.ANCHORAGE;
        }
      }

      if (projectData.newStructure.bottom.active)
      {
        rebarsES = ((ExistingStructure) calculate.evaluationData.existingStructure).bottomLayer.longitudinal.rebars;
        rebarsNS = ((NewStructure) calculate.evaluationData.newStructure).bottomLayer.longitudinal.rebars;

        if (projectData.existingStructure.bottom.active)
        {
          EvaluateTensionTransmission(false, true, rebarsES, rebarsNS);
          if (!IsSlabToWallOrFoundation(projectData) && projectData.existingStructure.verificationRequired)
          {
            calculate.evaluationData.verificationTypeBottom = VerificationType.SPLICE;
          }
          else if (IsSlabToWallOrFoundation(projectData) && projectData.existingStructure.verificationRequired)
          {
            tensionWarning = true;
          }
          else
          {
            calculate.evaluationData.verificationTypeBottom = VerificationType.ANCHORAGE;
          }
        }
        else if (rebarsNS[0].tensacp > 0 && projectData.existingStructure.verificationRequired)
        {
          if (!IsSlabToWallOrFoundation(projectData))
          {
            var msg = Helper.Helper.getWords("1034");
            OutputManager.OutputManager.AddMessage(Level.Error, msg);
          }
          else
          {
            tensionWarning = true;
          }
        }
        else
        {
          calculate.evaluationData.verificationTypeBottom = VerificationType.ANCHORAGE;
        }
      }
      // Logged once even when both layers set the flag; it is an Error message, so StartEvaluation
      // returns false.
      if (tensionWarning)
      {
        var msg = Helper.Helper.getWords("1035");
        OutputManager.OutputManager.AddMessage(Level.Error, msg);
      }
    }

    /// <summary>
    /// Same decisions as EvaluateNormalOnlyTension, but both force components pass to the existing
    /// bars and the test without an existing layer reads tenstot.
    /// </summary>
    private static void EvaluateAllTension(Input.Base projectData, Output.Calculate calculate)
    {
      Output.Rebar[] rebarsES=null;
      Output.Rebar[] rebarsNS=null;
      var tensionWarning = false;

      if (projectData.newStructure.upper.active)
      {
        rebarsES = ((ExistingStructure)calculate.evaluationData.existingStructure).upperLayer.longitudinal.rebars;
        rebarsNS = ((NewStructure)calculate.evaluationData.newStructure).upperLayer.longitudinal.rebars;

        if (projectData.existingStructure.upper.active)
        {
          EvaluateTensionTransmission(true, true, rebarsES, rebarsNS);
          if (!IsSlabToWallOrFoundation(projectData) && projectData.existingStructure.verificationRequired)
          {
            calculate.evaluationData.verificationTypeUpper = VerificationType.SPLICE;
          }
          else if (IsSlabToWallOrFoundation(projectData) && projectData.existingStructure.verificationRequired)
          {
            tensionWarning = true;
          }
          else
          {
            calculate.evaluationData.verificationTypeUpper = VerificationType.ANCHORAGE;
          }
        }
        else if (rebarsNS[0].tenstot > 0 && projectData.existingStructure.verificationRequired)
        {
          if (!IsSlabToWallOrFoundation(projectData))
          {
            var msg = Helper.Helper.getWords("1034");
            OutputManager.OutputManager.AddMessage(Level.Error, msg);
          }
          else
          {
            tensionWarning = true;
          }
        }
        else
        {
          calculate.evaluationData.verificationTypeUpper = VerificationType.ANCHORAGE;
        }
      }
      if (projectData.newStructure.bottom.active)
      {
        rebarsES = ((ExistingStructure) calculate.evaluationData.existingStructure).bottomLayer.longitudinal.rebars;
        rebarsNS = ((NewStructure) calculate.evaluationData.newStructure).bottomLayer.longitudinal.rebars;

        if (projectData.existingStructure.bottom.active)
        {
          EvaluateTensionTransmission(true, true, rebarsES, rebarsNS);
          if (!IsSlabToWallOrFoundation(projectData) && projectData.existingStructure.verificationRequired)
          {
            calculate.evaluationData.verificationTypeBottom = VerificationType.SPLICE;
          }
          else if (IsSlabToWallOrFoundation(projectData) && projectData.existingStructure.verificationRequired)
          {
            tensionWarning = true;
          }
          else
          {
            calculate.evaluationData.verificationTypeBottom = VerificationType.ANCHORAGE;
          }
        }
        else if (rebarsNS[0].tenstot > 0 && projectData.existingStructure.verificationRequired)
        {
          if (!IsSlabToWallOrFoundation(projectData))
          {
            var msg = Helper.Helper.getWords("1034");
            OutputManager.OutputManager.AddMessage(Level.Error, msg);
          }
          else
          {
            tensionWarning = true;
          }
        }
        else
        {
          calculate.evaluationData.verificationTypeBottom = VerificationType.ANCHORAGE;
        }
      }
      if (tensionWarning)
      {
        var msg = Helper.Helper.getWords("1035");
        OutputManager.OutputManager.AddMessage(Level.Error, msg);
      }
    }

    private static void EvaluateSpecialCaseTension(Input.Base projectData, Output.Calculate calculate)
    {
      // With all loads zero, only the anchorage check applies to active layers.
      calculate.evaluationData.verificationTypeUpper = projectData.newStructure.upper.active ? VerificationType.ANCHORAGE : VerificationType.NONE;

      calculate.evaluationData.verificationTypeBottom = projectData.newStructure.bottom.active ? VerificationType.ANCHORAGE : VerificationType.NONE;
    }

    /// <summary>
    /// Spreads the total force of the new bars evenly over the existing bars: 4 new bars of 10 give
    /// each of 5 existing bars 8. Each call adds to the existing bars' tenstot, so with both flags
    /// set it grows by both averages.
    /// </summary>
    private static void EvaluateTensionTransmission(bool vsd, bool msdOrNsd, Output.Rebar[] rebarsES, Output.Rebar[] rebarsNS)
    {
      if (vsd)
      {
        var averageTensvsd = rebarsNS.Sum(x => x.tensvsd)/rebarsES.Length;
        foreach (var rebar in rebarsES)
        {
          rebar.tensvsd = averageTensvsd;
          rebar.tenstot += averageTensvsd;
        }
      }
      if (msdOrNsd)
      {
        var averageTensacp = rebarsNS.Sum(x => x.tensacp)/rebarsES.Length;
        foreach (var rebar in rebarsES)
        {
          rebar.tensacp = averageTensacp;
          rebar.tenstot += averageTensacp;
        }
      }
    }

    /// <summary>
    /// Order is required: tensacp comes first, then tensvsd, and EvaluateTotalTension combines the
    /// two.
    /// </summary>
    private static void EvaluateTensionForces(Input.Base projectData, Output.Calculate calculate)
    {
      var msg = "Start Nsd and Msd evaluation";
      OutputManager.OutputManager.AddMessage(Level.Debug, msg);
      EvaluateNsdAndMsd(calculate);

      msg = "Start Vsd evaluation";
      OutputManager.OutputManager.AddMessage(Level.Debug, msg);
      EvaluateVsd(projectData, calculate);

      msg = "Start Total Tension evaluation";
      OutputManager.OutputManager.AddMessage(Level.Debug, msg);
      EvaluateTotalTension(projectData, calculate);
    }

    private static void EvaluateNsdAndMsd(Output.Calculate calculate)
    {
      try
      {
        // A layer counts only when both the layer and its longitudinal reinforcement are active.
        var upperRebarsCalcInfoActive = calculate.projectData.newStructure.upper.active &&
                                        calculate.projectData.newStructure.upper.longitudinal.active;
        var bottomRebarsCalcInfoActive = calculate.projectData.newStructure.bottom.active &&
                                         calculate.projectData.newStructure.bottom.longitudinal.active;

        if (calculate.projectData.loads.normalForce != 0 || calculate.projectData.loads.moment != 0)
        {
          if (!ACPVerifySLE(calculate, upperRebarsCalcInfoActive, bottomRebarsCalcInfoActive))
          {
            var msg = Helper.Helper.getWords("1036");
            OutputManager.OutputManager.AddMessage(Level.Error, msg);
          }
        }
      }
      catch (Exception e)
      {
        OutputManager.OutputManager.AddMessage(Level.Error, e.Message);
      }
    }

    private static void EvaluateVsd(Input.Base projectData, Output.Calculate calculate)
    {
      Input.ReinforcementData reinforcementData;
      Output.Reinforcement reinforcement;
      double tensionForceVsd;

      bool shearOnInactiveLayer = false;

      if (projectData.newStructure.upper.active && projectData.newStructure.upper.longitudinal.active)
      {
        reinforcementData = projectData.newStructure.upper.longitudinal;
        reinforcement = ((NewStructure) calculate.evaluationData.newStructure).upperLayer.longitudinal;
        // Per bar: 0.5*|V|*1000*cot(strut angle)/n. For V = 100 at 45 degrees with 5 bars, each
        // bar gets 10000. For slab-to-wall or foundation, positive shear puts nothing in the upper
        // layer.
        tensionForceVsd = projectData.loads.shearForce > 0 && IsSlabToWallOrFoundation(projectData) ? 0.0 : 0.5*Math.Abs(projectData.loads.shearForce)*1000*(1.0/Math.Tan(Helper.Helper.DegreeToRadian(projectData.newStructure.shearReinforcement.strutAngle)))/reinforcementData.n;
        foreach (var rebar in reinforcement.rebars)
        {
          rebar.tensvsd = tensionForceVsd;
        }
      }
      else if (projectData.loads.shearForce != 0)
      {
        shearOnInactiveLayer = true;
      }

      if (projectData.newStructure.bottom.active && projectData.newStructure.bottom.longitudinal.active)
      {
        reinforcementData = projectData.newStructure.bottom.longitudinal;
        reinforcement = ((NewStructure) calculate.evaluationData.newStructure).bottomLayer.longitudinal;
        // The mirror case: negative shear puts nothing in the bottom layer for slab-to-wall or
        // foundation.
        tensionForceVsd = projectData.loads.shearForce < 0 && IsSlabToWallOrFoundation(projectData) ? 0.0 : 0.5*Math.Abs(projectData.loads.shearForce)*1000*(1.0/Math.Tan(Helper.Helper.DegreeToRadian(projectData.newStructure.shearReinforcement.strutAngle)))/reinforcementData.n;
        foreach (var rebar in reinforcement.rebars)
        {
          rebar.tensvsd = tensionForceVsd;
        }
      }
      else if (projectData.loads.shearForce != 0)
      {
        shearOnInactiveLayer = true;
      }

      // Shear with a layer that is missing or has inactive longitudinal bars gives one Error
      // message, 1037.
      if (shearOnInactiveLayer)
      {
        var msg = Helper.Helper.getWords("1037");
        OutputManager.OutputManager.AddMessage(Level.Error, msg);
      }
    }

    private static void EvaluateTotalTension(Input.Base projectData, Output.Calculate calculate)
    {
      if (projectData.newStructure.upper.active && projectData.newStructure.upper.longitudinal.active)
      {
        foreach (var rebar in ((NewStructure) calculate.evaluationData.newStructure).upperLayer.longitudinal.rebars)
        {
          rebar.tenstot = EvaluateTenstot(projectData.designMethod, projectData.newStructure.upper.longitudinal, rebar, projectData.newStructure.rebarType.fyk);
        }
      }

      if (projectData.newStructure.bottom.active && projectData.newStructure.bottom.longitudinal.active)
      {
        foreach (var rebar in ((NewStructure) calculate.evaluationData.newStructure).bottomLayer.longitudinal.rebars)
        {
          rebar.tenstot = EvaluateTenstot(projectData.designMethod, projectData.newStructure.bottom.longitudinal, rebar, projectData.newStructure.rebarType.fyk);
        }
      }
    }

    private static double EvaluateTenstot(Input.DesignMethod designMethod, Input.ReinforcementData reinforcementData, Output.Rebar rebar, double fyk)
    {
      switch (designMethod)
      {
        case Input.DesignMethod.STANDARD:
          return rebar.tensacp + rebar.tensvsd;
        case Input.DesignMethod.YIELD:
          // Under YIELD each bar is set to its design yield force fyk/1.15 times the bar area. Both
          // components are overwritten with this same value, and tenstot is that value, not their
          // sum.
          var tensacpSLU = fyk/1.15*Math.PI*Math.Pow(reinforcementData.diameter, 2)/4;
          return rebar.tensacp = rebar.tensvsd = tensacpSLU;
        default:
          // Any other design method throws; nothing in this class catches it, so it leaves
          // StartEvaluation.
          throw new ArgumentException();
      }
    }

    /// <summary>
    /// Runs the evaluation phase of the calculation
    /// </summary>
    /// <returns>Returns true if there are no evaluation errors, false otherwise</returns>
    public static bool StartEvaluation(Input.Base projectData, Output.Calculate calculate)
    {
      string msg = "Starting evaluation...";
      OutputManager.OutputManager.AddMessage(Level.Debug, msg);

      // Each step reads what the previous one wrote: geometry before forces, and forces before
      // their distribution.
      EvaluateConcreteData(projectData, calculate);
      EvaluateCoordinates(projectData, calculate);
      EvaluateTensionForces(projectData, calculate);
      EvaluateTensionDistribution(projectData, calculate);
      msg = "Evaluation finished.";
      OutputManager.OutputManager.AddMessage(Level.Debug, msg);

      // Counts the Error-level messages held by OutputManager, so messages 1034-1037 and caught
      // exceptions all make the result false.
      return OutputManager.OutputManager.GetAllOfLevel(Level.Error, false).Count == 0;
    }
  }
}
