/*
 * Counts ticks of the static TimeTick over 3.5 seconds; allowing two to four ticks absorbs timer
 * jitter.
 */
using System;
using System.Threading;
using Utils;
using Xunit;

namespace Tests.Utils
{
    public class TimeUtilTests
    {
        [Fact]
        public void TimeTickIsRaisedAboutOnceASecond()
        {
            int ticks = 0;
            // Interlocked is used because the ticks arrive on another thread.
            EventHandler handler = (s, e) => Interlocked.Increment(ref ticks);
            TimeUtil.TimeTick += handler;
            Thread.Sleep(3500);
            TimeUtil.TimeTick -= handler;
            Assert.InRange(ticks, 2, 4);
        }
    }
}
