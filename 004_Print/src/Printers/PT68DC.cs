/*
 * Sets up a model on RFIDPrinter: name, margins, an icon, custom command mode, and RFID enabled
 * with a single listed type.
 */
using System.Collections.Generic;
using RFID;
using Print.Printers.Categorys;

namespace Print.Printers
{
    /// <summary>
    /// PT-68DC打印机
    /// </summary>
    public class PT68DC: RFIDPrinter
    {
        public PT68DC(string vPath)
            : base(vPath)
        {

        }

        protected override void InitializeDefaultProperty()
        {
            // Base defaults first, then these values override them.
            base.InitializeDefaultProperty();
            DefaultName = "PT-68DC";
            DefaultMarginLeft = 2;
            DefaultMarginTop = 0;
            DefaultMarginRight = 0;
            IconPath = "pack://application:,,,/Print;component/Images/66.png";
            PrintCmdMode = PrintCmdMode.Custom;
            IsRFIDEnabled = true;
            // A fresh one-entry list replaces any RFID types the base set.
            RFIDTypes = new List<RFIDType>();
            RFIDTypes.Add(RFIDType.MicroPrint);
        }
    }
}
