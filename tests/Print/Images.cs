/*
 * Builds white test bitmaps with chosen rectangles filled black, so each test states exactly which
 * dots are set.
 */
using System.Drawing;

namespace Tests.Print
{
    static class Images
    {
        /// <summary>
        /// A white bitmap with the given rectangles black.
        /// </summary>
        public static Bitmap Make(int width, int height, params Rectangle[] black)
        {
            var bitmap = new Bitmap(width, height);
            using (var g = Graphics.FromImage(bitmap))
            {
                // A new Bitmap starts as transparent black, so the clear is what makes the
                // unfilled dots white.
                g.Clear(Color.White);
                foreach (var r in black)
                    g.FillRectangle(Brushes.Black, r);
            }
            return bitmap;
        }
    }
}
