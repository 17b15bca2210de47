/*
 * Reuses the rotated, packet-based printing of PT210E unchanged and only sets a different default
 * name.
 */
using RFID;
using System.Windows;
using Print.Printers.Categorys;
using Utils;

namespace Print.Printers
{
    /// <summary>
    /// PT-Q1打印机，沿用PT-210E的打印方式
    /// </summary>
    public class PTQ1 : PT210E
    {
        public PTQ1(string vPath)
            : base(vPath)
        {

        }
        protected override void InitializeDefaultProperty()
        {
            base.InitializeDefaultProperty();
            DefaultName = "PT-Q1";
        }
    }
}
