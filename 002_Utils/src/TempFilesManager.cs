/*
 * Deletes files older than a cutoff from the Temp folder under the application's base directory
 * and all its subfolders. StartClear runs this on a background thread after the wait in Run, and
 * the _isClearing flag makes further calls do nothing until that run ends; the public
 * ClearTimeOutFiles overloads run synchronously on the caller's thread.
 */
using System;
using System.IO;
using System.Threading;

namespace Utils
{
    public class TempFilesManager
    {
        private bool _isClearing=false;
        private Thread _thread;

        public void StartClear()
        {
            if (_isClearing)
            {
                return;
            }
            _isClearing = true;
            _thread = new Thread(Run);
            // A background thread does not keep the process alive, so exiting during the wait
            // skips the clear.
            _thread.IsBackground = true;
            _thread.Start();
        }

        private void Run()
        {
            //应用启动五分钟之后才执行
            Thread.Sleep(5 * 60 * 1000);
            ClearTimeOutFiles();
            _isClearing = false;
        }

        public void ClearTimeOutFiles(int timeOutDays = 7)
        {
            var tempDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp");
            ClearTimeOutFiles(tempDirectory, timeOutDays);
        }

        public void ClearTimeOutFiles(string tempDirectory, int timeOutDays = 7)
        {
            if (!Directory.Exists(tempDirectory))
            {
                return;
            }
            // Example: with 7 days the cutoff is a week before now, and a file last written 8 days
            // ago falls before it and is deleted.
            var time = DateTime.Now.AddDays(-timeOutDays);
            ClearTimeOutFiles(new DirectoryInfo(tempDirectory), time);
        }

        private void ClearTimeOutFiles(DirectoryInfo directory, DateTime time)
        {
            var files = directory.GetFiles();
            foreach (var fileInfo in files)
            {
                if (IsTimeOut(fileInfo, time))
                {
                    TryDelete(fileInfo);
                }
            }

            // Subfolders are searched but never deleted, even when empty.
            var directories = directory.GetDirectories();
            foreach (var item in directories)
            {
                ClearTimeOutFiles(item, time);
            }
        }

        private bool IsTimeOut(FileInfo fileInfo, DateTime time)
        {
            var lastUseTime = fileInfo.LastWriteTime;
            return lastUseTime < time;
        }

        private void TryDelete(FileInfo fileInfo)
        {
            try
            {
                File.Delete(fileInfo.FullName);
            }
            catch
            {

            }
        }
    }
}
