/*
 * Writes one message at each level, plus an exception, through LogUtil and reads the files under
 * Logs in the application base directory. A GUID in every message keeps older lines from matching.
 * Info and warn must reach info.log only; error and fatal go to error.log, with the exception text
 * after a pipe.
 */
using System;
using System.IO;
using Utils;
using Xunit;

namespace Tests.Utils
{
    public class LogUtilTests
    {
        static string ReadLog(string name)
        {
            return File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", name));
        }

        [Fact]
        public void WritesThroughTheShippedConfigToDefaultAndErrorLoggers()
        {
            var id = Guid.NewGuid().ToString("N");
            LogUtil.Info("info " + id);
            LogUtil.Warn("warn " + id);
            LogUtil.Error("error " + id);
            LogUtil.Fatal("fatal " + id);
            LogUtil.Log(new InvalidOperationException("boom " + id), "while testing");

            var info = ReadLog("info.log");
            Assert.Contains("INFO  info " + id, info);
            Assert.Contains("WARN  warn " + id, info);
            Assert.DoesNotContain("error " + id, info);
            var error = ReadLog("error.log");
            Assert.Contains("ERROR error " + id, error);
            Assert.Contains("FATAL fatal " + id, error);
            Assert.Contains("while testing|System.InvalidOperationException: boom " + id, error);
        }
    }
}
