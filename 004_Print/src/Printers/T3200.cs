/*
 * Sets up a wide-format model on WidePrinter with a density range of 0 to 18 (default 5), a print
 * width of 256, centred output, label sizes from 60 to 2000, an icon, and custom command mode.
 */
using RFID;
using Print.Printers.Categorys;

namespace Print.Printers
{
    /// <summary>
    /// T3200宽幅机
    /// </summary>
    public class T3200 : WidePrinter
    {
        public T3200(string vPath)
            : base(vPath)
        {

        }

        protected override void InitializeDefaultProperty()
        {
            base.InitializeDefaultProperty();
            // Shares its default name with T3210.
            DefaultName = "T32Series";
            DefaultDensity = 5;
            MinDensity = 0;
            MaxDensity = 18;
            MaxPrintWidth = 256;

            PrintPosition = PrintPosition.Center;
            // Unlike T3210, which allows 10, the minimum label size here is 60.
            MinLabelHeight = 60;
            MinLabelWidth = 60;
            MaxLabelHeight = 2000;
            MaxLabelWidth = 2000;
            IconPath = "pack://application:,,,/Print;component/Images/T3200.png";

            PrintCmdMode = PrintCmdMode.Custom;
        }
    }
}
