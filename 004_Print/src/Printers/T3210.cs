/*
 * Sets up a wide-format model on WidePrinter: a print width of 256, centred output, label sizes
 * from 10 to 2000 and an icon. Density and command mode are left to the base.
 */
using RFID;
using Print.Printers.Categorys;

namespace Print.Printers
{
    /// <summary>
    /// T3210宽幅机
    /// </summary>
    public class T3210 : WidePrinter
    {
        public T3210(string vPath)
            : base(vPath)
        {

        }

        protected override void InitializeDefaultProperty()
        {
            base.InitializeDefaultProperty();
            // Same default name as T3200.
            DefaultName = "T32Series";
            MaxPrintWidth = 256;

            PrintPosition = PrintPosition.Center;
            MinLabelHeight = 10;
            MinLabelWidth = 10;
            MaxLabelHeight = 2000;
            MaxLabelWidth = 2000;
            IconPath = "pack://application:,,,/Print;component/Images/T3200.png";
        }
    }
}
