// Stand-in for WriteableBitmapEx, which no registry serves: the two drawing calls CameraPairView
// makes on a 32-bit premultiplied (Pbgra32) WriteableBitmap, writing its pixels.
using System.Windows.Media.Imaging;

namespace System.Windows.Media
{
    public static class WriteableBitmapExtensions
    {
        /// <summary>Makes every pixel transparent.</summary>
        public static void Clear(this WriteableBitmap bitmap)
        {
            bitmap.FillRectangle(0, 0, bitmap.PixelWidth, bitmap.PixelHeight, Color.FromArgb(0, 0, 0, 0));
        }

        /// <summary>Fills the pixels from (x1, y1) up to (x2, y2), the corners clipped to the bitmap.</summary>
        public static void FillRectangle(this WriteableBitmap bitmap, int x1, int y1, int x2, int y2, Color color)
        {
            x1 = Math.Max(0, Math.Min(x1, bitmap.PixelWidth));
            x2 = Math.Max(0, Math.Min(x2, bitmap.PixelWidth));
            y1 = Math.Max(0, Math.Min(y1, bitmap.PixelHeight));
            y2 = Math.Max(0, Math.Min(y2, bitmap.PixelHeight));
            if (x2 <= x1 || y2 <= y1)
                return;

            int a = color.A;
            int pixel = (a << 24) | (color.R * a / 255 << 16) | (color.G * a / 255 << 8) | (color.B * a / 255);
            var pixels = new int[(x2 - x1) * (y2 - y1)];
            for (int i = 0; i < pixels.Length; i++)
                pixels[i] = pixel;
            bitmap.WritePixels(new Int32Rect(x1, y1, x2 - x1, y2 - y1), pixels, (x2 - x1) * 4, 0);
        }
    }
}
