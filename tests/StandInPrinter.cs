#if NET
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Print;

namespace Tests
{
    /// <summary>
    /// Runs stubs/UsbPrinter in a temp folder and reads back what its device received.
    /// </summary>
    public sealed class StandInPrinter : IDisposable
    {
        readonly Process _process;
        readonly string _folder = Path.Combine(Path.GetTempPath(), "standin-" + Guid.NewGuid().ToString("N"));

        public StandInPrinter(string model)
        {
            Directory.CreateDirectory(_folder);
            var start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            foreach (var arg in new[] { Path.Combine(AppContext.BaseDirectory, "UsbPrinter.dll"), _folder, model, OutputFile })
                start.ArgumentList.Add(arg);
            _process = Process.Start(start);
            var line = _process.StandardOutput.ReadLine();
            DevicePath = line.Split(' ').First(w => w.StartsWith("/dev/"));
            DevicePath = DevicePath.TrimEnd(',');
        }

        public string DevicePath { get; private set; }

        string OutputFile { get { return Path.Combine(_folder, "received.bin"); } }

        public byte[] Received { get { return File.Exists(OutputFile) ? File.ReadAllBytes(OutputFile) : new byte[0]; } }

        public static void WaitForEnd(PrintTask task)
        {
            var watch = Stopwatch.StartNew();
            while ((task.State == PrintTaskState.Waiting || task.State == PrintTaskState.Printing) && watch.ElapsedMilliseconds < 30000)
                Thread.Sleep(20);
        }

        /// <summary>
        /// How often pattern stands in data.
        /// </summary>
        public static int Count(byte[] data, byte[] pattern)
        {
            int count = 0;
            for (int i = 0, found; (found = data.AsSpan(i).IndexOf(pattern)) >= 0; i += found + 1)
                count++;
            return count;
        }

        public void Dispose()
        {
            _process.StandardInput.Close();
            _process.WaitForExit(10000);
            Directory.Delete(_folder, true);
        }
    }
}
#endif
