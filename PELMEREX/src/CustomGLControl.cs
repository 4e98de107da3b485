/*
 * A Windows Forms OpenTK control whose constructor requests 32-bit colour, 24-bit depth, 8 stencil
 * bits, 8 samples and a forward-compatible OpenGL 3.0 context.
 */
using System;
using System.Windows.Forms;

namespace PELMEREX
{
    internal class CustomGLControl : OpenTK.GLControl
    {
        public CustomGLControl() : base(new OpenTK.Graphics.GraphicsMode(32, 24, 8, 8), 3, 0, OpenTK.Graphics.GraphicsContextFlags.ForwardCompatible)
        {
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // CustomGLControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "CustomGLControl";
            this.Load += new System.EventHandler(this.CustomGLControl_Load);
            this.ResumeLayout(false);

        }

        private void CustomGLControl_Load(object sender, EventArgs e)
        {
           
        }
    }
}
