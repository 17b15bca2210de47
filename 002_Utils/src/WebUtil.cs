/*
 * Opens a URL by starting the default browser's executable with the URL as its argument. On
 * Windows 6.2 and later the per-user .htm choice is tried first, and the machine-wide http open
 * command is the fallback when that gives an empty path; any failure is logged.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Linq;

namespace Utils
{
    public class WebUtil
    {
        public static void OpenUrlInDefaultBrowser(string url)
        {
            try
            {
                string browserPath = "";
                if (SystemUtil.IsNoLowerThanWindow10())
                {
                    browserPath = GetWin10DefaultBrowser();
                    if (string.IsNullOrEmpty(browserPath))
                    {
                        browserPath = DefaultWebBrowserFilePath();
                    }
                }
                else
                {
                    browserPath = DefaultWebBrowserFilePath();
                }
                Process.Start(browserPath, url);
            }
            catch (Exception ex)
            {
                LogUtil.Log(ex);
            }
        }

        public static string GetWin10DefaultBrowser()
        {
            string browserPath = string.Empty;
            RegistryKey key = null;
            try
            {
                RegistryKey userChoice = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\.htm\UserChoice", false);
                object progId = userChoice.GetValue("ProgId");
                userChoice.Close();
                key = Registry.ClassesRoot.OpenSubKey(progId + @"\shell\open\command", false);
                // The command is lowercased and unquoted, then cut just after the last .exe unless
                // it already ends in exe; for example, "C:\Web\b.exe" -url %1 becomes
                // c:\web\b.exe.
                browserPath = key.GetValue(null).ToString().ToLower().Replace("\"", "");
                if (!browserPath.EndsWith("exe"))
                    browserPath = browserPath.Substring(0, browserPath.LastIndexOf(".exe") + 4);
            }
            catch (Exception ex)
            {
                // A missing key or value throws, which is logged and leaves the empty path that
                // triggers the fallback.
                LogUtil.Log(ex);
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }
            }
            return browserPath;
        }

        public static string DefaultWebBrowserFilePath()
        {
            RegistryKey result = Registry.ClassesRoot.OpenSubKey(@"http\shell\open\command", false);
            string path = result.GetValue("").ToString();
            if (path.Contains("\""))
            {
                path = path.TrimStart('"');
                // A quoted command yields the text up to its closing quote, so "c:\b.exe" -- "%1"
                // gives c:\b.exe; an unquoted command is returned whole, arguments included.
                path = path.Substring(0, path.IndexOf('"'));
            }
            result.Close();
            return path;
        }
    }
}
