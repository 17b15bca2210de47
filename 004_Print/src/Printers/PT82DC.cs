/*
 * Sets up a model on PTCustomPrinter with name, margins, a print width range of 20 to 80 and an
 * icon; PT112DC extends it.
 */
using RFID;
using System.Windows;
using Print.Printers.Categorys;

namespace Print.Printers
{
    /// <summary>
    /// PT-82DC打印机
    /// </summary>
    public class PT82DC : PTCustomPrinter
    {
        public PT82DC(string vPath)
            : base(vPath)
        {

        }

        protected override void InitializeDefaultProperty()
        {
            // Runs the base defaults, which these values then override.
            base.InitializeDefaultProperty();
            DefaultName = "PT-82DC";
            DefaultMarginLeft = 2.5;
            DefaultMarginTop = 1;
            DefaultMarginRight = 0;
            MaxPrintWidth = 80;
            MinPrintWidth = 20;
            IconPath = "pack://application:,,,/Print;component/Images/82DC.png";
        }
    }
}
