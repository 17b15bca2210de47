/*
 * Sets up a model on PTCustomPrinter: name, margins, a print width of 48, an icon and right
 * alignment.
 */
using RFID;
using System.Windows;
using Print.Printers.Categorys;

namespace Print.Printers
{
    /// <summary>
    /// PT-50DC打印机
    /// </summary>
    public class PT50DC : PTCustomPrinter
    {
        public PT50DC(string vPath)
            : base(vPath)
        {

        }

        protected override void InitializeDefaultProperty()
        {
            // Base defaults are applied first, then the model values replace them.
            base.InitializeDefaultProperty();
            DefaultName = "PT-50DC";
            DefaultMarginLeft = 2;
            DefaultMarginTop = 0.5;
            DefaultMarginRight = 1;
            MaxPrintWidth = 48;
            IconPath = "pack://application:,,,/Print;component/Images/PT50.png";
            PrintPosition = PrintPosition.Right;
        }
    }
}
