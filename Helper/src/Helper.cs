using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.IO;
using CommonData;
using System.Globalization;
using System.Drawing;
using System.Drawing.Imaging;
using SQLiteManager;
using System.Windows.Input;

namespace Helper
{
    public class Helper
    {
        public static string SQLiteUnpackDirectory;
        public static string ACPunpackDirectory;
        public static string MUunpackDirectory;
        public static string REBunpackDirectory;
        public static string ETICSunpackDirectory;

        /// <summary>
        /// method that extracts the content of a compressed folder to a specific directory
        /// </summary>
        /// <param name="filepath">compressed folder actual path</param>
        /// <param name="unpackDirectory">uncompressed folder path</param>
        public static void unzipAll(string filepath, string unpackDirectory)
        {
            // An empty or null unpack directory means the current working directory. The trailing
            // separator is required by the prefix test in IsInsideDirectory.
            string baseDirectory = Path.GetFullPath(string.IsNullOrEmpty(unpackDirectory) ? "." : unpackDirectory);
            if (!baseDirectory.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseDirectory += Path.DirectorySeparatorChar;
            }

            using (ZipFile zipfile = ZipFile.Read(filepath))
            {
                foreach (ZipEntry e in zipfile)
                {
                    // Rejects any entry whose resolved path leaves the unpack folder, such as one
                    // using "..\" segments; the whole extraction stops at the first such entry, so
                    // entries already written stay on disk.
                    if (!IsInsideDirectory(baseDirectory, e.FileName))
                    {
                        throw new InvalidDataException("Archive entry '" + e.FileName + "' points outside the unpack directory.");
                    }
                    // The raw unpackDirectory is passed here, not baseDirectory; with an empty
                    // value the check above resolves against the current directory.
                    e.Extract(unpackDirectory, ExtractExistingFileAction.OverwriteSilently);
                }
            }
        }

        private static bool IsInsideDirectory(string baseDirectory, string entryName)
        {
            // The base path ends with a separator, so a sibling folder that only shares a name
            // prefix does not pass the StartsWith test. The second test accepts an entry that
            // resolves to the base folder itself.
            string target = Path.GetFullPath(Path.Combine(baseDirectory, entryName.Replace('/', Path.DirectorySeparatorChar)));
            return target.StartsWith(baseDirectory, StringComparison.OrdinalIgnoreCase)
                || string.Equals(target + Path.DirectorySeparatorChar, baseDirectory, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Method that extracts the icon file from the launcher database file to use as a program logo
        /// </summary>
        /// <param name="program">Program</param>
        /// <param name="unpackDirectory">Unpack Directory</param>
        /// <param name="program_ID">program_ID</param>
        public static void ExtractIcon(string program, string unpackDirectory, int program_ID)
        {
            byte[] icon = new byte[0];
            program = program.ToUpper();

                // unpackDirectory is joined by plain concatenation, so it must already end with a
                // separator.
                string filename = unpackDirectory + "launcherdb.sqlite";

                SQLiteManager.SQLiteManager Manager = new SQLiteManager.SQLiteManager(filename, "3");

            try
            {
                // A LAUNCHER program with a positive program_ID still reads its icon from
                // Program_Settings. Only LAUNCHER with an ID of zero or less reads the company
                // launcher icon.
                if (!program.Equals("LAUNCHER") || program_ID>0)
                {
                    Manager.SqReaderInit("SELECT * FROM Program_Settings WHERE program_ID = " + program_ID);

                    // When several rows match, the icon from the last row is kept.
                    while (Manager.ReadNextLine()) 
                    {
                        icon = Manager.ReadByte("icon");
                    }

                }
                else
                {
                    Manager.SqReaderInit("SELECT * FROM Company");

                    while(Manager.ReadNextLine())
                    {
                        icon = Manager.ReadByte("launcherIcon");
                    }

                } 
            }
            finally
            {
                Manager.Close();
            }

            // Nothing is written when no row was found or the stored icon is empty, and any
            // earlier icon file is left unchanged.
            if (icon.Length > 0)
            {
                FileStream writeICOstream;

                // The output file name follows the program name, not the table that was queried. A
                // LAUNCHER program with a positive ID therefore writes launcherIcon.ico from
                // Program_Settings data.
                if (!program.Equals("LAUNCHER"))
                {
                    writeICOstream = new FileStream(unpackDirectory + "icon.ico", FileMode.Create, FileAccess.ReadWrite);
                }
                else
                {
                    writeICOstream = new FileStream(unpackDirectory + "launcherIcon.ico", FileMode.Create, FileAccess.ReadWrite);
                }

                try
                {
                    writeICOstream.Write(icon, 0, icon.Length);
                }
                finally
                {
                    writeICOstream.Dispose();
                }
            }
        }

        /// <summary>
        /// Method that converts an array of bytes in to a BitmapImage
        /// </summary>
        /// <param name="array"></param>
        /// <returns></returns>
        public static BitmapImage byteToBitmapImage(byte[] array)
        {
            try
            {
                using (var ms = new System.IO.MemoryStream(array))
                {
                    var image = new System.Windows.Media.Imaging.BitmapImage();
                    image.BeginInit();
                    // OnLoad decodes the whole image during EndInit, so the image stays usable
                    // after the using block disposes the stream.
                    image.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                    image.StreamSource = ms;
                    image.EndInit();
                    return image;
                }
            }
            catch (System.Exception exc)
            {
                // A decode failure shows a message box and returns null, so callers must handle a
                // null image.
                System.Windows.MessageBox.Show(exc.Message);
                return null;
            }
        }

        /// <summary>
        /// Method that gets installer language file from installer registry to use when opening installer.
        /// </summary>
        /// <param name="suiteName">ACP/MIDAS/REBAPLAN</param>
        /// <returns></returns>
        public static System.Globalization.CultureInfo getInstallerLanguage(string suiteName)
        {
            try
            {
                System.Globalization.CultureInfo[] installedCultures = CultureInfo.GetCultures(CultureTypes.SpecificCultures | CultureTypes.InstalledWin32Cultures);
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\" + suiteName))
                {
                    if (key != null)
                    {
                        object value = key.GetValue("Installer Language");
                        if (value != null)
                        {
                            int lcid = int.Parse(value.ToString());
                            // Registry value 1034 is remapped to 3082 before the culture lookup.
                            if (lcid == 1034)
                            {
                                lcid = 3082;
                            }
                                // Returns null when no installed specific culture has this LCID. A
                                // non-numeric registry value also ends in null through the catch.
                            return installedCultures.FirstOrDefault(x => x.LCID == lcid);
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
                return null;
            }
            catch (System.Exception)
            {
                return null;
            }
       }

        /// <summary>
        /// Method that centers a window horizontally on the main screen and places it above the vertical center
        /// </summary>
        /// <param name="win">window</param>
        public static void SetWindowOnScreen(Window win)
        {
            double Pwidth = System.Windows.SystemParameters.PrimaryScreenWidth;
            double Pheight = System.Windows.SystemParameters.PrimaryScreenHeight;

            double width = win.Width;
            double height = win.Height;

            win.Left = (Pwidth / 2) - (width / 2);
            // The window is raised 200 units above true vertical centre. Width and Height must be
            // set, not NaN, or Left and Top become NaN.
            win.Top = (Pheight / 2) - (height / 2) - 200;
        }

        /// <summary>
        /// Method that converts a Bitmap in a BitmapImage
        /// </summary>
        /// <param name="btm">Bitmap input</param>
        /// <returns></returns>
        public static BitmapImage bitmapToBitmapImage(Bitmap btm)
        {
            BitmapImage image;
            using (MemoryStream stream = new MemoryStream())
            {
                // Saving as JPEG drops transparency, so transparent areas do not carry over into
                // the BitmapImage.
                btm.Save(stream, ImageFormat.Jpeg);
                stream.Position = 0;
                image = new BitmapImage();
                image.BeginInit();
                image.StreamSource = stream;
                // OnLoad is set before EndInit so the pixels are read while the stream is still
                // open.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.EndInit();
            }

            return image;
        }

        public static CommonData.Language selectedLanguage = new CommonData.Language();
        public static List<LanguageText> words = new List<LanguageText>();
        public static Boolean isDebug = false;

        /// <summary>
        /// Method that gets words from selected language
        /// </summary>
        /// <param name="wordkey">key</param>
        /// <returns></returns>
        public static string getWords(string wordkey)
        {
            LanguageText word;

            // Matches on both the selected language ID and the key. The first match wins when a
            // key is duplicated.
            word = words.FirstOrDefault(x => x.LanguageId == selectedLanguage.ID && x.WordKey == wordkey);

            if(word!=null)
            {

                if (isDebug)
                {
                    // In debug mode, translated text gets a leading "*" so it stands out from
                    // untranslated keys, which are returned bare.
                    return "*" + word.Text;
                }
                else
                {
                    return word.Text;
                }
            }
            else
            {
                // A missing translation falls back to the key itself, so callers always get a
                // non-null string when the key is non-null.
                return wordkey;
            }
            
        }

        /// <summary>
        /// update language settings
        /// </summary>
        /// <param name="inputSelectedLanguage"></param>
        /// <param name="inputWords"></param>
        /// <param name="inputIsDebug"></param>
        public static void UpdateLangSetting(CommonData.Language inputSelectedLanguage, List<LanguageText> inputWords, Boolean inputIsDebug)
        {
            selectedLanguage = inputSelectedLanguage;
            // The list is kept by reference, not copied, so later changes by the caller show up in
            // getWords.
            words = inputWords;
            isDebug = inputIsDebug;
        }

        /// <summary>
        /// Selects the language with this ID from the launcher data and loads its PELMEREX texts,
        /// as the window's language menu does.
        /// </summary>
        public static void changeLanguage(int languageID)
        {
            UpdateLangSetting(CommonData.Language.GetAll(REBunpackDirectory).Find(x => x.ID == languageID), LanguageText.GetAll(REBunpackDirectory + "\\language.mdb", languageID.ToString(), "PELMEREX"), isDebug);
        }

        /// <summary>
        /// Makes the selected language the default UI culture of the threads started from now on.
        /// </summary>
        public static void overwriteDefaultLanguage()
        {
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo(selectedLanguage.Code);
        }

        /// <summary>
        /// Method that gets translation for a specific word
        /// </summary>
        /// <param name="o"></param>
        /// <param name="find"></param>
        /// <param name="Flag"></param>
        /// <returns></returns>
        public static string GetTranslated(Object o, string find, string Flag)
        {
            string translated = "";

            PropertyInfo[] properties = o.GetType().GetProperties();

            foreach (PropertyInfo property in properties)
            {
                // The property is found by name as find followed by Flag. If nothing matches, the
                // result is an empty string. A null property value throws on ToString.
                if (property.Name == find + Flag)
                {
                    translated = (property.GetValue(o, null)).ToString();
                }
            }

            return translated;
        }

        /// <summary>
        /// Method that checks if the keyboard input is a Comma.
        /// </summary>
        /// <param name="e">keyboard event arguments</param>
        public static void IsComma(System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.OemComma)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Method that checks if a strings length is greater or equal to the maximum length.
        /// If it is, the input event will be dismissed.
        /// </summary>
        /// <param name="e">keyboard event arguments</param>
        /// <param name="s">string to check</param>
        /// <param name="maxLength">maximum length</param>
        public static void CheckStringLength(System.Windows.Input.KeyEventArgs e, string s, int maxLength)
        {
            // The check uses the length before the key is applied, so at most maxLength characters
            // can be typed. Navigation and delete keys are blocked too once the limit is reached.
            if (s.Length >= maxLength)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Method that checks if the keyboard input is not a number.
        /// </summary>
        /// <param name="e">keyboard event arguments</param>
        public static void IsNumber(System.Windows.Input.KeyEventArgs e)
        {
            // Tab is allowed through so focus can still move. Minus, period, Backspace and Delete
            // are suppressed by this filter.
            if ((e.Key < System.Windows.Input.Key.D0 || e.Key > System.Windows.Input.Key.D9) && e.Key != System.Windows.Input.Key.OemComma
                && (e.Key < System.Windows.Input.Key.NumPad0 || e.Key > System.Windows.Input.Key.NumPad9) && e.Key != System.Windows.Input.Key.Tab)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Method that filters the keyboard input, only accepting comas and "punctoação"
        /// </summary>
        /// <param name="e">keyboard event arguments</param>
        /// <param name="s">textbox text string</param>
        /// <param name="pos">cursor pointer position in text</param>
        /// <returns>new text</returns>
        public static string CheckCommas(System.Windows.Input.KeyEventArgs e, string s, int pos)
        {
            if (e.Key == System.Windows.Input.Key.OemComma)
            {
                // Don't allow a "," character to be typed more than once.
                if (s.Contains(','))
                {
                    e.Handled = true;
                }
            }
            else if (e.Key == System.Windows.Input.Key.OemPeriod || e.Key == System.Windows.Input.Key.Decimal)
            {
                // Don't allow a "." character to be typed
                if (s.Contains(','))
                {
                    e.Handled = true;
                }
                else
                {
                    e.Handled = true;
                    // Insert a "," character in place of the "." character that wasn't allowed.
                    return s.Insert(pos, ",");
                }
            }
            return s;
        }

        /// <summary>
        /// Method that gives an image a white background
        /// </summary>
        /// <param name="image">input image</param>
        /// <returns></returns>
        public static Bitmap ImageBackgroundPolish(Bitmap image)
        {
            // The new bitmap defaults to 32bpp ARGB. Clearing it to white and drawing the source
            // on top flattens any transparency onto white.
            Bitmap newImage = new Bitmap(image.Width, image.Height);
            newImage.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            using (Graphics g = Graphics.FromImage(newImage))
            {
                g.Clear(Color.White);
                g.DrawImageUnscaled(image, 0, 0);
            }
            return newImage;
        }

        /// <summary>
        /// Method that gets main color of a logo image
        /// </summary>
        /// <param name="logo">image bytes</param>
        /// <returns></returns>
        public static Color GetLogoColor(byte[] logo)
        {
            using (Bitmap bmp = new Bitmap(new MemoryStream(logo)))
            {
                int y = bmp.Height / 2;
                // Samples the pixel 5 columns in from the right edge at mid height. Images
                // narrower than 5 pixels throw.
                int x = bmp.Width - 5;
                return bmp.GetPixel(x, y);
            }
        }

        /// <summary>
        /// Method that gets background color of an intro image
        /// </summary>
        /// <param name="introImage">image bytes</param>
        /// <returns></returns>
        public static Color GetIntroColor(byte[] introImage)
        {
            using (Bitmap bmp = new Bitmap(new MemoryStream(introImage)))
            {
                int height = bmp.Height;
                int width = bmp.Width;
                Color leftMiddle = bmp.GetPixel(0, (height - 1) / 2);
                Color rightMiddle = bmp.GetPixel(width - 1, (height - 1) / 2);
                Color bottomMiddle = bmp.GetPixel((width - 1) / 2, height - 1);
                Color topMiddle = bmp.GetPixel((width - 1) / 2, 0);
                // The colour is returned only when all four edge midpoints match exactly, alpha
                // included. Otherwise the result is white.
                if (leftMiddle == rightMiddle && bottomMiddle == topMiddle && leftMiddle == topMiddle)
                {
                    return leftMiddle;
                }
            }
            return Color.White;
        }

        /// <summary>
        /// Angle Conversion methods
        /// </summary>
        /// <param name="angle"></param>
        /// <returns></returns>
        public static float DegreeToRadian(float angle)
        {
            return (float)Math.PI * angle / 180.0f;
        }

        public static double DegreeToRadian(double angle)
        {
            return (Math.PI * angle / 180.0);
        }

        public static float RadianToDegree(float angle)
        {
            return angle * (float)(180.0 / Math.PI);
        }

        public static double RadianToDegree(double angle)
        {
            return angle * (180.0 / Math.PI);
        }

        /// <summary>
        /// Method that splits a "Classe de Resistência" sting into a number representing the cylindrical resistance and a number representing the cubic resistance
        /// </summary>
        /// <param name="strengthClass">String showing the "Classe de Resistência"</param>
        /// <returns>Integer showing the cylindrical resistance</returns>
        public static int GetCylindricalResistanceFccyl(string strengthClass)
        {
            return GetResistanceFc(strengthClass)[0];
        }

        /// <summary>
        /// Method that splits a "Classe de Resistência" sting into a number representing the cylindrical resistance and a number representing the cubic resistance
        /// </summary>
        /// <param name="strengthClass">String showing the "Classe de Resistência"</param>
        /// <returns>Integer showing the cubic resistance</returns>
        public static int GetCubicResistanceFccube(string strengthClass)
        {
            return GetResistanceFc(strengthClass)[1];
        }

        /// <summary>
        /// Method that splits a "Classe de Resistência" separating the cylindrical from the cubic resistance
        /// </summary>
        /// <param name="strengthClass"></param>
        /// <returns>Array of int of dimension 2, the first position indicates the "Fcyl" resistance and the second position indicates the "Fccude" resistance</returns>
        private static int[] GetResistanceFc(string strengthClass)
        {
            try
            {
                int[] resistenceFc = new int[2];
                // The first character is skipped, then the rest is split on "/". For example
                // "C30/37" gives 30 and 37.
                string[] parts = strengthClass.Substring(1).Split('/');
                resistenceFc[0] = int.Parse(parts[0]);
                resistenceFc[1] = int.Parse(parts[1]);
                return resistenceFc;
            }
            catch (Exception)
            {
                // Any malformed input, including a missing "/" or a null string, yields {0, 0}
                // instead of throwing.
                int[] resistenceFc = new int[2];
                return resistenceFc;
            }
        }

    }


    public class String
    {
        /// <summary>
        /// Method that converts a string value into it's decimal representation
        /// </summary>
        /// <param name="o">String input</param>
        /// <returns></returns>
        public static decimal ConvertToDecimal(string o)
        {
            // A lone "-" is treated as zero so a number that is still being typed parses.
            if (o == "-")
            {
                o = "-0";
            }

            if (string.IsNullOrEmpty(o))
            {
                o = "0";
            }
            
            decimal result;

            // TryParse uses the current culture, unlike ConvertToInt and ConvertToDouble, which
            // use the invariant culture.
            if (decimal.TryParse(o, out result))
            {
                return result;
            }
            else
            {
                return new decimal(0);
            }
        }

        /// <summary>
        /// Method that converts a string value into it's integer representation
        /// </summary>
        /// <param name="o">String input</param>
        /// <returns></returns>
        public static decimal ConvertToInt(string o)
        {
            if (string.IsNullOrEmpty(o))
            {
                o = "0";
            }

            o = o.Replace("..", ".");
            // Every minus sign is removed, so the result is never negative. For example "-12"
            // gives 12.
            o = o.Replace("-", "");

            if (string.IsNullOrEmpty(o))
            {
                o = "0";
            }

            decimal result;

            try
            {
                // The value is parsed invariantly and then re-parsed as an int from its
                // current-culture text, so any fractional value such as "1.5" fails here and falls
                // back to 0.
                result = int.Parse(decimal.Parse(o, System.Globalization.CultureInfo.InvariantCulture).ToString());
            }
            catch (Exception)
            {
                result = 0;

            }

            return result;
        }


        internal static double ConvertToDouble(string o)
        {
            if (string.IsNullOrEmpty(o))
            {
                o = "0";
            }

            o = o.Replace("..", ".");
            // Minus signs are removed here too, so the result is never negative.
            o = o.Replace("-", "");

            if (string.IsNullOrEmpty(o))
            {
                o = "0";
            }

            try
            {
                return double.Parse(o, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }


    public class HelperGL
    {
        /// <summary>
        /// Method that gets the system OpenGL version and then checks it this is compatible with the program
        /// </summary>
        public static GLDiagnostics detector;

        public static void StartDiagnostic()
        {
            // Must run before the other HelperGL methods, because they read detector and fail
            // while it is null.
            detector = new GLDiagnostics();
            detector.checkGL();
        }

        /// <summary>
        /// return GL version
        /// </summary>
        /// <returns></returns>
        public static string GetGLversion()
        {
            return detector.Version;
        }

        /// <summary>
        /// check if gl version is ok
        /// </summary>
        /// <returns></returns>
        public static Boolean isVersionOk()
        {
            return detector.isGLVersionOK;
        }

        /// <summary>
        /// check if FBO is supported
        /// </summary>
        /// <returns></returns>
        public static Boolean isFBOsupported()
        {
            return detector.isFBOSupported;
        }

        /// <summary>
        /// check if NPOT is supported
        /// </summary>
        /// <returns></returns>
        public static Boolean isNPOTsupported()
        {
            return detector.isNPOTSupported;
        }

        /// <summary>
        /// GL Method that takes a snapshot of the control's rendered content
        /// </summary>
        /// <returns></returns>
        public static System.Drawing.Bitmap TakeScreen(int FboWidth, int FboHeight, int ctrlWidth, int ctrlHeight, Boolean save, string path, string filename)
        {
                // FboWidth and FboHeight are ignored; capture always reads the current framebuffer
                // at the control size.
                return TakeScreenOldGL(ctrlWidth, ctrlHeight, save, path, filename);
        }

        public static System.Drawing.Bitmap TakeScreenOldGL(int width, int height, Boolean save, string path, string filename)
        {
            var bmp = new System.Drawing.Bitmap(width, height);
            var data = bmp.LockBits(new System.Drawing.Rectangle(0, 0, width, height),
                System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            // Reads from the current GL context, so that context must be current and sized at
            // least width by height.
            OpenTK.Graphics.OpenGL.GL.ReadPixels(0, 0, width, height, OpenTK.Graphics.OpenGL.PixelFormat.Bgra, OpenTK.Graphics.OpenGL.PixelType.UnsignedByte, data.Scan0);
            bmp.UnlockBits(data);

            // GL rows start at the bottom. This rotate and flip combination amounts to a vertical
            // flip, which puts the first row at the top.
            bmp.RotateFlip(RotateFlipType.Rotate180FlipX);

            if (bmp != null)
            {
                if (save)
                {
                    // The file name is built with a "\\" separator and a ".jpg" extension; an
                    // existing file is overwritten.
                    bmp.Save(path + "\\" + filename + ".jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
                }
            }

            return bmp;
        }

        private static int frameBuffer;
        private static int colorBuffer;
        private static int depthBuffer;

        /// <summary>
        /// Creates an off-screen render target of width x height and binds it, so that drawing and
        /// TakeScreenNew use it until DeleteFrameBuffer.
        /// </summary>
        public static void CreateFrameBuffer(int width, int height)
        {
            frameBuffer = OpenTK.Graphics.OpenGL.GL.Ext.GenFramebuffer();
            OpenTK.Graphics.OpenGL.GL.Ext.BindFramebuffer(OpenTK.Graphics.OpenGL.FramebufferTarget.FramebufferExt, frameBuffer);
            colorBuffer = OpenTK.Graphics.OpenGL.GL.Ext.GenRenderbuffer();
            OpenTK.Graphics.OpenGL.GL.Ext.BindRenderbuffer(OpenTK.Graphics.OpenGL.RenderbufferTarget.RenderbufferExt, colorBuffer);
            OpenTK.Graphics.OpenGL.GL.Ext.RenderbufferStorage(OpenTK.Graphics.OpenGL.RenderbufferTarget.RenderbufferExt, OpenTK.Graphics.OpenGL.RenderbufferStorage.Rgba8, width, height);
            OpenTK.Graphics.OpenGL.GL.Ext.FramebufferRenderbuffer(OpenTK.Graphics.OpenGL.FramebufferTarget.FramebufferExt, OpenTK.Graphics.OpenGL.FramebufferAttachment.ColorAttachment0Ext, OpenTK.Graphics.OpenGL.RenderbufferTarget.RenderbufferExt, colorBuffer);
            depthBuffer = OpenTK.Graphics.OpenGL.GL.Ext.GenRenderbuffer();
            OpenTK.Graphics.OpenGL.GL.Ext.BindRenderbuffer(OpenTK.Graphics.OpenGL.RenderbufferTarget.RenderbufferExt, depthBuffer);
            OpenTK.Graphics.OpenGL.GL.Ext.RenderbufferStorage(OpenTK.Graphics.OpenGL.RenderbufferTarget.RenderbufferExt, OpenTK.Graphics.OpenGL.RenderbufferStorage.DepthComponent24, width, height);
            OpenTK.Graphics.OpenGL.GL.Ext.FramebufferRenderbuffer(OpenTK.Graphics.OpenGL.FramebufferTarget.FramebufferExt, OpenTK.Graphics.OpenGL.FramebufferAttachment.DepthAttachmentExt, OpenTK.Graphics.OpenGL.RenderbufferTarget.RenderbufferExt, depthBuffer);
        }

        /// <summary>
        /// Reads the bound render target, as TakeScreenOldGL reads the window.
        /// </summary>
        public static System.Drawing.Bitmap TakeScreenNew(int width, int height, Boolean save, string path, string filename)
        {
            return TakeScreenOldGL(width, height, save, path, filename);
        }

        /// <summary>
        /// Releases the render target of CreateFrameBuffer and draws to the window again.
        /// </summary>
        public static void DeleteFrameBuffer(int width, int height)
        {
            OpenTK.Graphics.OpenGL.GL.Ext.BindFramebuffer(OpenTK.Graphics.OpenGL.FramebufferTarget.FramebufferExt, 0);
            OpenTK.Graphics.OpenGL.GL.Ext.DeleteRenderbuffer(depthBuffer);
            OpenTK.Graphics.OpenGL.GL.Ext.DeleteRenderbuffer(colorBuffer);
            OpenTK.Graphics.OpenGL.GL.Ext.DeleteFramebuffer(frameBuffer);
        }
    }


}
