#if NET
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using Print;
using Print.Printers;
using Xunit;

namespace Tests.Print
{
    /// <summary>
    /// printer.Print(bitmap, ...) queues a task that sends the family's command stream to the device.
    /// </summary>
    public class PrintImageTests
    {
        /// <summary>
        /// 40 × 30 mm at 8 dots/mm, white with rows 100 to 109 black.
        /// </summary>
        internal static Bitmap MakeLabel()
        {
            return Images.Make(320, 240, new Rectangle(0, 100, 320, 10));
        }

        [Fact]
        public void PTCustomPrinterSendsLabelParametersAndOnePrintLinePerRowOnce()
        {
            using (var standIn = new StandInPrinter("PT-50DC"))
            {
                var printer = new PT50DC(standIn.DevicePath);
                var task = printer.Print(MakeLabel(), 40, 30, 6, 3, PaperGapType.Gap);
                StandInPrinter.WaitForEnd(task);

                Assert.Equal(PrintTaskState.Completed, task.State);
                Assert.Equal(1, task.PrintedPageCount);
                // Right-aligned: 1 mm cut on the right (312 dots, 39 bytes); gap paper: 0.5 mm cut on top (236 rows).
                var expected = new List<byte> { 0x1D, 0x4C, 236, 0, 0, 0, 39, 0, 1, 1 };
                expected.AddRange(new byte[] { 0xB8, 0x26, 0, 0 }); // 236 rows × 42 bytes
                for (int row = 0; row < 236; row++)
                {
                    expected.AddRange(new byte[] { 0x1D, 0x77, 39 });
                    expected.AddRange(Enumerable.Repeat(row + 4 >= 100 && row + 4 < 110 ? (byte)0xFF : (byte)0, 39));
                }
                expected.AddRange(new byte[] { 0x1D, 0x0C, 0x1B, 0x40 });
                Assert.Equal(1, StandInPrinter.Count(standIn.Received, expected.ToArray()));
                Assert.Equal(1, StandInPrinter.Count(standIn.Received, new byte[] { 0x1B, 0x64, 5 })); // density 6, sent 0-based
            }
        }

        [Fact]
        public void TSPLPrinterSendsSizeBitmapAndPrint()
        {
            using (var standIn = new StandInPrinter("JMD500"))
            {
                var printer = new JMD500(standIn.DevicePath);
                var task = printer.Print(MakeLabel(), 40, 30, 8, 2, PaperGapType.Gap);
                StandInPrinter.WaitForEnd(task);

                Assert.Equal(PrintTaskState.Completed, task.State);
                var expected = new List<byte>(Encoding.ASCII.GetBytes("SIZE 40 mm,30 mm\r\nGAP 3 mm,0 mm\r\n"));
                var received = standIn.Received;
                Assert.Equal(1, StandInPrinter.Count(received, expected.ToArray()));
                Assert.Equal(1, StandInPrinter.Count(received, Encoding.ASCII.GetBytes("D=8\r\nS=2\r\n")));
                // TSPL sets a bit for a white dot: 40 bytes a row, black rows all 0.
                expected = new List<byte>(Encoding.ASCII.GetBytes("BITMAP 0,0,40,240,0,"));
                for (int row = 0; row < 240; row++)
                    expected.AddRange(Enumerable.Repeat(row >= 100 && row < 110 ? (byte)0 : (byte)0xFF, 40));
                expected.AddRange(Encoding.ASCII.GetBytes("\r\nPRINT 1, 1\r\n"));
                Assert.Equal(1, StandInPrinter.Count(received, expected.ToArray()));
            }
        }
    }
}
#endif
