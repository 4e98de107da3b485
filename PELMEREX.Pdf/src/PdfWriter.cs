/*
 * Builds the PDF report in one pass. Write creates a writer whose constructor opens the first
 * page, Report draws everything from top to bottom, and then the document is saved. All drawing
 * shares two fields: gfx, the graphics of the newest page, and y, the vertical cursor on that
 * page. Every line or table row first calls Space, which starts a fresh page when the next item
 * would cross the bottom margin. Values are rounded and formatted by F, and units are appended as
 * plain text.
 */
using System;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PELMEREX.Calculate;

namespace PELMEREX.Pdf {
    /// <summary>
    /// Draws the report of a Pdf object with PDFsharp: label and value lines on A4 pages and the
    /// installation table. SetTranslationInPdf must have run, since every label comes from pdfWords.
    /// </summary>
    public class PdfWriter {
        /// <summary>
        /// Sizes are in points. Margin is both the start of y on each page and the distance kept
        /// from the bottom edge. Labels get ValueX - Margin - 5 = 275 points before the value
        /// column starts, and a table row is LineHeight + 6 = 19 points high.
        /// </summary>
        private const double Margin = 50, ValueX = 330, LineHeight = 13;
        private readonly PdfDocument document = new PdfDocument();
        private readonly XFont font;
        private readonly XFont bold;
        private readonly Pdf pdf;
        private readonly PdfWords t;
        /// <summary>
        /// Replaced and disposed by NewPage; it is never null after the constructor runs.
        /// </summary>
        private XGraphics gfx;
        /// <summary>
        /// Top of the next line on the current page, counted from the page's top edge.
        /// </summary>
        private double y;

        private PdfWriter(Pdf pdf) {
            // PDFsharp finds the system fonts by itself on Windows only.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT && GlobalFontSettings.FontResolver == null) {
                // The resolver is installed only when none is set, so a resolver already in place
                // is kept; the setting is global and serves every later document too.
                GlobalFontSettings.FontResolver = new DejaVuFontResolver();
            }
            // Off Windows the family name is ignored by DejaVuFontResolver; only the bold flag
            // chooses the face.
            font = new XFont("Arial", 9, XFontStyleEx.Regular);
            bold = new XFont("Arial", 9, XFontStyleEx.Bold);
            this.pdf = pdf;
            t = pdf.pdfWords;
            // Opened here so that gfx exists before Report draws its first line.
            NewPage();
        }

        public static void Write(Pdf pdf, string path) {
            PdfWriter w = new PdfWriter(pdf);
            w.Report();
            // Saving happens only after the whole report is drawn.
            w.document.Save(path);
        }

        private void Report() {
            PdfProjectData p = pdf.projectData;
            Project.ProjectNote note = pdf.projectNote;
            Line(t.projectName, note.projectName);
            Line(t.referenceCode, note.referenceCode);
            Line(t.designOffice, note.designOffice);
            Line(t.personInCharge, note.designPersonInCharge);
            Line(t.constructionOffice, note.constructionOffice);
            // The same personInCharge label serves both offices; each follows its office's line.
            Line(t.personInCharge, note.constructionPersonInCharge);
            Heading(t.note_title);
            // Each note line becomes a label with an empty value; trimming '\r' makes "a\r\nb"
            // give "a" and "b" rather than "a\r".
            foreach (string text in note.projectNoteText.Split('\n')) {
                Line(text.TrimEnd('\r'), "");
            }

            Heading(t.inputData);
            Line(t.applicationCase, t.applicationCaseValue);
            // designMethod is a string compared with the enum's name, so any other text is
            // reported as standard design.
            Line(t.designMethod, p.designMethod == Project.DesignMethod.YIELD.ToString() ? t.yieldDesign : t.standardDesign);
            Heading(t.product);
            Line(t.name, p.selectedProduct.name);
            Line(t.type, p.selectedProduct.type);
            Line(t.assessment, p.selectedProduct.approval);
            Line(t.drillingMethod, p.drillingMethod + ", " + t.drillingAid);
            Heading(t.concrete);
            Line(t.concreteClass, p.existingStructure.strengthClass);
            Line(t.shortTermTemperature, p.existingStructure.temp.shortTerm + " °C");
            Line(t.longTermTemperature, p.existingStructure.temp.longTerm + " °C");
            Heading(t.designLoads);
            // Under yield design no load values are printed, only the explanatory text.
            if (p.designMethod == Project.DesignMethod.YIELD.ToString()) {
                Line(t.designForYieldLoadsText, "");
            } else {
                Line(t.normalForce, F(p.loads.normalForce) + " kN");
                Line(t.moment, F(p.loads.moment) + " kNm");
                Line(t.shearForce, F(p.loads.shearForce) + " kN");
            }
            Heading(t.other);
            // The strut angle appears only when shear reinforcement is enabled.
            if (p.newStructure.shearReinforcement.enabled) {
                Line(t.inclinationOfCompressionStruct, F(p.newStructure.shearReinforcement.strutAngle) + " °");
            }
            Line(t.transversePressure, F(p.loads.transversePressure) + " kPa");

            Heading(t.reinforcementExistingStructure);
            Line(t.characteristicYieldStrength, F(p.existingStructure.rebarType.fyk) + " N/mm²");
            Line(t.concreteCover + " " + t.frontFace, F(p.existingStructure.coverToFrontFace) + " mm");
            Layer(t.upperLayer, p.existingStructure.upper, t.bondConditionESUpper, t.top);
            Layer(t.bottomLayer, p.existingStructure.bottom, t.bondConditionESBottom, t.bottom);
            Heading(t.reinforcementNewStructure);
            Line(t.characteristicYieldStrength, F(p.newStructure.rebarType.fyk) + " N/mm²");
            Layer(t.upperLayer, p.newStructure.upper, t.bondConditionNSUpper, t.top);
            Layer(t.bottomLayer, p.newStructure.bottom, t.bondConditionNSBottom, t.bottom);

            Heading(t.verification);
            NewStructure ns = (NewStructure)pdf.calcData.newStructure;
            ExistingStructure es = (ExistingStructure)pdf.calcData.existingStructure;
            Verification(t.upperLayer, pdf.calcData.verificationTypeUpper, ns.upperLayer, es.upperLayer, p.newStructure.upper);
            Verification(t.bottomLayer, pdf.calcData.verificationTypeBottom, ns.bottomLayer, es.bottomLayer, p.newStructure.bottom);
            // Present only when extra shear verification ran; vrd is shown divided by 1000, e.g.
            // 25000 prints 25 kN, and a utilisation above 100 % adds the failure alert line.
            if (ns.additionalShearVerification != null) {
                Heading(t.shearForce);
                Line(t.totalCrossSectionSteelArea, F(ns.additionalShearVerification.astot) + " mm²");
                Line(t.shearSteelStrength, F(ns.additionalShearVerification.vrd / 1000) + " kN");
                Line(t.utilizationFactor, F(ns.additionalShearVerification.betavs) + " %");
                if (ns.additionalShearVerification.betavs > 100) {
                    Line(t.shearFailureAlertMessage, "");
                }
            }
            // Only a verdict of exactly 1 gives the success heading; any other value gives the
            // error heading.
            Heading(pdf.verdict == 1 ? t.finalWarningSuccess : t.finalWarningError);
            InstallationTable(p);
        }

        private void Layer(string title, Project.Layer layer, string bondCondition, string face) {
            // An inactive layer still gets its bold title, with the "no rebars" text as its value,
            // and nothing else.
            Line(title, layer.active ? "" : t.noRebarsInserted, bold);
            if (!layer.active) {
                return;
            }
            Line(t.bondCondition, bondCondition);
            Bars(t.longitudinalReinforcement, layer.longitudinal, face);
            Bars(t.transverseReinforcement, layer.transverse, face);
        }

        private void Bars(string title, Project.ReinforcementData bars, string face) {
            // Inactive bar groups print nothing, not even their title.
            if (!bars.active) {
                return;
            }
            Line(title, "");
            Line(t.numberOfBars, bars.n.ToString());
            Line(t.diameter, F(bars.diameter) + " mm");
            // ss is printed as it is, without F's rounding.
            Line(t.barSpacing, bars.ss + " mm");
            Line(t.concreteCover + " " + face, F(bars.ConcreteCover) + " mm");
            Line(t.concreteCover + " " + t.side, F(bars.sideConcreteCover) + " mm");
        }

        /// <summary>
        /// Values of one new layer. The verification objects are missing when the calculation
        /// stopped before them, and betaValues when the installation length check failed.
        /// </summary>
        private void Verification(string title, VerificationType type, NSLayer ns, ESLayer es, Project.NewLayer layer) {
            // Set in both verification branches; every other case returns before the drill-hole
            // section, so that section appears only when a verification object exists.
            double linst;
            if (type == VerificationType.ANCHORAGE && ns.anchorageVerification != null) {
                AnchorageVerification v = ns.anchorageVerification;
                Heading(title + " - " + t.anchorageLength);
                Bond(ns.longitudinal, v.sigmasd, v.fyd, v.fbdd, v.lbrqd);
                Line(t.influenceOfReinforcingBarsShape, F(v.alpha1));
                Line(t.influenceOfConcreteCover, F(v.alpha2));
                Line(t.influenceOfTransverseReinforcement, F(v.alpha3));
                Line(t.confinementByWeldedReinforcement, F(v.alpha4));
                Line(t.influenceOfTransversePressure, F(v.alpha5));
                Line(t.amplificationFactorForMinimumAnchorageLength, F(layer.longitudinal.alphalb));
                Line(t.minimumAnchorageLength, F(v.lbmin) + " mm");
                Line(t.designAnchorageLength, F(v.lbd) + " mm");
                linst = v.linst;
            } else if (type == VerificationType.SPLICE && ns.spliceVerification != null) {
                Heading(title + " - " + t.spliceLength);
                Line(t.postInstalled, "", bold);
                // The post-installed bars of the new layer come first, then the installed bars of
                // the existing layer; net distance and final lengths come from the new layer's
                // splice object.
                Splice(ns.spliceVerification, ns.longitudinal);
                Line(t.amplificationFactorForMinimumAnchorageLength, F(layer.longitudinal.alphalb));
                Line(t.installed, "", bold);
                Splice(es.spliceVerification, es.longitudinal);
                Line(t.netDistance, F(ns.spliceVerification.mindist) + " mm");
                Line(t.spliceEnlargementDueToTheSpacingOfBars, F(ns.spliceVerification.l0e) + " mm");
                Line(t.effectiveSpliceLength, F(ns.spliceVerification.l0final) + " mm");
                linst = ns.spliceVerification.linst;
            } else {
                return;
            }
            Line(t.installationDrillHoleDepthEvaluation, "", bold);
            Line(t.coverToFrontFace, F(pdf.projectData.existingStructure.coverToFrontFace) + " mm");
            if (pdf.projectData.newStructure.envelopeTensile.enabled) {
                Line(t.endOfTensionEnvelope, F(pdf.projectData.newStructure.envelopeTensile.envelopeGTensile) + " mm");
            }
            Line(t.installationDrillHoleDepth, F(linst) + " mm");
            if (layer.installationLengthActive) {
                Line(t.userDefinedInstallationLength, F(layer.installationLength) + " mm");
            }
            // Finds the first installation entry whose bar diameter equals the longitudinal
            // diameter exactly; with no match, the ETA maximum depth line is left out.
            Project.InstallationData data = pdf.projectData.selectedProduct.instData.Find(x => x.Rebar_diam == layer.longitudinal.diameter);
            if (data != null) {
                Line(t.maximumInstallationDepthAllowedInETA, data.Max_embed_depth + " mm");
            }
            // Steel and installation-length utilisations need betaValues; the existing-structure
            // utilisation is added only for splices.
            if (ns.betaValues != null) {
                Line(t.utilOfTheSteelCrossSection, F(ns.betaValues.betas) + " %");
                if (layer.installationLengthActive) {
                    Line(t.utilizationOfTheInstallationLength, F(ns.betaValues.betalinst) + " %");
                }
                if (type == VerificationType.SPLICE) {
                    Line(t.utilizationOfSteelCrossSection + " (" + t.existingStructure + ")", F(es.betas) + " %");
                }
            }
        }

        private void Splice(SpliceVerification v, Reinforcement bars) {
            Bond(bars, v.sigmasd, v.fyd, v.fbdd, v.lbrqd);
            Line(t.influenceOfReinforcingBarsShape, F(v.alpha1));
            Line(t.influenceOfConcreteCover, F(v.alpha2));
            Line(t.influenceOfTransverseReinforcement, F(v.alpha3));
            Line(t.influenceOfTransversePressure, F(v.alpha5));
            Line(t.influenceOfLappedBars, F(v.alpha6));
            Line(t.minimumLapLength, F(v.l0min) + " mm");
            Line(t.designLapLength, F(v.l0) + " mm");
        }

        private void Bond(Reinforcement bars, double sigmasd, double fyd, double fbdd, double lbrqd) {
            // The force is taken from the first bar of the list and shown as tenstot / 1000.
            Line(t.forcePerBar, F(bars.rebars[0].tenstot / 1000) + " kN");
            Line(t.tensionPerBar, F(sigmasd) + " N/mm²");
            Line(t.designValueOfYieldStrength, F(fyd) + " N/mm²");
            Line(t.designBondStrength, F(fbdd) + " N/mm²");
            Line(t.requiredBondLength, F(lbrqd) + " mm");
            Line(t.effectiveConcreteCover, F(bars.GetMinCD()) + " mm");
        }

        /// <summary>
        /// One row for each bar size of the product that an active new layer uses.
        /// </summary>
        private void InstallationTable(PdfProjectData p) {
            // The header row is drawn once; a table continued on a new page does not repeat it.
            Heading(t.installation);
            Row(true, t.barSize, t.brushDiameter, t.maximumEmbedmentDepth, t.drillBitDiameter, t.layers);
            foreach (Project.InstallationData data in p.selectedProduct.instData) {
                // Gives "upper bottom" for a size both layers use; Trim removes the trailing space
                // when only the upper layer matches. An empty string means no active layer uses
                // the size, so the row is skipped.
                string layers = (Uses(p.newStructure.upper, data) ? t.upperLayer + " " : "") + (Uses(p.newStructure.bottom, data) ? t.bottomLayer : "");
                if (layers != "") {
                    Row(false, data.Rebar_diam + " mm", data.Brush_diameter + " mm", data.Max_embed_depth + " mm", data.Drill_bit_diam + " mm", layers.Trim());
                }
            }
        }

        private static bool Uses(Project.NewLayer layer, Project.InstallationData data) {
            // Diameters must match exactly, and an inactive layer never claims a size.
            return layer.active && layer.longitudinal.diameter == data.Rebar_diam;
        }

        private void Row(bool header, params string[] cells) {
            // Checked before the row is drawn, so a row is never split across two pages.
            Space(LineHeight + 6);
            // Cells share the printable width evenly: on a page 595 points wide, five cells are
            // (595 - 100) / 5 = 99 points each.
            double width = (gfx.PageSize.Width - 2 * Margin) / cells.Length;
            for (int i = 0; i < cells.Length; i++) {
                XRect cell = new XRect(Margin + i * width, y, width, LineHeight + 6);
                gfx.DrawRectangle(XPens.Black, cell);
                // Text is inset 3 points inside its bordered cell, and only the header row is
                // bold.
                gfx.DrawString(cells[i], header ? bold : font, XBrushes.Black, new XRect(cell.X + 3, cell.Y + 3, cell.Width - 6, LineHeight), XStringFormats.TopLeft);
            }
            y += LineHeight + 6;
        }

        private void Heading(string text) {
            // A half-line gap (6.5 points) is added before the bold title; if the title then moves
            // to a new page, the gap is lost because y restarts at Margin.
            y += LineHeight / 2;
            Line(text, "", bold);
        }

        private void Line(string label, string value) {
            Line(label, value, font);
        }

        /// <summary>
        /// Label and value are drawn apart, the value in its own column.
        /// </summary>
        private void Line(string label, string value, XFont labelFont) {
            // The label is placed only after Space has run, so a line that would cross the bottom
            // margin moves whole to a new page; a null label or value is drawn as empty text.
            Space(LineHeight);
            gfx.DrawString(label ?? "", labelFont, XBrushes.Black, new XRect(Margin, y, ValueX - Margin - 5, LineHeight), XStringFormats.TopLeft);
            gfx.DrawString(value ?? "", font, XBrushes.Black, new XRect(ValueX, y, gfx.PageSize.Width - Margin - ValueX, LineHeight), XStringFormats.TopLeft);
            y += LineHeight;
        }

        private void Space(double height) {
            // For example, with a page 842 points high, a 13-point line still fits while y + 13 <=
            // 792.
            if (y + height > gfx.PageSize.Height - Margin) {
                NewPage();
            }
        }

        private void NewPage() {
            // The previous page's graphics are disposed before the next page is added; y returns
            // to the top margin.
            gfx?.Dispose();
            gfx = XGraphics.FromPdfPage(document.AddPage());
            y = Margin;
        }

        private static string F(double value) {
            // Rounds to two decimals and formats with the current culture, so 12.3456 prints as
            // "12.35" or "12,35" depending on the machine.
            return Math.Round(value, 2).ToString();
        }
    }

    /// <summary>
    /// Off Windows PDFsharp finds no fonts: every family is drawn with DejaVu Sans (Debian's
    /// fonts-dejavu-core), which also holds the Greek letters of the labels.
    /// </summary>
    public class DejaVuFontResolver : IFontResolver {
        /// <summary>
        /// A fixed system path, and GetFont reads the file again on each call; a missing file
        /// throws from File.ReadAllBytes.
        /// </summary>
        private const string Folder = "/usr/share/fonts/truetype/dejavu/";

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic) {
            // The family name and the italic flag are ignored, so every request resolves to one of
            // these two face names.
            return new FontResolverInfo(bold ? "DejaVuSans-Bold" : "DejaVuSans");
        }

        public byte[] GetFont(string faceName) {
            // The face name from ResolveTypeface is used as the file name, e.g. "DejaVuSans-Bold"
            // reads DejaVuSans-Bold.ttf.
            return File.ReadAllBytes(Folder + faceName + ".ttf");
        }
    }
}
