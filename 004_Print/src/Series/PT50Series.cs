/*
 * Defines the PT-50 series on top of PrinterSeries defaults: a 50 mm head, right-aligned paper, 10
 * mm default margins and a 50 x 30 mm default label.
 */
using System.Collections.Generic;

namespace Print.Series
{
    /// <summary>
    /// 打印机系列
    /// </summary>
    public class PT50Series : PrinterSeries
    {

        protected override void InitializeDefaultProperty()
        {
            base.InitializeDefaultProperty();
            Name = "PT-50*";
            DefaultMarginLeft = 10;
            DefaultMarginTop = 10;
            MaxPrintWidth = 50;
            IconPath = "pack://application:,,,/Print;component/Images/PT50.png";
            PaperPosition = PrintPosition.Right;
            DefaultWidth = 50;
            DefaultHeight = 30;
            PrinterSeriesType = Print.Series.PrinterSeriesType.PT50Series;
            ID = "1";

        }

        public override List<string> GetPrinters()
        {
            // Two model codes belong to this series; the base returns none.
            return new List<string> { "50DC", "55C" };
        }
    }
}
