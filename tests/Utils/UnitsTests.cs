/*
 * At 96 pixels per inch, 25.4 mm is 96 pixels; the last argument of each Assert sets the decimal
 * places compared.
 */
using Utils;
using Xunit;

namespace Tests.Utils
{
    public class UnitsTests
    {
        [Fact]
        public void ConvertsMillimetresPixelsAndPoints()
        {
            Assert.Equal(96, PixelUtil.ConvertToPixel(25.4), 6);
            Assert.Equal(25.4, PixelUtil.ConvertToMM(96), 6);
            Assert.Equal(10, PixelUtil.ConvertToMM(PixelUtil.ConvertToPixel(10)), 6);
            // One point is 1/72 inch.
            Assert.Equal(25.4 / 72, FontSizeUtil.GetDisplayFontSizeScale_PixelToMM(), 9);
        }
    }
}
