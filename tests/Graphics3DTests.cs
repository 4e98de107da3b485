/*
 * Renders calculated projects with BaseGraphics in an OpenTK window and reads the frame back with
 * GL.ReadPixels. It then counts pixels by colour class to check what the scene shows. Calculated
 * fills a project and runs DoCalc. Draw clears, sets the viewport, rebuilds the scene from the
 * project and DoCalc.calculate.evaluationData, paints, and returns the pixels. The tests cover all
 * five application types, picking a label by clicking, and TakeScreen putting the camera and
 * viewport back, even when saving fails. The class shares the "DoCalc" collection because DoCalc
 * and OutputManager are static.
 */
using System;
using System.Drawing;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using PELMEREX.Graphics3D;
using PELMEREX.Project;
using Xunit;

namespace PELMEREX.Tests
{
    // DoCalc and OutputManager are static: the classes that calculate must not run side by side.
    [Collection("DoCalc")]
    public class Graphics3DTests
    {
        /// <summary>
        /// Window, viewport and read-back all use this size. The "&gt; W * H / 100" checks mean
        /// more than 1200 pixels, one per cent of the frame.
        /// </summary>
        const int W = 400, H = 300;

        /// <summary>
        /// A project filled as the window fills it from the catalogue (d12 bars, lapped with
        /// the existing layers where the case can lap), calculated by DoCalc.
        /// </summary>
        static Base Calculated(ApplicationType type, double normalForce)
        {
            Base data = new Base(type);
            SelectedProduct sp = data.selectedProduct;
            sp.dinter = 25; sp.a1 = 30; sp.b1 = 0.06; sp.c1 = 2; sp.anchorTempShortTerm = 40; sp.anchorTempLongTerm = 24;
            sp.instData.Add(new InstallationData { Rebar_diam = 12, Drill_bit_diam = 16, Max_embed_depth = 1500 });
            data.existingStructure.strengthClass = "C25/30";
            data.existingStructure.rebarType = data.newStructure.rebarType = new Project.Rebar(1, "B500B", 500, 540, 5);
            foreach (NewLayer l in new[] { data.newStructure.upper, data.newStructure.bottom })
            {
                l.longitudinal.diameter = 12; l.longitudinal.fbd = 2.7;
                l.longitudinal.ConcreteCover = l.longitudinal.sideConcreteCover = 55;
            }
            data.existingStructure.upper.active = data.existingStructure.bottom.active = true;
            data.existingStructure.upper.longitudinal.n = data.existingStructure.bottom.longitudinal.n = 4;
            // Verification of the existing member is turned on for every type except slab to wall
            // and foundation.
            data.existingStructure.verificationRequired = type != ApplicationType.SLAB_TO_WALL && type != ApplicationType.FUNDATION;
            data.loads.shearForce = 100;
            data.loads.normalForce = normalForce;
            // Messages are cleared before the calculation, as the window does. The assertion makes
            // every caller start from a successful run.
            OutputManager.OutputManager.Clear();
            Assert.Equal(1, DoCalc.DoCalculation(data));
            return data;
        }

        /// <summary>
        /// A layer's installation length comes from the splice result when the layer is lapped,
        /// otherwise from the anchorage result.
        /// </summary>
        static double Linst(PELMEREX.Calculate.NSLayer layer, PELMEREX.Calculate.VerificationType type) =>
            type == PELMEREX.Calculate.VerificationType.SPLICE ? layer.spliceVerification.linst : layer.anchorageVerification.linst;

        static Color[,] Draw(BaseGraphics graphics, Base data, bool results)
        {
            graphics.clear();
            graphics.SetupViewport(W, H);
            // The camera is passed by ref, so UpdateScene may reposition it before paint.
            graphics.scene.UpdateScene(data, ref graphics.camera, DoCalc.calculate.evaluationData, results);
            graphics.paint();
            // ReadPixels starts at the bottom-left, so screen[x, y] counts y upward. The bytes
            // come as B, G, R, A per pixel, and alpha is dropped.
            byte[] bgra = new byte[W * H * 4];
            GL.ReadPixels(0, 0, W, H, OpenTK.Graphics.OpenGL.PixelFormat.Bgra, PixelType.UnsignedByte, bgra);
            Color[,] screen = new Color[W, H];
            for (int i = 0; i < W * H; i++)
                screen[i % W, i / W] = Color.FromArgb(bgra[4 * i + 2], bgra[4 * i + 1], bgra[4 * i]);
            return screen;
        }

        static int Count(Color[,] screen, Func<Color, bool> match)
        {
            int n = 0;
            foreach (Color c in screen)
                if (match(c)) n++;
            return n;
        }

        // The new member's sea green, the grey concrete texture and the new bars' red.
        static bool NewMember(Color c) => c.G - c.R > 40 && c.B - c.R > 15;
        /// <summary>
        /// Near-grey pixels, channels within 6 of each other, with R between 150 and 235 exclusive.
        /// </summary>
        static bool Existing(Color c) => c.R < 235 && c.R > 150 && Math.Abs(c.R - c.G) < 6 && Math.Abs(c.G - c.B) < 6;
        static bool RedBar(Color c) => c.R > 200 && c.G < 40 && c.B < 40;

        /// <summary>
        /// Runs once for each listed application type, each time with a zero normal force and a 100
        /// kN shear.
        /// </summary>
        [Theory]
        [InlineData(ApplicationType.SLAB_TO_SLAB)]
        [InlineData(ApplicationType.SLAB_TO_SLAB_SUPPORT)]
        [InlineData(ApplicationType.SLAB_TO_WALL)]
        [InlineData(ApplicationType.WALL_EXTENSION)]
        [InlineData(ApplicationType.FUNDATION)]
        public void CalculatedProjectShowsBothMembersAndTheNewBars(ApplicationType type)
        {
            using (GameWindow window = new GameWindow(W, H))
            {
                window.MakeCurrent();
                BaseGraphics graphics = new BaseGraphics();
                graphics.load();
                Base data = Calculated(type, 0);

                // The same calculated project drawn twice, without and with results, so any red
                // bar pixels come from the results view alone.
                Color[,] plain = Draw(graphics, data, false);
                Color[,] results = Draw(graphics, data, true);

                Assert.True(Count(plain, NewMember) > W * H / 100);
                Assert.True(Count(plain, Existing) > W * H / 100);
                Assert.Equal(0, Count(plain, RedBar));
                Assert.True(Count(results, RedBar) > 50);

                // Installation lengths typed in as the calculated ones draw the same bars.
                PELMEREX.Calculate.EvaluationData eval = DoCalc.calculate.evaluationData;
                PELMEREX.Calculate.NewStructure ns = (PELMEREX.Calculate.NewStructure)eval.newStructure;
                // The typed lengths are set to exactly the calculated ones for each layer. An
                // equal red count shows the typed-length path draws the same bars.
                data.newStructure.upper.installationLengthActive = data.newStructure.bottom.installationLengthActive = true;
                data.newStructure.upper.installationLength = Linst(ns.upperLayer, eval.verificationTypeUpper);
                data.newStructure.bottom.installationLength = Linst(ns.bottomLayer, eval.verificationTypeBottom);
                Assert.Equal(Count(results, RedBar), Count(Draw(graphics, data, true), RedBar));
            }
        }

        [Fact]
        public void ClickOnLabelFindsTheLabelWhereItWasDrawn()
        {
            using (GameWindow window = new GameWindow(W, H))
            {
                window.MakeCurrent();
                BaseGraphics graphics = new BaseGraphics();
                graphics.load();
                // The negative normal force's label is the only red on screen.
                Color[,] screen = Draw(graphics, Calculated(ApplicationType.SLAB_TO_SLAB, -10), false);
                // Bounding box of strongly red pixels, with R above both G and B by more than 80.
                // The starting values make maxX > minX hold only once two distinct columns were
                // found.
                int minX = W, maxX = 0, minY = H, maxY = 0;
                for (int x = 0; x < W; x++)
                    for (int y = 0; y < H; y++)
                        if (screen[x, y].R - screen[x, y].G > 80 && screen[x, y].R - screen[x, y].B > 80)
                        {
                            minX = Math.Min(minX, x); maxX = Math.Max(maxX, x);
                            minY = Math.Min(minY, y); maxY = Math.Max(maxY, y);
                        }
                Assert.True(maxX > minX);

                // Clicks the box centre in read-back coordinates, with y counted from the bottom
                // row.
                CommonData.Label hit = graphics.scene.clickOnLabel((minX + maxX) / 2, (minY + maxY) / 2, graphics.camera.cameraMatrix, graphics.projection, W, H);
                Assert.Equal("normalForce", hit.name);
                // The label text is "10" for the normal force of -10.
                Assert.Equal("10", hit.label);
                // A click in the corner, away from any label, gives null.
                Assert.Null(graphics.scene.clickOnLabel(2, 2, graphics.camera.cameraMatrix, graphics.projection, W, H));
            }
        }

        [Fact]
        public void TakeScreenWritesTheDefaultView()
        {
            using (GameWindow window = new GameWindow(W, H))
            {
                window.MakeCurrent();
                BaseGraphics graphics = new BaseGraphics();
                graphics.load();
                Base data = Calculated(ApplicationType.SLAB_TO_WALL, 0);
                string folder = TestData.NewFolder();
                // After MoveCamera(4, 50), theta is -0.9 + 0.02 * 50 = 0.1. TakeScreen must leave
                // it there.
                graphics.camera.MoveCamera(4, 50);

                // The shot takes its size from the first pair, 640 x 480, not from the window size
                // passed after it.
                graphics.TakeScreen(640, 480, W, H, true, folder, "view", data, DoCalc.calculate.evaluationData, true);

                using (Bitmap shot = new Bitmap(folder + "\\view.jpg"))
                {
                    Assert.Equal(640, shot.Width);
                    int green = 0;
                    // Every fourth pixel is sampled, 160 x 120 = 19200 samples, and more than 100
                    // must be the new member's green.
                    for (int x = 0; x < 640; x += 4)
                        for (int y = 0; y < 480; y += 4)
                            if (NewMember(shot.GetPixel(x, y))) green++;
                    Assert.True(green > 100);
                }
                // The user's orbit comes back after the shot.
                Assert.Equal(-0.9 + 0.02 * 50, graphics.camera.GetTheta(), 5);

                // A shot that cannot be saved reaches the caller, and the orbit and viewport still come back.
                Assert.ThrowsAny<Exception>(() => graphics.TakeScreen(640, 480, W, H, true, System.IO.Path.Combine(folder, "missing", "folder"), "view", data, DoCalc.calculate.evaluationData, true));
                // Even after a save into a folder that does not exist, theta and the viewport
                // width W are back.
                Assert.Equal(-0.9 + 0.02 * 50, graphics.camera.GetTheta(), 5);
                int[] viewport = new int[4];
                GL.GetInteger(GetPName.Viewport, viewport);
                Assert.Equal(W, viewport[2]);
            }
        }
    }
}
