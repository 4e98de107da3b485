/*
 * A small one-line window that edits a single label value near the mouse pointer. The constructor
 * stores the starting text, the label name and the edge flag, and the load handler then sizes the
 * window to its visible controls, moves it so its bottom-right corner sits on the cursor, and
 * selects the text for editing. OK, or Enter in the text box, writes the result into the public
 * value field and closes the window. Cancel closes with value unchanged. For edges, an infinity
 * toggle hides the text box and makes OK return a fixed string instead of the typed text.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

using Canvas = System.Windows.Controls.Canvas;
using Point = System.Windows.Point;
using Rectangle = System.Windows.Shapes.Rectangle;
using OpenTK;
using PELMEREX.Project;
using PELMEREX.Data;
using PELMEREX.Graphics3D;
using PELMEREX.Pdf;
using PELMEREX.Calculate;
using System.Xml.Serialization;
using System.Windows.Threading;
using OpenTK.Graphics.OpenGL;
using Newtonsoft.Json;
using PELMEREX.Properties;

using Helper;

namespace PELMEREX
{
	/// <summary>
	/// Logica di interazione per WinLabel.xaml
	/// </summary>
	public partial class WinLabel : Window
	{
		#region Private members
		/// <summary>
		/// Coordinate x e y dell'angolo in alto a sinistra della finestra
		/// </summary>
		private int startLocationX, startLocationY;
        /// <summary>
        /// Padding added to the summed control widths each time WindowDimensions computes the
        /// window width.
        /// </summary>
        private double offset = 12.0;
		#endregion

		#region Public members

		/// <summary>
		/// Nuovo valore della label scelto dall'utente
		/// </summary>
		public string value;

		/// <summary>
		/// Label da modificare
		/// </summary>
		public string labelName;

        /// <summary>
        /// Caso di modifica di un edge
        /// </summary>
        public bool edge;

		#endregion

		#region Constructor

        /// <summary>
        /// Costruttore.
        /// </summary>
		public WinLabel(MainWindow pform, int x, int y, string val, string name, bool edge = false)
		{
			InitializeComponent();

			this.startLocationX = x;
			this.startLocationY = y;

			// value is the starting text. Unchecking infinity restores it into the box, and Cancel
			// leaves it as the result.
			this.value = val;
            this.labelName = name;
            this.edge = edge;
		}

		#endregion

		#region Events

		/// <summary>
		/// 
		/// Window loaded event
		/// 
		/// </summary>
		private void Window_Loaded( object sender, RoutedEventArgs e ) {

            // Runs before the move, which offsets the window by its ActualWidth and ActualHeight.
            WindowDimensions();      

            this.MoveBottomRightEdgeOfWindowToMousePosition();
            
            // Change label form
			this.txtChangeLabel.Text = this.value;
            // Focus raises GotFocus, which selects all the text, so the first key typed replaces
            // the old value.
            this.txtChangeLabel.Focus();

            // Images
            btnOk.Background = new System.Windows.Media.ImageBrush(Helper.Helper.bitmapToBitmapImage(Helper.Helper.ImageBackgroundPolish(PELMEREX.Properties.Resources.greenv)));
            btnInfinity.Background = new System.Windows.Media.ImageBrush(Helper.Helper.bitmapToBitmapImage(Helper.Helper.ImageBackgroundPolish(PELMEREX.Properties.Resources.infinity)));
            btnCancel.Background = new System.Windows.Media.ImageBrush(Helper.Helper.bitmapToBitmapImage(Helper.Helper.ImageBackgroundPolish(PELMEREX.Properties.Resources.redcross)));

            // Each edit starts in typed-value mode rather than infinity mode.
            this.btnInfinity.IsChecked = false;
		}

        /// <summary>
        /// Dimensioni finestra
        /// </summary>
        private void WindowDimensions() {

            // Max, Min and Height are all set to 21 so the window cannot be resized vertically.
            this.MaxHeight = 21;
            this.MinHeight = 21;
            this.Height = 21;

            grdForm.Height = 21;
            grdForm.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            grdForm.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            grdForm.Margin = new Thickness(0, 0, 0, 0);

            // Example for an edge with infinity unchecked, a text box 60 wide and buttons 20 wide
            // each: 60 + 20 + 20 + 20 + 12 = 132.
            double width = 0.0;

            if (edge)
            {
                btnInfinity.Visibility = System.Windows.Visibility.Visible;
                if (btnInfinity.IsChecked == true)
                {
                    // The text box is hidden in this mode, so its width is left out and the three
                    // buttons sit at 0, 21 and 42.
                    width = btnOk.ActualWidth + btnCancel.ActualWidth + btnInfinity.ActualWidth + this.offset;

                    btnOk.Margin = new Thickness(0, 1, 0, 0);
                    btnCancel.Margin = new Thickness(21, 1, 0, 0);
                    btnInfinity.Margin = new Thickness(42, 1, 0, 0);
                }
                else
                {
                    width = txtChangeLabel.ActualWidth + btnOk.ActualWidth + btnCancel.ActualWidth + btnInfinity.ActualWidth + this.offset;

                    txtChangeLabel.Margin = new Thickness(0, 1, 0, 0);
                    // The buttons are placed 1, 21 and 42 units past the text box's right edge.
                    btnOk.Margin = new Thickness(txtChangeLabel.ActualWidth + 1, 1, 0, 0);
                    btnCancel.Margin = new Thickness(txtChangeLabel.ActualWidth + 21, 1, 0, 0);
                    btnInfinity.Margin = new Thickness(txtChangeLabel.ActualWidth + 42, 1, 0, 0);
                }
            }
            else
            {
                // Non-edge labels count only the text box and two buttons, and their margins are
                // not changed here.
                btnInfinity.Visibility = System.Windows.Visibility.Hidden;
                width = txtChangeLabel.ActualWidth + btnOk.ActualWidth + btnCancel.ActualWidth + this.offset;
            }

            // Width, MinWidth and MaxWidth get the same value, which fixes the width for the
            // current layout.
            this.MaxWidth = width;
            this.MinWidth = width;
            this.Width = width;

            grdForm.Width = width;
        }
		
		/// <summary>
		/// 
		/// Button OK
		/// 
		/// </summary>
		private void btnOk_Click( object sender, RoutedEventArgs e ) {

            if (btnInfinity.IsChecked == true)
            {
                // When infinity is checked the typed text is ignored and the fixed string "6000"
                // becomes the result.
                this.value = "6000";
            }
            else
            {
                this.value = txtChangeLabel.Text;
            }
            
            this.Close();
		}

		/// <summary>
		/// 
		/// Button Cancel
		/// 
		/// </summary>
		private void btnCancel_Click( object sender, RoutedEventArgs e ) {
			// Closing here leaves value as the string passed to the constructor.
			this.Close();
		}

        /// <summary>
        /// Toggle button infinity cheched.
        /// </summary>
        private void btnInfinity_Checked(object sender, RoutedEventArgs e)
        {
            // Both branches call WindowDimensions again because the text box's visibility changes
            // the computed width. Unchecking brings back the original value, not text typed
            // earlier, and refocuses the box.
            if (btnInfinity.IsChecked == true)
            {
                txtChangeLabel.Visibility = System.Windows.Visibility.Hidden;
                WindowDimensions();
            }
            else
            {
                txtChangeLabel.IsEnabled = true;
                txtChangeLabel.Visibility = System.Windows.Visibility.Visible;
                txtChangeLabel.Text = this.value;
                WindowDimensions();
                txtChangeLabel.Focus();
            }

        }

		#endregion

		#region Methods

        /// <summary>
        /// Posiziona la finestra con l'angolo in basso a destra sul mouse
        /// </summary>
        private void MoveBottomRightEdgeOfWindowToMousePosition()
        {
            // The cursor position arrives in device pixels. TransformFromDevice converts it to WPF
            // units so it matches Left and Top under DPI scaling; for example, at 150% scaling
            // pixel 300 becomes 200.
            System.Windows.Media.Matrix m = PresentationSource.FromVisual(this).CompositionTarget.TransformFromDevice;
            Point point = m.Transform(GetMousePosition());

            // Example: cursor at (500, 400) with the window 132 by 21 gives Left 368 and Top 379.
            this.Left = point.X - this.ActualWidth;
            this.Top = point.Y - this.ActualHeight;
        }

        public Point GetMousePosition()
        {
            // Reads the screen-coordinate cursor position through Windows Forms rather than a WPF
            // API.
            System.Drawing.Point point = System.Windows.Forms.Control.MousePosition;
            return new Point(point.X, point.Y);
        }

		#endregion

        private void txtChangeLabel_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Se l'utente pigia invio il nuovo valore viene aggiornato
            if (e.Key == Key.Enter)
            {
                // Enter commits the typed text directly, the same as OK in typed-value mode.
                this.value = txtChangeLabel.Text;
                this.Close();            
            }
            else
            {
                // Tab passes through unchecked. The numpad minus key is also let through, but only
                // for label names containing "Force" or "moment" (case-sensitive) and only when
                // the text has no '-' yet.
                if (e.Key == Key.Tab ||
                   (e.Key == Key.Subtract) && (labelName.Contains("Force") || labelName.Contains("moment")) && !((TextBox)sender).Text.Contains("-"))
                {
                    // Nulla
                }
                else
                {
                    TextBox sender_tb = (TextBox)sender;
                    // Every other key goes through Helper's number, comma and length checks on the
                    // key event. The 5-character limit is skipped while text is selected, because
                    // the key replaces the selection.
                    Helper.Helper.IsNumber(e);
                    Helper.Helper.IsComma(e);
                    if (sender_tb.SelectedText.Length <= 0) // Se premo + su selectedText non devo avere il controllo sul numero massimo di caratteri
                    {
                        Helper.Helper.CheckStringLength(e, sender_tb.Text, 5);
                    }
                }
            }
        }

        /// <summary>
        /// Selecting everything on focus means the first key pressed falls under the selected-text
        /// exemption from the length check.
        /// </summary>
        private void txtChangeLabel_GotFocus(object sender, RoutedEventArgs e)
        {
            txtChangeLabel.SelectAll();
        }
	}
}
