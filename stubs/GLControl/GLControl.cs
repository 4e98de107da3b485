// Stand-in for OpenTK's GLControl (not served by the package registry): a WinForms UserControl
// with an OpenGL context of the requested mode and version on its own window. It holds only what
// PELMEREX's CustomGLControl and MainWindow use. The control lives in the WPF window's
// WindowsFormsHost, so its window is a Windows one.
using System;
using System.Windows.Forms;
using OpenTK.Graphics;
using OpenTK.Platform;

namespace OpenTK
{
    public class GLControl : UserControl
    {
        private readonly GraphicsMode mode;
        private readonly int major;
        private readonly int minor;
        private readonly GraphicsContextFlags flags;
        private IWindowInfo windowInfo;
        private IGraphicsContext context;

        public GLControl(GraphicsMode mode, int major, int minor, GraphicsContextFlags flags)
        {
            this.mode = mode;
            this.major = major;
            this.minor = minor;
            this.flags = flags;
            // GL paints the whole control: no background erase between frames.
            SetStyle(ControlStyles.Opaque | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            windowInfo = Utilities.CreateWindowsWindowInfo(Handle);
            context = new GraphicsContext(mode, windowInfo, major, minor, flags);
            context.MakeCurrent(windowInfo);
            ((IGraphicsContextInternal)context).LoadAll();
            base.OnHandleCreated(e);
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            context.Dispose();
            windowInfo.Dispose();
            base.OnHandleDestroyed(e);
        }

        /// <summary>
        /// The window may ask for the context before the control is shown: its window is made
        /// then.
        /// </summary>
        public void MakeCurrent()
        {
            if (!IsHandleCreated)
                CreateHandle();
            context.MakeCurrent(windowInfo);
        }

        public void SwapBuffers()
        {
            context.SwapBuffers();
        }
    }
}
