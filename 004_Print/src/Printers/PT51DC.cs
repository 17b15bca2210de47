/*
 * Sets up a model on PTCustomPrinter with the same margins, width and alignment as C51DC,
 * differing only in name and without its state-read limit.
 */
using RFID;
using System.Windows;
using Print.Printers.Categorys;

namespace Print.Printers
{
    /// <summary>
    /// PT-51DC打印机
    /// </summary>
    public class PT51DC : PTCustomPrinter
    {
        public PT51DC(string vPath)
            : base(vPath)
        {

        }

        protected override void InitializeDefaultProperty()
        {
            // Defaults from the base come first; these lines override them.
            base.InitializeDefaultProperty();
            DefaultName = "PT-51DC";
            DefaultMarginLeft = 2;
            DefaultMarginTop = 0.5;
            DefaultMarginRight = 1;
            MaxPrintWidth = 48;
            PrintPosition = PrintPosition.Right;
            IconPath = "pack://application:,,,/Print;component/Images/PT51.png";
        }
    }
}
