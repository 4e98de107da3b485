using System.IO;
using Newtonsoft.Json;

namespace PELMEREX
{
    public partial class MainWindow
    {
        /// <summary>
        /// Reads the user's settings from settingsFileName in the saved configuration folder; a
        /// first start, with no file, gets the defaults of a new Settings.
        /// </summary>
        private void LoadSettings()
        {
            settingsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + "\\ECAP\\saved_config\\";

            userSettings = null;
            if (File.Exists(settingsPath + settingsFileName))
            {
                userSettings = JsonConvert.DeserializeObject<Settings.Settings>(File.ReadAllText(settingsPath + settingsFileName));
            }
            if (userSettings == null)
            {
                userSettings = new Settings.Settings();
            }
        }

        /// <summary>
        /// Writes the user's settings to settingsFileName in the saved configuration folder.
        /// </summary>
        private void SaveSettings()
        {
            Directory.CreateDirectory(settingsPath);
            File.WriteAllText(settingsPath + settingsFileName, JsonConvert.SerializeObject(userSettings, Formatting.Indented));
        }
    }
}
