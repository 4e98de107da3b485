/*
 * Checks the shared CommonData and Helper code. It covers loading launcher data and languages from
 * the unpacked folder, extracting the icon, looking up words, unzipping, reading the strength
 * class, and the OpenGL helpers. Tests that touch OpenGL first create an OpenTK GameWindow and
 * make its context current, since GL calls and texture ids need a current context. Helper.Helper
 * keeps the selected language and word list as static state, so word lookups depend on the most
 * recent UpdateLangSetting call.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using CommonData;
using Ionic.Zip;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using Xunit;

namespace PELMEREX.Tests
{
    public class CommonDataHelperTests
    {
        [Fact]
        public void LauncherDataAndLanguagesLoadFromTheShippedDatabase()
        {
            string unpack = TestData.UnpackFolder();
            SQLiteData data = new SQLiteData();

            // The same unpacked folder feeds LoadData, GetModNumber and Language.GetAll. An empty
            // new folder makes LoadData throw FileNotFoundException instead of returning empty
            // data.
            data.LoadData(unpack, 4);

            Assert.Equal("PELMEREX", data.programName);
            Assert.NotEmpty(data.logo);
            Assert.NotEmpty(data.splash);
            Assert.NotEmpty(data.intro);
            Assert.Equal(255, Helper.Helper.GetLogoColor(data.logo).R);
            Assert.Equal(1, data.GetModNumber(unpack));
            List<Language> languages = Language.GetAll(unpack);
            Assert.Equal(1, languages[0].ID);
            Assert.Equal("English", languages[0].Name);
            Assert.True(languages.Count(l => l.PELMEREX_abilitation == 1) >= 2);
            Assert.Throws<FileNotFoundException>(() => data.LoadData(TestData.NewFolder(), 4));
        }

        [Fact]
        public void ExtractIconWritesAReadableIcon()
        {
            // ExtractIcon is given a folder prefix and the test reads prefix + "icon.ico", so the
            // separator must end the string.
            string unpack = TestData.UnpackFolder() + Path.DirectorySeparatorChar;

            Helper.Helper.ExtractIcon("PELMEREX", unpack, 4);

            // Opening the file with Icon parses it, so a truncated or wrong file fails here.
            // Disposing releases the handle.
            using (Icon icon = new Icon(unpack + "icon.ico"))
                Assert.True(icon.Width > 0);
        }

        [Fact]
        public void WordsFollowTheSelectedLanguageAndFallBackToTheKey()
        {
            // Both entries share key 917 and differ only by language, so the lookup shows which
            // language was chosen.
            List<LanguageText> words = new List<LanguageText>
            {
                new LanguageText { LanguageId = 1, WordKey = "917", Text = "Slab to slab" },
                new LanguageText { LanguageId = 2, WordKey = "917", Text = "Solaio su solaio" },
            };

            Helper.Helper.UpdateLangSetting(new Language { ID = 2 }, words, false);

            Assert.Equal("Solaio su solaio", Helper.Helper.getWords("917"));
            // A key with no text in the list comes back unchanged.
            Assert.Equal("0918", Helper.Helper.getWords("0918"));
        }

        [Fact]
        public void UnzipAllExtractsAndRefusesEntriesOutsideTheFolder()
        {
            string folder = TestData.NewFolder();
            string archive = Path.Combine(folder, "data.zip");
            using (ZipFile zip = new ZipFile())
            {
                zip.AddEntry("rebdatafile.mdb", "catalogue");
                zip.Save(archive);
            }
            // The second archive holds an entry whose path climbs one level. Extracted naively, it
            // would land in the folder above unpack.
            string evil = Path.Combine(folder, "evil.zip");
            using (ZipFile zip = new ZipFile())
            {
                zip.AddEntry("../outside.txt", "x");
                zip.Save(evil);
            }
            string unpack = Path.Combine(folder, "unpack");

            Helper.Helper.unzipAll(archive, unpack);

            Assert.Equal("catalogue", File.ReadAllText(Path.Combine(unpack, "rebdatafile.mdb")));
            // The archive with the climbing entry makes unzipAll throw InvalidDataException, and
            // the next assertion checks that nothing was written outside.
            Assert.Throws<InvalidDataException>(() => Helper.Helper.unzipAll(evil, unpack));
            Assert.False(File.Exists(Path.Combine(folder, "outside.txt")));
        }

        [Fact]
        public void CylindricalResistanceIsReadFromTheStrengthClass()
        {
            Assert.Equal(30, Helper.Helper.GetCylindricalResistanceFccyl("C30/37"));
            // Without the slash, no value is read and 0 comes back.
            Assert.Equal(0, Helper.Helper.GetCylindricalResistanceFccyl("C30"));
        }

        [Fact]
        public void DiagnosticsAndScreenshotUseTheCurrentGLContext()
        {
            using (GameWindow window = new GameWindow(64, 48))
            {
                window.MakeCurrent();
                GLDiagnostics diagnostics = new GLDiagnostics();
                diagnostics.checkGL();
                // checkGL fills Version from the current context, starting with GL's own version
                // string.
                Assert.StartsWith(GL.GetString(StringName.Version), diagnostics.Version);
                Assert.True(diagnostics.isGLVersionOK);

                // The frame is cleared to red, so the whole shot should be red. The checks use
                // thresholds because JPEG compression is lossy.
                GL.ClearColor(Color.Red);
                GL.Clear(ClearBufferMask.ColorBufferBit);
                string folder = TestData.NewFolder();
                Helper.HelperGL.TakeScreen(64, 48, 64, 48, true, folder, "shot");

                using (Bitmap shot = new Bitmap(folder + "\\shot.jpg"))
                {
                    Assert.Equal(64, shot.Width);
                    Assert.True(shot.GetPixel(32, 24).R > 200 && shot.GetPixel(32, 24).G < 60);
                }
            }
        }

        [Fact]
        public void ConvertDividesByTheDepthAsGLDoes()
        {
            // Seen with a 90 degree field of view, (0.5, 0.5) at depth 2 lies a quarter of the way from the centre to the edges.
            Matrix4 projection = Matrix4.CreatePerspectiveFieldOfView((float)System.Math.PI / 2, 1, 0.1f, 1024);
            // Worked through: cot(45°) = 1, so clip x = 0.5 and w = 2, giving NDC 0.25 and window
            // (0.25 + 1) / 2 * 100 = 62.5. Y also gives 62.5, so Convert does not flip y to count
            // downward.
            Vector2 p = new Label("8", 1).Convert(new Vector3(0.5f, 0.5f, -2), Matrix4.Identity, projection, 100, 100);
            Assert.InRange(p.X, 62.49, 62.51);
            Assert.InRange(p.Y, 62.49, 62.51);
        }

        [Fact]
        public void LabelDrawnEveryFrameKeepsOneTextureAndItsSizeOnScreen()
        {
            using (GameWindow window = new GameWindow(64, 48))
            {
                window.MakeCurrent();
                // The eye is Zfit (15) away on +Z: a label nearer to it is drawn smaller by as much as it looks bigger.
                Matrix4 view = Matrix4.LookAt(new Vector3(0, 0, 15), Vector3.Zero, Vector3.UnitY);
                Matrix4 projection = Matrix4.CreatePerspectiveFieldOfView((float)System.Math.PI / 4, 1, 0.1f, 1024);
                float[] widths = new float[2];
                // Two labels, the second with 5 as its third position argument. Their on-screen
                // widths must match within 0.01 pixel.
                for (int i = 0; i < 2; i++)
                {
                    Label label = new Label("8", 1);
                    label.SetLabelParameters(0, 0, 5 * i, 0, 15, 90, 0, 0);
                    // Drawing twice shows that a repeated frame does not pile up textures. Either
                    // the id is kept, or the first one is deleted.
                    label.DrawLabel(true);
                    int first = label.id;
                    label.DrawLabel(true);
                    // The first frame's texture is gone, or its name was given to the second.
                    Assert.True(label.id == first || !GL.IsTexture(first));
                    // Width in pixels on a 400 x 400 screen, from the projected bottom-right and
                    // top-left corners.
                    widths[i] = label.Convert(label.btmRightPoint, view, projection, 400, 400).X - label.Convert(label.topLeftPoint, view, projection, 400, 400).X;
                }
                Assert.InRange(widths[0], 9, 10);
                Assert.InRange(widths[1], widths[0] - 0.01, widths[0] + 0.01);
            }
        }
    }
}
