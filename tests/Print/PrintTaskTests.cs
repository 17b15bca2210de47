#if NET
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using Print;
using Xunit;

namespace Tests.Print
{
    /// <summary>
    /// Print an item through the task queue.
    /// </summary>
    public class PrintTaskTests
    {
        static readonly Func<byte[], byte[]> Ready = q => q[0] == 0x1B && q[1] == 0x76 ? new byte[] { 0 } : null;

        static readonly byte[] LabelHeader = { 0x1D, 0x4C };

        static PrintItem MakeItem()
        {
            return new PrintItem { Width = 40, Height = 30, Density = 6, Speed = 3, PagerGapType = PaperGapType.Gap, Image = PrintImageTests.MakeLabel() };
        }

        [Fact]
        public void PrintsEachPageOfTheRangeWithItsCopies()
        {
            var printer = new FakePT50DC { Device = { Reply = Ready } };
            var item = MakeItem();
            item.Image = null;
            item.StartPageNumber = 1;
            item.EndPageNumber = 2;
            var pages = new List<int>();
            var progress = new List<int>();
            var pageEvents = new List<int>();
            var task = printer.CreatePrintTask(item, 2);
            task.GetPrintImageHandler = page => { pages.Add(page); return PrintImageTests.MakeLabel(); };
            task.ProgressChanged += (t, count) => progress.Add(count);
            task.PageNumberChanged += (t, page) => pageEvents.Add(page);
                        printer.Do(task);
            StandInPrinter.WaitForEnd(task);

            Assert.Equal(PrintTaskState.Completed, task.State);
            Assert.Equal(new[] { 1, 2 }, pages);
            Assert.Equal(new[] { 1, 2, 3, 4 }, progress);
            Assert.Equal(new[] { 2, 3 }, pageEvents);
            Assert.Equal(4, printer.Device.StartingWith(LabelHeader).Count);
            Assert.Equal(PrinterState.Idle, printer.State);
        }

        [Fact]
        public void CancelTakesEffectBetweenCopies()
        {
            var printer = new FakePT50DC { Device = { Reply = Ready } };
            PrintTask task = null;
            printer.Device.OnWrite = data => { if (data[0] == 0x1D && data[1] == 0x4C) task.Cancel(); };
            task = printer.CreatePrintTask(MakeItem(), 3);
            printer.Do(task);
            StandInPrinter.WaitForEnd(task);
            Thread.Sleep(300);

            Assert.Equal(PrintTaskState.Canceled, task.State);
            Assert.Single(printer.Device.StartingWith(LabelHeader));
        }

        [Fact]
        public void ContinueTaskQueuesAWaitingTaskAndTheNextWaitingTaskStartsWhenOneEnds()
        {
            var printer = new FakePT50DC { Device = { Reply = Ready } };
            var gate = new SemaphoreSlim(0);
            printer.Device.OnWrite = data => { if (data[0] == 0x1D && data[1] == 0x4C) gate.Wait(10000); };
            var first = printer.Print(MakeItem(), 1);
            var second = printer.CreatePrintTask(MakeItem(), 1);
            printer.ContinueTask(second);
            Assert.Equal(PrintTaskState.Printing, first.State);
            Assert.Equal(PrintTaskState.Waiting, second.State);
            Assert.Same(first, printer.CurrentPrintTask);

            gate.Release();
            StandInPrinter.WaitForEnd(first);
            Thread.Sleep(300);
            // The next task is the current one while it prints, so a third one waits for it.
            Assert.Equal(PrintTaskState.Printing, second.State);
            Assert.Same(second, printer.CurrentPrintTask);
            var third = printer.Print(MakeItem(), 1);
            Assert.Equal(PrintTaskState.Waiting, third.State);

            gate.Release(2);
            StandInPrinter.WaitForEnd(second);
            Thread.Sleep(300);
            StandInPrinter.WaitForEnd(third);
            Assert.Equal(PrintTaskState.Completed, first.State);
            Assert.Equal(PrintTaskState.Completed, second.State);
            Assert.Equal(PrintTaskState.Completed, third.State);
            Assert.Equal(3, printer.Device.StartingWith(LabelHeader).Count);
        }

        [Fact]
        public void ATaskThatFaultsAfterACopyOrBeforeItsFirstStillStartsTheNextWaitingTask()
        {
            var printer = new FakePT50DC { Device = { Reply = Ready } };
            var gate = new SemaphoreSlim(0);
            printer.Device.OnWrite = data => { if (data[0] == 0x1D && data[1] == 0x4C) gate.Wait(10000); };
            var first = printer.Print(MakeItem(), 1);
            var second = printer.Print(MakeItem(), 1);
            // From now on the printer reports an engine error: the first task after its copy, the second before it.
            printer.Device.Reply = q => new byte[] { 0x10 };
            gate.Release();
            StandInPrinter.WaitForEnd(first);
            StandInPrinter.WaitForEnd(second);
            Thread.Sleep(300);

            Assert.Equal(PrintTaskState.Fault, first.State);
            Assert.Equal(PrintTaskState.Fault, second.State);
            Assert.Equal(PrinterError.PrinterEngineError, second.PrinterError);
            Assert.Single(printer.Device.StartingWith(LabelHeader));
            Assert.Equal(PrinterState.Idle, printer.State);
            Assert.Null(printer.CurrentPrintTask);
        }
    }
}
#endif
