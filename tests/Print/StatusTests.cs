using System.Collections.Generic;
using System.Linq;
using System.Text;
using Print;
using Print.Printers;
using Print.Printers.Categorys;
using Print.Printers.IPRT;
using USB;
using Xunit;

namespace Tests.Print
{
    /// <summary>
    /// Readiness and the last error of each family, read from the printer's replies.
    /// </summary>
    public class StatusTests
    {
        class FakeTSPL : TSPLPrinter
        {
            public readonly FakeUsbDevice Device = new FakeUsbDevice();
            public FakeTSPL() : base("fake") { }
            protected override IUsbDevice CreateUsbDevice() { return Device; }
        }

        class FakeJMD500 : JMD500
        {
            public readonly FakeUsbDevice Device = new FakeUsbDevice();
            public FakeJMD500() : base("fake") { }
            protected override IUsbDevice CreateUsbDevice() { return Device; }
        }

        class FakeIP801 : IP801
        {
            public readonly FakeUsbDevice Device = new FakeUsbDevice();
            public FakeIP801() : base("fake") { }
            protected override IUsbDevice CreateUsbDevice() { return Device; }
        }

        /// <summary>
        /// Answers each query with the next of the replies, the last one from then on.
        /// </summary>
        static System.Func<byte[], byte[]> InTurn(params byte[][] replies)
        {
            var queue = new Queue<byte[]>(replies);
            return q => queue.Count > 1 ? queue.Dequeue() : queue.Peek();
        }

        [Fact]
        public void PTCustomReadsTheErrorBitsAndPollsWhileBusy()
        {
            var printer = new FakePT50DC();
            // Bit 4 of the state is an error; the first set error bit from bit 2 up is the PrinterError.
            printer.Device.Reply = q => q.SequenceEqual(CustomCommandBytes.GetState) ? new byte[] { 0x10 } : new byte[] { 0x08 };
            Assert.False(printer.WaitForPrinterReady());
            Assert.Equal(PrinterError.LidOpened, printer.GetLastError());
            printer.Device.Reply = q => q.SequenceEqual(CustomCommandBytes.GetState) ? new byte[] { 0x10 } : new byte[] { 0x03, 0x00 };
            printer.WaitForPrinterReady();
            Assert.Equal(PrinterError.Offlined, printer.GetLastError());

            // Bit 5 is busy.
            printer = new FakePT50DC();
            printer.Device.Reply = InTurn(new byte[] { 0x20 }, new byte[] { 0x20 }, new byte[] { 0x00 });
            Assert.True(printer.WaitForPrinterReady());
            Assert.Equal(3, printer.Device.Written.Count);

            printer.Device.Reply = q => null;
            Assert.False(printer.WaitForPrinterReady());
            Assert.Equal(PrinterError.Offlined, printer.GetLastError());
        }

        [Fact]
        public void TSPLMapsTheStateByteToAnError()
        {
            var expected = new Dictionary<byte, PrinterError?>
            {
                { 0x02, PrinterError.LockedRotor }, { 0x03, PrinterError.LidOpened }, { 0x05, PrinterError.OutOfPaper },
                { 0x0D, PrinterError.OutOfCarbonRibbon }, { 0x80, PrinterError.UnknowError }, { 0x06, null },
            };
            foreach (var pair in expected)
            {
                var printer = new FakeTSPL();
                printer.Device.Reply = q => new[] { pair.Key };
                Assert.False(printer.WaitForPrinterReady());
                Assert.Equal(pair.Value, printer.GetLastError());
            }
            var paused = new FakeTSPL();
            paused.Device.Reply = InTurn(new byte[] { 0x10 }, new byte[] { 0x00 });
            Assert.True(paused.WaitForPrinterReady());
            Assert.Equal(PrinterError.NoError, paused.GetLastError());
        }

        [Fact]
        public void JMD500WaitsWhilePrintingAndReportsItsStates()
        {
            var printer = new FakeJMD500();
            printer.Device.Reply = InTurn(new byte[] { 5 }, new byte[] { 5 }, new byte[] { 0 });
            Assert.True(printer.WaitForPrinterReady());
            Assert.Equal(3, printer.Device.Written.Count);
            foreach (var pair in new Dictionary<byte, PrinterError> { { 1, PrinterError.LockedRotor }, { 3, PrinterError.OutOfCarbonRibbon }, { 6, PrinterError.LidOpened } })
            {
                printer.Device.Reply = q => new[] { pair.Key };
                Assert.False(printer.WaitForPrinterReady());
                Assert.Equal(pair.Value, printer.GetLastError());
            }
        }

        [Fact]
        public void IP801ReadsTheTokensOfItsTextReply()
        {
            var printer = new FakeIP801();
            printer.Device.Reply = InTurn(Encoding.ASCII.GetBytes("busy"), Encoding.ASCII.GetBytes("READY"));
            Assert.True(printer.WaitForPrinterReady());
            Assert.Equal(Encoding.ASCII.GetBytes("READSTA \r\n"), printer.Device.Written[0]);
            Assert.Equal(2, printer.Device.Written.Count);
            foreach (var pair in new Dictionary<string, PrinterError> { { "LIBOPEN BUSY", PrinterError.LidOpened }, { "PAPEREND", PrinterError.OutOfPaper }, { "OVERHEAT", PrinterError.Overheated } })
            {
                printer.Device.Reply = q => Encoding.ASCII.GetBytes(pair.Key);
                Assert.False(printer.WaitForPrinterReady());
                Assert.Equal(pair.Value, printer.GetLastError());
            }
        }

#if NET
        [Fact]
        public void AFaultEndsTheTaskWithThePrintersError()
        {
            var printer = new FakePT50DC();
            // Error bit 4: the engine.
            printer.Device.Reply = q => new byte[] { 0x10 };
            var task = printer.Print(PrintImageTests.MakeLabel(), 40, 30, 6, 3, PaperGapType.Gap);
            StandInPrinter.WaitForEnd(task);
            Assert.Equal(PrintTaskState.Fault, task.State);
            Assert.Equal(PrinterError.PrinterEngineError, task.PrinterError);
            Assert.Empty(printer.Device.StartingWith(0x1D, 0x4C));
        }
#endif
    }
}
