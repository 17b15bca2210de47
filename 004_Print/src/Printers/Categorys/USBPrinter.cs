/*
 * Base for printers reached over USB. The device is looked up through PrinterManager by the
 * printer's VPath, and raw bytes are written to it with a 20-second timeout; a failed write is
 * reported as Offlined.
 */
using USB;

namespace Print.Printers.Categorys
{
    public abstract class USBPrinter : Printer
    {
        public USBPrinter(string vPath)
            : base(vPath)
        {
        }

        /// <summary>
        /// Each get calls CreateUsbDevice again, so every use performs a new PrinterManager lookup.
        /// </summary>
        public IUsbDevice UsbDevice
        {
            get
            {
                return CreateUsbDevice();
            }
        }

        protected virtual IUsbDevice CreateUsbDevice()
        {
            return PrinterManager.GetUsbDevice(VPath);
        }

        public override bool IsOnline
        {
            get
            {
                return base.IsOnline;
            }
            set
            {
                base.IsOnline = value;
            }
        }

        /// <summary>
        /// These three methods return an empty string without contacting the device.
        /// </summary>
        public string GetSerinalNumber()
        {
            return string.Empty;
        }

        public string GetName()
        {
            return string.Empty;
        }

        public string GetVersion()
        {
            return string.Empty;
        }

        protected override void OnPrintTaskBegin(PrintTask printTask)
        {
            base.OnPrintTaskBegin(printTask);
        }

        protected override PrinterError Send(byte[] data)
        {
            bool succeed = UsbDevice.Write(data, 20000);
            if (succeed)
                return PrinterError.NoError;
            else
                return PrinterError.Offlined;
        }

    }
}
