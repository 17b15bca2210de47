/*
 * Defines the carving machine series by taking PrinterSeries defaults and then enabling carving,
 * multi-color, any-angle rotation, auto width, direction, auto cut and margins. It disables cable
 * labels, widens density to 0..18 and the size limits, and limits paper types to None.
 */
using System.Collections.Generic;

namespace Print.Series
{

    public class CarvingSeries : PrinterSeries
    {
        protected override void InitializeDefaultProperty()
        {
            base.InitializeDefaultProperty();

            Name = "雕刻机系列";
            IsCarvingEnabled = true;
            IsMutilColrEnabled = true;
            IsAnyAngleRotateEnabled = true;
            IsAutoWidthEnabled = true;
            IsDocumentDirectionEnabled = true;
            IsAutoCutEnabled = true;
            IsPageMarginEnabled = true;
            IsCableLabelEnabled = false;
            DefaultDensity = 5;
            MinDensity = 0;
            // GetSelectableDensity therefore yields 19 values, 0 through 18.
            MaxDensity = 18;
          

            MinPageMargin = 0;
            MaxPageMargin = 100;
            DefaultAutoWidth = 100;
            MaxPrintWidth = 220;
            // Equal to DefaultHeight, so the allowed label height range is 220..260 mm.
            MinLabelHeight = 220; 
            MinLabelWidth = 60;
            MaxLabelHeight = 260;
            MaxLabelWidth = 2000;
            DefaultWidth = 220;
            DefaultHeight = 220;
            IconPath = "pack://application:,,,/Print;component/Images/T3200.png";

            PaperTypes = new List<PaperGapType>();
            PaperTypes.Add(PaperGapType.None);
            PrinterSeriesType = Print.Series.PrinterSeriesType.CarvingSeries;
            ID = "9";

        }
    }
}
