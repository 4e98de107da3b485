/*
 * Plain data holders with public fields and no behaviour. CombinedUtilizationFactors groups scalar
 * values, lists of doubles, integer selectors and one BetaOnAnchors. Every list is created empty
 * with its object, so callers can Add without null checks.
 */
using System.Collections.Generic;

namespace PELRETIX.Data
{
	public class CombinedUtilizationFactors
	{
		public double betaTensionSteelMaxPDF;
		public double betaShearSteelMaxPDF;
		public double betaCombinedSteelPDF;
		public double betaTensionMaxPDF;
		public double betaShearMaxPDF;
		public double betaCombinedMaxPDF;
		/// <summary>
		/// Starts at -1, like every winning field below, until code assigns a value.
		/// </summary>
		public int combinedUsedFormula = -1;

		public List<int> AllCombinedUsedFormula = new List<int>();

		/// <summary>
		/// Each CombinedUtilizationFactors gets its own BetaOnAnchors instance, so nothing is
		/// shared between objects.
		/// </summary>
		public BetaOnAnchors betasOnSingleAnchors = new BetaOnAnchors();
		public List<double> betaTensionSteelMax = new List<double>();
		public List<double> betaShearSteelMax = new List<double>();
		public List<double> betaCombinedSteel = new List<double>();
		public List<double> betaTensionMax = new List<double>();
		public List<double> betaShearMax = new List<double>();
		public List<double> betaCombined = new List<double>();
		public List<double> betaCombinedMax = new List<double>();
		public int winningTensionSteel = -1;
		public int winningTensionPullout = -1;
		public int winningTensionCombined = -1;
		public int winningTensionConcrete = -1;
		public int winningTensionSplitting = -1;
		public int winningShearSteel = -1;
		public int winningShearfla = -1;
		public int winningShearpryout = -1;
		public int winningShearEdge = -1;
		public int winningCombinedSteel = -1;
	}

	/// <summary>
	/// Nine lists of doubles, each created empty.
	/// </summary>
	public class BetaOnAnchors
	{
		public List<double> betansteel = new List<double>();
		public List<double> betanpullout = new List<double>();
		public List<double> betancombined = new List<double>();
		public List<double> betanccone = new List<double>();
		public List<double> betansplit = new List<double>();
		public List<double> betassteel = new List<double>();
		public List<double> betassfla = new List<double>();
		public List<double> betaspryout = new List<double>();
		public List<double> betasedge = new List<double>();
	}

}
