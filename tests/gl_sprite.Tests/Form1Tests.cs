/*
 * Drives a real Form1 and checks what it draws and what GL state it leaves behind. Run shows the
 * form, runs a check on its UI thread after a delay, then simulates the click that must close it,
 * rethrowing any failure once Application.Run returns. Checks read private fields by reflection,
 * screenshot the client area, or query GL directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using OpenGLES;
using Xunit;
using Timer = System.Threading.Timer;

namespace gl_sprite.Tests
{
    public class Form1Tests
    {
        /// <summary>
        /// Standard GL query names for the viewport and the current projection matrix.
        /// </summary>
        const int VIEWPORT = 0x0BA2, PROJECTION_MATRIX = 0x0BA7;

        /// <summary>
        /// These read the context current on the calling thread, so only checks running on the
        /// form's thread use them.
        /// </summary>
        [DllImport("libGLESv1_CM.so.1")]
        static extern void glGetIntegerv(int name, int[] values);

        [DllImport("libGLESv1_CM.so.1")]
        static extern void glGetFloatv(int name, float[] values);

        static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);
        }

        static List<PointF> Flakes(Form1 form)
        {
            List<PointF> flakes = new List<PointF>();
            // Copies the float _x and _y values, so later frames cannot change the snapshot.
            foreach (object flake in (IEnumerable)Field(form, "_Lvlocka"))
                flakes.Add(new PointF((float)Field(flake, "_x"), (float)Field(flake, "_y")));
            return flakes;
        }

        static Bitmap Screen(Form1 form)
        {
            Bitmap shot = new Bitmap(form.ClientSize.Width, form.ClientSize.Height);
            using (Graphics graphics = Graphics.FromImage(shot))
                graphics.CopyFromScreen(form.PointToScreen(Point.Empty), Point.Empty, form.ClientSize);
            return shot;
        }

        static bool White(Color color)
        {
            return color.R > 200 && color.G > 200 && color.B > 200;
        }

        /// <summary> Shows a Form1 as Program does, runs the check on it while it paints, then clicks it. </summary>
        static void Run(int milliseconds, Action<Form1> check)
        {
            Form1 form = new Form1();
            Exception failure = null;
            // Fires once on a pool thread, and BeginInvoke moves the work to the thread running
            // Application.Run.
            Timer timer = new Timer(delegate
            {
                form.BeginInvoke((MethodInvoker)delegate
                {
                    try
                    {
                        check(form);
                    }
                    catch (Exception e)
                    {
                        // The failure is kept so the click still runs and the message loop can
                        // end.
                        failure = e;
                    }
                    try
                    {
                        // OnClick is protected, and reflection wraps its exceptions in
                        // TargetInvocationException.
                        typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { EventArgs.Empty });
                    }
                    catch (TargetInvocationException e)
                    {
                        failure = failure ?? e.InnerException;
                    }
                    // An open form would keep Application.Run, and with it the test, blocked.
                    if (!form.IsDisposed)
                    {
                        failure = failure ?? new Exception("The click left the form open.");
                        form.Dispose();
                    }
                });
            }, null, milliseconds, Timeout.Infinite);
            Application.Run(form);
            timer.Dispose();
            // Rethrows on the test thread and keeps the original stack trace.
            if (failure != null)
                ExceptionDispatchInfo.Capture(failure).Throw();
        }

        /// <summary>
        /// Values are in column-major order and compared after rounding to four decimal places.
        /// </summary>
        static void AssertProjection(params float[] expected)
        {
            float[] matrix = new float[16];
            glGetFloatv(PROJECTION_MATRIX, matrix);
            for (int i = 0; i < 16; i++)
                Assert.Equal(expected[i], matrix[i], 4);
        }

        // GL draws up from the bottom of the form's X window, which Mono makes as tall as the whole form
        static int Top(Form1 form)
        {
            // For example, a 130-pixel form with a 100-pixel client area gives 30, so a flake at y
            // 10 lands on row 40 of the shot.
            return form.Height - form.ClientSize.Height;
        }

        [Fact]
        public void StartShowsSnowflakesDriftingFrameAfterFrame()
        {
            Run(300, delegate(Form1 form)
            {
                List<PointF> earlier = Flakes(form);
                form.Refresh();
                List<PointF> later = Flakes(form);
                Assert.Equal(40, later.Count);
                // List equality compares element by element, so this passes once any flake has
                // moved.
                Assert.NotEqual(earlier, later);
                Bitmap shot = Screen(form);
                int shown = 0;
                foreach (PointF flake in later)
                {
                    // Only sprites that are fully visible are sampled, at their centre: a flake at
                    // (100, 20) with Top 30 is read at (108, 58).
                    if (flake.X >= 0 && flake.Y >= 0 && flake.X + 16 <= shot.Width && flake.Y + Top(form) + 16 <= shot.Height)
                    {
                        Assert.True(White(shot.GetPixel((int)flake.X + 8, (int)flake.Y + Top(form) + 8)), "no art at " + flake);
                        shown++;
                    }
                }
                Assert.NotEqual(0, shown);
            });
        }

        [Fact]
        public void FrameRateCounterShowsInTopLeftCorner()
        {
            Run(1500, delegate(Form1 form)
            {
                string message = (string)Field(form, "_frameratemsg");
                Assert.StartsWith("FPS: ", message);
                // Substring(5) drops the prefix, and int.Parse throws if the rest is not a number.
                Assert.True(int.Parse(message.Substring(5)) > 1, message);
                Bitmap shot = Screen(form);
                List<PointF> flakes = Flakes(form);
                int text = 0;
                // White corner pixels that fall outside every flake's Top-shifted 16-pixel box are
                // counted as text.
                for (int x = 0; x < 64; x++)
                    for (int y = 0; y < 64; y++)
                        if (White(shot.GetPixel(x, y)) && !flakes.Exists(flake =>
                            new RectangleF(flake.X, flake.Y + Top(form), 16, 16).Contains(x, y)))
                            text++;
                Assert.True(text > 10, "no text in the corner");
            });
        }

        [Fact]
        public void ClickClosesTheFormAndTearsDownEglOnce()
        {
            Form1 clicked = null;
            Run(300, delegate(Form1 form) { clicked = form; });
            Assert.True(clicked.IsDisposed);
            // Assert.Throws demands exactly Exception, not a subclass.
            Exception again = Assert.Throws<Exception>(() => clicked.cleanUP());
            Assert.Equal("Error while destroying surface.", again.Message);
        }

        [Fact]
        public void ResizeFitsViewportAndProjectionToClientSize()
        {
            Run(300, delegate(Form1 form)
            {
                form.ClientSize = new Size(200, 100);
                form.Resize();
                int[] viewport = new int[4];
                glGetIntegerv(VIEWPORT, viewport);
                // The projection follows from glOrthof: 2/200 = 0.01, 2/(0 - 100) = -0.02 flips y
                // downward, -2/20 = -0.1, and the offsets are -200/200 = -1 and -100/-100 = 1.
                Assert.Equal(new[] { 0, 0, 200, 100 }, viewport);
                // glOrthof(0, 200, 100, 0, -10, 10), column by column
                AssertProjection(0.01f, 0, 0, 0, 0, -0.02f, 0, 0, 0, 0, -0.1f, 0, -1, 1, 0, 1);
            });
        }

        [Fact]
        public void GluPerspectiveLeavesTheFrustumMatrix()
        {
            Run(300, delegate(Form1 form)
            {
                // The matrix is reset so only the frustum is checked: 2/4 = 0.5, 2/2 = 1, -(3 +
                // 1)/2 = -2, and -2·3·1/2 = -3.
                gl.LoadIdentity();
                form.gluPerspective(90, 2, 1, 3);
                // glFrustumf(-2, 2, -1, 1, 1, 3), as tan(45 degrees) is 1
                AssertProjection(0.5f, 0, 0, 0, 0, 1, 0, 0, 0, 0, -2, -1, 0, 0, -3, 0);
            });
        }
    }
}
