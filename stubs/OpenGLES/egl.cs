// Stand-in for the OpenGL ES .NET wrapper: EGL calls forwarded to Mesa's libEGL.so.1.
using System;
using System.Runtime.InteropServices;

namespace OpenGLES
{
    /// <summary>
    /// Opaque EGL handles, each a single native pointer whose default value is zero, plus P/Invoke
    /// bindings of the EGL calls to libEGL.so.1 and the attribute constants used in config lists
    /// that end in NONE.
    /// </summary>
    public struct EGLNativeDisplayType { IntPtr _handle; public static readonly EGLNativeDisplayType Default = new EGLNativeDisplayType(); }

    public struct EGLDisplay { IntPtr _handle; }

    public struct EGLConfig { IntPtr _handle; }

    public struct EGLSurface { IntPtr _handle; public static readonly EGLSurface None = new EGLSurface(); }

    public struct EGLContext { IntPtr _handle; public static readonly EGLContext None = new EGLContext(); }

    public static class egl
    {
        const string Lib = "libEGL.so.1";

        public const int ALPHA_SIZE = 0x3021, BLUE_SIZE = 0x3022, GREEN_SIZE = 0x3023, RED_SIZE = 0x3024,
            DEPTH_SIZE = 0x3025, STENCIL_SIZE = 0x3026, NONE = 0x3038;

        [DllImport(Lib, EntryPoint = "eglGetDisplay")]
        public static extern EGLDisplay GetDisplay(EGLNativeDisplayType display);

        [DllImport(Lib, EntryPoint = "eglInitialize")]
        public static extern bool Initialize(EGLDisplay display, out int major, out int minor);

        [DllImport(Lib, EntryPoint = "eglChooseConfig")]
        public static extern bool ChooseConfig(EGLDisplay display, int[] attribs, [Out] EGLConfig[] configs, int size, out int num);

        [DllImport(Lib, EntryPoint = "eglCreateContext")]
        public static extern EGLContext CreateContext(EGLDisplay display, EGLConfig config, EGLContext share, int[] attribs);

        [DllImport(Lib, EntryPoint = "eglCreateWindowSurface")]
        public static extern EGLSurface CreateWindowSurface(EGLDisplay display, EGLConfig config, IntPtr window, int[] attribs);

        [DllImport(Lib, EntryPoint = "eglMakeCurrent")]
        public static extern bool MakeCurrent(EGLDisplay display, EGLSurface draw, EGLSurface read, EGLContext context);

        [DllImport(Lib, EntryPoint = "eglSwapBuffers")]
        public static extern bool SwapBuffers(EGLDisplay display, EGLSurface surface);

        [DllImport(Lib, EntryPoint = "eglDestroySurface")]
        public static extern bool DestroySurface(EGLDisplay display, EGLSurface surface);

        [DllImport(Lib, EntryPoint = "eglDestroyContext")]
        public static extern bool DestroyContext(EGLDisplay display, EGLContext context);

        [DllImport(Lib, EntryPoint = "eglTerminate")]
        public static extern bool Terminate(EGLDisplay display);
    }
}
