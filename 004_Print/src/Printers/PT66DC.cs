/*
 * Sets up a model on PTCustomPrinter with name, margins, an icon and a print width of 48, keeping
 * the base alignment.
 */
using RFID;
using System.Windows;
using Print.Printers.Categorys;

namespace Print.Printers
{
    /// <summary>
    /// PT-66DC打印机
    /// </summary>
    public class PT66DC : PTCustomPrinter
    {
        public PT66DC(string vpath)
            : base(vpath)
        {

        }

        protected override void InitializeDefaultProperty()
        {
            // Calls the base defaults before overriding them.
            base.InitializeDefaultProperty();
            DefaultName = "PT-66DC";
            DefaultMarginLeft = 2;
            DefaultMarginTop = 0;
            DefaultMarginRight = 1;
            IconPath = "pack://application:,,,/Print;component/Images/66.png";
            MaxPrintWidth = 48;
        }
    }
}
