/*
 * Describes a printer series with 10 for both margins, a print width of 72, right paper position,
 * an icon, a 50 by 30 default size and the ID "3". It lists three model codes.
 */
using System.Collections.Generic;

namespace Print.Series
{
    public class PT80Series : PrinterSeries
    {
        protected override void InitializeDefaultProperty()
        {
            base.InitializeDefaultProperty();
            Name = "PT-80*";
            DefaultMarginLeft = 10;
            DefaultMarginTop = 10;
            MaxPrintWidth = 72;
            // Sets PaperPosition, not the PrintPosition property that the printer classes set.
            PaperPosition = PrintPosition.Right;
            IconPath = "pack://application:,,,/Print;component/Images/80.png";
            DefaultWidth = 50;
            DefaultHeight = 30;
            this.PrinterSeriesType = Print.Series.PrinterSeriesType.PT80Series;
            ID = "3";
        }
        /// <summary>
        /// 获得PT-80*系系列的所有打印机型号
        /// </summary>
        /// <returns></returns>
        public override List<string> GetPrinters()
        {
            // A new list is returned on each call, so callers cannot alter a shared one.
            return new List<string>() { "80DC", "82DC", "112DC" };
            
        }
    }
}
