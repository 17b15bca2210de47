/*
 * Sets up a model on PTCustomPrinter: name, margins, a print width of 48, an icon and
 * right-aligned output.
 */
using RFID;
using System.Windows;
using Print.Printers.Categorys;

namespace Print.Printers
{
    /// <summary>
    /// PT-20打印机
    /// </summary>
    public class PT20 : PTCustomPrinter
    {
        public PT20(string vPath)
            : base(vPath)
        {

        }

        protected override void InitializeDefaultProperty()
        {
            // Base defaults first; each assignment below replaces one of them.
            base.InitializeDefaultProperty();
            DefaultName = "PT20";
            DefaultMarginLeft = 2;
            DefaultMarginTop = 0;
            DefaultMarginRight = 1;
            MaxPrintWidth = 48;
            IconPath = "pack://application:,,,/Print;component/Images/PT50.png";
            PrintPosition = PrintPosition.Right;
        }
    }
}
