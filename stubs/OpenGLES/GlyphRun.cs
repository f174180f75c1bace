// Stand-in for the OpenGL ES .NET wrapper: text rasterized by System.Drawing and drawn as a textured quad.
using System;
using System.Drawing;
using System.Drawing.Text;

namespace OpenGLES
{
    /// <summary>
    /// Draw measures the string with GDI+, paints it white on a transparent bitmap, uploads that
    /// through Texture.FromBitmap, draws it as a two-triangle quad with blending on, then deletes
    /// the texture.
    /// </summary>
    public class OpenGLFont
    {
        internal readonly Font Font;

        public OpenGLFont(Font font)
        {
            Font = font;
        }
    }

    public class GlyphRun
    {
        readonly OpenGLFont _font;
        readonly string _text;

        public GlyphRun(OpenGLFont font, string text)
        {
            _font = font;
            _text = text;
        }

        /// <summary> Draws the text in white at the current origin; the texture lives only for this call. </summary>
        public unsafe void Draw()
        {
            Size size;
            using (Bitmap probe = new Bitmap(1, 1))
            using (Graphics graphics = Graphics.FromImage(probe))
                size = Size.Ceiling(graphics.MeasureString(_text, _font.Font));

            Texture texture;
            using (Bitmap bitmap = new Bitmap(size.Width, size.Height))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
                    graphics.Clear(Color.Transparent);
                    graphics.DrawString(_text, _font.Font, Brushes.White, 0, 0);
                }
                texture = Texture.FromBitmap(bitmap);
            }

            float[] vertices = { 0, 0, texture.Width, 0, 0, texture.Height, texture.Width, texture.Height };
            float[] texcoords = { 0, 0, 1, 0, 0, 1, 1, 1 };
            gl.Enable(gl.BLEND);
            gl.EnableClientState(gl.VERTEX_ARRAY);
            gl.EnableClientState(gl.TEXTURE_COORD_ARRAY);
            fixed (float* vertex = vertices, texcoord = texcoords)
            {
                gl.VertexPointer(2, gl.FLOAT, 0, new IntPtr(vertex));
                gl.TexCoordPointer(2, gl.FLOAT, 0, new IntPtr(texcoord));
                gl.DrawArrays(gl.TRIANGLE_STRIP, 0, 4);
            }
            gl.DisableClientState(gl.TEXTURE_COORD_ARRAY);
            gl.DisableClientState(gl.VERTEX_ARRAY);
            gl.Disable(gl.BLEND);
            texture.Dispose();
        }
    }
}
