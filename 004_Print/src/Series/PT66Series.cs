/*
 * Describes a printer series with zero margins, a 50 by 30 default label size, an icon, a series
 * type and the ID "2". It also lists the model codes that belong to the series.
 */
using System.Collections.Generic;

namespace Print.Series
{
    public class PT66Series : PrinterSeries
    {
        protected override void InitializeDefaultProperty()
        {
            // Base series defaults are set before these overrides.
            base.InitializeDefaultProperty();
            DefaultMarginLeft = 0;
            DefaultMarginTop = 0;
            IconPath = "pack://application:,,,/Print;component/Images/66.png";

            Name = "PT-66*";
            DefaultWidth = 50;
            DefaultHeight = 30;

            this.PrinterSeriesType = Print.Series.PrinterSeriesType.PT66Series;

            ID = "2";
        }


        /// <summary>
        /// 获得PT-66系列的所有打印机型号
        /// </summary>
        /// <returns></returns>
        public override List<string> GetPrinters()
        {
            // Returns a new list of three model codes on each call, so callers may change it
            // freely.
            return new List<string>() { "66DC", "67DC", "69DC" };
        }
    }
}
