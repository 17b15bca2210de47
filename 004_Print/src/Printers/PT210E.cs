/*
 * Prepares labels for a printer that takes a rotated image as raw row packets. GetActualPrintItem
 * turns the base layout by 90 degrees. GetPrintDataList packs the rendered bitmap into one-bit
 * rows and returns a header packet followed by data packets sized to the device buffer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using RFID;
using System.Windows;
using Print.Printers.Categorys;
using Utils;

namespace Print.Printers
{
    /// <summary>
    /// PT-210E打印机
    /// </summary>
    public class PT210E : PTCustomPrinter
    {
        public PT210E(string vPath)
            : base(vPath)
        {

        }
        protected override void InitializeDefaultProperty()
        {
            base.InitializeDefaultProperty();
            DefaultName = "PT-210E";
            DefaultMarginLeft = 2;
            DefaultMarginTop = 1;
            DefaultMarginRight = 1;
            // Limits label size to 9 by 99; GetActualPrintItem swaps width and height before
            // printing.
            MaxLabelHeight = 9;
            MaxLabelWidth = 99;

            IconPath = "pack://application:,,,/Print;component/Images/66.png";

            PrintCmdMode = PrintCmdMode.Custom;
            PixelCountPerMM = 7.09;
        }

        /// <summary>
        /// Swaps width with height and left margin with top margin, and rotates the image 90°
        /// clockwise. Only density, speed, paper type, size, margins and image are copied; other
        /// PrintItem properties keep their defaults.
        /// </summary>
        public override PrintItem GetActualPrintItem(PrintItem printItem)
        {
            PrintItem item = base.GetActualPrintItem(printItem);
            PrintItem rItem = new PrintItem();
            //参数无变动
            rItem.Density = item.Density;
            rItem.Speed = item.Speed;
            rItem.PagerGapType = item.PagerGapType;
            //宽高、边距对换，图像旋转90度
            rItem.Width = item.Height;
            rItem.Height = item.Width;
            rItem.MarginLeft = item.MarginTop;
            rItem.MarginTop = item.MarginLeft;
            // Rotating a new Bitmap copy leaves the base item's image unrotated.
            rItem.Image = new Bitmap(item.Image);
            rItem.Image.RotateFlip(RotateFlipType.Rotate90FlipNone);
            return rItem;
        }

        /// <summary>
        /// Returns the header packet first, then the data packets in top-to-bottom row order.
        /// </summary>
        public override unsafe List<byte[]> GetPrintDataList(PrintItem printItem)
        {
            List<byte[]> rList = new List<byte[]>();

            // The buffer size is divided by 8 to get the byte budget for each data packet.
            int bufferByteCount = GetMaxBufferSize() / 8;
            List<List<byte>> rows = new List<List<byte>>();
            // Bit weights, most significant first: the leftmost pixel of each group of 8 maps to
            // 128.
            int[] intPow = new int[] { 128, 64, 32, 16, 8, 4, 2, 1 };
            Bitmap bmp = GetActualPrintBitmap(printItem);
            // Width integer-divided by 8; trailing pixels beyond a multiple of 8 are not sent.
            int lineByteCount = bmp.Width / 8;
            var bmpData = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            byte* p = (byte*)bmpData.Scan0;
            for (int j = 0; j < bmp.Height; j++)
            {
                List<byte> displayRow = new List<byte>();
                // Each row is the PrintLine prefix, one count byte, then lineByteCount packed
                // bytes, so every row has the same length.
                displayRow.AddRange(CustomCommandBytes.PrintLine);
                displayRow.Add((byte)lineByteCount);
                for (int i = 0, k = 0; k < lineByteCount; ++k)
                {
                    int sum = 0;
                    for (int ix = 0; ix < 8; ++ix)
                    {
                        // In 24bpp data, p[i] is the first byte of a pixel; a value below 150 sets
                        // that pixel's bit, so 100 prints and 200 does not.
                        if (p[i] < 150)
                        {
                            sum += intPow[ix];
                        }
                        // Steps 3 bytes to the next pixel in the row.
                        i = i + 3;
                    }
                    displayRow.Add((byte)sum);
                }
                // Advancing by Stride skips any row padding.
                p += bmpData.Stride;
                rows.Add(displayRow);
            }

            bmp.UnlockBits(bmpData);
            bmpData = null;
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            var packageInfo = CustomCommandBytes.PackageInfo;
            // Label length is the row count, split into low and high bytes; for example, 300 rows
            // gives 44 and 1.
            var labelLength = bmp.Height;
            var offset = 0;
            var labelLengthHighByte = labelLength / 256;
            var labelLengthLowByte = labelLength % 256;
            var offsetLowByte = offset % 256;
            var offsetHighByte = offset / 256;
            var bytesPerRow = lineByteCount;
            var paperType = 0;
            var copyCount = 1;
            var specialcount = 1;
            var totalSize = rows.Sum(row => row.Count);
            // totalSize counts every row byte, prefixes included. The values 16×16, 16^4 and 16^6
            // are 256, 65536 and 16777216, so this splits it into four little-endian bytes. For
            // example, 70000 gives byte1=112, byte2=17, byte3=1, byte4=0.
            var totalSizeByte4 = totalSize / (16 * 16 * 16 * 16 * 16 * 16);
            var totalSizeByte3 = (totalSize - totalSizeByte4 * 16 * 16 * 16 * 16 * 16 * 16) / (16 * 16 * 16 * 16);
            var totalSizeByte2 = (totalSize - totalSizeByte4 * 16 * 16 * 16 * 16 * 16 * 16 - totalSizeByte3 * 16 * 16 * 16 * 16) / (16 * 16);
            var totalSizeByte1 = totalSize % (16 * 16);
            packageInfo[1] = (byte)labelLengthLowByte;
            packageInfo[2] = (byte)labelLengthHighByte;
            packageInfo[3] = (byte)offsetLowByte;
            packageInfo[4] = (byte)offsetHighByte;
            packageInfo[5] = (byte)bytesPerRow;
            packageInfo[6] = (byte)paperType;
            packageInfo[7] = (byte)copyCount;
            packageInfo[8] = (byte)specialcount;
            packageInfo[9] = (byte)totalSizeByte1;
            packageInfo[10] = (byte)totalSizeByte2;
            packageInfo[11] = (byte)totalSizeByte3;
            packageInfo[12] = (byte)totalSizeByte4;
            rList.Add(packageInfo);
            // Rows per packet is the buffer budget divided by the row length, rounded down. A
            // bitmap of height zero leaves rows empty, and First throws.
            var rowsPerPackage = Math.Floor((double)bufferByteCount / rows.First().Count);

            // For example, 273 rows per packet and 600 rows give 3 packets of 273, 273 and 54
            // rows.
            var packageCount = Math.Ceiling(rows.Count / rowsPerPackage);
            var index = 0;
            for (int y = 0; y < packageCount; y++)
            {
                List<byte> package = new List<byte>();
                List<List<byte>> samePackageRows = new List<List<byte>>();
                // The index check stops the last packet at the final row.
                for (int yy = 0; yy < rowsPerPackage && index < rows.Count; yy++)
                {
                    List<byte> row = rows[index];
                    samePackageRows.Add(row);
                    index++;
                }
                samePackageRows.ForEach(row =>
                {
                    package.AddRange(row);
                });
                rList.Add(package.ToArray());
            }
            return rList;
        }
    }
}
