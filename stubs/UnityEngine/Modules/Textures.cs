// Stand-in for the Unity engine (textures, sprites, screen capture): not the engine. A Texture2D keeps its pixels
// (row 0 at the bottom, as in the engine); JPG/PNG files are encoded and decoded by StbImageWriteSharp and StbImageSharp.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a Texture2D's pixels in a flat array indexed y * width + x, with row 0 at the bottom.
    /// LoadImage and EncodeToJPG flip the rows, because the image libraries' data puts the top row
    /// first. CaptureScreenshotAsTexture builds a black texture of Screen's size through the
    /// constructor and SetPixels.
    /// </summary>
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            if (width <= 0 || height <= 0) throw new ArgumentException("Texture2D size must be positive: " + width + "x" + height);
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        /// <summary>
        /// Coordinates outside the texture are ignored in this stub, whereas Unity clamps or
        /// repeats them by the texture's wrap mode.
        /// </summary>
        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != pixels.Length)
                throw new ArgumentException("SetPixels called with invalid number of pixels in the array");
            Array.Copy(colors, pixels, pixels.Length);
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > width || y + blockHeight > height)
                throw new ArgumentException("Texture rectangle is out of bounds (" + x + " + " + blockWidth + " > " + width + " or " + y + " + " + blockHeight + " > " + height + ")");
            Color[] block = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++)
                Array.Copy(pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
            return block;
        }

        // The pixels are already where they are read from.
        public void Apply() { }

        // Decodes a PNG or JPG file's bytes; the texture takes the image's size. False when the bytes are no image.
        public bool LoadImage(byte[] data)
        {
            StbImageSharp.ImageResult image;
            try { image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            if (image == null || image.Width <= 0 || image.Height <= 0) return false;
            width = image.Width;
            height = image.Height;
            pixels = new Color[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int i = ((height - 1 - y) * width + x) * 4;
                    pixels[y * width + x] = new Color(image.Data[i] / 255f, image.Data[i + 1] / 255f, image.Data[i + 2] / 255f, image.Data[i + 3] / 255f);
                }
            return true;
        }

        public byte[] EncodeToJPG()
        {
            byte[] rgb = new byte[width * height * 3];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[(height - 1 - y) * width + x];
                    int i = (y * width + x) * 3;
                    rgb[i] = ToByte(c.r);
                    rgb[i + 1] = ToByte(c.g);
                    rgb[i + 2] = ToByte(c.b);
                }
            using (MemoryStream stream = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WriteJpg(rgb, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlue, stream, 75);
                return stream.ToArray();
            }
        }

        static byte ToByte(float v) { return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f); }
    }

    public class Sprite : Object { }

    public static class ScreenCapture
    {
        // Nothing is rendered, so the screen is captured as a black picture of the screen's size.
        public static Texture2D CaptureScreenshotAsTexture()
        {
            Texture2D texture = new Texture2D(Screen.width, Screen.height);
            texture.SetPixels(Filled(Screen.width * Screen.height, new Color(0f, 0f, 0f, 1f)));
            return texture;
        }

        static Color[] Filled(int count, Color color)
        {
            Color[] colors = new Color[count];
            for (int i = 0; i < count; i++) colors[i] = color;
            return colors;
        }
    }
}
