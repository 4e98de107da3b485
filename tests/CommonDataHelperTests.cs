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
            string unpack = TestData.UnpackFolder() + Path.DirectorySeparatorChar;

            Helper.Helper.ExtractIcon("PELMEREX", unpack, 4);

            using (Icon icon = new Icon(unpack + "icon.ico"))
                Assert.True(icon.Width > 0);
        }

        [Fact]
        public void WordsFollowTheSelectedLanguageAndFallBackToTheKey()
        {
            List<LanguageText> words = new List<LanguageText>
            {
                new LanguageText { LanguageId = 1, WordKey = "917", Text = "Slab to slab" },
                new LanguageText { LanguageId = 2, WordKey = "917", Text = "Solaio su solaio" },
            };

            Helper.Helper.UpdateLangSetting(new Language { ID = 2 }, words, false);

            Assert.Equal("Solaio su solaio", Helper.Helper.getWords("917"));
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
            string evil = Path.Combine(folder, "evil.zip");
            using (ZipFile zip = new ZipFile())
            {
                zip.AddEntry("../outside.txt", "x");
                zip.Save(evil);
            }
            string unpack = Path.Combine(folder, "unpack");

            Helper.Helper.unzipAll(archive, unpack);

            Assert.Equal("catalogue", File.ReadAllText(Path.Combine(unpack, "rebdatafile.mdb")));
            Assert.Throws<InvalidDataException>(() => Helper.Helper.unzipAll(evil, unpack));
            Assert.False(File.Exists(Path.Combine(folder, "outside.txt")));
        }

        [Fact]
        public void CylindricalResistanceIsReadFromTheStrengthClass()
        {
            Assert.Equal(30, Helper.Helper.GetCylindricalResistanceFccyl("C30/37"));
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
                Assert.StartsWith(GL.GetString(StringName.Version), diagnostics.Version);
                Assert.True(diagnostics.isGLVersionOK);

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
    }
}
