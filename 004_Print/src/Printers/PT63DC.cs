/*
 * Sets up a model on PTCustomPrinter with name, margins, an icon and a print width of 48;
 * alignment stays at the base value.
 */
using RFID;
using System.Windows;
using Print.Printers.Categorys;

namespace Print.Printers
{
    /// <summary>
    /// PT-63DC打印机
    /// </summary>
    public class PT63DC : PTCustomPrinter
    {
        public PT63DC(string vpath)
            : base(vpath)
        {

        }

        protected override void InitializeDefaultProperty()
        {
            // Base defaults run first and are then overridden.
            base.InitializeDefaultProperty();
            DefaultName = "PT-63DC";
            DefaultMarginLeft = 2;
            DefaultMarginTop = 0;
            DefaultMarginRight = 1;
            IconPath = "pack://application:,,,/Print;component/Images/66.png";
            MaxPrintWidth = 48;
        }
    }
}
