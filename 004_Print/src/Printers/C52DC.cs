/*
 * Sets up a knife-cutter model on PTCustomPrinter with the same margins, width, alignment, icon
 * and state-query limit as C51DC; only the default name differs.
 */
using RFID;
using System.Windows;
using Print.Printers.Categorys;

namespace Print.Printers
{
    /// <summary>
    /// 带刀PT打印机
    /// </summary>
    public class C52DC : PTCustomPrinter
    {
        public C52DC(string vpath)
            : base(vpath)
        {

        }

        protected override void InitializeDefaultProperty()
        {
            // The base defaults run first so the values set here replace them.
            base.InitializeDefaultProperty();
            DefaultName = "C52DC";
            DefaultMarginLeft = 2;
            DefaultMarginTop = 0.5;
            DefaultMarginRight = 1;
            MaxPrintWidth = 48;
            PrintPosition = PrintPosition.Right;
            IconPath = "pack://application:,,,/Print;component/Images/PT51.png";

        }

        protected override int GetMaxTryGetStateCount()
        {
            // Gives 20 as the state-read limit instead of the base class's value.
            return 20;
        }
    }
}
