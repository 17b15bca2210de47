/*
 * Sets up a knife-cutter model on top of PTCustomPrinter: name, margins, a print width of 48,
 * right-aligned output and an icon, plus a fixed state-query limit.
 */
using RFID;
using System.Windows;
using Print.Printers.Categorys;

namespace Print.Printers
{
    /// <summary>
    /// 带刀PT打印机
    /// </summary>
    public class C51DC : PTCustomPrinter
    {
        public C51DC(string vpath)
            : base(vpath)
        {

        }

        protected override void InitializeDefaultProperty()
        {
            // The base defaults are applied first, so every assignment below overrides them.
            base.InitializeDefaultProperty();
            DefaultName = "C51DC";
            DefaultMarginLeft = 2;
            DefaultMarginTop = 0.5;
            DefaultMarginRight = 1;
            MaxPrintWidth = 48;
            PrintPosition = PrintPosition.Right;
            IconPath = "pack://application:,,,/Print;component/Images/PT51.png";

        }

        protected override int GetMaxTryGetStateCount()
        {
            // Supplies 20 in place of the base class's value for the maximum number of state
            // reads.
            return 20;
        }
    }
}
