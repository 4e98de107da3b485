using System.Linq;
using OutputManager;
using VerificationType = PELMEREX.Calculate.VerificationType;
using PELMEREX.Project;
using Xunit;
using Out = OutputManager.OutputManager;

namespace PELMEREX.Tests
{
    // Projects are filled as the window fills them from the sample catalogue (EP 500, hammer drilling
    // without aid, C25/30: fbd 2.7, alphalb 1.0, cmin = max(30 + 0.06 lv, 2d) below d 25; B500B).
    // Loads are shear only: each new bar carries 0.5 V cot(theta) / n, so fyd = 434.8 and
    // lbrqd = d/4 sigma/fbd can be checked by hand.
    public class CalculationTests
    {
        static Base Project(ApplicationType type, double shearKN, double d = 12, double cover = 50)
        {
            var p = new Base(type);
            var sp = p.selectedProduct;
            sp.familyID = 1; sp.name = "PELMEREX EP 500";
            sp.anchorTempShortTerm = 40; sp.anchorTempLongTerm = 24;
            sp.dinter = 25; sp.a1 = 30; sp.b1 = 0.06; sp.c1 = 2; sp.a2 = 40; sp.b2 = 0.06; sp.c2 = 2;
            sp.instData.Add(new InstallationData { Rebar_diam = 12, Drill_bit_diam = 16, Max_embed_depth = 1500, Brush_diameter = 18 });
            sp.instData.Add(new InstallationData { Rebar_diam = 20, Drill_bit_diam = 25, Max_embed_depth = 2000, Brush_diameter = 27 });
            p.existingStructure.strengthClass = "C25/30";
            p.existingStructure.rebarType = new Project.Rebar(1, "B500B", 500, 540, 5);
            p.newStructure.rebarType = new Project.Rebar(1, "B500B", 500, 540, 5);
            foreach (var layer in new[] { p.newStructure.upper, p.newStructure.bottom })
            {
                layer.longitudinal.diameter = d; layer.longitudinal.fbd = 2.7; layer.longitudinal.alphalb = 1.0;
                layer.longitudinal.ConcreteCover = layer.longitudinal.sideConcreteCover = cover;
            }
            foreach (var layer in new[] { p.existingStructure.upper, p.existingStructure.bottom })
                layer.longitudinal.n = 4;
            p.loads.shearForce = shearKN;
            return p;
        }

        // The window empties the messages when it starts a calculation.
        static int Run(Base p)
        {
            Out.Clear();
            return DoCalc.DoCalculation(p);
        }

        static Calculate.NewStructure NS => (Calculate.NewStructure)DoCalc.calculate.evaluationData.newStructure;
        static Calculate.ExistingStructure ES => (Calculate.ExistingStructure)DoCalc.calculate.evaluationData.existingStructure;

        [Fact]
        public void AnchorageOnSupportWithEnvelope()
        {
            // 37.7 degrees: cot = 1.294, tens = 12938 N, sigma = 114.4, lbrqd = 127.1,
            // lbd = max(0.7 lbrqd, lbmin = 0.3 * 3 * 434.8 / 2.7 = 144.9) = 144.9;
            // linst = max(b 200 + lbmin, lbd + max(cf 30, w/2 150, cot)) = 344.9 (37.7 rad is near
            // 12 pi, a tangent in radians would give 1270); beta = 114.4 / 434.8 = 26.3 %;
            // shear 100 kN / (0.25 * 10 * 113.1 * 434.8) = 81.3 %.
            var p = Project(ApplicationType.SLAB_TO_SLAB_SUPPORT, 100, cover: 55);
            p.newStructure.shearReinforcement.strutAngle = 37.7;
            p.newStructure.envelopeTensile.enabled = true;

            Assert.Equal(1, Run(p));
            foreach (var layer in new[] { NS.upperLayer, NS.bottomLayer })
            {
                Assert.Equal(344.93, layer.anchorageVerification.linst, 2);
                Assert.Equal(26.31, layer.betaValues.betas, 2);
            }
            Assert.Equal(81.35, NS.additionalShearVerification.betavs, 2);
            Assert.Equal(VerificationType.ANCHORAGE, DoCalc.calculate.evaluationData.verificationTypeUpper);
        }

        [Fact]
        public void LapOnBothLayers()
        {
            // New 5 x d12 at Z 69, existing 4 x d10 at Z 70, Y 100 apart: gap = 100.005 - 11; 100 kN.
            // New: sigma 88.4, lbrqd 98.2, l0 = max(0.7 * 1.5 * lbrqd, 0.45 * 483.1, 180, 200) = 217.4.
            // Existing: 12500 N, fbd = 2.25 * 0.7 * 0.3 * 25^(2/3) / 1.5 = 2.693, sigma 159.2,
            // lbrqd 147.7, l0 = max(155.1, 0.45 * 403.6, 150, 200) = 200.
            // linst = 217.4 + (89.005 - 4 * 10) + cf 30 = 296.4; beta new 20.3 %, existing 36.6 %.
            var p = Project(ApplicationType.SLAB_TO_SLAB, 100);
            p.existingStructure.upper.active = p.existingStructure.bottom.active = true;

            Assert.Equal(1, Run(p));
            Assert.Equal(VerificationType.SPLICE, DoCalc.calculate.evaluationData.verificationTypeBottom);
            foreach (var layer in new[] { NS.upperLayer, NS.bottomLayer })
            {
                Assert.Equal(296.40, layer.spliceVerification.linst, 2);
                Assert.Equal(20.34, layer.betaValues.betas, 2);
            }
            Assert.Equal(36.61, ES.upperLayer.betas, 2);
            Assert.Equal(36.61, ES.bottomLayer.betas, 2);
            // Existing side cover: 500 - 300 - 10 / 2.
            Assert.Equal(195, ES.bottomLayer.longitudinal.rebars[0].scces, 6);
            // Newest first the summary reads heading before values, upper before bottom.
            var results = Out.GetAllOfLevel(Level.Result, true).Select(m => m.GetMessage().Trim()).ToArray();
            Assert.Equal(new[] { "927", "982", "βₐₛ : 36.6%", "983" }, results.Take(4));
            Assert.Contains("Lᵢₙₛₜ : 296 mm", results);
        }

        [Fact]
        public void OneLayerLappedOtherAnchoredAreBothChecked()
        {
            // Bottom: 15000 N anchored, beta 30.5 %; the shear check then fails: 150 / 122.9 kN.
            var p = Project(ApplicationType.SLAB_TO_SLAB, 150);
            p.existingStructure.upper.active = true;

            Assert.Equal(0, Run(p));
            Assert.Equal(VerificationType.SPLICE, DoCalc.calculate.evaluationData.verificationTypeUpper);
            Assert.Equal(VerificationType.ANCHORAGE, DoCalc.calculate.evaluationData.verificationTypeBottom);
            Assert.Equal(30.50, NS.bottomLayer.betaValues.betas, 2);
            Assert.Equal(122.02, NS.additionalShearVerification.betavs, 2);
            Assert.True(ES.upperLayer.betas > 0);
        }

        [Fact]
        public void BottomAndUpperLayerGetTheSameAnchorage()
        {
            // Existing transverse bars lie outside the new d20 bars in both layers: k = 0.05.
            // sigma 191.0, lbrqd 353.7, lambda 0.559, alpha2 0.775 * alpha3 0.972 -> lbd = 266.4.
            var p = Project(ApplicationType.SLAB_TO_SLAB, 600, d: 20);
            p.existingStructure.upper.active = p.existingStructure.bottom.active = true;
            p.existingStructure.verificationRequired = false;

            Run(p);
            Assert.Equal(266.43, NS.upperLayer.anchorageVerification.lbd, 2);
            Assert.Equal(NS.upperLayer.anchorageVerification.linst, NS.bottomLayer.anchorageVerification.linst, 9);
        }

        [Fact]
        public void OverloadedBarsWithoutShearReinforcementGiveVerdict0()
        {
            // 500 kN: 50000 N per bar, 442.1 / 434.8 = 101.7 %; no shear check, no shear result.
            var p = Project(ApplicationType.SLAB_TO_SLAB, 500, cover: 55);
            p.newStructure.shearReinforcement.enabled = false;

            Assert.Equal(0, Run(p));
            Assert.Equal(101.68, NS.upperLayer.betaValues.betas, 2);
            Assert.Null(NS.additionalShearVerification);
            Assert.DoesNotContain(Out.GetAll(true), m => m.GetMessage().Contains("βᵥₛ"));
        }

        [Fact]
        public void SlabToWallNeverTakesTensionIntoAVerifiedWall()
        {
            // A tensile normal force puts tension in every new bar. A wall that is to be verified
            // cannot take it over (slab to slab would say 1034), so the evaluation stops on 1035.
            var p = Project(ApplicationType.SLAB_TO_WALL, 0);
            p.loads.normalForce = 100;

            Assert.Equal(-1, Run(p));
            // The section in tension cracks: the ten new bars share the 100 kN alone.
            Assert.Equal(10000, NS.upperLayer.longitudinal.rebars[0].tensacp, 2);
            Assert.Equal("1035", Out.GetAllOfLevel(Level.Error).Single().GetMessage());

            // Without the verification both layers are anchored in the wall.
            p = Project(ApplicationType.SLAB_TO_WALL, 0);
            p.loads.normalForce = 100;
            p.existingStructure.verificationRequired = false;
            p.existingStructure.bottom.active = true;

            Assert.Equal(1, Run(p));
            Assert.Equal(VerificationType.ANCHORAGE, DoCalc.calculate.evaluationData.verificationTypeUpper);
            Assert.Equal(VerificationType.ANCHORAGE, DoCalc.calculate.evaluationData.verificationTypeBottom);
            // The wall's far-face bars sit at X = 250 + 50 + 10 / 2: their cover is the 50 typed.
            Assert.Equal(50, ES.bottomLayer.longitudinal.rebars[0].tcces, 6);
        }

        [Fact]
        public void FoundationAnchorsAcrossItsLengthAndChecksInstallationAgainstThickness()
        {
            // Existing layers active and verified, 100 kN: a foundation never laps, both layers are
            // anchored, and positive shear loads only the bottom bars (10000 N, beta 20.3 %).
            // lbd = lbmin = 0.3 * 3 * 434.8 / 2.7 = 144.9 = linst; 144.9 + front cover 30 = 174.9
            // fits the thickness 250 along the bars. The existing bars lie across the length
            // 1000: Z = 500 - cover 50 - 10 / 2 = 445.
            var p = Project(ApplicationType.FUNDATION, 100);
            p.existingStructure.upper.active = p.existingStructure.bottom.active = true;

            Assert.Equal(1, Run(p));
            Assert.Equal(VerificationType.ANCHORAGE, DoCalc.calculate.evaluationData.verificationTypeUpper);
            Assert.Equal(VerificationType.ANCHORAGE, DoCalc.calculate.evaluationData.verificationTypeBottom);
            Assert.Equal(144.93, NS.bottomLayer.anchorageVerification.linst, 2);
            Assert.Equal(0, NS.upperLayer.betaValues.betas);
            Assert.Equal(20.34, NS.bottomLayer.betaValues.betas, 2);
            Assert.Equal(445, ES.upperLayer.longitudinal.rebars[0].coordinates.Z, 6);

            // A foundation 150 thick does not hold 174.9: 1066 for each layer.
            p.existingStructure.dimensions.thickness = 150;
            Assert.Equal(-1, Run(p));
            Assert.Equal(new[] { "1066", "1066" }, Out.GetAllOfLevel(Level.Error).Select(m => m.GetMessage()));

            // Slab to slab checks the length instead.
            p = Project(ApplicationType.SLAB_TO_SLAB, 100);
            p.existingStructure.dimensions.length = 150;
            Assert.Equal(-1, Run(p));
            Assert.Equal(new[] { "1066", "1066" }, Out.GetAllOfLevel(Level.Error).Select(m => m.GetMessage()));
        }

        [Fact]
        public void InputsTheCalculationCannotTakeGiveMinus1WithTheirMessage()
        {
            // Shear and axial load with the upper new layer off: shear needs both layers (1037).
            var p = Project(ApplicationType.SLAB_TO_SLAB, 100);
            p.loads.normalForce = -100;
            p.newStructure.upper.active = p.newStructure.upper.longitudinal.active = false;
            p.existingStructure.verificationRequired = false;

            Assert.Equal(-1, Run(p));
            Assert.Equal(VerificationType.NONE, DoCalc.calculate.evaluationData.verificationTypeUpper);
            Assert.Equal("1037", Out.GetAllOfLevel(Level.Error).Single().GetMessage());

            // The product lists no embedment depth for d 16: no depth is allowed (1137).
            Assert.Equal(-1, Run(Project(ApplicationType.SLAB_TO_SLAB, 100, d: 16)));
            Assert.Equal(new[] { "1137", "1137" }, Out.GetAllOfLevel(Level.Error).Select(m => m.GetMessage()));
        }

        [Fact]
        public void GeometryErrorGivesMinus1AndDoesNotFailTheNextRun()
        {
            var p = Project(ApplicationType.SLAB_TO_SLAB, 100);
            p.newStructure.dimensions.width = 1200;

            Assert.Equal(-1, Run(p));
            Assert.Equal("1044", Out.GetAllOfLevel(Level.Error).Single().GetMessage());

            Assert.Equal(1, Run(Project(ApplicationType.SLAB_TO_SLAB, 100)));

            // One layer cannot take a moment alone; the next run still cracks the section in
            // tension (ten bars share 100 kN).
            p = Project(ApplicationType.SLAB_TO_SLAB, 0);
            p.loads.moment = 10;
            p.newStructure.upper.active = p.newStructure.upper.longitudinal.active = false;
            Run(p);
            p = Project(ApplicationType.SLAB_TO_SLAB, 0);
            p.loads.normalForce = 100;
            Run(p);
            Assert.Equal(10000, NS.upperLayer.longitudinal.rebars[0].tensacp, 2);
        }
    }
}
