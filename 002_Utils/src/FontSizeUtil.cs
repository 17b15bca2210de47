/*
 * Returns millimetres per 1/72 inch, 25.4 / 72, about 0.353.
 */
namespace Utils
{
    public class FontSizeUtil
    {
        public static double GetDisplayFontSizeScale_PixelToMM()
        {
            return 1 / 72d * 25.4;
        }
    }
}
