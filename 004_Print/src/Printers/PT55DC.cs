/*
 * Sets up a model on PTCustomPrinter: name, margins, a print width of 48 and an icon, keeping the
 * base alignment.
 */
using RFID;
using System.Windows;
using Print.Printers.Categorys;

namespace Print.Printers
{
    /// <summary>
    /// PT-55DC打印机
    /// </summary>
    public class PT55DC : PTCustomPrinter
    {
        public PT55DC(string vPath)
            : base(vPath)
        {

        }

        protected override void InitializeDefaultProperty()
        {
            // Base defaults first, so the model values below win.
            base.InitializeDefaultProperty();
            DefaultName = "PT-55DC";
            DefaultMarginLeft = 2;
            DefaultMarginTop = 0;
            DefaultMarginRight = 1;
            MaxPrintWidth = 48;
            IconPath = "pack://application:,,,/Print;component/Images/55DC.png";
        }
    }
}
