/*
 * Writes log messages through log4net, configured from log4net.config with Watch set so that edits
 * to the file take effect while running. Info and Warn go to the logger named DefaultLogger, Error
 * and Fatal to ErrorLogger, and Debug discards its message.
 */
using System;
using log4net;

[assembly: log4net.Config.XmlConfigurator(ConfigFile = "log4net.config", Watch = true)]

namespace Utils
{
    /// <summary>
    /// 日志工具类
    /// </summary>
    public static class LogUtil
    {
        private static readonly ILog logger = LogManager.GetLogger("DefaultLogger");

        private static readonly ILog ErrorLogger = LogManager.GetLogger("ErrorLogger");

        public static void Info(string content)
        {
            logger.Info(content);
        }

        public static void Debug(string content)
        {

        }


        public static void Error(string content)
        {
            ErrorLogger.Error(content);
        }

        public static void Fatal(string content)
        {
            ErrorLogger.Fatal(content);
        }

        public static void Warn(string content)
        {
            logger.Warn(content);
        }

        public static void Log(Exception exception, string desciption = "")
        {
            if (string.IsNullOrWhiteSpace(desciption))
            {
                Error(exception.ToString());
            }
            else
            {
                Error(desciption + "|" + exception.ToString());
            }
        }

    }
}
