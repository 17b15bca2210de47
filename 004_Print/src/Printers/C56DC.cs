/*
 * Sets up a knife-cutter model on PTCustomPrinter with the same layout values as C51DC, but it
 * keeps the base class's state-read limit because it does not override it.
 */
using RFID;
using System.Windows;
using Print.Printers.Categorys;

namespace Print.Printers
{
    /// <summary>
    /// 带刀PT打印机
    /// </summary>
    public class C56DC : PTCustomPrinter
    {
        public C56DC(string vPath)
            : base(vPath)
        {

        }

        protected override void InitializeDefaultProperty()
        {
            // The base defaults are set first; the lines below overwrite them.
            base.InitializeDefaultProperty();
            DefaultName = "C56DC";
            DefaultMarginLeft = 2;
            DefaultMarginTop = 0.5;
            DefaultMarginRight = 1;
            MaxPrintWidth = 48;
            PrintPosition = PrintPosition.Right;
            IconPath = "pack://application:,,,/Print;component/Images/PT51.png";

        }
    }
}
