/*
 * Checks each model's selectable speeds and densities, paper types and size figures, and MeiSong's
 * mapping of chosen values to sent ones. It also checks how CutNoPrintArea trims a bitmap for
 * left, right and centre print positions. Three probe subclasses expose the protected cut with a
 * fixed gap type and 1 as the last argument.
 */
using System.Drawing;
using System.Linq;
using Print;
using Print.Printers;
using Xunit;

namespace Tests.Print
{
    /// <summary>
    /// Selectable values, MeiSong's mapping, paper types, widths and margins, and the cut of the unprintable area.
    /// </summary>
    public class PrinterSettingsTests
    {
        class LeftPrinter : PT60DC
        {
            public LeftPrinter() : base("fake") { }
            public Bitmap Cut(Bitmap bmp) { return CutNoPrintArea(bmp, PaperGapType.Gap, 1); }
        }

        class RightPrinter : PT50DC
        {
            public RightPrinter() : base("fake") { }
            public Bitmap Cut(Bitmap bmp) { return CutNoPrintArea(bmp, PaperGapType.Gap, 1); }
        }

        class CenterPrinter : T3200
        {
            public CenterPrinter() : base("fake") { }
            public Bitmap Cut(Bitmap bmp) { return CutNoPrintArea(bmp, PaperGapType.None, 1); }
        }

        static bool IsBlack(Bitmap bmp, int x, int y)
        {
            // A red channel below 128 counts as black. The white parts of images from Images.Make
            // read 255.
            return bmp.GetPixel(x, y).R < 128;
        }

        [Fact]
        public void SelectableValuesPaperTypesAndModelSizes()
        {
            var pt50 = new PT50DC("fake");
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, pt50.GetSelectableSpeeds());
            Assert.Equal(Enumerable.Range(1, 15), pt50.GetSelectableDensity());
            Assert.Equal("None,Gap,Black,Hole", string.Join(",", pt50.PaperTypes));
            Assert.Equal(48, pt50.MaxPrintWidth);
            Assert.Equal(PrintPosition.Right, pt50.PrintPosition);
            Assert.Equal(2, pt50.DefaultMarginLeft);

            var wide = new T3200("fake");
            Assert.Equal(Enumerable.Range(0, 19), wide.GetSelectableDensity());
            Assert.Equal("None,Black,Hole", string.Join(",", wide.PaperTypes));
            Assert.Equal("Gap", string.Join(",", new JMD453("fake").PaperTypes));

            var meiSong = new T6000AC("fake");
            // T6000AC maps speed 3 to 6, and density 6 and 15 to 40 and 100. PT50DC sends speed 3
            // unchanged.
            Assert.Equal(6, meiSong.GetActualSpeed(3));
            Assert.Equal(40, meiSong.GetActualDensity(6));
            Assert.Equal(100, meiSong.GetActualDensity(15));
            Assert.Equal(3, pt50.GetActualSpeed(3));
        }

        [Fact]
        public void CutNoPrintAreaByPrintPosition()
        {
            // Left: 2 mm (16 dots) off the left; PT-60DC has no top margin.
            var left = new LeftPrinter().Cut(Images.Make(100, 50, new Rectangle(16, 0, 1, 50)));
            // The width is 100 − 16 = 84, and the black column at x 16 moves to x 0.
            Assert.Equal(new Size(84, 50), left.Size);
            Assert.True(IsBlack(left, 0, 0));
            Assert.False(IsBlack(left, 1, 0));

            // Right: (1 + 1) mm off the right, and 0.5 mm (4 dots) off the top of gap paper.
            var right = new RightPrinter().Cut(Images.Make(100, 50, new Rectangle(0, 4, 84, 1), new Rectangle(84, 0, 16, 50)));
            // The size is 100 − 16 = 84 wide and 50 − 4 = 46 high. The black row at y 4 becomes
            // row 0, and the black block from x 84 on is gone.
            Assert.Equal(new Size(84, 46), right.Size);
            Assert.True(IsBlack(right, 83, 0));
            Assert.False(IsBlack(right, 83, 1));

            // Center: the head is 256 mm (2048 dots); 100 dots too wide, 50 go from each side.
            var center = new CenterPrinter().Cut(Images.Make(2148, 10, new Rectangle(50, 0, 1, 10)));
            // The width is 2148 − 100 = 2048, and the column at x 50 lands at x 0.
            Assert.Equal(new Size(2048, 10), center.Size);
            Assert.True(IsBlack(center, 0, 0));
            Assert.False(IsBlack(center, 1, 0));
        }
    }
}
