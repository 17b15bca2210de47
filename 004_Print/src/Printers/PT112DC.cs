/*
 * Extends PT82DC and replaces its name, margins, print width range (40 to 110), alignment and
 * icon, keeping the rest of its behaviour.
 */
using Print.Printers.Categorys;

namespace Print.Printers
{
    /// <summary>
    /// PT-112DC打印机
    /// </summary>
    public class PT112DC : PT82DC
    {
        public PT112DC(string vPath)
            : base(vPath)
        {

        }

        protected override void InitializeDefaultProperty()
        {
            // Runs the PT82DC defaults first, so these values override its 20 to 80 width range
            // and margins.
            base.InitializeDefaultProperty();
            DefaultName = "PT-112DC";
            DefaultMarginLeft = 2.5;
            DefaultMarginTop = 0;
            DefaultMarginRight = 2.5;
            MaxPrintWidth = 110;
            MinPrintWidth = 40;
            PrintPosition = PrintPosition.Right;
            IconPath = "pack://application:,,,/Print;component/Images/112.png";
        }
    }
}
