// Stand-in for the OpenGL ES .NET wrapper: OpenGL ES 1.1 calls forwarded to Mesa's libGLESv1_CM.so.1.
using System;
using System.Runtime.InteropServices;

namespace OpenGLES
{
    /// <summary>
    /// Binds OpenGL ES 1.1 fixed-function calls for state, matrices, client-side vertex arrays and
    /// drawing to libGLESv1_CM.so.1 by P/Invoke, with the GL enum values as int constants. The
    /// texture creation and deletion calls and their constants are internal, for Texture within
    /// this assembly. Each call acts on whichever context EGL has made current on the calling
    /// thread.
    /// </summary>
    public static class gl
    {
        const string Lib = "libGLESv1_CM.so.1";

        public const int TRIANGLE_STRIP = 0x0005, SRC_ALPHA = 0x0302, ONE_MINUS_SRC_ALPHA = 0x0303,
            DEPTH_TEST = 0x0B71, BLEND = 0x0BE2, TEXTURE_2D = 0x0DE1, FLOAT = 0x1406, PROJECTION = 0x1701,
            SMOOTH = 0x1D01, COLOR_BUFFER_BIT = 0x4000, VERTEX_ARRAY = 0x8074, TEXTURE_COORD_ARRAY = 0x8078;

        internal const int UNSIGNED_BYTE = 0x1401, RGBA = 0x1908, LINEAR = 0x2601, TEXTURE_MIN_FILTER = 0x2801;

        [DllImport(Lib, EntryPoint = "glClearColor")]
        public static extern void ClearColor(float red, float green, float blue, float alpha);

        [DllImport(Lib, EntryPoint = "glShadeModel")]
        public static extern void ShadeModel(int mode);

        [DllImport(Lib, EntryPoint = "glEnable")]
        public static extern void Enable(int cap);

        [DllImport(Lib, EntryPoint = "glDisable")]
        public static extern void Disable(int cap);

        [DllImport(Lib, EntryPoint = "glBlendFunc")]
        public static extern void BlendFunc(int sfactor, int dfactor);

        [DllImport(Lib, EntryPoint = "glViewport")]
        public static extern void Viewport(int x, int y, int width, int height);

        [DllImport(Lib, EntryPoint = "glMatrixMode")]
        public static extern void MatrixMode(int mode);

        [DllImport(Lib, EntryPoint = "glLoadIdentity")]
        public static extern void LoadIdentity();

        [DllImport(Lib, EntryPoint = "glOrthof")]
        public static extern void Orthof(float left, float right, float bottom, float top, float zNear, float zFar);

        [DllImport(Lib, EntryPoint = "glFrustumf")]
        public static extern void Frustumf(float left, float right, float bottom, float top, float zNear, float zFar);

        [DllImport(Lib, EntryPoint = "glBindTexture")]
        public static extern void BindTexture(int target, int texture);

        [DllImport(Lib, EntryPoint = "glEnableClientState")]
        public static extern void EnableClientState(int array);

        [DllImport(Lib, EntryPoint = "glDisableClientState")]
        public static extern void DisableClientState(int array);

        [DllImport(Lib, EntryPoint = "glPushMatrix")]
        public static extern void PushMatrix();

        [DllImport(Lib, EntryPoint = "glPopMatrix")]
        public static extern void PopMatrix();

        [DllImport(Lib, EntryPoint = "glTranslatef")]
        public static extern void Translatef(float x, float y, float z);

        [DllImport(Lib, EntryPoint = "glVertexPointer")]
        public static extern void VertexPointer(int size, int type, int stride, IntPtr pointer);

        [DllImport(Lib, EntryPoint = "glTexCoordPointer")]
        public static extern void TexCoordPointer(int size, int type, int stride, IntPtr pointer);

        [DllImport(Lib, EntryPoint = "glDrawArrays")]
        public static extern void DrawArrays(int mode, int first, int count);

        [DllImport(Lib, EntryPoint = "glFlush")]
        public static extern void Flush();

        [DllImport(Lib, EntryPoint = "glClear")]
        public static extern void Clear(int mask);

        [DllImport(Lib, EntryPoint = "glGenTextures")]
        internal static extern void GenTextures(int n, out int texture);

        [DllImport(Lib, EntryPoint = "glDeleteTextures")]
        internal static extern void DeleteTextures(int n, ref int texture);

        [DllImport(Lib, EntryPoint = "glTexParameteri")]
        internal static extern void TexParameteri(int target, int name, int param);

        [DllImport(Lib, EntryPoint = "glTexImage2D")]
        internal static extern void TexImage2D(int target, int level, int internalformat, int width, int height,
            int border, int format, int type, byte[] pixels);
    }
}
