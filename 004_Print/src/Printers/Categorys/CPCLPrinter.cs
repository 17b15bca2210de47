/*
 * Converts a prepared bitmap into a CPCL job. The job is a header carrying the height and copy
 * count, an EG line giving bytes per row and row count, every row as hex text, and closing FORM
 * and PRINT lines, all returned as encoded bytes.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Text;
using System.Windows;

namespace Print.Printers.Categorys
{
    public class CPCLPrinter : USBPrinter
    {
        /// <summary>
        /// Copy count written into the job header; it stays 1 unless a subclass changes it.
        /// </summary>
        protected int Copies = 1;

        public CPCLPrinter(string vPath)
            : base(vPath)
        {
        }


        protected override void InitializeDefaultProperty()
        {
            base.InitializeDefaultProperty();

            this.PrintCmdMode = PrintCmdMode.CPCL;
        }

        public override byte[] GetPrintData(PrintItem printItem)
        {
            Bitmap bitmap = GetActualPrintBitmap(printItem);
            return ImageToPrintContent(bitmap);

        }

        protected unsafe byte[] ImageToPrintContent(Bitmap bmp)
        {
            int[] bitArray = { 128, 64, 32, 16, 8, 4, 2, 1 }; //用于重新计算每一个像素占用一位，或者0或者1

            int pix_x = bmp.Width;
            // Integer division drops any trailing width % 8 pixels: a 203-pixel-wide image yields
            // 25 bytes per row, covering 200 pixels.
            int pix_byte_x = pix_x / 8; //一行的数据

            int pix_y = bmp.Height;
            string newLine = "\r\n";
            StringBuilder datas = new StringBuilder();
            datas.Append(string.Format("! 0 200 200 {0} {1}" + newLine + "EG {2} {3} 0 0" + newLine, pix_y, Copies, pix_byte_x, pix_y));
            BitmapData bd = bmp.LockBits(new Rectangle(0, 0, pix_x, pix_y), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            byte* bd_scan0 = (byte*)bd.Scan0;
            for (int y = 0; y < pix_y; y++)
            {
                int ox = 0;
                for (int x = 0; x < pix_byte_x; x++)
                {
                    int d_8bit = 0;//初始化一组数据位，8个值为0000 0000
                    for (int i = 0; i < 8; i++)
                    {
                        // A pixel counts as black when its first stored byte is below 150; in GDI+
                        // 24bpp layout that is the blue channel. Each byte holds 8 pixels with the
                        // leftmost in the high bit, so dark first and third pixels give 128 + 32 =
                        // 160, written as "A0".
                        if (bd_scan0[ox] < 150)
                        {
                            d_8bit += bitArray[i];
                        }
                        ox += 3;
                    }

                    datas.Append(d_8bit.ToString("X2"));

                }
                // Rows advance by Stride rather than width × 3, because locked bitmap rows may be
                // padded.
                bd_scan0 += bd.Stride;
            }
            bmp.UnlockBits(bd);
            bd = null;
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            datas.Append(newLine + "FORM" + newLine + "PRINT" + newLine);
            return Encoding.UTF8.GetBytes(datas.ToString());
        }

    }
}
