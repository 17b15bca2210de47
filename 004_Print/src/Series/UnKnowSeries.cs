/*
 * Fallback series with an empty name, ID "-1", left-aligned paper, zero default margins, a 50 mm
 * head and a 50 x 30 mm default label, on top of the base defaults.
 */
namespace Print.Series
{
    /// <summary>
    /// 未知系列
    /// </summary>
    public class UnKnowSeries : PrinterSeries
    {
        protected override void InitializeDefaultProperty()
        {
            base.InitializeDefaultProperty();
            Name = "";
            DefaultMarginLeft = 0;
            DefaultMarginTop = 0;
            MaxPrintWidth = 50;
            IconPath = "pack://application:,,,/Print;component/Images/PT50.png";
            PaperPosition = PrintPosition.Left;
            DefaultWidth = 50;
            DefaultHeight = 30;
            PrinterSeriesType = Print.Series.PrinterSeriesType.Unknow;
            ID = "-1";
        }
    }
}
