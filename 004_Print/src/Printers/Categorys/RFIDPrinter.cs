/*
 * Drives a label printer that also encodes RFID tags, using binary USB packages that begin with a
 * fixed three-byte header. Print waits for the device to be idle and moves the media to the RFID
 * area. It then waits again, reads the tag's EPC for ISO18K6C items, writes the item's data to the
 * tag and passes the item to the base class to print. GetPackage builds every request, and
 * GetError reads each reply's status byte and records failures in LastError. GetState decodes the
 * status bits that WaitUntilIdle polls, and static helpers probe a USB device for this protocol
 * and read its name.
 */
using Print.RFID;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using USB;

namespace Print.Printers.Categorys
{
    public class RFIDPrinter : PTCustomPrinter
    {
        /// <summary>
        /// Polling interval in milliseconds for WaitUntilIdle; with the default 30000 ms timeout
        /// this allows at most 100 polls.
        /// </summary>
        const int _waitTimeSpan = 300;
        /// <summary>
        /// Every request built by GetPackage starts with these bytes, and IsRFIDPackage tests
        /// replies for the same prefix.
        /// </summary>
        static readonly byte[] RFIDDataPackageHeader = new byte[] { 0x1D, 0x28, 0x4C };
        /// <summary>
        /// In the layout GetPackage builds, index 7 is the first byte after the header (0-2), the
        /// two length bytes (3-4), FN (5) and the command (6); GetError reads the reply's status
        /// there.
        /// </summary>
        const int RFIDErrorIndex = 7;
        /// <summary>
        /// Set by GetError on any status other than NoError, and cleared by GetState after a
        /// successful reply.
        /// </summary>
        RFIDError? _lastRFIDError = null;
        /// <summary>
        /// First byte of a successful reply to the factory commands used by GetPrinterName.
        /// </summary>
        const byte OK = 0x4F;
        /// <summary>
        /// Placed before the command byte in every package.
        /// </summary>
        const byte FN = 0x55;

        public RFIDPrinter(string vPath)
            : base(vPath)
        {
        }

        /// <summary>
        /// The paper gap type is sent only when the item does not request an RFID write; density
        /// and speed are set for every task.
        /// </summary>
        protected override void OnPrintTaskBegin(PrintTask printTask)
        {
            var item = printTask.PrintItem;
            if (item != null && item.WriteRFID)
            {
            }
            else
            {
                SetPaperType(printTask.PrintItem.PagerGapType);
            }
            SetPrintDensity(printTask.PrintItem.Density);
            SetPrintSpeed(printTask.PrintItem.Speed);
        }
        /// <summary>
        /// Items without WriteRFID, or with null or empty RFIDData, go straight to base.Print. Each
        /// failing step returns GetLastError().Value, so the error recorded by GetState or GetError
        /// becomes the result. For RFID types other than ISO18K6C the media still moves to the RFID
        /// area, but no tag data is written.
        /// </summary>
        protected override PrinterError Print(PrintItem printItem)
        {
            if (printItem.WriteRFID && printItem.RFIDData != null && printItem.RFIDData.Length > 0)
            {
                // 先等待空闲
                if (!WaitUntilIdle())
                {
                    return GetLastError().Value;
                }

                // 再去只能区
                if (!GoToFFIDArea())
                {
                    return GetLastError().Value;
                }

                // 再等待空闲
                if (!WaitUntilIdle())
                {
                    return GetLastError().Value;
                }

                // 再写RFID
                if (printItem.RFIDType == global::RFID.RFIDType.ISO18K6C)
                {
                    // EPC of the tag in range, or null if the inventory command reports an error
                    // or no record fits.
                    var epcData = ContinuousInventory();
                    Utils.LogUtil.Debug("EPC.Length:" + (epcData == null ? "0" : epcData.Length.ToString()));
                    if (epcData != null)
                    {
                        byte[] data = printItem.RFIDData;
                        // Short data is padded with zeros to one byte less than the EPC. For
                        // example, 4 data bytes with a 12-byte EPC give an 11-byte array whose
                        // last 7 bytes are 0.
                        if (printItem.RFIDData.Length < (epcData.Length - 1))
                        {
                            int length = epcData.Length - 1;
                            data = new byte[length];
                            printItem.RFIDData.CopyTo(data, 0);
                        }

                        // 备用分页方式
                        if (!WriteRFIDData_ISO18K6C(data, printItem.RFIDPosition))
                        {
                            return GetLastError().Value;
                        }
                    }
                    else
                    {
                        if (!WriteRFIDData_ISO18K6C(printItem.RFIDData, printItem.RFIDPosition))
                        {
                            return GetLastError().Value;
                        }
                    }
                }
                // The tag write is done or skipped by this point; the image itself is printed by
                // the base class.
                return base.Print(printItem);
            }
            else
            {
                return base.Print(printItem);
            }
        }

        /// <summary>
        /// Returns true as soon as GetState reports Idle, and false at once on Pause or Error.
        /// Working and both buffer-full states keep polling every _waitTimeSpan ms until timeOut
        /// passes, which also returns false. Only sleep time is counted, not the up to 2000 ms that
        /// each GetState read may take.
        /// </summary>
        bool WaitUntilIdle(int timeOut = 30000)
        {
            int elapsed = 0;
            while (elapsed < timeOut)
            {
                var state = GetState();
                switch (state)
                {
                    case RFIDState.Idle:
                        return true;
                    case RFIDState.Working:
                        break;
                    case RFIDState.Pause:
                        return false;
                    case RFIDState.RFIDWriteBufferFullyUsed:
                    case RFIDState.BufferFullyUsed:
                        break;
                    case RFIDState.Error:
                        return false;
                }
                elapsed += _waitTimeSpan;
                System.Threading.Thread.Sleep(_waitTimeSpan);
            }
            return false;
        }

        /// <summary>
        /// Convenience overloads that cast the command enum to its byte and wrap a single argument
        /// in an array.
        /// </summary>
        protected static byte[] GetPackage(RFIDCommands command)
        {
            return GetPackage((byte)command, (byte[])null);
        }
        protected static byte[] GetPackage(RFIDCommands command, byte arg)
        {
            return GetPackage((byte)command, new byte[] { arg });
        }
        protected static byte[] GetPackage(RFIDCommands command, byte[] args)
        {
            return GetPackage((byte)command, args);
        }

        protected static byte[] GetPackage(byte command)
        {
            return GetPackage(command, (byte[])null);
        }
        /// <summary>
        /// Layout is the 3-byte header, a 16-bit length (low byte, then high), FN, the command,
        /// then the parameters. The length counts FN and the command plus the parameters. For
        /// example, one argument gives length 3, sent as 0x03, 0x00, in an 8-byte package. A null
        /// or empty parameter array adds nothing.
        /// </summary>
        protected static byte[] GetPackage(byte command, byte[] parameters)
        {
            var package = new List<byte>();
            int dataLength = 2;
            if (parameters != null)
            {
                dataLength += parameters.Length;
            }
            int pL = dataLength % 256;
            int pH = dataLength / 256;

            package.AddRange(RFIDDataPackageHeader);
            package.Add((byte)pL);
            package.Add((byte)pH);
            package.Add(FN);
            package.Add(command);
            if (parameters != null && parameters.Length > 0)
            {
                package.AddRange(parameters);
            }
            return package.ToArray();
        }

        /// <summary>
        /// A null reply, or one of 7 bytes or fewer, yields UnknowError without touching LastError.
        /// A non-zero status is stored in _lastRFIDError and in LastError as 1000 plus its value,
        /// so RFID status n becomes PrinterError 1000 + n.
        /// </summary>
        protected RFIDError GetError(byte[] response)
        {
            if (response != null && response.Length > RFIDErrorIndex)
            {
                var error = (RFIDError)response[RFIDErrorIndex];
                if (error != RFIDError.NoError)
                {
                    _lastRFIDError = error;
                    LastError = (PrinterError)(1000 + (int)error);
                }
                return error;
            }
            return RFIDError.UnknowError;
        }

        /// <summary>
        /// Error bits are tested before the buffer and busy bits, so a fault is reported even while
        /// the printer is working. Bytes 8 to 10 are read, so a successful reply needs at least 11
        /// bytes. BitArray index 0 is the least significant bit; for example, bitArray1[2] is mask
        /// 0x04 of byte 8.
        /// </summary>
        protected RFIDState GetState()
        {
            var data = GetPackage(RFIDCommands.GetState);
            var response = UsbDevice.WriteAndRead(data, 2000);
            var error = GetError(response);
            if (error != RFIDError.NoError)
            {
                return RFIDState.Error;
            }

            // A successful status read clears the remembered RFID error.
            _lastRFIDError = null;

            var bitArray1 = new System.Collections.BitArray(new byte[] { response[8] });
            if (bitArray1[2])
            {
                LastError = PrinterError.OutOfPaper;
                return RFIDState.Error;
            }
            if (bitArray1[3])
            {
                LastError = PrinterError.PrinterEngineError;
                return RFIDState.Error;
            }
            if (bitArray1[4])
            {
                LastError = PrinterError.PrinterHeaderUnLocked;
                return RFIDState.Error;
            }
            var bitArray2 = new System.Collections.BitArray(new byte[] { response[9] });
            if (bitArray2[3])
            {
                LastError = PrinterError.OutOfCarbonRibbon;
                return RFIDState.Error;
            }
            if (bitArray2[4])
            {
                LastError = PrinterError.PrintCanceled;
                return RFIDState.Error;
            }
            if (bitArray2[5])
            {
                LastError = PrinterError.WriteRFIDFailed;
                return RFIDState.Error;
            }
            // Bit 6 of byte 9, or a free-space count of zero in byte 10, reports a full buffer,
            // which WaitUntilIdle treats as still busy.
            if (bitArray2[6])
            {
                return RFIDState.BufferFullyUsed;
            }
            var bufferFreeSpace = response[10];
            if (bufferFreeSpace == 0)
            {
                return RFIDState.BufferFullyUsed;
            }
            // Bit 0 of byte 8 marks a job in progress; with no flag set, the printer counts as
            // idle.
            if (bitArray1[0])
            {
                return RFIDState.Working;
            }

            return RFIDState.Idle;
        }

        /// <summary>
        /// Success means only that the reply's status byte is NoError; this method does not wait
        /// for the move, so Print calls WaitUntilIdle afterwards.
        /// </summary>
        protected bool GoToFFIDArea()
        {
            var data = GetPackage(RFIDCommands.GotoRFIDArea);
            var response = UsbDevice.WriteAndRead(data, 2000);
            return GetError(response) == RFIDError.NoError;
        }
        /// <summary>
        /// Sends without reading a reply, using a 10-second write timeout.
        /// </summary>
        protected void BackToPrintStartPosition()
        {
            var data = GetPackage(RFIDCommands.BackToPrintStartPosition);
            UsbDevice.Write(data, 10000);
        }
        /// <summary>
        /// CancelPrint and ContinuePrint send the same Print command, with argument 0x01 to cancel
        /// and 0x00 to continue.
        /// </summary>
        public void CancelPrint()
        {
            var data = GetPackage(RFIDCommands.Print, 0x01);
            UsbDevice.Write(data, 10000);
        }
        public void ContinuePrint()
        {
            var data = GetPackage(RFIDCommands.Print, 0x00);
            UsbDevice.Write(data, 10000);
        }

        /// <summary>
        /// Probes a device with a GetState request and checks only that the reply starts with the
        /// package header; the status content is not examined.
        /// </summary>
        public static bool IsRFIDPrinter(IUsbDevice usbDevice)
        {
            var data = GetPackage(RFIDCommands.GetState);
            var response = usbDevice.WriteAndRead(data, 2000);
            return IsRFIDPackage(response);
        }

        /// <summary>
        /// Parameters are the four memBank bytes, the position's enum value as start address, and
        /// two selection bytes whose first is 0x02 for EPC and 0x00 otherwise. The word count
        /// follows (low, then high), then the data. A word is two bytes, so 12 bytes give count 6
        /// (0x06, 0x00); an odd last byte is sent but not counted.
        /// </summary>
        protected bool WriteRFIDData_ISO18K6C(byte[] data, global::RFID.RFIDPosition position)
        {
            byte[] memBank = new byte[] { 0x00, 0x00, 0x00, 0x01 };
            byte startAddressByte = (byte)position;
            byte[] cardSelection = new byte[] { 0x00, 0x01 };
            if (position == global::RFID.RFIDPosition.EPC)
            {
                cardSelection[0] = 0x02;
            }
            int wordCount = data.Length / 2;
            int highByte = wordCount / 0x100;
            int lowByte = wordCount % 0x100;
            var dataList = new List<byte>();
            dataList.AddRange(memBank);
            dataList.Add(startAddressByte);
            dataList.AddRange(cardSelection);
            dataList.Add((byte)lowByte);
            dataList.Add((byte)highByte);
            dataList.AddRange(data);
            var package = GetPackage(RFIDCommands.WriteTagInfo, dataList.ToArray());
            var response = UsbDevice.WriteAndRead(package, 2000);
            return GetError(response) == RFIDError.NoError;
        }

        /// <summary>
        /// Half the string length rounded up; for example, 5 characters give 3.
        /// </summary>
        static int GetLength(string content)
        {
            return (int)Math.Ceiling((double)content.Length / 2);
        }

        /// <summary>
        /// Uses the same parameter layout as WriteRFIDData_ISO18K6C but sends no data, and length
        /// is taken directly as the word count. The raw reply is returned without checking its
        /// status byte.
        /// </summary>
        protected byte[] ReadRFIDData_ISO18K6C(global::RFID.RFIDPosition position, int length = 4)
        {
            byte[] memBank = new byte[] { 0x00, 0x00, 0x00, 0x01 };
            byte startAddressByte = (byte)position;
            byte[] cardSelection = new byte[] { 0x00, 0x01 };
            if (position == global::RFID.RFIDPosition.EPC)
            {
                cardSelection[0] = 0x02;
            }
            int wordCount = length;
            int highByte = wordCount / 0x100;
            int lowByte = wordCount % 0x100;
            var dataList = new List<byte>();
            dataList.AddRange(memBank);
            dataList.Add(startAddressByte);
            dataList.AddRange(cardSelection);
            dataList.Add((byte)lowByte);
            dataList.Add((byte)highByte);
            var package = GetPackage(RFIDCommands.ReadTagInfo, dataList.ToArray());
            var response = UsbDevice.WriteAndRead(package, 2000);
            return response;
        }

        /// <summary>
        /// Parameters are 0x01, 0x20, 0x00, the EPC length in bits (low, then high) and the EPC
        /// bytes. For example, a 12-byte EPC gives 96 bits, sent as 0x60, 0x00. A null EPC returns
        /// false without sending anything.
        /// </summary>
        protected bool SetRFIDFilter(byte[] epcData)
        {
            //存储区
            if (epcData != null)
            {
                byte m = 0x20;
                int epclength = epcData.Length * 8;
                byte n = 0x01;
                var dataList = new List<byte>();
                dataList.Add(n);
                dataList.AddRange(new byte[] { m, 0x00 });
                int highByte = epclength / 0x100;
                int lowByte = epclength % 0x100;
                dataList.Add((byte)lowByte);
                dataList.Add((byte)highByte);
                dataList.AddRange(epcData);
                var package = GetPackage(RFIDCommands.FilterSet, dataList.ToArray());
                var response = UsbDevice.WriteAndRead(package, 2000);
                return GetError(response) == RFIDError.NoError;
            }
            return false;
        }
        /// <summary>
        /// Builds the same parameters as WriteRFIDData_ISO18K6C but sends FilterTagWrite.
        /// </summary>
        protected bool FilterWrite(byte[] data, global::RFID.RFIDPosition position)
        {
            byte[] memBank = new byte[] { 0x00, 0x00, 0x00, 0x01 };
            byte startAddressByte = (byte)position;
            byte[] cardSelection = new byte[] { 0x00, 0x01 };
            if (position == global::RFID.RFIDPosition.EPC)
            {
                cardSelection[0] = 0x02;
            }
            int wordCount = data.Length / 2;
            int highByte = wordCount / 0x100;
            int lowByte = wordCount % 0x100;
            var dataList = new List<byte>();
            dataList.AddRange(memBank);
            dataList.Add(startAddressByte);
            dataList.AddRange(cardSelection);
            dataList.Add((byte)lowByte);
            dataList.Add((byte)highByte);
            dataList.AddRange(data);
            var package = GetPackage(RFIDCommands.FilterTagWrite, dataList.ToArray());
            var response = UsbDevice.WriteAndRead(package, 2000);
            return GetError(response) == RFIDError.NoError;
        }
        /// <summary>
        /// Walks records starting at offset 8. Each record is a skipped byte, a byte turned into a
        /// length by GetEPCLength, that many EPC bytes, and one more skipped byte. Only the last
        /// record is kept. For example, a 24-byte reply with 0x30 at index 9 gives length 12: bytes
        /// 10 to 21 are copied, s ends at 23 and the loop stops.
        /// </summary>
        protected byte[] ContinuousInventory()
        {
            var data = GetPackage(RFIDCommands.TagContinuousInventory, 0x15);
            var response = UsbDevice.WriteAndRead(data, 2000);
            RFIDError error = GetError(response);
            if (error == RFIDError.NoError)
            {
                int s = 8;

                byte[] epc = null;
                while (s < response.Length - 1)
                {
                    //EPC
                    int length = GetEPCLength(response[s + 1]);
                    s += 2;
                    byte[] epcData = new byte[length];
                    for (int i = 0; i < length; i++)
                    {
                        epcData[i] = response[s];
                        s++;
                    }
                    s++;

                    epc = epcData;
                }
                return epc;
            }
            return null;
        }

        /// <summary>
        /// Integer division by 4; for example, 0x30 (48) gives 12.
        /// </summary>
        static int GetEPCLength(byte byteValue)
        {
            //PC的Bit4-0表示长度
            return byteValue / 4;
        }

        /// <summary>
        /// Two-step exchange: the factory-enable reply must begin with OK before the name request
        /// is sent. The name is the 16 bytes at offset 45 of the second reply, decoded as ASCII
        /// without trimming, so that reply needs at least 61 bytes. Any failed step returns null.
        /// </summary>
        public static string GetPrinterName(IUsbDevice usbDevice)
        {
            //先启用打印机进入命令模式
            var enable = CustomCommandBytes.FactoryEnableCmd;
            var enableData = usbDevice.WriteAndRead(enable, 2000);
            if (enableData != null && enableData.Length >= 1 && enableData[0] == OK)//打开成功
            {
                //读椐名称
                var getNameCommand = CustomCommandBytes.Get6068NameCmd;
                var data = usbDevice.WriteAndRead(getNameCommand, 2000);
                if (data != null && data.Length > 0 && data[0] == OK)
                {
                    byte[] temp = new byte[16];
                    Array.Copy(data, 45, temp, 0, temp.Length);
                    return Encoding.ASCII.GetString(temp);
                }
                return null;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// True only when the package is at least 3 bytes long and begins with
        /// RFIDDataPackageHeader; later bytes are not checked.
        /// </summary>
        public static bool IsRFIDPackage(byte[] package)
        {
            if (package != null && package.Length >= RFIDDataPackageHeader.Length)
            {
                for (int i = 0; i < RFIDDataPackageHeader.Length; i++)
                {
                    if (RFIDDataPackageHeader[i] != package[i])
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
    }
}
