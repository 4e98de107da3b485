/*
 * Runs one calculation pass in a fixed order: soft prechecks, geometry prechecks, evaluation,
 * evaluation prechecks, calculation and printing. It returns -1 when any stage stops the pass. The
 * static fields keep the last project and calculator after the call.
 */
using System.Windows;

namespace PELMEREX
{
    public static class DoCalc
    {
        public static Calculate.Calculate calculate;

        public static Project.Base projectData;

        public static int DoCalculation(Project.Base data)
        {
            int res = -1;

            projectData = data;

            calculate = new Calculate.Calculate(projectData);

            // Start Prechecks
            Precheck.StartSoftPrecheck(projectData);

            if (!Precheck.StartGeometryPrechecks(projectData))
            {
                Evaluation.StartEvaluation(projectData, calculate); // Necessary for the creation of the report.
                return res;
            }

            if (!Evaluation.StartEvaluation(projectData, calculate))
            {
                return res;
            }

            // This must follow a successful evaluation, because it reads calculate.evaluationData.
            if (!Precheck.StartEvaluationPrechecks(projectData, calculate.evaluationData))
            {
                return res;
            }

            // Do calculation
            res = calculate.StartCalc();

            // Results are printed only when StartCalc returns zero or more.
            if (res > -1)
            {
                // Print Results
                Printer.PrintResults(calculate.evaluationData, projectData);
            }

            return res;
        }
    }
}
