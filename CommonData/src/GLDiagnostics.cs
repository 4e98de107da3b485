using System;
using OpenTK.Graphics.OpenGL;

namespace CommonData
{
    /// <summary>
    /// Reads the OpenGL version and the capabilities the 3D view relies on from the current GL
    /// context; checkGL must run while a context is current.
    /// </summary>
    public class GLDiagnostics
    {
        public string Version { get; private set; } = "";
        public bool isGLVersionOK { get; private set; }
        public bool isFBOSupported { get; private set; }
        public bool isNPOTSupported { get; private set; }

        public void checkGL()
        {
            Version = GL.GetString(StringName.Version) ?? "";
            string extensions = GL.GetString(StringName.Extensions) ?? "";

            // The version string starts with "major.minor", followed by vendor text.
            string[] parts = Version.Split(' ')[0].Split('.');
            int major, minor;
            int.TryParse(parts[0], out major);
            int.TryParse(parts.Length > 1 ? parts[1] : "0", out minor);
            double version = major + minor / 10.0;

            isGLVersionOK = version >= 2.0;
            isFBOSupported = version >= 3.0 || extensions.Contains("GL_EXT_framebuffer_object") || extensions.Contains("GL_ARB_framebuffer_object");
            isNPOTSupported = version >= 2.0 || extensions.Contains("GL_ARB_texture_non_power_of_two");
        }
    }
}
