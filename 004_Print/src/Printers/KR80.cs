/*
 * Sets up a model on PTCustomPrinter with zero margins, a print width range of 20 to 80, and an
 * icon; the rest comes from the base class.
 */
using RFID;
using System.Windows;
using Print.Printers.Categorys;

namespace Print.Printers
{
    /// <summary>
    /// KR80打印机
    /// </summary>
    public class KR80: PTCustomPrinter
    {
        public KR80(string vPath)
            : base(vPath)
        {

        }

        protected override void InitializeDefaultProperty()
        {
            // Base defaults first, then the model values override them.
            base.InitializeDefaultProperty();
            DefaultName = "KR80";
            DefaultMarginLeft = 0;
            DefaultMarginTop = 0;
            DefaultMarginRight = 0;
            MaxPrintWidth = 80;
            MinPrintWidth = 20;
            IconPath = "pack://application:,,,/Print;component/Images/82DC.png";
        }
    }
}
