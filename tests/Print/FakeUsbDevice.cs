using System;
using System.Collections.Generic;
using System.Linq;
using Print.Printers;
using USB;

namespace Tests.Print
{
    /// <summary>
    /// A device that records what it is sent and answers each query through Reply.
    /// </summary>
    public class FakeUsbDevice : IUsbDevice
    {
        public readonly List<byte[]> Written = new List<byte[]>();
        public Func<byte[], byte[]> Reply = query => null;
        public Action<byte[]> OnWrite = data => { };

        public bool Write(byte[] data, int timeOut)
        {
            OnWrite(data);
            lock (Written) Written.Add(data);
            return true;
        }

        public byte[] WriteAndRead(byte[] data, int timeOut)
        {
            lock (Written) Written.Add(data);
            return Reply(data);
        }

        public void Open() { }

        public void Close() { }

        /// <summary>
        /// The writes that start with prefix.
        /// </summary>
        public List<byte[]> StartingWith(params byte[] prefix)
        {
            lock (Written) return Written.Where(w => w.Length >= prefix.Length && w.Take(prefix.Length).SequenceEqual(prefix)).ToList();
        }

        /// <summary>
        /// Replies to a query equal to one of the keys.
        /// </summary>
        public static Func<byte[], byte[]> Answers(Dictionary<byte[], byte[]> answers)
        {
            return query => answers.Where(a => a.Key.SequenceEqual(query)).Select(a => a.Value).FirstOrDefault();
        }
    }

    /// <summary>
    /// A PT-50DC on a FakeUsbDevice.
    /// </summary>
    class FakePT50DC : PT50DC
    {
        public readonly FakeUsbDevice Device = new FakeUsbDevice();
        public FakePT50DC() : base("fake") { }
        protected override IUsbDevice CreateUsbDevice() { return Device; }
    }
}
