/*
 * Owns the camera, scene and projection matrix for one OpenGL view, and records the driver's
 * version along with framebuffer-object and non-power-of-two texture support. load reads those
 * capabilities through HelperGL and sets the fixed GL state. SetupViewport rebuilds the projection
 * from the control size and loads the camera matrix, and paint reloads that matrix before drawing.
 * TakeScreen chains these steps to render one frame at the default view into an image, then
 * restores the interactive view. All GL calls here expect a current context.
 */
using System;
using OpenTK;
using PELMEREX.Project;
using System.Drawing.Imaging;
using System.Drawing;

namespace PELMEREX.Graphics3D
{
    public class BaseGraphics
    {
        #region allocation
        private CommonData.GLDiagnostics detector;
        public string openGLversion = "";
        /// <summary>
        /// The capability flags start true and keep that value until load or DoDiagnostics
        /// overwrites them.
        /// </summary>
        public bool GLVersionOK = true;
        public bool FBOSupport = true;
        public bool NPOTSupport = true;

        public Scene scene;

        public int _mouseStartX;
        public int _mouseStartY;
        public bool mouseup;

        public Matrix4 projection;

        public Camera camera;

        #endregion

        #region constructor
        public BaseGraphics()
        {
            camera = new Camera();
            // Repeats the reset the Camera constructor already made, with the same default angles
            // and radius.
            camera.ResetCamera(-0.9f, 0.3, 25);
            scene = new Scene();
        }
        #endregion

        /// <summary>
        /// Fills the same flags as load, but from a GLDiagnostics instance instead of HelperGL; it
        /// sets no GL state.
        /// </summary>
        public void DoDiagnostics()
        {
            this.detector = new CommonData.GLDiagnostics();
            this.detector.checkGL();

            openGLversion = detector.Version;
            GLVersionOK = detector.isGLVersionOK;
            FBOSupport = detector.isFBOSupported;
            NPOTSupport = detector.isNPOTSupported;
        }

        #region methods
        public void clear()
        {
            OpenTK.Graphics.OpenGL.GL.Clear(OpenTK.Graphics.OpenGL.ClearBufferMask.ColorBufferBit | OpenTK.Graphics.OpenGL.ClearBufferMask.DepthBufferBit);
        }

        public void load()
        {
            Helper.HelperGL.StartDiagnostic();
            this.openGLversion = Helper.HelperGL.GetGLversion();
            this.GLVersionOK = Helper.HelperGL.isVersionOk();
            this.FBOSupport = Helper.HelperGL.isFBOsupported();
            this.NPOTSupport = Helper.HelperGL.isNPOTsupported();

            // White is the colour clear() fills with. Blending with SrcAlpha and OneMinusSrcAlpha
            // lets the alpha values passed to the drawing calls act as transparency.
            OpenTK.Graphics.OpenGL.GL.ClearColor(System.Drawing.Color.White);
            OpenTK.Graphics.OpenGL.GL.Enable(OpenTK.Graphics.OpenGL.EnableCap.DepthTest);
            OpenTK.Graphics.OpenGL.GL.Enable(OpenTK.Graphics.OpenGL.EnableCap.Texture2D);
            OpenTK.Graphics.OpenGL.GL.Enable(OpenTK.Graphics.OpenGL.EnableCap.LineSmooth);
            OpenTK.Graphics.OpenGL.GL.Enable(OpenTK.Graphics.OpenGL.EnableCap.Blend);
            OpenTK.Graphics.OpenGL.GL.Enable(OpenTK.Graphics.OpenGL.EnableCap.ColorMaterial);
            OpenTK.Graphics.OpenGL.GL.BlendFunc(OpenTK.Graphics.OpenGL.BlendingFactorSrc.SrcAlpha, OpenTK.Graphics.OpenGL.BlendingFactorDest.OneMinusSrcAlpha);
            OpenTK.Graphics.OpenGL.GL.Enable(OpenTK.Graphics.OpenGL.EnableCap.Normalize);
            OpenTK.Graphics.OpenGL.GL.ShadeModel(OpenTK.Graphics.OpenGL.ShadingModel.Flat);
        }

        public void SetupViewport(float width, float height)
        {
            // Only NaN sizes are rejected. Sizes are truncated to int for the viewport while the
            // aspect keeps the float ratio, so 800×600 gives 1.333.
            if (float.IsNaN(width) || float.IsNaN(height))
                return;

            float aspect = width / height;
            int w = (int)width;
            int h = (int)height;

            OpenTK.Graphics.OpenGL.GL.Viewport(0, 0, w, h);
            // A 45° vertical field of view with near plane 0.1 and far plane 1024; geometry
            // farther than 1024 from the eye is clipped.
            projection = Matrix4.CreatePerspectiveFieldOfView((float)Math.PI / 4, aspect, 0.1f, 1024);
            OpenTK.Graphics.OpenGL.GL.MatrixMode(OpenTK.Graphics.OpenGL.MatrixMode.Projection);
            OpenTK.Graphics.OpenGL.GL.LoadMatrix(ref projection);
            // Ending in Modelview with the camera matrix loaded leaves later drawing calls in
            // camera space.
            OpenTK.Graphics.OpenGL.GL.MatrixMode(OpenTK.Graphics.OpenGL.MatrixMode.Modelview);
            OpenTK.Graphics.OpenGL.GL.LoadMatrix(ref camera.cameraMatrix);
        }

        public void paint()
        {
            OpenTK.Graphics.OpenGL.GL.MatrixMode(OpenTK.Graphics.OpenGL.MatrixMode.Modelview);
            OpenTK.Graphics.OpenGL.GL.LoadMatrix(ref camera.cameraMatrix);

        }

        /// <summary>
        /// Renders into an offscreen buffer of FboWidth x FboHeight when supported, otherwise at
        /// control size. The shot always uses the default view; the user's orbit is saved and
        /// reapplied afterwards, also when the shot fails, and the failure reaches the caller.
        /// </summary>
        public void TakeScreen(int FboWidth, int FboHeight, int ctrlWidth, int ctrlHeight, bool save, string path, string filename, Base projectData, PELMEREX.Calculate.EvaluationData evaluationData, bool calculationDone)
        {
            bool fboSupported = Helper.HelperGL.isFBOsupported();

            // Without FBO support the shot is rendered at the control's size, and FboWidth and
            // FboHeight are ignored.
            int width = fboSupported ? FboWidth : ctrlWidth;
            int height = fboSupported ? FboHeight : ctrlHeight;

            // The camera's orbit is captured before the default view replaces it.
            double saveTheta = camera.GetTheta();
            double savePhi = camera.GetPhi();
            double saveRadius = camera.GetRadius();

            try
            {
                if (fboSupported == true)
                    Helper.HelperGL.CreateFrameBuffer(FboWidth, FboHeight);

                camera.ResetCamera(-0.9f, 0.3, 25);

                SetupViewport(width, height);
                clear();

                // The scene is rebuilt for the default camera before capture, so the image
                // reflects the current project and results.
                scene.UpdateScene(projectData, ref camera, evaluationData, calculationDone);
                this.paint();

                Helper.HelperGL.TakeScreenNew(width, height, save, path, filename);
            }
            finally
            {
                // fboSupported is read once, so the delete below pairs with the create above.
                // ResetCamera ends with a zoom-to-fit, so theta and phi are restored but the saved
                // radius is replaced by the fit distance.
                camera.ResetCamera(saveTheta, savePhi, saveRadius);
                SetupViewport(ctrlWidth, ctrlHeight);
                if (fboSupported == true)
                    Helper.HelperGL.DeleteFrameBuffer(FboWidth, FboHeight);
            }
        }
        #endregion methods

    }
}
