using System;
using System.Windows;

namespace Settings
{
    /// <summary>
    /// The user's settings, kept as JSON by MainWindow (LoadSettings/SaveSettings). A new instance
    /// holds the first-start values: the user's documents as save folder, no saved language,
    /// English (launcher language 1) as default, and a maximized window.
    /// </summary>
    public class Settings
    {
        public string savePath { get; set; }
        public WindowState WindowState { get; set; }
        public Point FormLocation { get; set; }
        public Size FormSize { get; set; }
        public int savedLanguage { get; set; }
        public int defaultLanguage { get; set; }

        public Settings()
        {
            savePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            WindowState = WindowState.Maximized;
            FormLocation = new Point(0, 0);
            FormSize = new Size(1280, 960);
            savedLanguage = 0;
            defaultLanguage = 1;
        }
    }
}
