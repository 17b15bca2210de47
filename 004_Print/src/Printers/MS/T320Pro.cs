/*
 * Configures a printer model with a print width of 303 at 11.8 pixels per millimetre and centred
 * placement, and builds its print job as a single command block.
 */
using Carving;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Print.Printers.MS
{
    public class T320Pro : Print.Printers.Categorys.MeiSongPrinter
    {
        public T320Pro(string vPath)
            : base(vPath)
        {
        }
        protected override void InitializeDefaultProperty()
        {
            base.InitializeDefaultProperty();

            this.Name = "T320Pro";
            this.MaxPrintWidth = 303;
            this.PixelCountPerMM = 11.8;
            this.PrintPosition = PrintPosition.Center;
        }
        /// <summary>
        /// Returns a one-element list containing the initialize command, speed and density
        /// settings, a fixed 0x96 offset, the fixed paper type, two more settings, a feed command,
        /// the image bytes and the finish command. Unlike the carving printer's GetPrintCmdBytes,
        /// the initialize command is part of the block and the offset is not taken from
        /// GetDefaultOffset.
        /// </summary>
        protected override List<byte[]> ImageToPrintContent(Bitmap bmp, int density, int speed, PaperGapType paperGapType)
        {

            List<byte[]> result = new List<byte[]>();
            List<byte> datalist = new List<byte>();
            byte densityValue = (byte)density;
            byte speedValue = (byte)speed;
            byte paperType = 0x01; //带间隙
            datalist.AddRange(InitailizeCmd);
            datalist.AddRange(new byte[] { 0x1a, 0x33, speedValue });
            datalist.AddRange(new byte[] { 0x1a, 0x35, densityValue });
            datalist.AddRange(new byte[] { 0x1a, 0x37, 0x96 });
            datalist.AddRange(new byte[] { 0x1a, 0x38, paperType });
            datalist.AddRange(new byte[] { 0x1a, 0x39, 0x00 });
            datalist.AddRange(new byte[] { 0x1a, 0x3a, 0x00 });

            datalist.AddRange(new byte[] { 0x1b, 0x4a, 0x01 });

            datalist.AddRange(GetImageData(bmp));
            datalist.AddRange(FinishCmd);
            result.Add(datalist.ToArray());
            return result;
        }

    }
}
