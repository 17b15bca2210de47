/*
 * Sets up a carving model on MeiSongCarvingPrinter: negative margins, a pixel density derived from
 * 300 dpi, a print width of 220 and centred output.
 */
using RFID;
using Print.Printers.Categorys;

namespace Print.Printers.MS
{
    /// <summary>
    /// PTM-300HC雕刻机
    /// </summary>
    public class PTM_300HC : MeiSongCarvingPrinter
    {
        public PTM_300HC(string vPath)
            : base(vPath)
        {

        }

        protected override void InitializeDefaultProperty()
        {
            base.InitializeDefaultProperty();
            Name = "PTM_300HC";
            // Negative left and top margins shift output toward the edges.
            DefaultMarginLeft = -2.5;
            DefaultMarginTop = -0.85;
            DefaultMarginRight = 0;

            var dpi = 300;
            // Converts 300 dots per inch to pixels per millimetre: 300 / 25.4 ≈ 11.81.
            PixelCountPerMM = dpi / 25.4;
            MaxPrintWidth = 220;
            PrintPosition = PrintPosition.Center;
        }
    }
}
