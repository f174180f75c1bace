// Stand-in for the OpenGL ES .NET wrapper: an image uploaded as an RGBA OpenGL ES texture.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace OpenGLES
{
    public class Texture : IDisposable
    {
        int _name;

        public int Name { get { return _name; } }
        public int Width { get; private set; }
        public int Height { get; private set; }

        /// <summary> Decodes the image and closes the stream. </summary>
        public static Texture LoadStream(Stream stream, bool transparent)
        {
            using (stream)
            using (Bitmap bitmap = new Bitmap(stream))
                return FromBitmap(bitmap);
        }

        internal static Texture FromBitmap(Bitmap bitmap)
        {
            Texture texture = new Texture();
            texture.Width = bitmap.Width;
            texture.Height = bitmap.Height;
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            byte[] pixels = new byte[bitmap.Width * bitmap.Height * 4];
            Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
            bitmap.UnlockBits(data);

            // GDI+ holds the bytes as B, G, R, A; OpenGL ES takes R, G, B, A
            for (int i = 0; i < pixels.Length; i += 4)
            {
                byte blue = pixels[i];
                pixels[i] = pixels[i + 2];
                pixels[i + 2] = blue;
            }

            gl.GenTextures(1, out texture._name);
            gl.BindTexture(gl.TEXTURE_2D, texture._name);
            gl.TexParameteri(gl.TEXTURE_2D, gl.TEXTURE_MIN_FILTER, gl.LINEAR);
            gl.TexImage2D(gl.TEXTURE_2D, 0, gl.RGBA, texture.Width, texture.Height, 0, gl.RGBA, gl.UNSIGNED_BYTE, pixels);
            return texture;
        }

        public void Dispose()
        {
            gl.DeleteTextures(1, ref _name);
        }
    }
}
