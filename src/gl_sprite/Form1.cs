/*
 * Draws a swarm of alpha-blended textured sprites and a frame-rate label with OpenGL ES on this
 * form, repainting continuously. The constructor creates an EGL display, context and window
 * surface on the form's handle, sets up 2D state with a pixel-based orthographic projection, then
 * loads the font, forty sprite positions and a PNG texture. Each OnPaint counts the frame, draws
 * the text and every sprite, swaps buffers, clears, and invalidates the form so another paint
 * follows. Clicking closes the form, and the Closing handler frees the texture before tearing down
 * the EGL objects.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using OpenGLES;
using System.Drawing.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.IO;

namespace gl_sprite
{
    public class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Frames painted since the last frame-rate message, reset to zero whenever a new message
        /// is produced.
        /// </summary>
        int _frames = 0;
        /// <summary>
        /// Starting at zero, the first CalculateFrameRate call measures elapsed ticks against zero
        /// rather than against startup.
        /// </summary>
        int _lastTickCount = 0;
        /// <summary>
        /// Text drawn every frame, which stays "none" until the first one-second interval has been
        /// measured.
        /// </summary>
        string _frameratemsg = "none";

        OpenGLFont _fontGL;
        bool _end = false;

        EGLDisplay _GLdisplay;
        EGLSurface _GLsurface;
        EGLContext _GLcontext;
        Texture _GLTexture;
       

        /// <summary>
        /// Sprite positions, all drawn with the same texture and moved each frame inside
        /// DrawSprite.
        /// </summary>
        List<vlocka> _Lvlocka;

        Random _rn;
        /// <summary> Required designer variable. </summary>
        private System.ComponentModel.IContainer components = null;

        
        [DllImport("coredll")]
        private static extern IntPtr GetDC(IntPtr hwnd);

        public Form1()
        {
            InitializeComponent();


            // initEGL must run first, because the GL calls in initGL and the texture upload need a
            // current context.
            initEGL();
            initGL();
            loadRenderItems();
        }


        public void cleanUP()
        {
            // The texture is released while the context is still current, before the unbind below.
            _GLTexture.Dispose();
            // unbind our display, context, and surfaces for the sake of completeness
            egl.MakeCurrent(_GLdisplay, EGLSurface.None,
                EGLSurface.None, EGLContext.None);

            // Each failed teardown step throws, so the steps after it are skipped.
            if (!egl.DestroySurface(_GLdisplay, _GLsurface))
                throw new Exception("Error while destroying surface.");

            if (!egl.DestroyContext(_GLdisplay, _GLcontext))
                throw new Exception("Error while destroying context.");

            if (!egl.Terminate(_GLdisplay))
                throw new Exception("Error while terminating display.");
        }

        public void initEGL()
        {
            // get an EGL display connection
            _GLdisplay = egl.GetDisplay(EGLNativeDisplayType.Default);

            // initialize the EGL display connection
            int majorVersion, minorVersion;
            egl.Initialize(_GLdisplay, out majorVersion, out minorVersion);

            // choose the appropriate EGL configuration
            EGLConfig[] configs = new EGLConfig[3];
            // Key/value pairs ending in NONE that request 8 bits per colour and alpha channel and
            // at least 4 depth bits.
            int[] attrs = new int[] {
						egl.RED_SIZE, 8,
						egl.GREEN_SIZE, 8,
						egl.BLUE_SIZE, 8,
						egl.ALPHA_SIZE, 8,
						egl.DEPTH_SIZE, 4,
						egl.STENCIL_SIZE,-1,
						egl.NONE };
            int numConfigs;
            // Up to three matching configs are written, and only the first one is used.
            if (!egl.ChooseConfig(_GLdisplay, attrs, configs, configs.Length, out numConfigs))
                throw new InvalidOperationException("Unable to choose config.");
            EGLConfig config = configs[0];

            // create an EGL context
            _GLcontext = egl.CreateContext(_GLdisplay, config, EGLContext.None, null);

            _GLsurface = egl.CreateWindowSurface(_GLdisplay, config, Handle, null);

            // From here on, every gl call renders into this window surface.
            egl.MakeCurrent(_GLdisplay, _GLsurface, _GLsurface, _GLcontext);

            gl.ClearColor(0, 0, 0, 0);
        }


        private void initGL()
        {
            gl.ShadeModel(gl.SMOOTH);
            gl.ClearColor(0, 0, 0, 0);
            // With depth testing off, later sprites simply draw over earlier ones.
            gl.Disable(gl.DEPTH_TEST);
            // Standard alpha blending, although BLEND itself is only switched on inside
            // DrawSprite.
            gl.BlendFunc(gl.SRC_ALPHA, gl.ONE_MINUS_SRC_ALPHA);
            gl.Enable(gl.TEXTURE_2D);


            Resize();
        }

        public void Resize()
        {
            // MatrixMode stays PROJECTION afterwards, so the Push, Translate and Pop calls in
            // DrawSprite act on the projection matrix.
            gl.Viewport(0, 0, ClientRectangle.Width, ClientRectangle.Height);
            gl.MatrixMode(gl.PROJECTION);
            gl.LoadIdentity();

            // for 2d projection
            gl.Orthof(0, ClientSize.Width, ClientSize.Height, 0, -10, 10);
        }


        private void loadRenderItems()
        {
            _fontGL = new OpenGLFont(new Font(FontFamily.GenericSerif, 12, FontStyle.Regular));

            _Lvlocka = new List<vlocka>();
            _rn = new Random();

            // All forty sprites start at (100,100) and spread out only through the random steps in
            // DrawSprite.
            for (int i = 0; i < 40; i++)
            {
                vlocka tvlocka = new vlocka();
                tvlocka._x = 100;
                tvlocka._y = 100;

                _Lvlocka.Add(tvlocka);

            }


            // FileMode.Open throws if the file does not exist at this absolute path.
            FileStream file = new FileStream("/Storage Card/vlocka.png", System.IO.FileMode.Open);
            _GLTexture = Texture.LoadStream(file, true);
        }


        public void drawText(string message)
        {
            // A new GlyphRun is built for the message on every call.
            new GlyphRun(_fontGL, message).Draw();


        }

        unsafe void DrawSprite(Texture sprite, float X, float Y)
        {

            gl.BindTexture(gl.TEXTURE_2D, sprite.Name);
            gl.Enable(gl.TEXTURE_2D);
            gl.Enable(gl.BLEND);
            gl.EnableClientState(gl.VERTEX_ARRAY);
            gl.EnableClientState(gl.TEXTURE_COORD_ARRAY);


            for (int i = 0; i < _Lvlocka.Count; i++)
            {
                vlocka tvlocka = _Lvlocka[i];
                // Next(-5, 6) yields -5 to 5 inclusive, so each axis moves at most 5 pixels per
                // frame, with no clamping.
                tvlocka._x += _rn.Next(-5, 6);
                tvlocka._y += _rn.Next(-5, 6);


                // Pixel-sized quad with its corner at the origin, in triangle-strip order (0,0),
                // (w,0), (0,h), (w,h), so two triangles cover the rectangle; Translatef then
                // places it.
                float[] vertices = new float[8] {
						0, 0,
						sprite.Width, 0,
						0, sprite.Height,
						sprite.Width, sprite.Height };
                float[] texcoords = new float[8] {
						0, 0,
						1, 0,
						0, 1,
						1, 1 };

                gl.PushMatrix();
                gl.Translatef(tvlocka._x, tvlocka._y, 0);

                // Pinning keeps the arrays from moving while DrawArrays reads them through the
                // client pointers.
                fixed (float* vertex = &vertices[0], texcoord = &texcoords[0])
                {
                    gl.VertexPointer(2, gl.FLOAT, 0, new IntPtr(vertex));
                    gl.TexCoordPointer(2, gl.FLOAT, 0, new IntPtr(texcoord));
                    gl.DrawArrays(gl.TRIANGLE_STRIP, 0, 4);
                }
                gl.PopMatrix();




            }



            // Client arrays and blending are switched off again, but TEXTURE_2D is left enabled.
            gl.DisableClientState(gl.TEXTURE_COORD_ARRAY);
            gl.DisableClientState(gl.VERTEX_ARRAY);
            gl.Disable(gl.BLEND);






        }


        protected void CalculateFrameRate()
        {
            // Unchecked keeps the subtraction valid across a TickCount wrap instead of throwing.
            unchecked
            {
                ++_frames;

                int tickCount = Environment.TickCount;

                // Calculate the number of milliseconds that have elapsed since last time

                int elapsedTicks = tickCount - _lastTickCount;

                // Once more than a second has passed, the frame count is used as FPS; for example,
                // 31 frames in 1020 ms gives "FPS: 31".
                if (elapsedTicks > 1000)
                {
                    int framesPerSecond = _frames;

                    _frames = 0;
                    _frameratemsg = "FPS: " + framesPerSecond;
                    _lastTickCount = tickCount;
                }
            }


        }




        /// <summary>
        /// Builds a symmetric frustum from a vertical field of view in degrees; for example, fovy
        /// 90, aspect 1.5 and zNear 1 give ymax 1 and xmax 1.5.
        /// </summary>
        public void gluPerspective(float fovy, float aspect,
float zNear, float zFar)
        {
            float xmin, xmax, ymin, ymax;

            ymax = zNear * (float)Math.Tan(fovy * 3.1415963f / 360.0);
            ymin = -ymax;
            xmin = ymin * aspect;
            xmax = ymax * aspect;

            gl.Frustumf(xmin, xmax, ymin, ymax, zNear, zFar);
        }


        /// <summary>
        /// Clearing after the swap prepares the next back buffer, and Invalidate queues another
        /// paint, so frames render continuously.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {

            CalculateFrameRate();



            // draw simple text example
            drawText(_frameratemsg);
            DrawSprite(_GLTexture, 50, 50);


            gl.Flush();
            egl.SwapBuffers(_GLdisplay, _GLsurface);


            gl.Clear(gl.COLOR_BUFFER_BIT);
            gl.ClearColor(0, 0, 0, 0);

            base.Invalidate();
        }

        /// <summary>
        /// Leaving this empty stops Windows Forms from filling the background over the GL surface.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
          
            //do nothing
        }

        float uhol = 0.0f;
        bool aa = false;


        private void Form1_Click(object sender, EventArgs e)
        {
            _end = true;
            // Close raises Closing, which runs cleanUP.
            this.Close();
        }

        private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            cleanUP();
        }

        /// <summary> Clean up any resources being used. </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> Required method for Designer support - do not modify the contents of this method with the code editor. </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Name = "Form1";
            this.Text = "Form1";
            this.Click += new System.EventHandler(this.Form1_Click);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
