/*
 * Builds print jobs for a USB label printer and reads its status. Print opens the device, gets a
 * list of packages from GetPrintDataList, sends them and closes the device. GetPrintDataList first
 * adjusts the item with GetActualPrintItem. ImageToPrintContent then puts settings commands in
 * front of a 1-bit raster from GetImageData, which locks the bitmap as 24-bit RGB and packs eight
 * pixels per byte, leftmost pixel in the high bit. The query methods write one command each and
 * parse the reply for the model, ribbon color or status flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Print.Printers.Categorys
{
	/// <summary>
	/// 美松
	/// </summary>
	public class MeiSongPrinter : USBPrinter
	{
		public MeiSongPrinter(string vPath)
			: base(vPath)
		{

		}

		/// <summary>
		/// Bit masks for pixel positions 0 to 7 within a raster byte: position 0 is the leftmost
		/// pixel and maps to the high bit.
		/// </summary>
		int[] valueArr = new int[] { 0x80, 0x40, 0x20, 0x10, 0x8, 0x4, 0x2, 0x1 };

		#region 重载

		//美松打印机需要发送2条命令
		protected override void InitializeDefaultProperty()
		{
			base.InitializeDefaultProperty();
			DefaultName = "T32Series";
			MaxPrintWidth = 320;
			MinLabelHeight = 60;
			MinLabelWidth = 60;
			MaxLabelHeight = 2000;
			MaxLabelWidth = 2000;
			IconPath = "pack://application:,,,/Print;component/Images/T3200.png";
			PixelCountPerMM = 8;
			PrintCmdMode = PrintCmdMode.Custom;
		}

		protected static readonly byte[] MS_GetPrinterType = new byte[] { 0x12, 0x53, 0x41, 0x1B, 0x40 };
		/// <summary>
		/// 获取打印机类型
		/// </summary>
		/// <returns></returns>
		public static int? GetPrinterType(USB.IUsbDevice device, int maxTryCount = 10)
		{
			// The loop asks again only while WriteAndRead returns null, waiting 100 ms before each
			// retry, for up to maxTryCount more requests. A reply of exactly four bytes ends the
			// loop, and its fourth byte is returned as the type code; any other outcome gives
			// null.
			var buffer = device.WriteAndRead(MS_GetPrinterType, 500);
			for (int i = 0; i < maxTryCount; i++)
			{
				if (buffer == null)
				{
					System.Threading.Thread.Sleep(100);
					buffer = device.WriteAndRead(MS_GetPrinterType, 500);
				}
				if (buffer != null && buffer.Length == 4)
					break;
			}

			if (buffer != null && buffer.Length == 4)
				return buffer[3];

			return null;
		}

		protected override PrinterError Print(PrintItem printItem)
		{
			// The device stays open for the whole job, so every package is written in one session.
			UsbDevice.Open();
			var lst = GetPrintDataList(printItem);
			var rtn = Send(lst);
			UsbDevice.Close();
			return rtn;
		}


		protected override PrinterError Send(byte[] data)
		{
			// A write that does not succeed within the 60 s timeout is reported as Offlined, the
			// only error this method returns.
			var isOk = UsbDevice.Write(data, 60000);
			if (isOk)
				return PrinterError.NoError;
			else
				return PrinterError.Offlined;
		}

		public override List<byte[]> GetPrintDataList(PrintItem printItem)
		{
			printItem = GetActualPrintItem(printItem);
			return ImageToPrintContent(printItem.Image, printItem.Density, printItem.Speed, printItem.PagerGapType);
		}

		/// <summary>
		/// 获取实际速度档次
		/// </summary>
		/// <param name="speed">传入速度</param>
		/// <returns></returns>
		public override int GetActualSpeed(int speed)
		{
			// A requested speed of 3 becomes 6.
			return speed * 2;
		}

		/// <summary>
		/// 获取实际浓度档次
		/// </summary>
		/// <param name="density">传入浓度</param>
		/// <returns></returns>
		public override int GetActualDensity(int density)
		{
			//美松15档击穿
			return (int)System.Math.Round(density * 100.0 / 15);
		}

		protected virtual byte GetDefaultOffset()
		{
			// Used as the value of the 0x1a 0x37 setting in ImageToPrintContent, and subclasses
			// can override it.
			return 150;
		}

		/// <summary>
		/// 将打印图像转为打印数据
		/// </summary>
		/// <param name="bmp"></param>
		/// <param name="density"></param>
		/// <param name="speed"></param>
		/// <param name="paperGapType"></param>
		/// <returns></returns>
		protected virtual List<byte[]> ImageToPrintContent(Bitmap bmp, int density, int speed, PaperGapType paperGapType)
		{
			List<byte[]> lstCmds = new List<byte[]>();
			List<byte> lstAll = new List<byte>();

			// The casts keep only the low byte, so density and speed must already fit in 0–255.
			byte byteDensity = (byte)density;
			byte byteSpeed = (byte)speed;
			byte byteNextPaper = 1;

			// The first package holds, in order: reset, speed, density, offset, the 0x1a 0x38–0x3a
			// settings, 0x1b 0x4a 0x01, the raster block and FinishCmd. A second package with only
			// the reset command follows.
			lstAll.AddRange(GetInitailzeCmd());
			lstAll.AddRange(new byte[] { 0x1a, 0x33, byteSpeed });
			lstAll.AddRange(new byte[] { 0x1a, 0x35, byteDensity });
			lstAll.AddRange(new byte[] { 0x1a, 0x37, GetDefaultOffset() });
			lstAll.AddRange(new byte[] { 0x1a, 0x38, byteNextPaper, 0x1a, 0x39, 0, 0x1a, 0x3a, 0 });
			lstAll.AddRange(new byte[] { 0x1b, 0x4a, 0x01 });
			lstAll.AddRange(GetImageData(bmp));
			lstAll.AddRange(FinishCmd);
			lstCmds.Add(lstAll.ToArray());
			lstCmds.Add(InitailizeCmd);

			return lstCmds;
		}


		protected static readonly byte[] InitailizeCmd = new byte[] { 0x1B, 0x40 };
		protected static readonly byte[] FinishCmd = new byte[] { 0x1D, 0x56, 0x42, 0 };

		protected virtual byte[] GetInitailzeCmd()
		{
			// Subclasses can replace the opening reset. The trailing package in
			// ImageToPrintContent still uses InitailizeCmd.
			return InitailizeCmd;
		}

        protected static readonly byte[] PrintOnlyCmd = new byte[] { 0x1a, 0x23, 0x09 };
        protected static readonly byte[] PrintAndCarvingCmd = new byte[] { 0x1a, 0x23, 0x0d };
        protected static readonly byte[] CarvingOnlyCmd = new byte[] { 0x1a, 0x23, 0x05 };


		/// <summary>
		/// 获取图像分段（每80行数据拆分成一个段）
		/// </summary>
		/// <param name="source">源位图</param>
		/// <returns></returns>
		protected List<Bitmap> GetBitmaps(Bitmap source, int maxRow = 80)
		{
			List<Bitmap> lstBP = new List<Bitmap>();
			// An image no taller than maxRow is returned as the only element, uncloned. A taller
			// one is cut top to bottom: height 200 with maxRow 80 gives clones of 80, 80 and 40
			// rows.
			if (source.Height <= maxRow)
			{
				lstBP.Add(source);
				return lstBP;
			}
			for (int row = 0; row < source.Height; row += maxRow)
			{
				int start = row;
				int end = row + maxRow;
				if (end > source.Height)
					end = source.Height;

				int cutHeight = end - start;

				var bitmap = source.Clone(new Rectangle(0, row, source.Width, cutHeight), source.PixelFormat);
				lstBP.Add(bitmap);
			}
			return lstBP;
		}

		/// <summary>
		/// 获取图像数据
		/// </summary>
		/// <param name="source"></param>
		/// <param name="targetColor"></param>
		/// <returns></returns>
		protected byte[] GetImageData(Bitmap source, Color? targetColor = null)
		{
			List<byte> lstBytes = new List<byte>();

			lstBytes.AddRange(new byte[] { 0x1d, 0x76, 0x30, 0x0 });
			int widthBytes = (int)Math.Ceiling(source.Width / 8.0);
			// Width in bytes is rounded up to even and sent before the height, each low byte
			// first. A 100-pixel-wide, 300-row image needs ceil(12.5) = 13 bytes, padded to 14, so
			// the header carries 14, 0, 44, 1.
			if (widthBytes % 2 != 0)
				widthBytes++; //必须为偶数

			var byteXL = widthBytes % 256;
			var byteXH = widthBytes / 256;
			var byteYL = source.Height % 256;
			var byteYH = source.Height / 256;
			lstBytes.Add((byte)byteXL);
			lstBytes.Add((byte)byteXH);
			lstBytes.Add((byte)byteYL);
			lstBytes.Add((byte)byteYH);
			lstBytes.AddRange(ImageToPrintData(source, targetColor));
			return lstBytes.ToArray();
		}


		protected List<byte> ImageToPrintData(Bitmap bmp, Color? targetColor = null)
		{
			if (bmp == null)
				return null;

			int width = bmp.Width;
			int height = bmp.Height;
			int tWidth = (int)Math.Ceiling(width / 8.0);
			if (tWidth % 2 != 0) { tWidth++; } //打印宽度为8的倍数，该值必须为偶数
			// Locking as Format24bppRgb gives three bytes per pixel whatever the source format.
			// The unsafe loops rely on this when they step currIndex by 3.
			var data = bmp.LockBits(new Rectangle(0, 0, width, height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

			List<byte> lstBytes = null;
			if (targetColor != null)
			{
				// With a target color, only exact RGB matches become printed dots. Without one,
				// dark pixels do.
				lstBytes = GetImageData(bmp, tWidth, height, data, targetColor.Value);
			}
			else
			{
				lstBytes = GetImageData(bmp, tWidth, height, data);
			}
			bmp.UnlockBits(data);
			data = null;
			GC.Collect();
			GC.WaitForPendingFinalizers();
			GC.Collect();
			return lstBytes;
		}


		unsafe private List<byte> GetImageData(Bitmap bmp, int x, int y, System.Drawing.Imaging.BitmapData data)
		{
			List<byte> lstByteList = new List<byte>();
			// Each row emits exactly x bytes. The inner loop stops at the bitmap width, so the
			// padding byte for an even width stays zero and unused low bits of a partial byte stay
			// clear. ptr moves by Stride because rows can be padded in memory.
			byte* ptr = (byte*)(data.Scan0);
			for (int i = 0; i < y; i++)
			{
				int currIndex = 0;
				int currX = 0;
				for (int j = 0; j < x; j++)
				{
					int bwValue = 0;
					for (int k = 0; k < 8 && currX < bmp.Width; k++)
					{
						currX++;
						// Only the first byte of each pixel, the blue channel, is tested. A value
						// below 150 sets the bit, which means a printed dot.
						if (ptr[currIndex] < 150)
						{
							bwValue += valueArr[k];
						}

						currIndex += 3;
					}
					lstByteList.Add((byte)bwValue);
				}
				ptr = ptr + data.Stride;
			}

			return lstByteList;
		}

		/// <summary>
		/// 获取指定颜色的图像数据
		/// </summary>
		/// <param name="bmp"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="data"></param>
		/// <param name="targetColor"></param>
		/// <returns></returns>
		unsafe private List<byte> GetImageData(Bitmap bmp, int x, int y, System.Drawing.Imaging.BitmapData data, Color targetColor)
		{
			List<byte> lstByteList = new List<byte>();
			byte* ptr = (byte*)(data.Scan0);
			for (int i = 0; i < y; i++)
			{
				int currIndex = 0;
				int currX = 0;
				for (int j = 0; j < x; j++)
				{
					int bwValue = 0;
					for (int k = 0; k < 8 && currX < bmp.Width; k++)
					{
						currX++;
						// Format24bppRgb memory holds blue, green, red in that order.
						int b = ptr[currIndex];
						int g = ptr[currIndex + 1];
						int r = ptr[currIndex + 2];
						if (r == targetColor.R && g == targetColor.G && b == targetColor.B)
						{
							bwValue += valueArr[k];
						}
						currIndex += 3;
					}
					lstByteList.Add((byte)bwValue);
				}
				ptr = ptr + data.Stride;
			}
			return lstByteList;
		}


		#region 获取打印条状态

		protected static readonly byte[] GetPrinterRibbonColrCmd = new byte[] { 0x1D, 0x49, 0x36, 0x22 };
		public Color? GetPrinterRibbonColor()
		{
			// The reply must start with 0x81. Its second byte picks one of six colors, and any
			// other value, a short reply or no reply gives null.
			var result = UsbDevice.WriteAndRead(GetPrinterRibbonColrCmd, 2000);

			if (result != null && result.Length >= 2)
			{
				if (result[0] == 0x81)
				{
					switch (result[1])
					{
						case 0x0B:
							return Color.Black;
						case 0x0C:
							return Color.Red;
						case 0x0D:
							return Color.Blue;
						case 0x0E:
							return Color.Green;
						case 0x0F:
							return Color.White;
						case 0x10:
							return Color.Yellow;
					}
				}
			}
			return null;
		}

		protected static readonly byte[] GetPrinterStateCmd = new byte[] { 0x10, 0x04, 0x04 };

		/// <summary>
		/// 获取打印机状态，暂时没有用到。如果需要了解，请看文档
		/// </summary>
		/// <returns></returns>
		public PrinterStateInfo GetPrinterState()
		{
			var result = UsbDevice.WriteAndRead(GetPrinterStateCmd, 2000);

			if (result != null && result.Length >= 2)
			{
				PrinterStateInfo info = new PrinterStateInfo();
				// BitArray counts from the least significant bit of the first byte, so bits 7 and
				// 15 are the high bits of the first two reply bytes. Both must be set, or the
				// reply is rejected.
				var bitArr = new BitArray(result);
				if (!bitArr[7] || !bitArr[15])
					return null;

				info.IsOutOfPaper = bitArr[0];
				info.IsOverHeat = bitArr[1];
				info.IsPrintHeaderError = bitArr[2];

				// Bits 3 and 4 form a two-bit code: 0 idle, 1 busy, 2 print finished, 3 carve
				// finished. Only the flag for that code is set.
				int stateCode = 0;
				if (bitArr[3])
					stateCode += 1;
				if (bitArr[4])
					stateCode += 2;
				switch (stateCode)
				{
					case 0:
						info.IsBusy = false;
						break;
					case 1:
						info.IsBusy = true;
						break;
					case 2:
						info.IsPrintFinished = true;
						break;
					case 3:
						info.IsCarveFinished = true;
						break;
				}

				info.IsLidOpened = bitArr[5];
				return info;
			}

			return null;
		}
		#endregion

		#endregion
	}
}
