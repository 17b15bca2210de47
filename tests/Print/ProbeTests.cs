/*
 * Feeds canned replies through FakeUsbDevice to the static probes of MeiSongPrinter and
 * RFIDPrinter, and to a T6000AC's ribbon and state queries. It checks the values decoded from each
 * reply and the nulls returned for replies of the wrong form.
 */
using System.Drawing;
using System.Linq;
using System.Text;
using Print.Printers;
using Print.Printers.Categorys;
using USB;
using Xunit;

namespace Tests.Print
{
    /// <summary>
    /// The queries that tell what printer is attached and how it stands.
    /// </summary>
    public class ProbeTests
    {
        class FakeT6000AC : T6000AC
        {
            public readonly FakeUsbDevice Device = new FakeUsbDevice();
            public FakeT6000AC() : base("fake") { }
            protected override IUsbDevice CreateUsbDevice() { return Device; }
        }

        [Fact]
        public void MeiSongTypeRibbonColourAndState()
        {
            var device = new FakeUsbDevice();
            int calls = 0;
            // No reply at first: asked again.
            device.Reply = q => ++calls < 3 ? null : new byte[] { 0x12, 0x53, 0x41, 0x07 };
            Assert.Equal(7, MeiSongPrinter.GetPrinterType(device));
            // There are three calls because the two null replies were asked again before 7 came
            // back.
            Assert.Equal(3, calls);
            device.Reply = q => new byte[] { 1, 2, 3 };
            // A three-byte reply of a different form gives null.
            Assert.Null(MeiSongPrinter.GetPrinterType(device, 2));

            var printer = new FakeT6000AC();
            printer.Device.Reply = q => new byte[] { 0x81, 0x0C };
            // A first byte of 0x81 maps to red and 0x80 to no colour, with the second byte the
            // same in both.
            Assert.Equal(Color.Red, printer.GetPrinterRibbonColor());
            printer.Device.Reply = q => new byte[] { 0x80, 0x0C };
            Assert.Null(printer.GetPrinterRibbonColor());

            // Byte 0: out of paper (bit 0), code 1 in bits 3-4 (busy), lid (bit 5), bit 7 set; byte 1: bit 7 set.
            printer.Device.Reply = q => new byte[] { 0xA9, 0x80 };
            var state = printer.GetPrinterState();
            Assert.True(state.IsOutOfPaper && state.IsBusy && state.IsLidOpened);
            Assert.False(state.IsOverHeat || state.IsPrintHeaderError || state.IsPrintFinished || state.IsCarveFinished);
            printer.Device.Reply = q => new byte[] { 0x90, 0x80 };
            // 0x90 sets bit 4, which is code 2 in bits 3-4, and that reads as print finished.
            Assert.True(printer.GetPrinterState().IsPrintFinished);
            printer.Device.Reply = q => new byte[] { 0x80, 0x00 };
            // With bit 7 of byte 1 clear, the reply is not taken as a state at all.
            Assert.Null(printer.GetPrinterState());
        }

        [Fact]
        public void RFIDPrinterProbes()
        {
            var device = new FakeUsbDevice { Reply = q => new byte[] { 0x1D, 0x28, 0x4C, 3, 0, 0x55, 0, 0 } };
            Assert.True(RFIDPrinter.IsRFIDPrinter(device));
            // The probe's query is the first write. A reply cut to 2 bytes makes the probe false.
            Assert.Equal(new byte[] { 0x1D, 0x28, 0x4C, 2, 0, 0x55, 0 }, device.Written[0]);
            device.Reply = q => new byte[] { 0x1D, 0x28 };
            Assert.False(RFIDPrinter.IsRFIDPrinter(device));
            Assert.False(RFIDPrinter.IsRFIDPackage(null));

            var name = new byte[61];
            name[0] = 0x4F;
            Encoding.ASCII.GetBytes("PT-68DC         ").CopyTo(name, 45);
            device.Reply = q => q.SequenceEqual(global::Print.CustomCommandBytes.FactoryEnableCmd) ? new byte[] { 0x4F } : name;
            // The test places the name in 16 bytes at offset 45 of a 61-byte reply, after the
            // factory-enable query is answered with 0x4F. A bare 0x00 reply gives null.
            Assert.Equal("PT-68DC         ", RFIDPrinter.GetPrinterName(device));
            device.Reply = q => new byte[] { 0x00 };
            Assert.Null(RFIDPrinter.GetPrinterName(device));
        }
    }
}
