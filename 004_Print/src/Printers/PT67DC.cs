/*
 * Sets up a model on PTCustomPrinter with name, margins, its own icon and a print width of 48,
 * leaving alignment to the base.
 */
using RFID;
using System.Windows;
using Print.Printers.Categorys;

namespace Print.Printers
{
    /// <summary>
    /// PT-67DC打印机
    /// </summary>
    public class PT67DC : PTCustomPrinter
    {
        public PT67DC(string vpath)
            : base(vpath)
        {

        }

        protected override void InitializeDefaultProperty()
        {
            // Base defaults come first; the values below replace them.
            base.InitializeDefaultProperty();
            DefaultName = "PT-67DC";
            DefaultMarginLeft = 2;
            DefaultMarginTop = 0;
            DefaultMarginRight = 1;
            IconPath = "pack://application:,,,/Print;component/Images/67PC.png";
            MaxPrintWidth = 48;
        }
    }
}
