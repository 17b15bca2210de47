/*
 * Describes an RFID-capable printer series: name, zero margins, an icon, a 50 by 30 default size,
 * one RFID type, a series type and the ID "4". It also lists its two model codes.
 */
using System.Collections.Generic;

namespace Print.Series
{
    public class PT68Series : PrinterSeries
    {
        protected override void InitializeDefaultProperty()
        {
            base.InitializeDefaultProperty();
            Name = "PT-68*";
            DefaultMarginLeft = 0;
            DefaultMarginTop = 0;
            IconPath = "pack://application:,,,/Print;component/Images/66.png";

            DefaultWidth = 50;
            DefaultHeight = 30;

            this.IsRFIDEnabled = true;
            // The global:: prefix reaches the top-level RFID namespace, and a fresh list replaces
            // any types from the base.
            this.RFIDTypes = new List<global::RFID.RFIDType>();
            this.RFIDTypes.Add(global::RFID.RFIDType.MicroPrint);
            this.PrinterSeriesType = Print.Series.PrinterSeriesType.PT68Series;
            ID = "4";
        }
        /// <summary>
        /// 获得PT-68*系列的所有打印机型号
        /// </summary>
        /// <returns></returns>
        public override List<string> GetPrinters()
        {
            // Builds a new two-entry list each time it is called.
            return new List<string>() { "68DC", "60DC" };
        }
    }
}
