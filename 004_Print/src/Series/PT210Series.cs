/*
 * Defines the PT-210 series on top of PrinterSeries defaults: a 9 mm head, right-aligned paper, 10
 * mm default margins and labels from 5 mm up to 99 x 9 mm.
 */
using System.Collections.Generic;

namespace Print.Series
{
    public class PT210Series : PrinterSeries
    {
        protected override void InitializeDefaultProperty()
        {
            base.InitializeDefaultProperty();
            Name = "PT-210*";
            DefaultMarginLeft = 10;
            DefaultMarginTop = 10;
            MaxPrintWidth = 9;
            IconPath = "pack://application:,,,/Print;component/Images/PT50.png";
            PaperPosition = PrintPosition.Right;
            DefaultWidth = 18;
            DefaultHeight = 9;
            MaxLabelWidth = 99;
            // Matches MaxPrintWidth, so label height cannot exceed the head width.
            MaxLabelHeight = 9;
            MinLabelWidth = 5;
            MinLabelHeight = 5;
            PrinterSeriesType = Print.Series.PrinterSeriesType.PT210Series;
            ID = "6";
        }

        public override List<string> GetPrinters()
        {
            // The model codes listed as belonging to this series.
            return new List<string> { "210E" };
        }
    }
}
