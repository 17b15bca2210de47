/*
 * Builds a fake device tree in a temporary folder and points PrinterManager.DevicesFolder at it.
 * It checks that only entries with a known model become printers and that the same instance comes
 * back on a repeated call. It also checks that adding or deleting an entry raises PrinterInserted
 * or PrinterRemoved.
 */
using System;
using System.IO;
using System.Threading;
using Print;
using Print.Printers;
using Xunit;

namespace Tests.Print
{
    /// <summary>
    /// PrinterManager finds the printers in a folder laid out as /sys/class/usbmisc.
    /// </summary>
    public class PrinterManagerTests
    {
        static void AddDevice(string folder, string entry, string model)
        {
            Directory.CreateDirectory(Path.Combine(folder, entry, "device"));
            // The DEVNAME in uevent becomes the device path: usb/lp0 here is expected back as
            // /dev/usb/lp0.
            File.WriteAllText(Path.Combine(folder, entry, "uevent"), "MAJOR=180\nDEVNAME=usb/" + entry + "\n");
            // The model comes from the MDL field of ieee1284_id, and lp1's unknown model is left
            // out of the result.
            File.WriteAllText(Path.Combine(folder, entry, "device", "ieee1284_id"), "MFG:Maker;MDL:" + model + ";CLS:PRINTER;");
        }

        [Fact]
        public void FindsKnownModelsAndRaisesInsertedAndRemoved()
        {
            var folder = Path.Combine(Path.GetTempPath(), "usbmisc-" + Guid.NewGuid().ToString("N"));
            AddDevice(folder, "lp0", "PT-50DC");
            AddDevice(folder, "lp1", "NO-SUCH-MODEL");
            // DevicesFolder is static, so this setting is shared by every PrinterManager in the
            // run.
            PrinterManager.DevicesFolder = folder;
            try
            {
                var manager = new PrinterManager();
                var printers = manager.GetPrinters();
                var printer = Assert.Single(printers);
                Assert.IsType<PT50DC>(printer);
                Assert.Equal("/dev/usb/lp0", printer.VPath);
                Assert.Equal("PT-50DC", printer.ActualName);
                Assert.True(printer.IsOnline);
                Assert.Same(printer, Assert.Single(manager.GetPrinters()));

                IPrinter inserted = null, removed = null;
                var changed = new AutoResetEvent(false);
                manager.PrinterInserted += (s, p) => { inserted = p; changed.Set(); };
                manager.PrinterRemoved += (s, p) => { removed = p; changed.Set(); };
                AddDevice(folder, "lp2", "JMD500");
                // The manager has to notice the new folder on its own, and the five-second wait
                // bounds a missed event.
                Assert.True(changed.WaitOne(5000));
                Assert.IsType<JMD500>(inserted);
                Assert.Equal("/dev/usb/lp2", inserted.VPath);

                Directory.Delete(Path.Combine(folder, "lp0"), true);
                Assert.True(changed.WaitOne(5000));
                Assert.Same(printer, removed);
                Assert.False(printer.IsOnline);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
