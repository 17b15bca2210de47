/*
 * Encodes a label for a printer driven by ampersand-delimited ASCII commands. GetPrintData turns
 * the prepared bitmap into rows of one-bit pixels and sends each row raw or run-length encoded.
 * Repeated rows are collapsed into a skip count, and the result is wrapped in a header with
 * copies, size, label type, density and speed. The bitmap is locked in bands of 400 rows at a
 * time.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Text;

namespace Print.Printers.Categorys
{
    public class WidePrinter : USBPrinter
    {
        //打印份数
        int Copies = 1;
        //标签类型 0:间隙纸或黑标 1:连续纸
        int LabelType = 1;
        //基准数组值
        int[] valueArr = new int[8] { 128, 64, 32, 16, 8, 4, 2, 1 };

        public WidePrinter(string vPath)
            : base(vPath)
        {

        }

        /// <summary>
        /// Lists the paper types this printer offers: none, black mark and hole.
        /// </summary>
        protected override void InitializeDefaultProperty()
        {
            base.InitializeDefaultProperty();
            PaperTypes = new List<PaperGapType>
            {
                PaperGapType.None,
                PaperGapType.Black,
                PaperGapType.Hole
            };
        }

        public override byte[] GetPrintData(PrintItem printItem)
        {
            var bmp = GetActualPrintBitmap(printItem);
            byte[] btBitmap = ImageToPrintData(bmp);

            return BasePrintImageCmd(bmp.Height, bmp.Width, btBitmap, printItem.Density, printItem.Speed);
        }

        /// <summary>
        /// Width is rounded down to a multiple of 8 for the size command (803 gives 800), matching
        /// the whole bytes ImageToPrintData sends per row. Copies are clamped, so 0 becomes 1 and
        /// 150 becomes 99. The bitmap data is placed between &amp;YK&amp; &amp;KW&amp;0&amp; and
        /// the closing &amp;YJ&amp; &amp;WJ&amp;.
        /// </summary>
        private byte[] BasePrintImageCmd(int height, int width, byte[] bt, int density, int speed)
        {
            List<byte> result = new List<byte>();
            int width8 = width - width % 8;

            //开始
            result.AddRange(Encoding.ASCII.GetBytes("&WK&"));
            //打印份数
            result.AddRange(Encoding.ASCII.GetBytes(string.Format("&DY&{0}", System.Math.Min(99, System.Math.Max(1, Copies)))));
            //标签规格 
            result.AddRange(Encoding.ASCII.GetBytes(string.Format("&G{0}K{1}&", height, width8)));
            //标签类型 0:间隙纸或黑标 1:连续纸
            result.AddRange(Encoding.ASCII.GetBytes(LabelType == 0 ? "&YH&" : "&WH&"));
            //打印浓度
            result.AddRange(Encoding.ASCII.GetBytes(string.Format("&H{0}&", density)));
            //打印速度
            result.AddRange(Encoding.ASCII.GetBytes(string.Format("&S{0}&", speed)));
            //打印位图指令
            result.AddRange(Encoding.ASCII.GetBytes("&YK&"));
            result.AddRange(Encoding.ASCII.GetBytes("&KW&0&"));
            //图片由工具类提供
            result.AddRange(bt);
            //打印内容结束命令
            result.AddRange(Encoding.ASCII.GetBytes("&YJ&"));
            result.AddRange(Encoding.ASCII.GetBytes("&WJ&"));

            return result.ToArray();
        }

        //使用.net原图像读写操作的方法
        protected unsafe byte[] ImageToPrintData(Bitmap bmp)
        {
            List<byte> printData = new List<byte>();

            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            System.GC.Collect();
            int width = bmp.Width;
            int height = bmp.Height;
            int labelLength = width / 8;
            int bandHeight = height;

            // For example, height 1000 gives 3 bands: rows 0–399, 400–799 and the last 200. Height
            // 800 also gives 3, but the last pass has 0 rows left and breaks.
            int gCheckSplit = 400;
            int gSegments = height / gCheckSplit;
            int gLeaveHeight = height % gCheckSplit;
            gSegments++;
            System.Drawing.Imaging.BitmapData data = null;
            byte[] data1 = new byte[labelLength];
            byte[] data2 = new byte[labelLength];
            uint top = 0;
            for (int j = 0; j < gSegments; j++)
            {
                if (gSegments - 1 == j)
                {
                    if (gLeaveHeight <= 0)
                    {
                        break;
                    }
                    else
                    {
                        bandHeight = gLeaveHeight;
                        data = bmp.LockBits(new Rectangle(0, j * gCheckSplit, width, gLeaveHeight), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                    }
                }
                else
                {
                    bandHeight = gCheckSplit;
                    data = bmp.LockBits(new Rectangle(0, j * gCheckSplit, width, gCheckSplit), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                }
                byte* scan = (byte*)data.Scan0;
                for (int q = 0; q < bandHeight; q++)//行数
                {
                    int f = 0;
                    data2 = new byte[labelLength];//记录像素值数组。
                    for (int n = 0; n < labelLength; n++)//计数当前行 数组一个元素代表8个像素点
                    {
                        int k = 0;
                        for (int b = 0; b < 8; b++)//循环计算八个像素值
                        {
                            int rgb = scan[f];//读取RGB颜色值
                            //黑值从小于0到小于255 阈值定义 阈值：150
                            if (rgb < 150)
                            {
                                k += valueArr[b];//取出像素点基值
                            }
                            f += 3;
                        }
                        data2[n] = (byte)k;//一行一行给数组赋值
                    }
                    //无意义行合并
                    if (data2.SequenceEqual(data1) && q > 0 && q != bandHeight - 1)
                    {

                        top++;
                    }
                    else
                    {
                        //处理收集到的空内容
                        if (top != 0)
                        {
                            // Skip count for the rows dropped since the last written row.
                            printData.AddRange(Encoding.ASCII.GetBytes(string.Format("&KH&0&    {0}&", top)));
                            top = 0;
                        }

                        //判断压缩条件
                        byte[] btFormat = ToRleRowDataArray(data2);
                        // Each row is written as '&HA&' with its byte count, then either the raw
                        // bytes or the RLE form, whichever is shorter; equal lengths keep the raw
                        // bytes.
                        if (btFormat.Length >= data2.Length)
                        {
                            printData.AddRange(Encoding.ASCII.GetBytes(string.Format("&HA&{0}&", data2.Length)));
                            printData.AddRange(data2);
                        }
                        else
                        {
                            printData.AddRange(Encoding.ASCII.GetBytes(string.Format("&HA&{0}&", btFormat.Length)));
                            printData.AddRange(btFormat);
                        }
                        // Only written rows update data1, which the next row is compared against.
                        data2.CopyTo(data1, 0);
                    }

                    scan += data.Stride;
                }
                bmp.UnlockBits(data);
                data = null;
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
                System.GC.Collect();
            }
            return printData.ToArray();
        }

        /// <summary>
        /// 无用数据格式化算法，轨行式压缩格式化。
        /// </summary>
        /// <param name="srcData">传入格式化数组。</param>
        /// <returns>返回格式化后的byte数组。</returns>
        private static byte[] ToRleRowDataArray(byte[] srcData)
        {
            // Runs of up to 63 equal bytes become 0xC0 + count followed by the byte. A single byte
            // is written as is unless it is above 0xC0, in which case 0xC1 goes before it so it is
            // not read as a count. For example, 00 00 00 FF gives C3 00 C1 FF, and 70 zeros give
            // FF 00 C7 00. The input needs at least one byte.
            List<byte> data = new List<byte>();

            int count = 1;
            byte lastUnit = srcData[0];

            for (int i = 1; i < srcData.Length; i++)
            {
                if (srcData[i] == lastUnit && count < 0x3f)
                {
                    count++;
                    continue;
                }

                if (count == 1)
                {
                    if (lastUnit > 0xc0)
                    {
                        data.Add(0xc1);
                    }
                }
                else
                {
                    data.Add((byte)(0xc0 + count));//轨行出现的长度，最多63个
                }

                //复制传入的无用数据
                data.Add(lastUnit);

                //收集新的无用数据
                lastUnit = srcData[i];

                //重置无用数的收集次数
                count = 1;

                // When the final byte starts a new run of one, its 0xC1 prefix is added here and
                // the byte itself is added after the loop.
                if (i == srcData.Length - 1)
                {
                    if (count == 1)
                    {
                        if (lastUnit > 0xc0)
                        {
                            data.Add(0xc1);
                        }
                    }
                }
            }

            if (count > 1)
            {
                data.Add((byte)(0xc0 + count));//轨行出现的长度，最多63个
                data.Add(lastUnit);
            }
            else
            {
                // With a single input byte the loop never runs, so the prefix check is repeated
                // here.
                if (srcData.Length == 1 && lastUnit > 0xc0)
                {
                    data.Add(0xc1);
                }
                data.Add(lastUnit);
            }
            return data.ToArray();
        }
    }
}
