#if NETFRAMEWORK
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;
using Carving;
using Carving.Models;
using Print.Printers.MS;
using USB;
using Xunit;

namespace Tests.Print
{
    /// <summary>
    /// MeiSongCarvingPrinter's G-code and Carve.
    /// </summary>
    public class CarvingTests
    {
        class FakePTM300HC : PTM_300HC
        {
            public readonly FakeUsbDevice Device = new FakeUsbDevice();
            public FakePTM300HC() : base("fake") { }
            protected override IUsbDevice CreateUsbDevice() { return Device; }
        }

        static string Lines(params string[] lines)
        {
            return string.Join("\r\n", lines) + "\r\n";
        }

        [Fact]
        public void MirrorsAndCentresPathsWithCirclesAndLargeArcsThenCarves()
        {
            // 40 × 20 in a 220 mm head: each point is mirrored through the centre, then moved 90 mm right.
            var info = new CarvingInfo
            {
                Width = 40,
                Height = 20,
                PathList = new List<List<CarvingPoint>>
                {
                    new List<CarvingPoint> { new CarvingPoint { X = 0, Y = 0 }, new CircleCarvingPoint { X = 10, Y = 0, CenterX = 5, CenterY = 3 } },
                    new List<CarvingPoint> { new CarvingPoint { X = 0, Y = 10 }, new ArcCarvingPoint { X = 20, Y = 10, Raidus = 10, IsLargeArc = true } },
                    new List<CarvingPoint> { new CarvingPoint { X = 1, Y = 1 } },
                },
            };
            var expected = Lines("G90", "G21", "G1 F3000",
                "M5", "G1 X130.0000 Y20.0000", "M3", "G2 X120.0000 Y20.0000 I-5.0000J-3.0000",
                "M5", "G1 X130.0000 Y10.0000", "M3", "G2 X110.0000 Y10.0000 R-10.0000",
                "M5", "G1 X0 Y0", "G92 X0 Y0", "M2");
            var printer = new FakePTM300HC();
            Assert.Equal(expected.Replace("\r\n", System.Environment.NewLine), printer.GetCarvingCmd(info, 3000));

            printer.Carve(info, 3000);
            Assert.Equal(2, printer.Device.Written.Count);
            Assert.Equal(new byte[] { 0x1A, 0x3C, 0x4D, 0x5E, 0x6F }, printer.Device.Written[0]);
            Assert.Equal(printer.GetCarvingCmd(info, 3000), Encoding.ASCII.GetString(printer.Device.Written[1]));
        }

        [Fact]
        public void TurnsBackTheRotationAndAppliesTheOffset()
        {
            // Turned 90: the path is turned 270 into a 20 × 40 box, mirrored, centred (100 mm) and moved by (-5, +2).
            var info = new CarvingInfo
            {
                Width = 40,
                Height = 20,
                RotateAngle = 90,
                OffsetX = 5,
                OffsetY = -2,
                PathList = new List<List<CarvingPoint>> { new List<CarvingPoint> { new CarvingPoint { X = 0, Y = 0 }, new CarvingPoint { X = 40, Y = 0 } } },
            };
            var code = new FakePTM300HC().GetCarvingCmd(info, 7000);
            Assert.Contains(Lines("G1 F7000", "M5", "G1 X115.0000 Y2.0000", "M3", "G1 X115.0000 Y42.0000", "M5").Replace("\r\n", System.Environment.NewLine), code);

            // A culture with a decimal comma writes the same G-code.
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(code, new FakePTM300HC().GetCarvingCmd(info, 7000));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
#endif
