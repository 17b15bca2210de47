using System.Collections.Generic;
using System.Linq;
using Print;
using Print.Printers;
using Print.RFID;
using USB;
using Xunit;

namespace Tests.Print
{
    /// <summary>
    /// PT-68DC writes a tag before printing; its packages, state bits and error codes.
    /// </summary>
    public class RFIDTests
    {
        class FakePT68DC : PT68DC
        {
            public readonly FakeUsbDevice Device = new FakeUsbDevice();
            public FakePT68DC() : base("fake") { }
            protected override IUsbDevice CreateUsbDevice() { return Device; }
            public static byte[] Package(byte command, byte[] parameters) { return GetPackage(command, parameters); }
            public RFIDState State() { return GetState(); }
            public RFIDError Error(byte[] response) { return GetError(response); }
        }

        /// <summary>
        /// A reply package: header, length, FN, command, error, then the given bytes.
        /// </summary>
        static byte[] Reply(byte command, byte error, params byte[] rest)
        {
            var reply = new List<byte> { 0x1D, 0x28, 0x4C, (byte)(3 + rest.Length), 0, 0x55, command, error };
            reply.AddRange(rest);
            return reply.ToArray();
        }

        [Fact]
        public void PackagesCountFnCommandAndParameters()
        {
            Assert.Equal(new byte[] { 0x1D, 0x28, 0x4C, 2, 0, 0x55, 0 }, FakePT68DC.Package((byte)RFIDCommands.GetState, null));
            var package = FakePT68DC.Package(0x62, new byte[300]);
            Assert.Equal(new byte[] { 0x1D, 0x28, 0x4C, 0x2E, 0x01, 0x55, 0x62 }, package.Take(7));
            Assert.Equal(307, package.Length);
        }

        [Fact]
        public void StateBitsAndErrorCodes()
        {
            var printer = new FakePT68DC();
            var cases = new[]
            {
                // Paper (byte 8 bit 2) comes before the ribbon (byte 9 bit 3).
                new { Reply = Reply(0, 0, 0x05, 0x08, 0xFF), State = RFIDState.Error, Error = (PrinterError?)PrinterError.OutOfPaper },
                new { Reply = Reply(0, 0, 0x00, 0x08, 0xFF), State = RFIDState.Error, Error = (PrinterError?)PrinterError.OutOfCarbonRibbon },
                new { Reply = Reply(0, 0, 0x10, 0x00, 0xFF), State = RFIDState.Error, Error = (PrinterError?)PrinterError.PrinterHeaderUnLocked },
                new { Reply = Reply(0, 0, 0x01, 0x00, 0x00), State = RFIDState.BufferFullyUsed, Error = (PrinterError?)null },
                new { Reply = Reply(0, 0, 0x01, 0x00, 0xFF), State = RFIDState.Working, Error = (PrinterError?)null },
                new { Reply = Reply(0, 0, 0x00, 0x00, 0xFF), State = RFIDState.Idle, Error = (PrinterError?)null },
                // A non-zero error byte is an RFID error, 1000 + its code.
                new { Reply = Reply(0, 0x11, 0x00, 0x00, 0xFF), State = RFIDState.Error, Error = (PrinterError?)PrinterError.RFIDNoTag },
            };
            foreach (var c in cases)
            {
                printer = new FakePT68DC();
                printer.Device.Reply = q => c.Reply;
                Assert.Equal(c.State, printer.State());
                Assert.Equal(c.Error, printer.GetLastError());
            }
            Assert.Equal(RFIDError.UnknowError, printer.Error(new byte[7]));
            Assert.Equal(RFIDError.WriteFailed, printer.Error(Reply(0x62, 0x14)));
            Assert.Equal(PrinterError.RFIDWriteFailed, printer.GetLastError());
        }

#if NET
        [Fact]
        public void WritesTheTagThenPrints()
        {
            var printer = new FakePT68DC();
            var epc = Enumerable.Range(100, 12).Select(i => (byte)i).ToArray();
            printer.Device.Reply = q =>
            {
                if (q.SequenceEqual(CustomCommandBytes.GetState))
                    return new byte[] { 0 };
                if (q[6] == (byte)RFIDCommands.TagContinuousInventory)
                    return Reply(q[6], 0, new byte[] { 0x34, 0x30 }.Concat(epc).Concat(new byte[] { 0 }).ToArray());
                return Reply(q[6], 0, 0, 0, 0xFF);
            };
            var item = new PrintItem
            {
                Width = 40, Height = 30, Density = 6, Speed = 3, PagerGapType = PaperGapType.Gap, Image = PrintImageTests.MakeLabel(),
                WriteRFID = true, RFIDType = global::RFID.RFIDType.ISO18K6C, RFIDPosition = global::RFID.RFIDPosition.EPC,
                RFIDData = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 },
            };
            var task = printer.Print(item, 1);
            StandInPrinter.WaitForEnd(task);

            Assert.Equal(PrintTaskState.Completed, task.State);
            var rfid = printer.Device.StartingWith(0x1D, 0x28, 0x4C);
            Assert.Equal(new byte[] { 0, 1, 0, 108, 98 }, rfid.Select(p => p[6]));
            // Bank, start word 2 (EPC), card selection, 5 words, then the 8 bytes padded to the EPC's 12 - 1.
            Assert.Equal(new byte[] { 0x1D, 0x28, 0x4C, 22, 0, 0x55, 98, 0, 0, 0, 1, 2, 2, 1, 5, 0, 1, 2, 3, 4, 5, 6, 7, 8, 0, 0, 0 }, rfid[4]);
            var written = printer.Device.Written;
            Assert.True(written.IndexOf(rfid[4]) < written.FindIndex(w => w[0] == 0x1D && w[1] == 0x4C));
            // Paper type is not set for an RFID label.
            Assert.Empty(printer.Device.StartingWith(0x1B, 0x6D));
        }
#endif
    }
}
