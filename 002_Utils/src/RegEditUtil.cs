/*
 * Registers the running executable as the program that opens files with a given extension, writing
 * the extension's key under HKEY_CLASSES_ROOT. If the open command already points at this
 * executable nothing is written; otherwise a process without administrator rights starts an
 * elevated copy of itself and shuts down, and only an elevated process writes the keys. All errors
 * are logged, not thrown.
 */
using System;
using Microsoft.Win32;
using System.Security.Principal;
using System.Diagnostics;
using System.Windows;

namespace Utils
{
    public class RegEditUtil
    {
        public static void SetClassesRoot(string fileClass)
        {
            try
            {
                string fileType = "." + fileClass; //文件后缀名
                string exePath = AppDomain.CurrentDomain.BaseDirectory + Process.GetCurrentProcess().ProcessName + ".exe";
                // Quoting the exe path and %1, which Windows replaces with the opened file's path,
                // keeps paths with spaces intact; for example, fileClass abc gives the key .abc.
                string opencommand = "\"" + exePath + "\" \"%1\"";

                RegistryKey classesRoot = Registry.ClassesRoot.OpenSubKey(fileType);
                if (classesRoot != null)
                {
                    // 打开该文件类型的打开方式的键   
                    RegistryKey reg = classesRoot.OpenSubKey("shell\\open\\command");
                    if (reg != null)
                    {
                        //检测是否已经设置
                        object value = reg.GetValue("");
                        reg.Close();
                        // A matching command means the registration is already in place, so no
                        // elevation prompt is shown.
                        if (value != null && (value.ToString() == opencommand))
                        {
                            classesRoot.Close();
                            return;
                        }
                    }
                    classesRoot.Close();
                }

                //“Windows(R) Administrator or Administrators or TrustedInstaller”
                // 获取当前Windows用户标识
                WindowsIdentity identity = WindowsIdentity.GetCurrent();

                // 创建Windows用户主题
                WindowsPrincipal principal = new WindowsPrincipal(identity);

                if (!principal.IsInRole(WindowsBuiltInRole.Administrator))
                {
                    //不是管理员添加管理员运行权限
                    ProcessStartInfo info = new ProcessStartInfo();
                    info.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                    // The runas verb asks Windows for elevation; the new process gets no
                    // arguments, and declining the prompt makes Process.Start throw, which is
                    // logged before Shutdown is reached.
                    info.Verb = "runas";
                    info.FileName = exePath;
                    Process.Start(info);
                    Application.Current.Shutdown();
                    return;
                }

                // 注册表添加后缀
                classesRoot = Registry.ClassesRoot.CreateSubKey(fileType);
                classesRoot.SetValue("", "Norlenex Label");
                classesRoot.SetValue("Content Type", "text/plain");

                //打开方式
                RegistryKey ico = classesRoot.CreateSubKey("DefaultIcon");
                ico.SetValue("", AppDomain.CurrentDomain.BaseDirectory+ @"Logo.ico");
                ico.Close();
                // 注册表创建该文件类型的打开方式的键 "\"%1\""
                ico = classesRoot.CreateSubKey(@"shell\open\command");
                ico.SetValue("", opencommand);
                ico.Close();

                classesRoot.Close();

            }
            catch (Exception e)
            {
                LogUtil.Log(e);
            }
        }
    }

}
