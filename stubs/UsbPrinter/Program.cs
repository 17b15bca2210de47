// STAND-IN, not a printer: the device end of a USB label printer, for running and testing the Print
// library on Linux without one. It opens a pseudo-terminal in raw mode (which reads and writes like the
// usblp node /dev/usb/lpN), lays out <folder>/lp0 as /sys/class/usbmisc/lp0 is laid out, so that
// PrinterManager finds it, appends every byte it receives to <output file>, and answers the printer
// classes' queries as an idle, ready printer. Nothing is printed.
// Usage: UsbPrinter <folder> <model> <output file>; Ctrl+C or the end of input stops it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Print;
using Print.Printers.Categorys;
using Print.Printers.IPRT;

static class Program
{
    [DllImport("libc", SetLastError = true)] static extern int posix_openpt(int flags);
    [DllImport("libc", SetLastError = true)] static extern int grantpt(int fd);
    [DllImport("libc", SetLastError = true)] static extern int unlockpt(int fd);
    [DllImport("libc")] static extern IntPtr ptsname(int fd);
    [DllImport("libc", SetLastError = true)] static extern int tcgetattr(int fd, byte[] termios);
    [DllImport("libc")] static extern void cfmakeraw(byte[] termios);
    [DllImport("libc", SetLastError = true)] static extern int tcsetattr(int fd, int action, byte[] termios);
    [DllImport("libc", SetLastError = true)] static extern int open(string path, int flags);
    [DllImport("libc", SetLastError = true)] static extern IntPtr read(int fd, byte[] buffer, UIntPtr count);
    [DllImport("libc", SetLastError = true)] static extern IntPtr write(int fd, byte[] buffer, UIntPtr count);
    [DllImport("libc", SetLastError = true)] static extern int poll(ref PollFd fds, uint nfds, int timeout);

    [StructLayout(LayoutKind.Sequential)]
    struct PollFd { public int fd; public short events; public short revents; }

    const int O_RDWR = 0x2, O_NOCTTY = 0x100;

    static int Main(string[] args)
    {
        if (args.Length != 3)
        {
            Console.Error.WriteLine("usage: UsbPrinter <folder> <model> <output file>");
            return 2;
        }
        string model = args[1], output = args[2];
        string entry = Path.Combine(args[0], "lp0");

        int master = posix_openpt(O_RDWR | O_NOCTTY);
        if (master < 0 || grantpt(master) != 0 || unlockpt(master) != 0)
        {
            Console.Error.WriteLine("cannot open a pseudo-terminal, errno " + Marshal.GetLastWin32Error());
            return 1;
        }
        string slave = Marshal.PtrToStringAnsi(ptsname(master));
        var termios = new byte[256];
        tcgetattr(master, termios);
        cfmakeraw(termios);
        tcsetattr(master, 0, termios);
        // Held open so that the master end does not hang up between the clients' opens.
        open(slave, O_RDWR | O_NOCTTY);

        Directory.CreateDirectory(Path.Combine(entry, "device"));
        File.WriteAllText(Path.Combine(entry, "uevent"), "DEVNAME=" + slave.Substring("/dev/".Length) + "\n");
        File.WriteAllText(Path.Combine(entry, "device", "ieee1284_id"), "MFG:Stand-in;MDL:" + model + ";CLS:PRINTER;");

        var stop = new ManualResetEventSlim();
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
        new Thread(() => { while (Console.In.ReadLine() != null) { } stop.Set(); }) { IsBackground = true }.Start();
        Console.WriteLine("Stand-in printer " + model + " at " + slave + ", writing what it receives to " + output);

        var replies = GetReplies(model);
        var received = new List<byte>();
        var buffer = new byte[65536];
        using (var file = new FileStream(output, FileMode.Append, FileAccess.Write))
        {
            while (!stop.IsSet)
            {
                var fds = new PollFd { fd = master, events = 1 };
                if (poll(ref fds, 1, 100) <= 0 || (fds.revents & 1) == 0)
                    continue;
                int count = (int)read(master, buffer, (UIntPtr)buffer.Length);
                if (count <= 0)
                    continue;
                file.Write(buffer, 0, count);
                file.Flush();
                received.AddRange(buffer.Take(count));
                if (received.Count > 256)
                    received.RemoveRange(0, received.Count - 256);
                var reply = Answer(received.ToArray(), replies);
                if (reply != null)
                {
                    write(master, reply, (UIntPtr)reply.Length);
                    received.Clear();
                }
            }
        }
        Directory.Delete(entry, true);
        Console.WriteLine("Stand-in printer removed");
        return 0;
    }

    /// <summary>
    /// The queries that the printer classes send and read back, each with an idle, ready answer.
    /// </summary>
    static List<KeyValuePair<byte[], byte[]>> GetReplies(string model)
    {
        var name = new byte[61];
        name[0] = 0x4F;
        Encoding.ASCII.GetBytes(model.PadRight(16).Substring(0, 16)).CopyTo(name, 45);
        var ip801State = (string)typeof(IP801).GetField("GetStateCommand", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        return new List<KeyValuePair<byte[], byte[]>>
        {
            Pair(CustomCommandBytes.GetState, new byte[] { 0x00 }),
            Pair(CustomCommandBytes.GetBufferSize, new byte[] { 0x00, 0x16 }),
            Pair(TSPLCmdBytes.GetState, new byte[] { 0x00 }),
            Pair(Encoding.ASCII.GetBytes(ip801State), Encoding.ASCII.GetBytes("READY\r\n")),
            Pair(CustomCommandBytes.FactoryEnableCmd, new byte[] { 0x4F }),
            Pair(CustomCommandBytes.Get6068NameCmd, name),
        };
    }

    static KeyValuePair<byte[], byte[]> Pair(byte[] query, byte[] reply)
    {
        return new KeyValuePair<byte[], byte[]>(query, reply);
    }

    /// <summary>
    /// The answer when what was received ends with a query, else null.
    /// </summary>
    static byte[] Answer(byte[] received, List<KeyValuePair<byte[], byte[]>> replies)
    {
        // An RFID package: header(3), length low, length high, then that many bytes (FN, command, parameters).
        for (int start = received.Length - 5; start >= 0; start--)
        {
            var package = received.Skip(start).ToArray();
            if (RFIDPrinter.IsRFIDPackage(package) && package.Length == 5 + package[3] + package[4] * 256)
            {
                // Header, length 6, FN and command echoed, error 0, idle state bytes, free buffer.
                return new byte[] { package[0], package[1], package[2], 6, 0, package[5], package[6], 0, 0, 0, 0xFF };
            }
        }
        foreach (var pair in replies)
        {
            var query = pair.Key;
            if (received.Length >= query.Length && received.Skip(received.Length - query.Length).SequenceEqual(query))
                return pair.Value;
        }
        return null;
    }
}
