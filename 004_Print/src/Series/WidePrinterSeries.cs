/*
 * Describes the wide-format series: a density range of 0 to 18 (default 5), a print width of 320,
 * label sizes from 60 to 2000, a 100 by 60 default size, three paper types, a series type and the
 * ID "5". It lists two model codes.
 */
using System.Collections.Generic;

namespace Print.Series
{
    public class WidePrinterSeries : PrinterSeries
    {
        protected override void InitializeDefaultProperty()
        {
            // Base series defaults first; all values after this call override them.
            base.InitializeDefaultProperty();
            Name = "宽幅机系列";
            DefaultDensity = 5;
            MinDensity = 0;
            MaxDensity = 18;
            // This width of 320 is larger than the 256 set by T3200 and T3210.
            MaxPrintWidth = 320;
            MinLabelHeight = 60;
            MinLabelWidth = 60;
            MaxLabelHeight = 2000;
            MaxLabelWidth = 2000;
            DefaultWidth = 100;
            DefaultHeight = 60;
            IconPath = "pack://application:,,,/Print;component/Images/T3200.png";
            // The list replaces the base paper types with None, Black and Hole; Gap is not
            // included.
            PaperTypes = new List<PaperGapType>();
            PaperTypes.Add(PaperGapType.None);
            PaperTypes.Add(PaperGapType.Black);
            PaperTypes.Add(PaperGapType.Hole);
            PrinterSeriesType = Print.Series.PrinterSeriesType.WidePrinterSeries;
            ID = "5";
        }

        /// <summary>
        /// 获得宽幅机系列的所有打印机型号
        /// </summary>
        /// <returns></returns>
        public override List<string> GetPrinters()
        {
            // Returns a newly built two-entry list each time.
            return new List<string>() { "T3280", "T6000AC" };
        }
    }
}
