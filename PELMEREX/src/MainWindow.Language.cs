/*
 * Keeps the language combo box and the active language in step. Choosing an entry switches the
 * language by its ID. setSelectionLanguage selects the entry that matches the current language and
 * applies that language's culture to the UI thread.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Diagnostics.Contracts;

namespace PELMEREX
{
    /// <summary>
    /// Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        private void comboBox_Language_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboBox_Language.SelectedItem != null)
            {
                Helper.Helper.changeLanguage((comboBox_Language.SelectedItem as CommonData.Language).ID);
            }
        }

        private void setSelectionLanguage()
        {
            for (int i = 0; i < availableLanguages.Count; i++)
            {
                if (Helper.Helper.selectedLanguage.ID.Equals(availableLanguages[i].ID))
                {
                    Helper.Helper.overwriteDefaultLanguage();
                    // Setting SelectedItem raises SelectionChanged, which calls changeLanguage
                    // again with the same ID. The loop does not break, so every entry with a
                    // matching ID repeats these steps.
                    comboBox_Language.SelectedItem = availableLanguages.Find(x => x.ID == availableLanguages[i].ID);
                    // CultureInfo throws if the language code is not a valid culture name.
                    System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(Helper.Helper.selectedLanguage.Code);
                }
            }
        }
    }
}
