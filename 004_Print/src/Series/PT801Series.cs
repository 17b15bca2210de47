/*
 * Describes a printer series with a 50 by 30 default size, gap paper as its only listed paper
 * type, a series type and the ID "8". It has one model code.
 */
using System.Collections.Generic;

namespace Print.Series
{
    public class PT801Series : PrinterSeries
    {
        protected override void InitializeDefaultProperty()
        {
            base.InitializeDefaultProperty();
            Name = "PT801*";
            IconPath = "pack://application:,,,/Print;component/Images/PT801.png";
            DefaultWidth = 50;
            DefaultHeight = 30;
            // A new list holding only Gap replaces the base paper types.
            PaperTypes = new List<PaperGapType>();
            PaperTypes.Add(PaperGapType.Gap);
            this.PrinterSeriesType = Print.Series.PrinterSeriesType.PT801Series;
            ID = "8";
        }

        /// <summary>
        /// 获得PT801系列的所有打印机型号
        /// </summary>
        /// <returns></returns>
        public override List<string> GetPrinters()
        {
            // Returns a fresh single-entry list on every call.
            return new List<string>() { "PT801" };
        }
    }
}
