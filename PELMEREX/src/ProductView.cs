/*
 * Holds a product's ID, name and image as settable properties for display binding; the constructor
 * copies its id, name and image arguments straight into them.
 */
using System.Windows.Media.Imaging;

namespace PELMEREX
{
    public class ProductView
    {
        public int ID { get; set; }
        public string name { get; set; }
        public BitmapImage image { get; set; }
        /// <summary>
        /// Costruttore.
        /// </summary>
        /// <param name="id">Product ID.</param>
        /// <param name="n">Product name.</param>
        public ProductView(int id, string n, BitmapImage img,bool db)
        {
            ID = id;
            name = n;
            image = img;
        }
    }
}
