/*
 * Sets up a model on PTCustomPrinter: name, margins, an icon and a print width of 47, one less
 * than most models here.
 */
using RFID;
using System.Windows;
using Print.Printers.Categorys;

namespace Print.Printers
{
    /// <summary>
    /// SP-60电分机
    /// </summary>
    public class SP60 : PTCustomPrinter
    {
        public SP60(string vpath)
            : base(vpath)
        {

        }

        protected override void InitializeDefaultProperty()
        {
            // Base defaults first; these lines override them.
            base.InitializeDefaultProperty();
            DefaultName = "SP-60";
            DefaultMarginLeft = 2;
            DefaultMarginTop = 1;
            DefaultMarginRight = 1;
            IconPath = "pack://application:,,,/Print;component/Images/66.png";
            MaxPrintWidth = 47;
        }
    }
}
