/*
 * Configures a printer model: name, 8 pixels per millimetre, a maximum print width of 256 and
 * centred placement, on top of the base defaults.
 */
namespace Print.Printers.MS
{
    public class T320Plus : Print.Printers.Categorys.MeiSongPrinter
    {
        public T320Plus(string vPath)
            : base(vPath)
        {
        }
        protected override void InitializeDefaultProperty()
        {
            base.InitializeDefaultProperty();

            this.Name = "T320Plus";
            this.PixelCountPerMM = 8;
            this.MaxPrintWidth = 256;
            this.PrintPosition = PrintPosition.Center;
        }
    }
}
