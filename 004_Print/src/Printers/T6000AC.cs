/*
 * Sets up a wide-format model on MeiSongPrinter with a print width of 550, centred output and 8
 * pixels per millimetre.
 */
using RFID;
using Print.Printers.Categorys;

namespace Print.Printers
{
    /// <summary>
    /// T6000AC宽幅机
    /// </summary>
    public class T6000AC : MeiSongPrinter
    {
        public T6000AC(string vPath)
            : base(vPath)
        {

        }

        protected override void InitializeDefaultProperty()
        {
            // Base defaults first; the values below override them.
            base.InitializeDefaultProperty();
            DefaultName = "T6000AC";
            MaxPrintWidth = 550;
            PrintPosition = PrintPosition.Center;
            PixelCountPerMM = 8;
        }
    }
}
