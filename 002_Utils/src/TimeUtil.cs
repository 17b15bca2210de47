/*
 * Raises the static TimeTick event about once a second from a background thread started on first
 * use of the class; handlers run on that thread, and an exception from one handler is logged and
 * skips the remaining handlers for that tick.
 */
using System;
using System.Threading;

namespace Utils
{
    public class TimeUtil
    {
        private static Thread _thread;

        static TimeUtil()
        {
            _thread = new Thread(Run);
            _thread.IsBackground = true;
            _thread.Start();
        }

        public static event EventHandler TimeTick;

        public static void Run()
        {
            while (true)
            {
                Thread.Sleep(999);
                if (TimeTick != null)
                {
                    try
                    {
                        TimeTick(null, new EventArgs());
                    }
                    catch(Exception ex)
                    {
                        LogUtil.Log(ex);
                    }
                }

            }
        }
    }
}
