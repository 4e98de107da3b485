/*
 * Renders a short text, usually a number, as a textured quad in an immediate-mode OpenGL scene,
 * turned to face the view given by the angles theta and phi. SetLabelParameters stores the anchor,
 * offset and view angles and computes a camera distance. DrawLabel then draws the text into a GDI+
 * bitmap through setText and CreateBitmapImage, uploads it with LoadTexture, and emits the quad
 * scaled by a perspective factor. The corners of the drawn quad are saved in topLeftPoint and
 * btmRightPoint, which Convert can project to window pixels. setText and DrawLabel need a current
 * GL context, and SetLabelParameters must run before DrawLabel to place the quad.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using OpenTK;

namespace CommonData
{
    /// <summary>
    /// Text drawn as a textured quad in the GL view; the GL texture is rebuilt on every DrawLabel
    /// call through setText, which deletes the previous one.
    /// </summary>
    public class Label
    {
        public int id { get; set; }
        public int type { get; set; }
        /// <summary>
        /// Base half height and half width per figure, in world units, before DrawLabel multiplies
        /// them by Zfit and perspective; at perspective 1 they become 0.3 and 0.15.
        /// </summary>
        public float l_height = 0.02f;
        public float l_dim = 0.01f;
        public float Zfit = 15.0f;
        /// <summary>
        /// Copied from the DrawLabel argument before setText runs, so CreateBitmapImage sees the
        /// current value.
        /// </summary>
        bool NPOTisSupported = false;
        public string label;
        public string name;
        /// <summary>
        /// Text width in characters, with '.' and '-' each counting as half; it multiplies the half
        /// width of the quad.
        /// </summary>
        double figures;
        /// <summary>
        /// Doubled from 1 in CreateBitmapImage until they cover the text; they are not reset
        /// between calls, so each keeps the largest size reached for this label.
        /// </summary>
        int powerWidth = 1;
        int powerHeight = 1;
        Bitmap bitmap;
        /// <summary>
        /// GL texture name from LoadTexture; it is 0 until the first setText, and DrawLabel binds
        /// nothing while it is 0.
        /// </summary>
        uint Texture;
        public System.Drawing.Color labelColor;
        /// <summary>
        /// Set by SetLabelParameters to the distance from the unscaled top-left corner to the eye
        /// point; the constructors reset it to 0.
        /// </summary>
        public double distFromCamera;
        double perspective = 1.0;

        public OpenTK.Vector3 topLeftPoint;
        public OpenTK.Vector3 btmRightPoint;

        /// <summary>
        /// Measured text size in pixels, and the share of the texture that it fills; the ratios are
        /// the far texture coordinates of the quad.
        /// </summary>
        int intWidth;
        int intHeight;
        float widthRatio;
        float heightRatio;

        /// <summary>
        /// Builds a plain label of type 0 from a decimal. For -12.5 the text has 5 characters, and
        /// the '.' and '-' each remove 0.5, so figures is 4.
        /// </summary>
        public Label(decimal input, string name)
        {
            distFromCamera = 0;
            type = 0;
            this.name = name;
            label = input.ToString();
            figures = label.Length;
            if (label.Contains('.'))
            {
                figures -= 0.5;
            }
            if (label.Contains('-'))
            {
                figures -= 0.5;
            }
        }

        /// <summary>
        /// A load label: shows input (the callers pass the magnitude, the arrow shows the sense)
        /// and takes its colour from the signed load, type 1 (blue) from zero up, type 2 (red)
        /// below, as the arrows count zero as positive.
        /// </summary>
        public Label(decimal input, string name, decimal load)
            : this(input, name)
        {
            type = load < 0 ? 2 : 1;
        }

        /// <summary>
        /// Takes the figures width from the caller, so the quad width can differ from the text
        /// length.
        /// </summary>
        public Label(string text, int fig, string name = "")
        {
            distFromCamera = 0;
            type = 0;
            this.name = name;
            figures = fig;
            this.label = text;
        }

        /// <summary>
        /// Picks the colour from type: 0 and 3 give opaque black, 1 blue and 2 red, and any other
        /// type keeps the colour already in labelColor. It then draws a fresh bitmap and replaces
        /// the GL texture. OpenGL ignores the deletion of name 0 on the first call, and the bitmap
        /// is disposed once its pixels are uploaded.
        /// </summary>
        internal void setText(string text)
        {
            label = text;
            if (type == 0)
            {
                labelColor = System.Drawing.Color.FromArgb(255, 0, 0, 0);
            }
            else if (type == 1)
            {
                labelColor = System.Drawing.Color.FromArgb(255, 25, 25, 225);
            }
            else if (type == 2)
            {
                labelColor = System.Drawing.Color.FromArgb(255, 225, 25, 25);
            }
            else if (type == 3)
            {
                labelColor = System.Drawing.Color.Black;
            }
            bitmap = CreateBitmapImage(label);
            GL.DeleteTexture(Texture);
            Texture = (uint)LoadTexture(bitmap);
            bitmap.Dispose();
        }

        float DegreeToRadian(float angle)
        {
            return (float)Math.PI * angle / 180.0f;
        }

        float RadianToDegree(float angle)
        {
            return angle * (180.0f / (float)Math.PI);
        }

        /// <summary>
        /// Angle arrives in degrees and is stored in radians, while theta and phi are used as
        /// given, in radians.
        /// </summary>
        public void SetLabelParameters( float startX, float startY, float startZ, float distance, double zoom, double angle = 0, double theta = 0, double phi = 0)
        {
            // The quad centre lies distance away from the start point in the horizontal plane, in
            // direction angle; with angle 0 and distance 2, the centre is at startZ + 2. Xpos,
            // Ypos and Zpos are the top-left corner at unscaled sizes. pov is the eye point at
            // radius zoom on the sphere set by theta and phi.
            this.startX = startX;
            this.startY = startY;
            this.startZ = startZ;
            this.distance = distance;
            this.theta = theta;
            this.phi = phi;
            this.angle = DegreeToRadian((float)angle);
            this.Zpos = startZ + distance * Math.Cos((this.angle)) + l_dim * figures * Math.Sin(theta) - l_height * Math.Sin(phi) * Math.Cos(theta);
            this.Xpos = startX + distance * Math.Sin((this.angle)) - l_dim * figures * Math.Cos(theta) - l_height * Math.Sin(phi) * Math.Sin(theta);
            this.Ypos = startY + l_height * Math.Cos(phi);
            povX = (float)((zoom) * Math.Sin(theta) * Math.Cos(phi));
            povZ = (float)((zoom) * Math.Cos(theta) * Math.Cos(phi));
            povY = (float)((zoom) * Math.Sin(phi));
            distFromCamera = Math.Sqrt(Math.Pow((Xpos - povX), 2) + Math.Pow((Ypos - povY), 2) + Math.Pow((Zpos - povZ), 2));
        }
        /// <summary>
        /// Turns depth writes off while the label is drawn, so its transparent pixels do not hide
        /// what is drawn behind it later; blending and the depth mask are restored at the end.
        /// </summary>
        public void DrawLabel(bool NPOT)
        {
            GL.Enable(EnableCap.Blend);
            GL.DepthMask(false);
            NPOTisSupported = NPOT;

            // A new texture replaces the previous one on every call.
            setText(label);           

            // Here the position is the quad centre and pov is a unit view direction, unlike in
            // SetLabelParameters; perspective needs this unit form.
            this.Zpos = startZ + distance * Math.Cos((this.angle));
            this.Xpos = startX + distance * Math.Sin((this.angle));
            this.Ypos = startY;
            povX =  (float)Math.Sin(theta) * Math.Cos(phi);
            povZ =  (float)Math.Cos(theta) * Math.Cos(phi);
            povY =  (float)Math.Sin(phi);
            // perspective scales the label by its projection onto the view direction over Zfit.
            // At Zfit 15, a projection of 7.5 gives 0.5.
            perspective = 1 - (Xpos * povX + Zpos * povZ + Ypos * povY) / Zfit;
            // The drawn half sizes are scaled from the fields afresh on every call; the caps below
            // bound them.
            float l_dim = this.l_dim * Zfit * (float)perspective;
            float l_height = this.l_height * Zfit * (float)perspective;
            // At perspective 40 the half height is 0.02 × 15 × 40 = 12, still under its cap of 15,
            // while the half width per figure is held at 5 from perspective 33.3 upward.
            if (l_dim > 5.0f)
            {
                l_dim = 5.0f;
            }
            if (l_height > 15.0f)
            {
                l_height = 15.0f;
            }
            

            if (Texture != 0)
            {
                GL.BindTexture(TextureTarget.Texture2D, this.Texture);
            }
            // Corners run top-left, top-right, bottom-right, bottom-left. Each is the centre plus
            // or minus l_dim × figures along (cos theta, 0, -sin theta), and plus or minus
            // l_height along (-sin phi sin theta, cos phi, -sin phi cos theta). Both axes are
            // perpendicular to the view direction, so the quad faces the viewer. Texture v is 0 at
            // the bitmap's top row, which keeps the text upright.
            GL.Begin(BeginMode.Quads);
            GL.TexCoord2(0, 0);
            GL.Vertex3((startX + distance * Math.Sin((this.angle)) - l_dim * figures * Math.Cos(theta) - l_height * Math.Sin(phi) * Math.Sin(theta)), (startY + l_height * Math.Cos(phi)), (startZ + distance * Math.Cos((this.angle)) + l_dim * figures * Math.Sin(theta) - l_height * Math.Sin(phi) * Math.Cos(theta)));
            GL.TexCoord2(widthRatio, 0.0f);
            GL.Vertex3((startX + distance * Math.Sin((this.angle)) + l_dim * figures * Math.Cos(theta) - l_height * Math.Sin(phi) * Math.Sin(theta)), (startY + l_height * Math.Cos(phi)), (startZ + distance * Math.Cos((this.angle)) - l_dim * figures * Math.Sin(theta) - l_height * Math.Sin(phi) * Math.Cos(theta)));
            GL.TexCoord2(widthRatio, heightRatio);
            GL.Vertex3((startX + distance * Math.Sin((this.angle)) + l_dim * figures * Math.Cos(theta) + l_height * Math.Sin(phi) * Math.Sin(theta)), (startY - l_height * Math.Cos(phi)), (startZ + distance * Math.Cos((this.angle)) - l_dim * figures * Math.Sin(theta) + l_height * Math.Sin(phi) * Math.Cos(theta)));
            GL.TexCoord2(0.0f, heightRatio);
            GL.Vertex3((startX + distance * Math.Sin((this.angle)) - l_dim * figures * Math.Cos(theta) + l_height * Math.Sin(phi) * Math.Sin(theta)), (startY - l_height * Math.Cos(phi)), (startZ + distance * Math.Cos((this.angle)) + l_dim * figures * Math.Sin(theta) + l_height * Math.Sin(phi) * Math.Cos(theta)));
            GL.End();

            // Uses the scaled and capped sizes of this call, so the saved corners match the first
            // and third vertices drawn.
            topLeftPoint = new Vector3((float)(startX + distance * Math.Sin((this.angle)) - l_dim * figures * Math.Cos(theta) - l_height * Math.Sin(phi) * Math.Sin(theta)), (float)(startY + l_height * Math.Cos(phi)), (float)(startZ + distance * Math.Cos((this.angle)) + l_dim * figures * Math.Sin(theta) - l_height * Math.Sin(phi) * Math.Cos(theta)));
            btmRightPoint = new Vector3((float)(startX + distance * Math.Sin((this.angle)) + l_dim * figures * Math.Cos(theta) + l_height * Math.Sin(phi) * Math.Sin(theta)), (float)(startY - l_height * Math.Cos(phi)), (float)(startZ + distance * Math.Cos((this.angle)) - l_dim * figures * Math.Sin(theta) + l_height * Math.Sin(phi) * Math.Cos(theta)));
            GL.DepthMask(true);
            GL.Disable(EnableCap.Blend);
        }

        /// <summary>
        /// Measures the text in 48-pixel bold Arial on a 1×1 scratch bitmap, sizes the image to
        /// fit, and draws the text at the top-left in labelColor on a fully transparent background.
        /// Without NPOT support each side is rounded up to a power of two. A width of 130 gives a
        /// powerWidth of 256 and a widthRatio of about 0.51, and only that fraction of the texture
        /// is mapped onto the quad.
        /// </summary>
        private Bitmap CreateBitmapImage(string sImageText)
        {
            Bitmap _Image = new Bitmap(1, 1);

            using Font objFont = new System.Drawing.Font("Arial", 48, FontStyle.Bold, GraphicsUnit.Pixel);

            Graphics objGraphics = Graphics.FromImage(_Image);

            intWidth = (int)objGraphics.MeasureString(sImageText, objFont).Width;
            intHeight = (int)objGraphics.MeasureString(sImageText, objFont).Height;
            objGraphics.Dispose();

            if (NPOTisSupported == false)
            {
                while (powerWidth < intWidth)
                {
                    powerWidth *= 2;
                }
                while (powerHeight < intHeight)
                {
                    powerHeight *= 2;
                }
                widthRatio = ((float)intWidth) / ((float)powerWidth);
                heightRatio = ((float)intHeight) / ((float)powerHeight);
                using (Bitmap blank = _Image) _Image = new Bitmap(blank, new Size(powerWidth, powerHeight));
            }
            else
            {
                // No power of two texturing. Texture size equals text size.
                widthRatio = 1f;
                heightRatio = 1f;

                using (Bitmap blank = _Image) _Image = new Bitmap(blank, new Size(intWidth, intHeight));
            }
            // A new Graphics object is needed because the earlier one targeted the disposed 1x1
            // bitmap.
            objGraphics = Graphics.FromImage(_Image);

            // Render surface is cleared with transparency color (white).
            objGraphics.Clear(System.Drawing.Color.FromArgb(0, 255, 255, 255));
            // Antialiased glyph edges get partial alpha, which the blending enabled in DrawLabel
            // uses.
            objGraphics.SmoothingMode = SmoothingMode.AntiAlias;
            objGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            using (SolidBrush brush = new SolidBrush(labelColor)) objGraphics.DrawString(sImageText, objFont, brush, 0, 0);
            objGraphics.Flush();
            objGraphics.Dispose();

            return (_Image);
        }
        /// <summary>
        /// Creates a texture, stores its name in id and also returns it, then uploads the bitmap.
        /// Format32bppArgb keeps the bytes in memory in B, G, R, A order, which is why the upload
        /// names Bgra. Clamping keeps the linear filter from sampling the opposite edge. The
        /// minification filter ends as Nearest, which needs no mipmaps.
        /// </summary>
        int LoadTexture(System.Drawing.Bitmap bmp)
        {
            this.id = GL.GenTexture();
            GL.BindTexture(TextureTarget.Texture2D, id);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Linear);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);

            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapS, (int)TextureWrapMode.ClampToEdge);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapT, (int)TextureWrapMode.ClampToEdge);

            System.Drawing.Imaging.BitmapData bmp_data = bmp.LockBits(new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            // Rows of 32-bit pixels are always a multiple of 4 bytes, so alignment 4 matches the
            // locked data.
            GL.PixelStore(PixelStoreParameter.UnpackAlignment, 4);
            GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Rgba, bmp_data.Width, bmp_data.Height, 0, PixelFormat.Bgra, PixelType.UnsignedByte, bmp_data.Scan0);

            bmp.UnlockBits(bmp_data);

            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Nearest);

            return id;
        }

        /// <summary>
        /// Projects a world point to window pixels by dividing by W after the projection transform.
        /// Y grows upward from the bottom edge.
        /// </summary>
        public OpenTK.Vector2 Convert(Vector3 pos, Matrix4 viewMatrix, Matrix4 projectionMatrix, int screenWidth, int screenHeight)
        {
            // A clip X over W of -1 maps to 0, of 0 to screenWidth / 2, and of 1 to screenWidth;
            // depth is dropped.
            pos = Vector3.TransformPosition(pos, viewMatrix);
            Vector4 clip = Vector4.Transform(new Vector4(pos, 1), projectionMatrix);
            pos.X = clip.X / clip.W;
            pos.Y = clip.Y / clip.W;

            pos.X = (pos.X + 1) * screenWidth / 2;
            pos.Y = (pos.Y + 1) * screenHeight / 2;

            return new OpenTK.Vector2(pos.X, pos.Y);
        }

        /// <summary>
        /// State shared by SetLabelParameters and DrawLabel; DrawLabel overwrites the positions and
        /// pov with its own centre and unit direction.
        /// </summary>
        double Xpos { get; set; }
        double Ypos { get; set; }
        double Zpos { get; set; }
        float startX { get; set; }
        float startY { get; set; }
        float startZ { get; set; }
        float distance { get; set; }
        double angle { get; set; }
        double theta { get; set; }
        double phi { get; set; }
        double povX { get; set; }
        double povZ { get; set; }
        double povY { get; set; }
    }
}
