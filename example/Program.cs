// Example: find the attached printers and print an image file on the first one.
// Usage: Example <devices folder> <image file> <label width mm> <label height mm>
using System;
using System.IO;
using System.Threading;
using Print;

static class Program
{
    static int Main(string[] args)
    {
        int width, height;
        if (args.Length != 4 || !int.TryParse(args[2], out width) || !int.TryParse(args[3], out height))
        {
            Console.WriteLine("usage: Example <devices folder> <image file> <label width mm> <label height mm>");
            return 2;
        }
        if (!Directory.Exists(args[0]) || !File.Exists(args[1]))
        {
            Console.WriteLine("No such folder or image file: " + (Directory.Exists(args[0]) ? args[1] : args[0]));
            return 1;
        }

        PrinterManager.DevicesFolder = args[0];
        var printers = new PrinterManager().GetPrinters();
        foreach (var p in printers)
            Console.WriteLine("Found " + p.Name + " at " + p.VPath);
        if (printers.Count == 0)
        {
            Console.WriteLine("No printer found in " + args[0]);
            return 1;
        }

        var printer = printers[0];
        var done = new ManualResetEventSlim();
        PrintTask task;
        try
        {
            task = printer.Print(args[1], width, height, printer.DefaultDensity, printer.DefaultSpeed, PaperGapType.Gap);
        }
        catch (ArgumentException)
        {
            Console.WriteLine("Not an image file: " + args[1]);
            return 1;
        }
        task.ProgressChanged += (t, count) => Console.WriteLine("Progress: " + count + " printed");
        task.StateChanged += (t, state) =>
        {
            Console.WriteLine("State: " + state + (t.PrinterError != null ? ", error " + t.PrinterError : ""));
            if (state != PrintTaskState.Waiting && state != PrintTaskState.Printing)
                done.Set();
        };
        if (task.State != PrintTaskState.Waiting && task.State != PrintTaskState.Printing)
            done.Set();
        done.Wait();
        Console.WriteLine("Task " + task.State + ", error " + (task.PrinterError?.ToString() ?? "none") + ", " + task.PrintedPageCount + " printed");
        return task.State == PrintTaskState.Completed ? 0 : 1;
    }
}
