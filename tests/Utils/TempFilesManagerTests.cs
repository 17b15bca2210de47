/*
 * Creates files in a new temp folder and in a subfolder, and sets their last write times to eight
 * or six days ago. After ClearTimeOutFiles runs with seven days, only the eight-day-old files must
 * be gone, at both levels.
 */
using System;
using System.IO;
using Utils;
using Xunit;

namespace Tests.Utils
{
    public class TempFilesManagerTests
    {
        [Fact]
        public void DeletesFilesOlderThanTheDaysInSubFoldersToo()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var old = Path.Combine(folder, "sub", "old.png");
            var fresh = Path.Combine(folder, "sub", "fresh.png");
            var oldTop = Path.Combine(folder, "old.txt");
            Directory.CreateDirectory(Path.GetDirectoryName(old));
            foreach (var f in new[] { old, fresh, oldTop })
                File.WriteAllText(f, "x");
            File.SetLastWriteTime(old, DateTime.Now.AddDays(-8));
            File.SetLastWriteTime(oldTop, DateTime.Now.AddDays(-8));
            File.SetLastWriteTime(fresh, DateTime.Now.AddDays(-6));

            new TempFilesManager().ClearTimeOutFiles(folder, 7);

            Assert.False(File.Exists(old));
            Assert.False(File.Exists(oldTop));
            Assert.True(File.Exists(fresh));
            Directory.Delete(folder, true);
        }
    }
}
