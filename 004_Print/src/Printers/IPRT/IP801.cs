/*
 * Configures a TSPL printer model with its limits: width 76, speed 1–5, density 1–15, zero margins
 * and gap paper only. Readiness is checked by polling a text status command. WaitForPrinterReady
 * records failures in LastError, which GetLastError returns; LastError is only assigned on the
 * failing paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Print.Printers.IPRT
{
    public class IP801 : Print.Printers.Categorys.TSPLPrinter
    {
        public IP801(string vPath)
            : base(vPath)
        {
        }
        protected override void InitializeDefaultProperty()
        {
            base.InitializeDefaultProperty();
            this.MaxPrintWidth = 76;
            this.MinSpeed = 1;
            this.MaxSpeed = 5;
            this.MinDensity = 1;
            this.MaxDensity = 15;
            this.PrintCmdMode = PrintCmdMode.TSPL;
            this.DefaultMarginLeft = 0;
            this.DefaultMarginTop = 0;
            this.DefaultMarginRight = 0;
            this.Name = "PT801";
            this.IconPath = "pack://application:,,,/Print;component/Images/PT801.png";
            this.PaperTypes = new List<PaperGapType>();
            this.PaperTypes.Add(PaperGapType.Gap);
        }

        /// <summary>
        /// Sent as ASCII. The reply is read back as ASCII text and matched case-insensitively by
        /// upper-casing it.
        /// </summary>
        private static readonly string GetStateCommand = "READSTA \r\n";

        public override PrinterError? GetLastError()
        {
            return LastError;
        }


        /// <summary>
        /// Checks each status reply against keywords in a fixed order, so a reply containing
        /// several reports the first match: lid, then the three paper keywords (all OutOfPaper),
        /// then overheat, then busy. BUSY is the only case that repeats, after 100 ms. Any other
        /// reply, including an empty or null one, returns true at once. Elapsed time is only
        /// measured after a BUSY reply, and reaching timeOut also returns true.
        /// </summary>
        public override bool WaitForPrinterReady(int timeOut = 60000)
        {
            DateTime dt = DateTime.Now;
            double ts = 0;
            while (ts < timeOut)
            {
                byte[] result = UsbDevice.WriteAndRead(Encoding.ASCII.GetBytes(GetStateCommand), 2000);
                if (result != null && result.Length > 0)
                {
                    string stateCallback = Encoding.ASCII.GetString(result);

                    stateCallback = stateCallback.ToUpper();
                    if (stateCallback.Contains("LIBOPEN"))
                    {
                        LastError = PrinterError.LidOpened;
                        return false;
                    }
                    else if (stateCallback.Contains("NOPAPER"))
                    {
                        LastError = PrinterError.OutOfPaper;
                        return false;
                    }
                    else if (stateCallback.Contains("PAPEREND"))
                    {
                        LastError = PrinterError.OutOfPaper;
                        return false;
                    }
                    else if (stateCallback.Contains("PAPERERR"))
                    {
                        LastError = PrinterError.OutOfPaper;
                        return false;
                    }
                    else if (stateCallback.Contains("OVERHEAT"))
                    {
                        LastError = PrinterError.Overheated;
                        return false;
                    }
                    else if (stateCallback.Contains("BUSY"))
                    {
                        System.Threading.Thread.Sleep(100);
                        ts = (DateTime.Now - dt).TotalMilliseconds;
                        continue;
                    }
                    else return true;
                }
                return true;
            }
            return true;
        }
    }
}
