/*
 * Turns a bitmap into an ESC-style raster job. It trims the non-printable area, then writes
 * line-spacing, heat-density, speed and paper-type settings. The image follows in 24-pixel-high
 * bands of column data, ending with a form feed and the device initialize command. Initalize
 * separately sends a back command carrying a clamped print count.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;

namespace Print.Printers.Categorys
{
    public class ESCPrinter : USBPrinter
    {

        public ESCPrinter(string vPath)
            : base(vPath)
        {
        }

        protected override void InitializeDefaultProperty()
        {
            base.InitializeDefaultProperty();

            this.PrintCmdMode = PrintCmdMode.ESC;
        }

        /// <summary>
        /// Unknown gap types fall back to 2, the same byte as Gap.
        /// </summary>
        private byte GetPaperType(PaperGapType paperGapType)
        {
            switch (paperGapType)
            {
                case PaperGapType.None:
                    {
                        return 0;
                    }
                case PaperGapType.Black:
                    {
                        return 1;
                    }
                case PaperGapType.Gap:
                    {
                        return 2;
                    }
                case PaperGapType.Hole:
                    {
                        return 3;
                    }
                default:
                    {
                        return 2;
                    }
            }
        }

        public override byte[] GetPrintData(PrintItem printItem)
        {
            printItem = GetActualPrintItem(printItem);
            printItem.Image = CutNoPrintArea(printItem.Image, printItem.PagerGapType, 0);
            return ImageToPrintContent(printItem.Image, printItem.Density, printItem.Speed, printItem.PagerGapType, 0, 0);

        }

        protected byte[] ImageToPrintContent(Bitmap bmp, int density, int speed, PaperGapType paperGapType, int marginLeft = 0, int marginTop = 0)
        {

            int[] bitArray = { 128, 64, 32, 16, 8, 4, 2, 1 };//用于重新计算每一个像素占用一位，或者0或者1
            List<byte> datalist = new List<byte>();

            int width = bmp.Width;//图片的宽度
            int height = bmp.Height;//图片的高度
            // Width in pixels is split into low and high bytes for each band header; for example,
            // 600 gives nL 88 and nH 2.
            byte nL = (byte)(width % 256);
            byte nH = (byte)(width / 256);
            byte paperType = GetPaperType(paperGapType);
            byte[] paperTypeCmd = new byte[] { 0x1d, 0x28, 0x4b, 0x3, 0x0, 0x51, 0x48, paperType };
            byte[] lineSpacingCmd = new byte[] { 0x1b, 0x33, 0x00 };
            // The casts keep only the low 8 bits, so a density or speed outside 0–255 wraps
            // around.
            byte heatDensity = (byte)density;
            byte[] heatTimeCmd = new byte[] { 0x1d, 0x28, 0x4b, 0x03, 0x00, 0x30, 0x30, heatDensity };
            byte printSpeed = (byte)speed;
            byte[] printSpeedCmd = new byte[] { 0x1d, 0x28, 0x4b, 0x03, 0x00, 0x31, 0x30, printSpeed };

            byte[] printPos = new byte[] { 0x1b, 0x2a, 0x00, 0x00, 0x00 };
            printPos[2] = 0x21;
            printPos[3] = nL;
            printPos[4] = nH;

            datalist.AddRange(lineSpacingCmd);//1b33 00
            datalist.AddRange(heatTimeCmd);
            datalist.AddRange(printSpeedCmd);

            datalist.AddRange(paperTypeCmd);

            // height / 24 truncates, so rows after the last full band are dropped: 100 rows give 4
            // bands covering 96.
            for (int i = 0, lineCount = height / 24; i < lineCount; i++)
            {
                datalist.AddRange(printPos);
                for (int x = 0; x < width; x++)
                {
                    // Each column contributes three bytes, top to bottom. Each byte holds 8
                    // vertical pixels with the upper pixel in the high bit, and a pixel is set
                    // when its red value is below 150.
                    for (int j = 0; j < 3; j++)
                    {
                        int sumDot8 = 0;//初始化次数
                        for (int u = 0; u < 8; u++)
                        {
                            if (bmp.GetPixel(x, i * 24 + j * 8 + u).R < 150)
                            {
                                sumDot8 += bitArray[u];
                            }

                        }
                        datalist.Add((byte)sumDot8);//bits contains an array of 8 pixels at Vertical direction
                    }

                }

                datalist.Add(13);//换行
            }
            datalist.Add(0x0c);
            // init device
            datalist.AddRange(CustomCommandBytes.Initialize);
            return datalist.ToArray();
        }


        /// <summary>
        /// Subtracts one from the print count and clamps the result to 1–255 before patching byte 7
        /// of the back command. Counts 1 and 2 both give 1, 3 gives 2, and 300 gives 255.
        /// </summary>
        protected override void Initalize(int printCount)
        {
            int tmpPrintCount = printCount - 1;
            if (tmpPrintCount < 1) tmpPrintCount = 1;
            if (tmpPrintCount > 255)
            {
                tmpPrintCount = 255;
            }
            byte[] cmd = PrintCmdBytes.ESCBackCmd;
            cmd[7] = (byte)tmpPrintCount;
            Send(cmd);
        }



    }
}
