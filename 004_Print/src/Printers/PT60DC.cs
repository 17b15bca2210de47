/*
 * Sets up an RFID-capable model on PTCustomPrinter: name, margins, an icon, a print width of 48,
 * and RFID enabled with one listed type.
 */
using System.Collections.Generic;
using RFID;
using System.Windows;
using Print.Printers.Categorys;

namespace Print.Printers
{
    /// <summary>
    /// PT-60打印机
    /// </summary>
    public class PT60DC: PTCustomPrinter
    {
        public PT60DC(string vPath)
            : base(vPath)
        {

        }

        protected override void InitializeDefaultProperty()
        {
            base.InitializeDefaultProperty();
            DefaultName = "PT-60DC";
            DefaultMarginLeft = 2;
            DefaultMarginTop = 0;
            DefaultMarginRight = 1;
            IconPath = "pack://application:,,,/Print;component/Images/66.png";
            MaxPrintWidth = 48;
            IsRFIDEnabled = true;
            // A new list with a single RFID type replaces any list the base set.
            RFIDTypes = new List<RFIDType>();
            RFIDTypes.Add(RFIDType.Shenzhen_Longhua);
        }
    }
}
