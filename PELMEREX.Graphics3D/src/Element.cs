/*
 * Abstract base for the drawable parts of the 3D view. It gives each subclass a geometry helper, a
 * sample count of 50, plate sizes, a primary and a second colour, a black quote colour and two
 * texture slots. SetTexture and SetSecondTexture load a JPEG embedded in the assembly into a new
 * OpenGL texture and store the handle for later draws; the id and id2 properties hold the same
 * handles.
 */
using OpenTKColor = OpenTK.Graphics.Color4;
using OpenTK;
using System.Drawing;

namespace PELMEREX.Graphics3D
{
    abstract class Element
    {
        protected CommonData.Geometry generalGeom = new CommonData.Geometry();
        protected int nSample = 50;

        protected float plateThickness = 0.15f;
        protected float plateDepth = 1.0f;

        protected internal int alpha;
        protected internal int r;
        protected internal int g;
        protected internal int b;

        protected internal int secondAlpha;
        protected internal int secondR;
        protected internal int secondG;
        protected internal int secondB;
        
        protected int quoteAlpha = 255;
        protected int quoteR = 0;
        protected int quoteG = 0;
        protected int quoteB = 0;
        
        protected uint Texture;
        protected uint Texture2;

        protected internal string textureName { get; set; }
        protected internal string secondTextureName { get; set; }

        protected internal int id { get; set; }
        protected internal int id2 { get; set; }

        #region constructor
        /// <summary>
        /// All colours start at zero, alpha included, so a subclass that leaves alpha unset passes
        /// 0 to the drawing calls.
        /// </summary>
        protected Element()
        {
            Texture = Texture2 = 0;

            alpha = 0;
            r = 0;
            g = 0;
            b = 0;

            secondAlpha = 0;
            secondR = 0;
            secondG = 0;
            secondB = 0;

            quoteAlpha = 255;
            quoteR = 0;
            quoteG = 0;
            quoteB = 0;
        }
        #endregion

        /// <summary>
        /// textureName has no extension. The file is read from the embedded resource
        /// "PELMEREX.Graphics3D.Texture." + name + ".jpg", so that resource name must match
        /// exactly.
        /// </summary>
        protected internal void SetTexture()
        {
            Texture = (uint)LoadTexture(textureName + ".jpg");
        }

        protected internal void SetSecondTexture()
        {
            Texture2 = (uint)LoadSecondTexture(secondTextureName + ".jpg");
        }

        protected int LoadTexture(string filename)
        {
            // Creates a new texture name on each call and leaves it bound to Texture2D on return.
            id = OpenTK.Graphics.OpenGL.GL.GenTexture();

            OpenTK.Graphics.OpenGL.GL.BindTexture(OpenTK.Graphics.OpenGL.TextureTarget.Texture2D, id);

            using System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELMEREX.Graphics3D.Texture." + filename);
            using Bitmap bitmap = new Bitmap(stream);
            // Format32bppArgb is stored in memory as B, G, R, A bytes, which is why the upload
            // below declares Bgra.
            System.Drawing.Imaging.BitmapData data = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height),
                System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            OpenTK.Graphics.OpenGL.GL.TexImage2D(OpenTK.Graphics.OpenGL.TextureTarget.Texture2D, 0, OpenTK.Graphics.OpenGL.PixelInternalFormat.Rgba, data.Width, data.Height, 0,
                OpenTK.Graphics.OpenGL.PixelFormat.Bgra, OpenTK.Graphics.OpenGL.PixelType.UnsignedByte, data.Scan0);

            // TexImage2D has copied the pixels by the time it returns, so the bits can be unlocked
            // here.
            bitmap.UnlockBits(data);

            // Only the minification filter is set. No mipmaps are generated, so a non-mipmap
            // filter such as Linear is needed for the texture to be usable.
            OpenTK.Graphics.OpenGL.GL.TexParameter(OpenTK.Graphics.OpenGL.TextureTarget.Texture2D, OpenTK.Graphics.OpenGL.TextureParameterName.TextureMinFilter, (int)OpenTK.Graphics.OpenGL.TextureMinFilter.Linear);
            return id;
        }

        protected int LoadSecondTexture(string filename)
        {
            // Same steps as LoadTexture, recording the handle in id2 instead of id.
            id2 = OpenTK.Graphics.OpenGL.GL.GenTexture();
            
            OpenTK.Graphics.OpenGL.GL.BindTexture(OpenTK.Graphics.OpenGL.TextureTarget.Texture2D, id2);

            using System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("PELMEREX.Graphics3D.Texture." + filename);
            using Bitmap bitmap = new Bitmap(stream);
            System.Drawing.Imaging.BitmapData data = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height),
                System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            OpenTK.Graphics.OpenGL.GL.TexImage2D(OpenTK.Graphics.OpenGL.TextureTarget.Texture2D, 0, OpenTK.Graphics.OpenGL.PixelInternalFormat.Rgba, data.Width, data.Height, 0,
                OpenTK.Graphics.OpenGL.PixelFormat.Bgra, OpenTK.Graphics.OpenGL.PixelType.UnsignedByte, data.Scan0);

            bitmap.UnlockBits(data);
            OpenTK.Graphics.OpenGL.GL.TexParameter(OpenTK.Graphics.OpenGL.TextureTarget.Texture2D, OpenTK.Graphics.OpenGL.TextureParameterName.TextureMinFilter, (int)OpenTK.Graphics.OpenGL.TextureMinFilter.Linear);
            return id2;
        }
    }
}
