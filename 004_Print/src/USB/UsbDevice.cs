using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Utils;

namespace USB
{
    /// <summary>
    /// USB打印机的设备节点（如/dev/usb/lp0），像文件一样读写
    /// </summary>
    public class UsbDevice : IUsbDevice
    {
        const int O_RDWR = 0x2, O_NOCTTY = 0x100, O_NONBLOCK = 0x800;
        const short POLLIN = 0x1, POLLOUT = 0x4;
        const int EINTR = 4, EAGAIN = 11;
        /// <summary>
        /// 回复分多次到达时，等待后续数据的间隔（毫秒）
        /// </summary>
        const int ReplyGap = 50;

        [StructLayout(LayoutKind.Sequential)]
        struct PollFd
        {
            public int fd;
            public short events;
            public short revents;
        }

        [DllImport("libc", SetLastError = true)]
        static extern int open(string path, int flags);
        [DllImport("libc", SetLastError = true)]
        static extern int close(int fd);
        [DllImport("libc", SetLastError = true)]
        static extern IntPtr read(int fd, byte[] buffer, UIntPtr count);
        [DllImport("libc", SetLastError = true)]
        static extern IntPtr write(int fd, byte[] buffer, UIntPtr count);
        [DllImport("libc", SetLastError = true)]
        static extern int poll(ref PollFd fds, uint nfds, int timeout);

        private readonly object _lock = new object();
        private int _fd = -1;

        public UsbDevice(string vPath)
        {
            VPath = vPath;
        }

        public string VPath { get; private set; }

        public void Open()
        {
            lock (_lock)
            {
                if (_fd >= 0)
                    return;
                int fd = open(VPath, O_RDWR | O_NOCTTY | O_NONBLOCK);
                if (fd < 0)
                    throw new System.IO.IOException("Cannot open " + VPath + ", errno " + Marshal.GetLastWin32Error());
                _fd = fd;
            }
        }

        public void Close()
        {
            lock (_lock)
            {
                if (_fd >= 0)
                    close(_fd);
                _fd = -1;
            }
        }

        public bool Write(byte[] data, int timeOut)
        {
            lock (_lock)
            {
                try
                {
                    Open();
                    return WriteAll(data, timeOut);
                }
                catch (Exception ex)
                {
                    LogUtil.Log(ex);
                    Close();
                    return false;
                }
            }
        }

        public byte[] WriteAndRead(byte[] data, int timeOut)
        {
            lock (_lock)
            {
                try
                {
                    Open();
                    var buffer = new byte[4096];
                    // 丢弃之前残留的回复
                    while (Wait(POLLIN, 0) && Read(buffer) > 0) { }
                    var watch = Stopwatch.StartNew();
                    if (!WriteAll(data, timeOut))
                        return null;
                    var reply = new List<byte>();
                    int wait = Math.Max(0, timeOut - (int)watch.ElapsedMilliseconds);
                    while (Wait(POLLIN, wait))
                    {
                        int count = Read(buffer);
                        if (count <= 0)
                            break;
                        reply.AddRange(new ArraySegment<byte>(buffer, 0, count));
                        wait = ReplyGap;
                    }
                    return reply.Count > 0 ? reply.ToArray() : null;
                }
                catch (Exception ex)
                {
                    LogUtil.Log(ex);
                    Close();
                    return null;
                }
            }
        }

        private bool WriteAll(byte[] data, int timeOut)
        {
            var watch = Stopwatch.StartNew();
            int offset = 0;
            while (offset < data.Length)
            {
                int wait = timeOut - (int)watch.ElapsedMilliseconds;
                if (wait < 0 || !Wait(POLLOUT, wait))
                    return false;
                var chunk = new byte[data.Length - offset];
                Array.Copy(data, offset, chunk, 0, chunk.Length);
                long written = (long)write(_fd, chunk, (UIntPtr)chunk.Length);
                if (written < 0)
                {
                    int errno = Marshal.GetLastWin32Error();
                    if (errno != EAGAIN && errno != EINTR)
                        throw new System.IO.IOException("Cannot write " + VPath + ", errno " + errno);
                    continue;
                }
                offset += (int)written;
            }
            return true;
        }

        private int Read(byte[] buffer)
        {
            long count = (long)read(_fd, buffer, (UIntPtr)buffer.Length);
            if (count < 0)
            {
                int errno = Marshal.GetLastWin32Error();
                if (errno != EAGAIN && errno != EINTR)
                    throw new System.IO.IOException("Cannot read " + VPath + ", errno " + errno);
                return 0;
            }
            return (int)count;
        }

        private bool Wait(short events, int timeOut)
        {
            var fds = new PollFd { fd = _fd, events = events };
            return poll(ref fds, 1, timeOut) > 0 && (fds.revents & events) != 0;
        }
    }
}
