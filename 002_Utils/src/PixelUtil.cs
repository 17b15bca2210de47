/*
 * Converts at 96 pixels per inch and 25.4 mm per inch, so 96 pixels equal 25.4 mm.
 */
namespace Utils
{
    public static class PixelUtil
    {
        public static double ConvertToMM(double pixelValue)
        {
            return 25.4 * pixelValue / 96;
        }

        public static double ConvertToPixel(double mmValue)
        {
            return 96 * mmValue / 25.4;
        }
    }
}
