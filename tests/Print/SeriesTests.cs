/*
 * Checks the fixed values that each printer-series class reports as soon as it is constructed:
 * series type, display name, paper position, model list, selectable speeds and densities, paper
 * and RFID types, and carving flags. No device is involved. Each list is compared element by
 * element, so both the order and the count must match.
 */
using System.Linq;
using Print;
using Print.Series;
using Xunit;

namespace Tests.Print
{
    /// <summary>
    /// Each series' defaults, selectable lists and model names.
    /// </summary>
    public class SeriesTests
    {
        [Fact]
        public void EachSeriesDefaultsListsAndModels()
        {
            var pt50 = new PT50Series();
            Assert.Equal(PrinterSeriesType.PT50Series, pt50.PrinterSeriesType);
            Assert.Equal("PT-50*", pt50.Name);
            Assert.Equal(PrintPosition.Right, pt50.PaperPosition);
            Assert.Equal(new[] { "50DC", "55C" }, pt50.GetPrinters());
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, pt50.GetSelectableSpeeds());
            // Enumerable.Range(1, 15) is the values 1 through 15.
            Assert.Equal(Enumerable.Range(1, 15), pt50.GetSelectableDensity());
            // Joining with commas checks the names and their order in one string.
            Assert.Equal("None,Gap,Black,Hole", string.Join(",", pt50.PaperTypes));

            Assert.Equal(new[] { "66DC", "67DC", "69DC" }, new PT66Series().GetPrinters());
            Assert.Equal(new[] { "80DC", "82DC", "112DC" }, new PT80Series().GetPrinters());
            Assert.Equal(new[] { "PT801" }, new PT801Series().GetPrinters());
            Assert.Equal(9, new PT210Series().MaxPrintWidth);
            Assert.Equal(new[] { "210E" }, new PT210Series().GetPrinters());

            var pt68 = new PT68Series();
            Assert.True(pt68.IsRFIDEnabled);
            Assert.Equal("MicroPrint", string.Join(",", pt68.RFIDTypes));
            Assert.Equal(new[] { "68DC", "60DC" }, pt68.GetPrinters());

            var wide = new WidePrinterSeries();
            // Range(0, 19) is 0 through 18, so this series starts at zero rather than one.
            Assert.Equal(Enumerable.Range(0, 19), wide.GetSelectableDensity());
            Assert.Equal(new[] { "T3280", "T6000AC" }, wide.GetPrinters());

            var carving = new CarvingSeries();
            // One assertion covers both flags, so a failure does not show which one is false.
            Assert.True(carving.IsCarvingEnabled && carving.IsMutilColrEnabled);
            Assert.Equal("None", string.Join(",", carving.PaperTypes));
            Assert.Equal(PrinterSeriesType.CarvingSeries, carving.PrinterSeriesType);

            var unknown = new UnKnowSeries();
            Assert.Equal(PrinterSeriesType.Unknow, unknown.PrinterSeriesType);
            // The ID is the string "-1", not a number.
            Assert.Equal("-1", unknown.ID);
            Assert.Empty(unknown.GetPrinters());
        }
    }
}
