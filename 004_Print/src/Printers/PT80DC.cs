/*
 * Sets up a model on ESCPrinter: name, margins, a print width of 72, right alignment and an icon.
 */
using RFID;
using System.Windows;
using Print.Printers.Categorys;

namespace Print.Printers
{
    /// <summary>
    /// PT-80DC打印机
    /// </summary>
    public class PT80DC: ESCPrinter
    {
        public PT80DC(string vPath)
            : base(vPath)
        {

        }

        protected override void InitializeDefaultProperty()
        {
            // Base defaults first; the assignments below replace them.
            base.InitializeDefaultProperty();
            DefaultName = "PT-80DC";
            DefaultMarginLeft = 2;
            DefaultMarginTop = 0;
            DefaultMarginRight = 0;
            MaxPrintWidth = 72;
            PrintPosition = PrintPosition.Right;
            IconPath = "pack://application:,,,/Print;component/Images/80.png";
        }
    }
}
