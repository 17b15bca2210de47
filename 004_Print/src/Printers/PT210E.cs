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
            MaxLabelHeight = 9;
            MaxLabelWidth = 99;

            IconPath = "pack://application:,,,/Print;component/Images/66.png";

            PrintCmdMode = global::Print.PrintCmdMode.Custom;
            // 7.09 pixels per mm; PTQ1 inherits this value.
            PixelCountPerMM = 7.09;
        }

        /// <summary>
        /// Returns a new item with width and height swapped, margins swapped and the image turned
        /// 90 degrees clockwise; fields not copied here keep PrintItem defaults.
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
            // Rotates a copy so the base item's image stays unrotated.
            rItem.Image = new Bitmap((Image)item.Image);
            rItem.Image.RotateFlip(RotateFlipType.Rotate90FlipNone);
            return rItem;
        }

        /// <summary>
        /// The first array is the header package; the rest hold whole rows, never split across
        /// packages.
        /// </summary>
        public override unsafe List<byte[]> GetPrintDataList(PrintItem printItem)
        {
            List<byte[]> rList = new List<byte[]>();

            int bufferByteCount = GetMaxBufferSize() / 8;
            List<List<byte>> rows = new List<List<byte>>();
            int[] intPow = new int[] { 128, 64, 32, 16, 8, 4, 2, 1 };
            Bitmap bmp = GetActualPrintBitmap(printItem);
            // Rows are width over 8 bytes, truncated, and the length byte wraps beyond 255.
            int lineByteCount = bmp.Width / 8;
            // In 24 bpp each pixel is three bytes, so i steps by 3 and only the first byte of each
            // pixel is tested.
            var bmpData = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            byte* p = (byte*)(void*)bmpData.Scan0;
            for (int j = 0; j < bmp.Height; j++)
            {
                List<byte> displayRow = new List<byte>();
                displayRow.AddRange(CustomCommandBytes.PrintLine);
                displayRow.Add((byte)lineByteCount);
                for (int i = 0, k = 0; k < lineByteCount; ++k)
                {
                    int sum = 0;
                    for (int ix = 0; ix < 8; ++ix)
                    {
                        int d1 = p[i];
                        // Values under 150 set a bit, most significant first, so a darker pixel
                        // prints.
                        if (d1 < 150)
                        {
                            int tsum = intPow[ix];
                            sum += tsum;
                        }
                        i = i + 3;
                    }
                    displayRow.Add((byte)sum);
                }
                // Stride includes row padding, so stepping by width times 3 would skew later rows.
                p += bmpData.Stride;
                rows.Add(displayRow);
            }

            bmp.UnlockBits(bmpData);
            bmpData = null;
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            var packageInfo = CustomCommandBytes.PackageInfo;
            var few = bmp.Height;
            var jfew = 0;
            // Height goes low byte first; 300 rows gives 44 and 1.
            var fewHighByte = few / 256;
            var fewLowByte = few % 256;
            var jfewLowByte = jfew % 256;
            var jfewHighByte = jfew / 256;
            var bytesPerRow = lineByteCount;
            var paperType = 0;
            var copidcount = 1;
            var specialcount = 1;
            // Total bytes of all rows, prefixes included, stored low byte first in slots 9 to 12;
            // 70000 gives 112, 17, 1, 0.
            var zandsize = rows.Sum(row => row.Count);
            var computezandsize4 = zandsize / (16 * 16 * 16 * 16 * 16 * 16);
            var computezandsize3 = (zandsize - computezandsize4 * 16 * 16 * 16 * 16 * 16 * 16) / (16 * 16 * 16 * 16);
            var computezandsize2 = (zandsize - computezandsize4 * 16 * 16 * 16 * 16 * 16 * 16 - computezandsize3 * 16 * 16 * 16 * 16) / (16 * 16);
            var computezandsize1 = zandsize % (16 * 16);
            packageInfo[1] = (byte)fewLowByte;
            packageInfo[2] = (byte)fewHighByte;
            packageInfo[3] = (byte)jfewLowByte;
            packageInfo[4] = (byte)jfewHighByte;
            packageInfo[5] = (byte)bytesPerRow;
            packageInfo[6] = (byte)paperType;
            packageInfo[7] = (byte)copidcount;
            packageInfo[8] = (byte)specialcount;
            packageInfo[9] = (byte)computezandsize1;
            packageInfo[10] = (byte)computezandsize2;
            packageInfo[11] = (byte)computezandsize3;
            packageInfo[12] = (byte)computezandsize4;
            rList.Add(packageInfo);
            // A bitmap with no rows throws here, since First needs one row.
            var actually_line_count_per_package = Math.Floor((double)bufferByteCount / rows.First().Count);

            // For example, a 512-byte budget and 50-byte rows fit 10 rows per package, so 95 rows
            // make 10 packages, the last with 5.
            var packageCount = Math.Ceiling(rows.Count / actually_line_count_per_package);
            var index = 0;
            for (int y = 0; y < packageCount; y++)
            {
                List<byte> package = new List<byte>();
                List<List<byte>> samePackageRows = new List<List<byte>>();
                for (int yy = 0; yy < actually_line_count_per_package && index < rows.Count; yy++)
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
