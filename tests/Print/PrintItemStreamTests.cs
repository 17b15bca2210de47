#if NET
using System.Drawing;
using System.Linq;
using System.Text;
using Print;
using Print.Printers;
using USB;
using Xunit;

namespace Tests.Print
{
    /// <summary>
    /// The command streams built from a PrintItem: PT-210E's packages and a turned TSPL label.
    /// </summary>
    public class PrintItemStreamTests
    {
        class FakePT210E : PT210E
        {
            public readonly FakeUsbDevice Device = new FakeUsbDevice { Reply = q => q.SequenceEqual(CustomCommandBytes.GetBufferSize) ? new byte[] { 0, 2 } : null };
            public FakePT210E() : base("fake") { }
            protected override IUsbDevice CreateUsbDevice() { return Device; }
        }

        [Fact]
        public void PT210ESendsAHeaderPackageThenWholeRowsWithinTheBuffer()
        {
            var item = new PrintItem { Width = 20, Height = 9, PagerGapType = PaperGapType.Gap, Image = Images.Make(142, 64, new Rectangle(0, 0, 142, 64)) };
            var packages = new FakePT210E().GetPrintDataList(item);

            // 20 × 9 mm at 7.09 dots/mm is 142 × 64; 2 mm cut on the left and 1 mm on top leave 127 × 56, turned to 56 × 127:
            // 127 rows of 7 bytes, each row 10 bytes with its PrintLine prefix, 1270 in all.
            Assert.Equal(new byte[] { 0x1C, 127, 0, 0, 0, 7, 0, 1, 1, 0xF6, 0x04, 0, 0 }, packages[0]);
            // A 512-byte buffer is 64 bytes a package: 6 rows, so 21 packages of 6 rows and one of 1.
            Assert.Equal(23, packages.Count);
            Assert.All(packages.Skip(1).Take(21), p => Assert.Equal(60, p.Length));
            Assert.Equal(new byte[] { 0x1D, 0x77, 7, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF }, packages[22]);
        }

        [Fact]
        public void TSPLTurnsAQuarterTurnedLabel()
        {
            var item = new PrintItem { Width = 40, Height = 30, Density = 8, Speed = 2, PagerGapType = PaperGapType.Gap, Direction = PrintDirection.Rotate90, Image = PrintImageTests.MakeLabel() };
            var text = Encoding.ASCII.GetString(new JMD500("fake").GetPrintData(item));
            Assert.StartsWith("SIZE 30 mm,40 mm\r\n", text);
            Assert.Contains("BITMAP 0,0,30,320,0,", text);
        }
    }
}
#endif
