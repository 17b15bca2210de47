/*
 * Drives a USB label printer in TSPL mode. InitializeDefaultProperty fixes the model's limits, and
 * GetSettingString builds the TSPL header for a single job, which ends at a BITMAP command.
 * WaitForPrinterReady polls a one-byte status reply until the printer is idle, reports a fault, or
 * the timeout passes. Each fault it sees is stored in LastError, and GetLastError hands that value
 * back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Threading;
using Microsoft.Win32.SafeHandles;
using Print;
using Print.Printers.Categorys;

namespace Print.Printers
{
    /// <summary>
    /// JMD453打印机，USB端口
    /// </summary>
    public class JMD453 : TSPLPrinter
    {
        public JMD453(string vPath)
            : base(vPath)
        {

        }
        protected override void InitializeDefaultProperty()
        {
            // The base defaults run first, so the width, speed and density ranges, margins, name
            // and icon below replace them.
            base.InitializeDefaultProperty();
            MaxPrintWidth = 76;
            MinSpeed = 1;
            MaxSpeed = 5;
            MinDensity = 1;
            MaxDensity = 15;
            PrintCmdMode = PrintCmdMode.TSPL;
            DefaultMarginLeft = 0;
            DefaultMarginTop = 0;
            DefaultMarginRight = 0;
            Name = "JMD453";
            IconPath = "pack://application:,,,/Print;component/Images/PT801.png";
            // A fresh list holding only Gap replaces whatever paper types the base set, so Gap is
            // the single listed type for this model.
            PaperTypes = new List<PaperGapType>();
            PaperTypes.Add(PaperGapType.Gap);
        }
        /// <summary>
        /// Builds the job header for one bitmap. The two branches differ only in their GAP and REM
        /// lines: zero gap for continuous paper, and 3 mm for every other paper type.
        /// </summary>
        protected override string GetSettingString(int x, int y, Bitmap bmp, int speed, int density, PaperGapType paperGapType)
        {
            // Canvas and bitmap widths are both the pixel width integer-divided by 8, because TSPL
            // BITMAP takes its width in bytes of 8 dots; a 403-pixel width also gives 50.
            int nCanvasX = (bmp.Width / 8);
            // The y offset is added before dividing. For example, a 400×240 bitmap at x=0, y=16
            // yields SIZE 50 mm,32 mm and BITMAP 0,16,50,240,0,.
            int nCanvasY = (bmp.Height + y) / 8;

            int nBitmapW = bmp.Width / 8;
            int nBitmapH = bmp.Height;

            // Only PaperGapType.None takes this branch; Gap, Black, Hole or any other value falls
            // to the 3 mm branch.
            if (paperGapType == PaperGapType.None)
            { //无间隙纸
                // Density and speed go into the variables D and S, which DENSITY D and SPEED S
                // then apply. The string stops after the mode argument of BITMAP, so the printer
                // reads whatever bytes are sent next as the bitmap data.
                return string.Format("SIZE {0} mm,{1} mm\r\n" +
                               "GAP 0,0 \r\n" +
                               "REM SET GAP 0\r\n" +
                               "DIRECTION 0,0\r\n" +
                               "REFERENCE 30,0\r\n" +
                               "OFFSET 0 mm\r\n" +
                               "SET PEEL OFF\r\n" +
                               "SET TEAR OFF\r\n" +
                               "SET RIBBON OFF\r\n" +
                               "SET HEAD OFF\r\n" +
                               "D={2}\r\n" +
                               "S={3}\r\n" +
                               "DENSITY D\r\n" +
                               "SPEED S\r\n" +
                               "SET COUNTER @0 +1\r\n" +
                               "@0=\"0001\"\r\n" +
                               "CLS\r\n" +
                               "BITMAP {4},{5},{6},{7},0,",
                               nCanvasX,
                               nCanvasY,
                               density, //打印机默认加热层(温度)数为6，加热层数可选择范围0～15
                               speed,   //打印机打印速度(选择2 速度为2 inch/sec)
                               x, //位图打印起始位置 X
                               y,
                               nBitmapW, //位图宽度
                               nBitmapH);
            }
            else
            {
                // Same header, but with GAP 3 mm,0 mm for labels separated by gaps.
                return string.Format("SIZE {0} mm,{1} mm\r\n" +
                               "GAP 3 mm,0 mm\r\n" +
                               "REM SET GAP 3\r\n" +
                               "DIRECTION 0,0\r\n" +
                               "REFERENCE 30,0\r\n" +
                               "OFFSET 0 mm\r\n" +
                               "SET PEEL OFF\r\n" +
                               "SET TEAR OFF\r\n" +
                               "SET RIBBON OFF\r\n" +
                               "SET HEAD OFF\r\n" +
                               "D={2}\r\n" +
                               "S={3}\r\n" +
                               "DENSITY D\r\n" +
                               "SPEED S\r\n" +
                               "SET COUNTER @0 +1\r\n" +
                               "@0=\"0001\"\r\n" +
                               "CLS\r\n" +
                               "BITMAP {4},{5},{6},{7},0,",
                               nCanvasX,
                               nCanvasY,
                               density, //打印机默认加热层(温度)数为6，加热层数可选择范围0～15
                               speed,   //打印机打印速度(选择2 速度为2 inch/sec)
                               x, //位图打印起始位置 X
                               y,
                               nBitmapW, //位图宽度
                               nBitmapH);  //位图高度
            }
        }

        /// <summary>
        /// Status query sent on every poll; the switch in WaitForPrinterReady decodes the
        /// single-byte reply.
        /// </summary>
        static byte[] GetStateCommand = new byte[] { 0x1b, 0x21, 0x3f };

        /// <summary>
        /// Returns the stored value without querying the device; neither this method nor a
        /// successful wait clears it.
        /// </summary>
        public override PrinterError? GetLastError()
        {
            return LastError;
        }

        /// <summary>
        /// Returns true when the printer reports state 0, a state above 6, or no single-byte
        /// answer. It returns false on a fault state or once timeOut milliseconds have passed. Only
        /// the busy states 4 and 5 keep the loop going.
        /// </summary>
        public override bool WaitForPrinterReady(int timeOut = 60000)
        {
            DateTime dtime = DateTime.Now;
            double dsec = 0;
            while (true)
            {
                // Elapsed time is checked only at the top of each pass, so the wait can overrun
                // timeOut by one query plus one sleep.
                dsec = (DateTime.Now - dtime).TotalMilliseconds;
                if (dsec > timeOut)
                {
                    return false;
                }
                // Each pass sends the query through UsbDevice.WriteAndRead, with 2000 as its
                // second argument.
                var timeOutState = UsbDevice.WriteAndRead(GetStateCommand, 2000);
                // A null reply, an empty reply or one longer than a byte is not treated as a
                // fault: the else branch returns true.
                if (timeOutState != null && timeOutState.Length == 1)
                {
                    var state = timeOutState[0];
                    switch (state)
                    {
                        case 0://0x00（正常打印机状态）。
                            return true;
                        case 1://0x01（打印机变位状态）。
                            // Each fault state stores its PrinterError in LastError before
                            // returning false, which is what GetLastError reports afterwards.
                            LastError = PrinterError.LockedRotor;
                            return false;
                        case 2://0x02（打印机缺纸或压胶开状态）。
                            LastError = PrinterError.OutOfPaper;
                            return false;
                        case 3://0x03（打印机缺色带状态）。
                            LastError = PrinterError.OutOfCarbonRibbon;
                            return false;
                        case 4://0x04（打印中）。
                            // While printing, the loop polls about once a second, so the default
                            // 60000 ms allows at most about 60 polls.
                            Thread.Sleep(1000);
                            break;
                        case 5://0x05（开始打印）。
                            // Right after printing starts, the next poll follows after only 100
                            // ms.
                            Thread.Sleep(100);
                            break;
                        case 6://0x06（打印机开盖状态）。
                            LastError = PrinterError.LidOpened;
                            return false;
                        default:
                            // Any unlisted status byte is treated as ready.
                            return true;
                    }
                }
                else
                {
                    return true;
                }
            }
        }
    }
}
