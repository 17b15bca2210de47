/*
 * Drives a USB device that both prints and carves. Print opens the device and sends the initialize
 * and print-type commands. It then prints a single-colour image, runs the multi-colour loop that
 * pauses CurrentPrintTask for ribbon changes, or, with no image, sends only a size header. If the
 * item has carving paths it then calls Carve, and finally it closes the device. Carving paths pass
 * through GetActualCarvingInfo, which rotates, flips, centres and offsets them; GetCarvingCmd
 * turns them into G-code text, which Carve sends after switching the device into carving mode.
 */
using Carving;
using Carving.Models;
using Print.MutilColorPrint;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;

namespace Print.Printers.Categorys
{
    public class MeiSongCarvingPrinter : MeiSongPrinter, Carving.ICarvingDevice, MutilColorPrint.IMutilColorPrinter
    {
        /// <summary>
        /// A new array is built on every read, so a caller writing into the result cannot change
        /// later reads.
        /// </summary>
        protected static byte[] SwitchToCarvingModeCmd
        {
            get
            {
                return new byte[] { 0x1A, 0x3C, 0x4D, 0x5E, 0x6F };
            }
        }


        /// <summary>
        /// DefaultCarvingSpeed becomes the G-code feed value (F7000) when Carve is called without a
        /// speed.
        /// </summary>
        public MeiSongCarvingPrinter(string vPath) : base(vPath)
        {
            this.DefaultCarvingSpeed = 7000;
            this.IsCarvingEnabled = true;
            this.IsMutilColrEnabled = true;
        }

        /// <summary>
        /// Handles one colour at a time in ColorInfos order: wait until the right ribbon is fitted,
        /// then send that colour's layer of the image. The colour list comes from
        /// GetActualPrintItem, while the image, density, speed and gap type are read from the item
        /// passed in. Always returns NoError.
        /// </summary>
        protected virtual PrinterError MutilColorPrint(PrintItem printItem)
        {
            PrintItem tempPrintItem = GetActualPrintItem(printItem);
            List<ColorInfo> colorInfoList = tempPrintItem.ColorInfos.ToList();

            while (colorInfoList.Count > 0)
            {
                var colorpath = colorInfoList.First();
                colorInfoList.Remove(colorpath);
                Color currentColor= Color.FromArgb(colorpath.ColorValue.A, colorpath.ColorValue.R, colorpath.ColorValue.G, colorpath.ColorValue.B);
                Color? ribbonColor = GetPrinterRibbonColor();
                // When the printer reports a ribbon colour, the wait is driven by that colour. The
                // task is paused even if the correct ribbon is already fitted, and the first poll
                // 100 ms later releases it.
                if (ribbonColor.HasValue)
                {
                    Color originalColor = ribbonColor.Value;
                    CurrentPrintTask.IsPaused = true;
                    CurrentPrintTask.State = PrintTaskState.NeedChangeRibbon;
                    // Loops only while IsPaused is true. The flag is cleared here when the
                    // reported colour equals the target; a colour that differs from both the
                    // target and the starting ribbon sets WrongColorRibbon without ending the
                    // wait.
                    while (CurrentPrintTask.IsPaused)
                    {
                        System.Threading.Thread.Sleep(100);
                        ribbonColor = GetPrinterRibbonColor();
                        if (ribbonColor.HasValue)
                        {
                            if (ribbonColor.Value == currentColor)
                            {
                                CurrentPrintTask.IsPaused = false;
                                CurrentPrintTask.State = PrintTaskState.Printing;
                            }
                            else if (ribbonColor.Value != originalColor)
                            {
                                CurrentPrintTask.State = PrintTaskState.WrongColorRibbon;
                            }
                        }
                    }
                }
                else
                {
                    // Without a colour report, the ribbon change is inferred from the lid: first
                    // wait for it to open, then for it to close again. A null printer state ends
                    // the wait at once.
                    bool lidState = false;
                    CurrentPrintTask.IsPaused = true;
                    var printerState = GetPrinterState();
                    while (printerState != null && CurrentPrintTask.IsPaused)
                    {
                        if (lidState == false)
                        {
                            if (printerState.IsLidOpened)
                            {
                                lidState = true;
                                // Skips the sleep and re-read, so the next pass sees the same open
                                // state and moves straight to waiting for the lid to close.
                                continue;
                            }
                            else
                            {
                                CurrentPrintTask.State = PrintTaskState.NeedChangeRibbon;
                                System.Threading.Thread.Sleep(50);
                                printerState = GetPrinterState();
                            }
                        }
                        else
                        {
                            if (!printerState.IsLidOpened)
                            {
                                CurrentPrintTask.IsPaused = false;
                                CurrentPrintTask.State = PrintTaskState.Printing;
                                break;
                            }
                            else
                            {
                                CurrentPrintTask.State = PrintTaskState.LidNotClosedAfterChangedRibbon;
                                System.Threading.Thread.Sleep(50);
                                printerState = GetPrinterState();
                            }
                        }
                    }
                }
                // Reset again here because the lid loop can end through a null printer state with
                // IsPaused still true.
                CurrentPrintTask.IsPaused = false;
                CurrentPrintTask.State = PrintTaskState.Printing;

                var cmdData = GetPrintCmdBytes(printItem.Image, printItem.Density, printItem.Speed, printItem.PagerGapType, currentColor);
                UsbDevice.WriteAndRead(cmdData, 10000);
            }
            return PrinterError.NoError;
        }

        protected override PrinterError Print(PrintItem printItem)
        {
            UsbDevice.Open();


            UsbDevice.Write(GetInitailzeCmd(), 10000);

            UsbDevice.Write(GetPrintTypeCmd(printItem), 10000);

            bool needCarve = printItem.CarvingInfo != null && printItem.CarvingInfo.PathList != null && printItem.CarvingInfo.PathList.Count > 0;

            if (printItem.Image != null)
            {
                if (printItem.ColorInfos == null || printItem.ColorInfos.Count == 0) //单颜色打印的情况下才设置最新的参数
                {
                    var cmdData = GetPrintCmdBytes(printItem);
                    var data = UsbDevice.WriteAndRead(cmdData, 10000);
                    // The reply to the print job is only logged, and only when a carve follows; it
                    // does not change the flow.
                    if (needCarve)
                    {
                        if (data == null || data.Length == 0)
                        {
                            Utils.LogUtil.Debug("Get Print Finished Callback Failed");
                        }
                        else
                        {
                            Utils.LogUtil.Debug("Get Print Finished Callback :" + data);
                        }
                    }
                }
                else
                {
                    PrinterError err = MutilColorPrint(printItem);
                    if (err != PrinterError.NoError)
                    {
                        return err;
                    }
                }
            }
            else //单纯雕刻
            {
                List<byte> datas = new List<byte>();
                datas.Add(0x1A);
                datas.Add(0x22);
                // Size header for a carve-only job: width in bytes rounded up, then height in
                // pixels, each as low and high bytes. At 8 px/mm, a 40 × 30 mm item gives 320 px,
                // which is 40 bytes (nL 40, nH 0), and 240 px (mL 240, mH 0.9375 cast to 0).
                int width = (int)Math.Ceiling(printItem.Width * PixelCountPerMM / 8);
                int nL = width % 256;
                int nH = width / 256;
                double height = printItem.Height * PixelCountPerMM;
                double mL = height % 256;
                double mH = height / 256;
                datas.Add((byte)nL);
                datas.Add((byte)nH);
                datas.Add((byte)mL);
                datas.Add((byte)mH);
                datas.AddRange(new byte[] { 0x1B, 0x5B, 0x6C, 0x86 });
                UsbDevice.Write(datas.ToArray(), 10000);
            }
            if (needCarve)
            {
                this.Carve(printItem.CarvingInfo);
            }
            UsbDevice.Close();
            return PrinterError.NoError;

        }

        public virtual byte[] GetPrintCmdBytes(PrintItem printItem)
        {
            printItem = GetActualPrintItem(printItem);
            return GetPrintCmdBytes(printItem.Image, printItem.Density, printItem.Speed, printItem.PagerGapType);

        }

        /// <summary>
        /// Crops the image to the printable area in pixels, converting millimetre margins with
        /// PixelCountPerMM. Left alignment uses DefaultMarginLeft. Right alignment ignores the left
        /// margin and trims (marginLeft + DefaultMarginRight) from the right, never less than zero.
        /// Height is kept whole.
        /// </summary>
        protected override Bitmap CutNoPrintArea(Bitmap original, PaperGapType paperGapType, double marginLeft = 0)
        {
            double originalLeft = DefaultMarginLeft * PixelCountPerMM;
            double originalRight = 0;
            if (this.PrintPosition == PrintPosition.Right)
            {
                originalLeft = 0;
                originalRight = (marginLeft + DefaultMarginRight) * PixelCountPerMM;
                if (originalRight < 0) originalRight = 0;
            }
            double originalTop = DefaultMarginTop * PixelCountPerMM;
            double width = original.Width - originalLeft - originalRight;
            // When centred and wider than MaxPrintWidth, half the excess moves into the left
            // margin. At 8 px/mm and a width of 256, a 2400-pixel image is capped at 2048 pixels,
            // with its left edge moved 176 pixels in.
            if (this.PrintPosition == PrintPosition.Center)
            {
                double maxPrintPixelWidth = this.PixelCountPerMM * this.MaxPrintWidth;
                if (width > maxPrintPixelWidth)  //超过打印范围的大小 
                {
                    originalLeft = originalLeft + (width - maxPrintPixelWidth) / 2;  //这个相当于新的左边距
                    width = maxPrintPixelWidth;
                }
            }

            double height = original.Height;
            double drawX = 0, drawY = 0;

            // A negative margin cannot be used as a source coordinate. The source therefore starts
            // at 0, and the image is drawn shifted right or down by the same amount instead.
            if (originalLeft < 0)
            {
                drawX = -originalLeft;
                originalLeft = 0;
            }
            if (originalTop < 0)  //最低截到0
            {
                drawY = -originalTop;
                originalTop = 0;
            }


            Bitmap bmp = new Bitmap((int)width, (int)height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;

                g.FillRectangle(System.Drawing.Brushes.White, new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height));
                g.DrawImage(original, (float)drawX, (float)drawY, new System.Drawing.RectangleF((int)originalLeft, (int)originalTop, (int)width, (int)height), System.Drawing.GraphicsUnit.Pixel);
            }

            return bmp;
        }

        /// <summary>
        /// Maps carving paths from design coordinates to device coordinates in four passes, each
        /// building new path lists. The passes rotate, flip through the centre, centre horizontally
        /// within MaxPrintWidth, and apply the user offset with clamping.
        /// </summary>
        protected virtual CarvingInfo GetActualCarvingInfo(CarvingInfo carvingInfo)
        {
            //先旋转，可能会改变打印的宽度与高度，
            CarvingInfo resultInfo = new CarvingInfo()
            {
                Width = carvingInfo.Width,
                Height = carvingInfo.Height,
                PathList = carvingInfo.PathList,
                RotateAngle = (360 - carvingInfo.RotateAngle) % 360
            };

            //生成旋转后的结果
            if (resultInfo.RotateAngle != 0)
            {
                // RotateAngle here is already (360 − input) % 360, so an input of 90 becomes 270.
                // Only 90 and 270 swap width and height; other angles keep the box size.
                CarvingInfo rotatedInfo = new CarvingInfo();
                rotatedInfo.PathList = new List<List<CarvingPoint>>();
                if (resultInfo.RotateAngle == 90 || resultInfo.RotateAngle == 270)
                {
                    rotatedInfo.Width = resultInfo.Height;
                    rotatedInfo.Height = resultInfo.Width;
                }
                else
                {
                    rotatedInfo.Width = resultInfo.Width;
                    rotatedInfo.Height = resultInfo.Height;
                }


                // Points rotate about the old box centre and are then moved by the difference
                // between the centres, so the result sits inside the new box. For example, a 40 ×
                // 20 box turned 90 becomes 20 × 40; the centres (20,10) and (10,20) give a shift
                // of (−10, +10).
                System.Windows.Point originalCenter = new System.Windows.Point(resultInfo.Width / 2, resultInfo.Height / 2);
                System.Windows.Point newCenter = new System.Windows.Point(rotatedInfo.Width / 2, rotatedInfo.Height / 2);
                Vector vector = newCenter - originalCenter;
                foreach (var path in resultInfo.PathList)
                {
                    List<CarvingPoint> rotatedList = new List<CarvingPoint>();
                    foreach (var p in path)
                    {
                        CarvingPoint point = p.Rotate(resultInfo.RotateAngle, originalCenter);
                        point.X = point.X + vector.X;
                        point.Y = point.Y + vector.Y;
                        rotatedList.Add(point);
                    }
                    rotatedInfo.PathList.Add(rotatedList);
                }
                resultInfo = rotatedInfo;
            }
            //生成对称翻转后的结果

            List<List<CarvingPoint>> newPathList = new List<List<CarvingPoint>>();
            foreach (var path in resultInfo.PathList)
            {
                List<CarvingPoint> pointList = new List<CarvingPoint>();

                foreach (var p in path)
                {
                    CarvingPoint point = p.Copy();
                    // Mirrors both axes, which equals a half turn about the box centre; in a 40 ×
                    // 20 box, (5, 3) becomes (35, 17).
                    point.X = resultInfo.Width - p.X;
                    point.Y = resultInfo.Height - p.Y;
                    // Circle points that are not ArcCarvingPoint have their centre offsets
                    // negated, so the offsets follow the flip.
                    if (p is CircleCarvingPoint && !(p is ArcCarvingPoint))
                    {
                        CircleCarvingPoint cPoint = point as CircleCarvingPoint;
                        cPoint.CenterY = -cPoint.CenterY;
                        cPoint.CenterX = -cPoint.CenterX;
                    }
                    pointList.Add(point);
                }
                newPathList.Add(pointList);
            }
            resultInfo.PathList = newPathList;

            //根据画图的宽度扩展左右两边的距离，相当于校正画图的起点
            #region  宽度

            if (resultInfo.Width != this.MaxPrintWidth)
            {
                CarvingInfo widthInfo = new CarvingInfo();
                widthInfo.Width = this.MaxPrintWidth;
                widthInfo.Height = resultInfo.Height;
                widthInfo.RotateAngle = resultInfo.RotateAngle;
                widthInfo.PathList = new List<List<CarvingPoint>>();
                // Half the difference centres the design across MaxPrintWidth: a design 40 wide on
                // a width of 256 gets xOffset 108. A design wider than MaxPrintWidth gets a
                // negative shift.
                double xOffset = (this.MaxPrintWidth - resultInfo.Width) / 2;
                foreach (var path in resultInfo.PathList)
                {
                    List<CarvingPoint> pointList = new List<CarvingPoint>();

                    foreach (var p in path)
                    {
                        CarvingPoint point = p.Copy();
                        point.X = p.X + xOffset;
                        pointList.Add(point);
                    }
                    widthInfo.PathList.Add(pointList);
                }
                resultInfo = widthInfo;
            }
            #endregion
            //偏移
            CarvingInfo  offsetInfo = new CarvingInfo();
                offsetInfo.Width = resultInfo.Width;
                offsetInfo.Height = resultInfo.Height;
                offsetInfo.PathList = new List<List<CarvingPoint>>();
                // The offset is read from the caller's original CarvingInfo, because the
                // intermediate objects built above never set it. It is subtracted, then X is
                // clamped to 0..MaxPrintWidth and Y to at least 0. For example, X 10 with OffsetX
                // 15 gives −5, which is clamped to 0.
                double offX = -carvingInfo.OffsetX;
                double offY = -carvingInfo.OffsetY;

                foreach (var path in resultInfo.PathList)
                {
                    List<CarvingPoint> newPath = new List<CarvingPoint>();

                    foreach (var p in path)
                    {
                        CarvingPoint point = p.Copy();
                        double newX = p.X + offX;// 相当于微调 向左偏移是x 为负
                        double newY = p.Y + offY;// 向滚轴方向偏移是正数
                        if (newX < 0)
                        {
                            newX = 0;
                        }
                        if (newX > MaxPrintWidth) newX = MaxPrintWidth;
                        if (newY < 0)
                            newY = 0;
                        point.X = newX;
                        point.Y = newY;
                        newPath.Add(point);
                    }
                    offsetInfo.PathList.Add(newPath);
                }
                resultInfo = offsetInfo;
            



            return resultInfo;
        }




        /// <summary>
        /// Builds one colour layer or a single-colour job. It writes nine 0x1a settings carrying
        /// speed, density, the offset from GetDefaultOffset and a fixed paper type, then a feed
        /// command, the image bytes from GetImageData for the optional target colour, and the
        /// finish command.
        /// </summary>
        protected byte[] GetPrintCmdBytes(Bitmap bmp, int density, int speed, PaperGapType paperGapType,Color? targetColor =null)
        {
            List<byte> datalist = new List<byte>();
            byte densityValue = (byte)density;
            byte speedValue = (byte)speed;
            byte paperType = 0x01; //带间隙

            datalist.AddRange(new byte[] { 0x1a, 0x33, speedValue });
            datalist.AddRange(new byte[] { 0x1a, 0x34, 0x0a });
            datalist.AddRange(new byte[] { 0x1a, 0x35, densityValue });
            datalist.AddRange(new byte[] { 0x1a, 0x36, 0x00 });
            datalist.AddRange(new byte[] { 0x1a, 0x37, GetDefaultOffset() });
            datalist.AddRange(new byte[] { 0x1a, 0x38, paperType });
            datalist.AddRange(new byte[] { 0x1a, 0x39, 0x00 });
            datalist.AddRange(new byte[] { 0x1a, 0x3a, 0x01 });
            datalist.AddRange(new byte[] { 0x1a, 0x3b, 0x00 });

            datalist.AddRange(new byte[] { 0x1b, 0x4a, 0x01 });

            datalist.AddRange(GetImageData(bmp, targetColor));
            datalist.AddRange(MeiSongPrinter.FinishCmd);
            return datalist.ToArray();

        }

        /// <summary>
        /// Chooses print-and-carve only when there is both an image and at least one carving path.
        /// Any item without an image is carve-only, even when it has no paths. Print uses the same
        /// test to decide whether to carve.
        /// </summary>
        public byte[] GetPrintTypeCmd(PrintItem printItem)
        {
            if (printItem.Image != null)
            {
                if (printItem.CarvingInfo != null && printItem.CarvingInfo.PathList != null && printItem.CarvingInfo.PathList.Count > 0)
                {
                    return PrintAndCarvingCmd;
                }
                else
                {
                    return PrintOnlyCmd;
                }
            }
            return CarvingOnlyCmd;
        }

        /// <summary>
        /// This zero is the value GetPrintCmdBytes writes into its 0x1a 0x37 setting for this
        /// class.
        /// </summary>
        protected override byte GetDefaultOffset()
        {
            return 0;
        }

        public int DefaultCarvingSpeed
        {
            get;
            protected set;
        }






        public void Carve(CarvingInfo carvingInfo)
        {
            Carve(carvingInfo, this.DefaultCarvingSpeed);
        }

        /// <summary>
        /// Produces the G-code text: absolute coordinates (G90) in millimetres (G21) at the given
        /// feed. Each path of at least two points gets a tool-off move to its first point, tool on
        /// (M3), and one segment per remaining point. After all paths, the tool is switched off and
        /// moved to 0,0; G92 sets that position as the origin and M2 ends the program.
        /// </summary>
        public string GetCarvingCmd(CarvingInfo carvingInfo, int speed)
        {
            carvingInfo = GetActualCarvingInfo(carvingInfo);

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("G90");
            sb.AppendLine("G21");
            sb.AppendLine(string.Format("G1 F{0}", speed));

            foreach (var path in carvingInfo.PathList)
            {
                // Paths with fewer than two points have no segment to cut and are skipped
                // entirely.
                if (path.Count < 2) continue;
                sb.AppendLine("M5");
                var firstPoint = path.First();
                // Coordinates use four decimals and the invariant culture, so the decimal
                // separator is always a dot; 12.5 becomes 12.5000.
                sb.AppendLine(string.Format("G1 X{0} Y{1}", firstPoint.X.ToString("0.0000", CultureInfo.InvariantCulture), firstPoint.Y.ToString("0.0000", CultureInfo.InvariantCulture)));
                sb.AppendLine("M3");
                for (int i = 1; i < path.Count; i++)
                {
                    CarvingPoint point = path[i];
                    if (point is CircleCarvingPoint)//圆刀（Circle）
                    {
                        CircleCarvingPoint circlePoint = point as CircleCarvingPoint;
                        sb.AppendLine(string.Format("G2 X{0} Y{1} I{2}J{3}", circlePoint.X.ToString("0.0000", CultureInfo.InvariantCulture), circlePoint.Y.ToString("0.0000", CultureInfo.InvariantCulture), circlePoint.CenterX.ToString("0.0000", CultureInfo.InvariantCulture), circlePoint.CenterY.ToString("0.0000", CultureInfo.InvariantCulture)));
                    }
                    else if (point is ArcCarvingPoint)//圆弧刀（Arc）
                   
                    {
                        ArcCarvingPoint arcPoint = point as ArcCarvingPoint;

                        var r = arcPoint.IsLargeArc ? -arcPoint.Raidus : arcPoint.Raidus;   //如果是大弧则半径为负数
                        sb.AppendLine(string.Format("G2 X{0} Y{1} R{2}", arcPoint.X.ToString("0.0000", CultureInfo.InvariantCulture), arcPoint.Y.ToString("0.0000", CultureInfo.InvariantCulture), r.ToString("0.0000", CultureInfo.InvariantCulture)));
                    }
 
                    else
                    {
                        sb.AppendLine(string.Format("G1 X{0} Y{1}", point.X.ToString("0.0000", CultureInfo.InvariantCulture), point.Y.ToString("0.0000", CultureInfo.InvariantCulture)));
                    }

                }
            }
            sb.AppendLine("M5");
            sb.AppendLine(string.Format("G1 X{0} Y{1}", 0, 0));
            sb.AppendLine(string.Format("G92 X{0} Y{1}", 0, 0));
            sb.AppendLine("M2");
            string cmd = sb.ToString();
            Utils.LogUtil.Debug("雕刻指令:" + cmd);
            return cmd;
        }

        /// <summary>
        /// Does nothing for a null or empty path list. Otherwise it switches the device to carving
        /// mode, waits 500 ms, and writes the G-code as ASCII bytes. It does not open the device
        /// itself; within this class it runs from Print between Open and Close.
        /// </summary>
        public void Carve(CarvingInfo carvingInfo, int speed)
        {
            if (carvingInfo.PathList == null || carvingInfo.PathList.Count == 0) return;
            //先切换到雕刻模式
            UsbDevice.Write(SwitchToCarvingModeCmd, 10000);
            System.Threading.Thread.Sleep(500);

            string cmd = GetCarvingCmd(carvingInfo, speed);
            byte[] datas = Encoding.ASCII.GetBytes(cmd);
            UsbDevice.Write(datas, 10000);

        }
    }
}
