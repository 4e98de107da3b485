using System.Windows;

namespace TORNEVAN.Splashscreen
{
    /// <summary>
    /// Start-up window showing the program's splash image while the main window loads.
    /// </summary>
    public partial class Splash : Window
    {
        public Splash(byte[] image)
        {
            InitializeComponent();

            imgSplash.Source = Helper.Helper.byteToBitmapImage(image);
        }
    }
}
