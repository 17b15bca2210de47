/*
 * Turns a PrintItem into a TSPL job. The image is rotated and scaled to dots, converted to a
 * one-bit bitmap, wrapped in SIZE, GAP, SPEED, DENSITY and BITMAP commands and closed with a PRINT
 * command. Before sending, Send polls the printer's one-byte status through WaitForPrinterReady,
 * which stores any error status in _state. GetLastError maps that state to a PrinterError.
 */
using RFID;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;

namespace Print.Printers.Categorys
{
    public class TSPLPrinter : USBPrinter
    {
        /// <summary>
        /// Last non-busy state read in WaitForPrinterReady: an error state, or Normal once the
        /// printer reports ready.
        /// </summary>
        TSPLPrinterState _state = TSPLPrinterState.Normal;

        public TSPLPrinter(string vPath)
            : base(vPath)
        {
        }

        protected override void InitializeDefaultProperty()
        {
            base.InitializeDefaultProperty();

            PrintCmdMode = PrintCmdMode.TSPL;
        }
        /// <summary>
        /// Works on a copy of the image made with new Bitmap, so rotating it leaves the caller's
        /// bitmap unchanged. Only size, margins, density, speed and gap type are carried over.
        /// Quarter turns swap Width and Height; a half turn keeps them.
        /// </summary>
        public override PrintItem GetActualPrintItem(PrintItem printItem)
        {
            var actualPrintItem = new PrintItem();
            actualPrintItem.Image = new Bitmap(printItem.Image);
            actualPrintItem.Density = printItem.Density;
            actualPrintItem.Speed = printItem.Speed;
            actualPrintItem.PagerGapType = printItem.PagerGapType;
            actualPrintItem.Width = printItem.Width;
            actualPrintItem.MarginLeft = printItem.MarginLeft;
            actualPrintItem.MarginTop = printItem.MarginTop;
            actualPrintItem.Height = printItem.Height;

            switch (printItem.Direction)
            {
                case PrintDirection.Rotate270:
                    {
                        actualPrintItem.Image.RotateFlip(RotateFlipType.Rotate270FlipNone);
                        actualPrintItem.Width = printItem.Height;
                        actualPrintItem.Height = printItem.Width;
                        break;
                    }
                case PrintDirection.Rotate90:
                    {
                        actualPrintItem.Image.RotateFlip(RotateFlipType.Rotate90FlipNone);
                        actualPrintItem.Width = printItem.Height;
                        actualPrintItem.Height = printItem.Width;
                        break;
                    }
                case PrintDirection.Rotate180:
                    {
                        actualPrintItem.Image.RotateFlip(RotateFlipType.Rotate180FlipNone);
                        break;
                    }
            }

            {
                // Target size in dots, rounded up; for example, Width 40.2 with PixelCountPerMM 8
                // gives 322. Margins are passed as 0 here, and GetPrintData applies them later as
                // BITMAP coordinates.
                int width = (int)Math.Ceiling(actualPrintItem.Width * PixelCountPerMM);
                int height = (int)Math.Ceiling(actualPrintItem.Height * PixelCountPerMM);
                int marginLeft = 0;
                int marginTop = 0;

                actualPrintItem.Image = Utils.ImageUtil.ResizeAndTranslate(actualPrintItem.Image, width, height, marginLeft, marginTop);
            }
            return actualPrintItem;
        }

        /// <summary>
        /// SIZE is given as dots divided by 8, so a 320 × 240 bitmap with y = 16 gives SIZE 40
        /// mm,32 mm and BITMAP x,16,40,240,0, where 40 is bytes per row and 240 is rows. The string
        /// ends after the mode argument so the raw bitmap bytes can follow directly. GAP is OFF
        /// only for PaperGapType.None.
        /// </summary>
        protected virtual string GetSettingString(int x, int y, Bitmap bmp, int speed, int density, PaperGapType gapType)
        {
            //标签长度
            int labelLength = bmp.Width / 8;
            //加间隙长度
            int gapLabelLength = (bmp.Height + y) / 8;
            //标签宽度
            int labelWidth = bmp.Width / 8;
            //数据长度
            int length = bmp.Height;

            var cmd = string.Format(
             "SIZE {0} mm,{1} mm\r\n" +
             "DIRECTION 0,0\r\n" +
             "SET GAP {8}\r\n" +
             "CLS\r\n" +
             "SPEED {6}\r\n" +
             "DENSITY {7}\r\n" +
             "BITMAP {2},{3},{4},{5},0,",
                    labelLength, gapLabelLength, x, y, labelWidth,length,speed,density, gapType == PaperGapType.None ? "OFF" : "ON");

            return cmd;
        }
        /// <summary>
        /// Reads the first byte of each 24-bit pixel (blue, since GDI+ stores BGR) and sets a bit,
        /// most significant first, when it is above 106, so light pixels become 1. Pixels past the
        /// last full group of 8 in a row are dropped; for example, a 322-pixel row gives 40 bytes.
        /// Advancing by Stride skips row padding.
        /// </summary>
        protected unsafe byte[] ImageToPrintContent(int x, int y,Bitmap bmp, int speed, int density, PaperGapType gapType)
        {
            int[] valueArr = new int[8] { 128, 64, 32, 16, 8, 4, 2, 1 };
            int labelWidth = bmp.Width / 8;
            List<byte> printData = new List<byte>();

            var setting = GetSettingString( x,  y, bmp,  speed,  density,  gapType);
            Utils.LogUtil.Debug(setting);
            printData.AddRange(Encoding.Default.GetBytes(setting));
           
            byte[] result = new byte[bmp.Height * labelWidth ];
            System.Drawing.Imaging.BitmapData data = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            byte* scan = (byte*)data.Scan0;
            for (int i = 0, q = 0; q < bmp.Height; q++)//q控制竖行
            {
                int f = 0;
                for (int j = 0; j < labelWidth; j++)//j控制横列打印字节
                {
                    int k = 0;
                    for (int b = 0; b < 8; b++)
                    {
                        int rgb = scan[f];//读取RGB颜色值
                        if (rgb > 106)
                        {
                            k += valueArr[b];
                        }
                        f += 3;
                    }
                    result[i] = (byte)k;
                    i++;//一行一行给数组赋值
                }
                scan += data.Stride;
            }
            // Unlocking is required before the bitmap can be locked or drawn again.
            bmp.UnlockBits(data);
            data = null;
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();


            printData.AddRange(result);
            // Ends the BITMAP data and prints one set of one copy.
            var footer = Encoding.Default.GetBytes("\r\nPRINT 1, 1\r\n");

            printData.AddRange(footer);


            return printData.ToArray();
        }

        /// <summary>
        /// Margins are multiplied by 8 and truncated, matching the divide-by-8 in GetSettingString;
        /// for example, MarginLeft 2.5 gives x = 20.
        /// </summary>
        public override byte[] GetPrintData(PrintItem printItem)
        {
           
            var bmp = GetActualPrintBitmap(printItem);
            double x = printItem.MarginLeft * 8;
            double y = printItem.MarginTop * 8;
            var printData = ImageToPrintContent((int)x, (int)y,bmp, printItem.Speed, printItem.Density, printItem.PagerGapType);
            return printData;
        }

        #region base work
        /// <summary>
        /// The wait's result is not checked, so packages are sent after a ready status, an error
        /// status or the 60-second limit. Any error status stays in _state for GetLastError.
        /// </summary>
        protected override PrinterError Send(List<byte[]> packages)
        {
            WaitForPrinterReady(60000);
            return base.Send(packages);
        }
        /// <summary>
        /// Combined states report a single error by priority: any ribbon-out state gives
        /// OutOfCarbonRibbon, then paper-out, then an open head, so PaperJamAndHeadOpened reports
        /// LidOpened. Pause and Printing count as no error, and a status byte with no matching case
        /// gives null.
        /// </summary>
        public override PrinterError? GetLastError()
        {
            switch (_state)
            {
                case TSPLPrinterState.Normal:
                    return PrinterError.NoError;
                case TSPLPrinterState.HeadOpened:
                    return PrinterError.LidOpened;
                case TSPLPrinterState.PaperJam:
                    return PrinterError.LockedRotor;
                case TSPLPrinterState.PaperJamAndHeadOpened:
                    return PrinterError.LidOpened;
                case TSPLPrinterState.OutOfPaper:
                    return PrinterError.OutOfPaper;
                case TSPLPrinterState.OutOfPaperAndHeadOpened:
                    return PrinterError.OutOfPaper;
                case TSPLPrinterState.OutOfRibbon:
                    return PrinterError.OutOfCarbonRibbon;
                case TSPLPrinterState.OutOfRibbonAndHeadOpened:
                    return PrinterError.OutOfCarbonRibbon;
                case TSPLPrinterState.OutOfRibbonAndPaperJam:
                    return PrinterError.OutOfCarbonRibbon;
                case TSPLPrinterState.OutOfRibbonAndPaperJamAndHeadOpened:
                    return PrinterError.OutOfCarbonRibbon;
                case TSPLPrinterState.OutOfRibbonAndOutOfPaper:
                    return PrinterError.OutOfCarbonRibbon;
                case TSPLPrinterState.OutOfRibbonAndOutOfPaperAndHeadOpened:
                    return PrinterError.OutOfCarbonRibbon;
                case TSPLPrinterState.Pause:
                    return PrinterError.NoError;
                case TSPLPrinterState.Printing:
                    return PrinterError.NoError;
                case TSPLPrinterState.OtherError:
                    return PrinterError.UnknowError;
                default:
                    return null;
            }
        }

        #endregion

        /// <summary>
        /// A one-byte status of 0 sets _state back to Normal and returns true. Any other value
        /// except 0x10 and 0x20 is stored in _state and returns false. 0x10 and 0x20 poll again
        /// every 30 ms until timeOut, then return true; replies of any other length return true.
        /// </summary>
        public override bool WaitForPrinterReady(int timeOut = 60000)
        {
            // t counts only the 30 ms sleeps, not the up to 2000 ms each read may take, so a 60000
            // ms timeout allows up to 2000 polls and can last longer in wall time.
            int t = 0;
            while (t < timeOut)
            {
                var data = UsbDevice.WriteAndRead(TSPLCmdBytes.GetState, 2000);
                if (data != null && data.Length == 1)
                {
                    byte stateByte = data[0];
                    if (stateByte == 0)
                    {
                        _state = TSPLPrinterState.Normal;
                        return true;
                    }
                    else if (stateByte != 0x10 && stateByte != 0x20)
                    {
                        // Any other non-zero byte is cast directly to the state enum and stored;
                        // 0x10 and 0x20 fall through to another poll without changing _state.
                        _state = (TSPLPrinterState)stateByte;
                        return false;
                    }
                }
                else
                {
                    // A null or multi-byte reply ends the wait after 300 ms and leaves _state
                    // unchanged.
                    Thread.Sleep(300);
                    return true;
                }
                Thread.Sleep(30);
                t += 30;
            }

            return true;
        }

    }
}
