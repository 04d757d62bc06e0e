/*
 * Builds solid-colour test bitmaps pixel by pixel.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace GameNow.Tests
{
    static class Images
    {
        public static Bitmap Filled(int width, int height, Color color)
        {
            // At 24 bits per pixel, a row of width 3 takes 9 bytes and is padded to 12.
            Bitmap bmp = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    bmp.SetPixel(x, y, color);
            return bmp;
        }
    }
}
