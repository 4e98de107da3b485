/*
 * Builds a slab-to-slab project with one lapped and one anchored layer, calculates it, writes the
 * report PDF into a new temporary folder and reads back every string the pages draw. The tests
 * then look for label-and-value lines in that text. Report clears the output manager and runs the
 * calculation before the Pdf is built from DoCalc.calculate. Line builds the expected
 * label-and-value text. Text and Collect flatten each page's content stream into one string per
 * line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CommonData;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;
using PdfSharp.Pdf.IO;
using PELMEREX.Pdf;
using PELMEREX.Project;
using Xunit;

namespace PELMEREX.Tests
{
    public class PdfTests
    {
        // Bending under a compressive force: only the new upper bars are in tension. The existing
        // upper layer is active: the new upper bars are lapped with it; the existing bottom layer is
        // not: the new bottom bars are anchored.
        private static Base LappedAndAnchored()
        {
            Base project = new Base(ApplicationType.SLAB_TO_SLAB);
            // The chained assignment gives both structures the same Rebar instance, so a change to
            // one structure's rebarType is also seen by the other.
            project.existingStructure.rebarType = project.newStructure.rebarType = new Project.Rebar(1, "B500B", 500, 540, 5);
            project.existingStructure.strengthClass = "C25/30";
            project.existingStructure.upper.active = true;
            project.newStructure.upper.longitudinal.fbd = project.newStructure.bottom.longitudinal.fbd = 2.7;
            SelectedProduct product = project.selectedProduct;
            product.anchorTempShortTerm = 40;
            product.a1 = product.a2 = 30;
            product.b1 = product.b2 = 0.06;
            // The product's only installation-data row is for a bar diameter of 10.
            product.instData.Add(new InstallationData { Rebar_diam = 10, Drill_bit_diam = 12, Brush_diameter = 14, Max_embed_depth = 1000 });
            project.loads.moment = 5;
            project.loads.normalForce = -50;
            return project;
        }

        // The window's PDF button calculates and writes the report, as here.
        private static string Report(Base project, int verdict, out PdfWords words)
        {
            OutputManager.OutputManager.Clear();
            // The verdict must match before any report is written: 1 for the passing project and
            // -1 when the prechecks stop it.
            Assert.Equal(verdict, DoCalc.DoCalculation(project));
            // The report reads the static DoCalc.calculate left behind by the call above, so the
            // calculation has to run first.
            Pdf.Pdf report = new Pdf.Pdf(DoCalc.calculate, false);
            report.SetTranslationInPdf();
            string path = Path.Combine(TestData.NewFolder(), "report.pdf");
            PdfWriter.Write(report, path);
            // These are the label strings the report was set up with, so the assertions match the
            // labels actually drawn.
            words = report.pdfWords;
            return Text(path);
        }

        [Fact]
        public void ReportOfCalculatedProjectHoldsVerdictCaseAndEachLayersValues()
        {
            // Registers language 1 with one text, key 917, so the application-case line of the
            // report reads "Slab to slab".
            Helper.Helper.UpdateLangSetting(new Language { ID = 1 }, new List<LanguageText> { new LanguageText { LanguageId = 1, WordKey = "917", Text = "Slab to slab" } }, false);
            string text = Report(LappedAndAnchored(), 1, out PdfWords words);
            // The expected lengths come from the calculation's own evaluation data, so the test
            // checks that the report copies them, not what they are.
            var ns = (Calculate.NewStructure)DoCalc.calculate.evaluationData.newStructure;
            Assert.Contains("\n" + words.finalWarningSuccess + "\n", text);
            Assert.Contains("\n" + words.applicationCase + "\nSlab to slab\n", text);
            // The lapped upper layer shows its lap length and drill-hole depth, and the anchored
            // bottom layer shows its anchorage length and depth.
            Assert.Contains(Line(words.designLapLength, ns.upperLayer.spliceVerification.l0), text);
            Assert.Contains(Line(words.installationDrillHoleDepth, ns.upperLayer.spliceVerification.linst), text);
            Assert.Contains(Line(words.designAnchorageLength, ns.bottomLayer.anchorageVerification.lbd), text);
            Assert.Contains(Line(words.installationDrillHoleDepth, ns.bottomLayer.anchorageVerification.linst), text);
        }

        [Fact]
        public void ReportIsWrittenWhenThePrechecksStopTheCalculation()
        {
            // DoCalc still evaluates the project for the report, but no length is calculated.
            Base project = LappedAndAnchored();
            // Changing only the new structure's width is enough to make the prechecks fail and
            // give verdict -1.
            project.newStructure.dimensions.width = 1200;

            string text = Report(project, -1, out PdfWords words);
            Assert.Contains("\n" + words.finalWarningError + "\n", text);
            // With no length calculated, the drill-hole depth label never appears as a line of its
            // own.
            Assert.DoesNotContain("\n" + words.installationDrillHoleDepth + "\n", text);
        }

        private static string Line(string label, double mm)
        {
            // Rounds to two decimals, then uses the default double-to-string conversion, so
            // 412.3456 becomes "412.35 mm" in the current culture's decimal separator.
            return "\n" + label + "\n" + Math.Round(mm, 2) + " mm\n";
        }

        /// <summary>
        /// The strings the report's pages draw, one a line, read back with PDFsharp.
        /// </summary>
        private static string Text(string path)
        {
            // The leading newline lets the very first drawn string match a pattern that begins
            // with "\n".
            StringBuilder text = new StringBuilder("\n");
            foreach (PdfPage page in PdfReader.Open(path, PdfDocumentOpenMode.Import).Pages)
            {
                Collect(ContentReader.ReadContent(page), text);
            }
            return text.ToString();
        }

        private static void Collect(CObject item, StringBuilder text)
        {
            // Strings are appended one per line, operators are searched through their operands,
            // and sequences through each item. Numbers, names and other objects are skipped.
            if (item is CString s) text.Append(s.Value).Append('\n');
            else if (item is COperator op) Collect(op.Operands, text);
            else if (item is CSequence sequence) foreach (CObject c in sequence) Collect(c, text);
        }
    }
}
