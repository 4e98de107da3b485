using System.Windows.Media.Imaging;

namespace PELMEREX
{
    /// <summary>
    /// Holds an application type's name and image for display. Unlike the other views, it has no
    /// ID.
    /// </summary>
    public class ApplicationTypeView
    {
        public string name { get; set; }
        public BitmapImage image { get; set; }
        /// <summary>
        /// Costruttore.
        /// </summary>
        /// <param name="n">Application type name.</param>
        /// <param name="img">Application type image.</param>
        public ApplicationTypeView(string n, BitmapImage img)
        {
            name = n;
            image = img;
        }
    }
}
