/*
 * Drives a USB printer that takes a label-parameter header followed by one command per raster row.
 * GetActualPrintItem copies, rotates and scales the image into printer dots and places it by
 * PrintPosition. GetPrintData packs the bitmap from GetActualPrintBitmap into a single command
 * buffer. Send writes the packages and polls WaitForPrinterReady between them. Status polling and
 * OnError record failures in LastError, which Send and GetLastError report.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace Print.Printers.Categorys
{
	/// <summary>
	/// 客户打印机
	/// </summary>
	public class PTCustomPrinter : USBPrinter
	{
		/// <summary>
		/// Null until the first GetMaxBufferSize call. After that it holds the device reply or the
		/// fallback, so the device is asked at most once per instance.
		/// </summary>
		protected int? _maxBufferSize = null;
		public PTCustomPrinter(string vPath)
			: base(vPath)
		{
		}

		protected override void InitializeDefaultProperty()
		{
			base.InitializeDefaultProperty();
			MaxPrintWidth = 60;
			PrintCmdMode = PrintCmdMode.Custom;
		}

		protected override void OnPrintTaskBegin(PrintTask printTask)
		{
			base.OnPrintTaskBegin(printTask);
		}

		/// <summary>
		/// 获取该打印机最大的缓冲区大小
		/// </summary>
		public int GetMaxBufferSize()
		{
			if (this._maxBufferSize != null)
				return _maxBufferSize.Value;

			// The reply must be exactly two bytes, low byte first: 0x00, 0x20 gives 8192. Any
			// other reply, or none, caches 5612.
			var reply = UsbDevice.WriteAndRead(CustomCommandBytes.GetBufferSize, 2000);
			if (reply == null || reply.Length != 2)
				this._maxBufferSize = 5612; //设置个默认值
			else
			  this._maxBufferSize = reply[0] + reply[1] * 0X100;

			return this._maxBufferSize.Value;
		}

		/// <summary>
		/// 获取最后一次错误信息
		/// </summary>
		/// <returns></returns>
		public override PrinterError? GetLastError()
		{
			return LastError;
		}

		public override PrintItem GetActualPrintItem(PrintItem printItem)
		{
			PrintItem actualPrintItem = new PrintItem();
			actualPrintItem.Image = new Bitmap(printItem.Image);

			actualPrintItem.Density = printItem.Density;
			actualPrintItem.Speed = printItem.Speed;
			actualPrintItem.PagerGapType = printItem.PagerGapType;
			//mm
			actualPrintItem.Width = printItem.Width;
			actualPrintItem.MarginLeft = printItem.MarginLeft;
			actualPrintItem.MarginTop = printItem.MarginTop;
			actualPrintItem.Height = printItem.Height;
			// Quarter turns swap Width and Height so the sizes below match the rotated image. A
			// half turn keeps them.
			if (printItem.Direction == PrintDirection.Rotate270)
			{
				actualPrintItem.Image.RotateFlip(RotateFlipType.Rotate270FlipNone);
				actualPrintItem.Width = printItem.Height;
				actualPrintItem.Height = printItem.Width;
			}
			else if (printItem.Direction == PrintDirection.Rotate90)
			{
				actualPrintItem.Image.RotateFlip(RotateFlipType.Rotate90FlipNone);
				actualPrintItem.Width = printItem.Height;
				actualPrintItem.Height = printItem.Width;
			}
			else if (printItem.Direction == PrintDirection.Rotate180)
			{
				actualPrintItem.Image.RotateFlip(RotateFlipType.Rotate180FlipNone);
			}

			var newWidth = (int)Math.Ceiling(actualPrintItem.Width * PixelCountPerMM);
			var newHeight = (int)Math.Ceiling(actualPrintItem.Height * PixelCountPerMM);

			// If the label plus left margin is wider than MaxPrintWidth, right placement is
			// skipped and the image is placed as for the left side.
			var noFormat = actualPrintItem.Width + actualPrintItem.MarginLeft > MaxPrintWidth;
			var newXMargin = (int)(actualPrintItem.MarginLeft * PixelCountPerMM);
			var newYMargin = (int)Math.Ceiling(actualPrintItem.MarginTop * PixelCountPerMM);

			if (PrintPosition == PrintPosition.Left || noFormat)
			{
				var imageBitmap = Utils.ImageUtil.ResizeAndTranslate(actualPrintItem.Image, newWidth, newHeight, newXMargin, newYMargin); //偏移量为负数的时候表示往左偏移量个mm
				actualPrintItem.Image = CutNoPrintArea(imageBitmap, printItem.PagerGapType, 0);
			}
			else
			{
				var imageBitmap = Utils.ImageUtil.Resize(actualPrintItem.Image, newWidth, newHeight);

				// In right placement the canvas is narrowed by the left margin. rightSpace is
				// nonzero only when Width - MarginLeft exceeds MaxPrintWidth: Width 62 and
				// MarginLeft -3 give 5 mm, a shift of -5 × PixelCountPerMM pixels.
				double canvasWidth = Math.Ceiling((actualPrintItem.Width - actualPrintItem.MarginLeft) * PixelCountPerMM);
				double canvasHeight = Math.Ceiling((actualPrintItem.Height + actualPrintItem.MarginTop) * PixelCountPerMM);
				//计算右边的距离
				double rightSpace = actualPrintItem.Width - actualPrintItem.MarginLeft - MaxPrintWidth;
				if (rightSpace <= 0)
					rightSpace = 0;

				//准备打印的Image距离打印机的最右边的距离，为负数时往左移动这个值
				rightSpace = -rightSpace * PixelCountPerMM;

				imageBitmap = Utils.ImageUtil.Translate(imageBitmap, (int)canvasWidth, (int)canvasHeight, (int)rightSpace, newYMargin); //偏移量为负数的时候表示往右偏移量个mm
				actualPrintItem.Image = CutNoPrintArea(imageBitmap, printItem.PagerGapType, 0);
			}
			return actualPrintItem;
		}

		#region 指令操作

		public override void SetPaperType(PaperGapType paperType)
		{
			byte[] cmds = null;
			switch (paperType)
			{
				case PaperGapType.None:
					//连续纸
					cmds = CustomCommandBytes.SetPaperType_Continuous;
					break;
				// Hole and Unset send no command, so the printer keeps its current paper setting.
				case PaperGapType.Hole:
					//打孔纸(暂时定义为不打印)
					break;
				case PaperGapType.Gap:
					//间隙纸
					cmds = CustomCommandBytes.SetPaperType_Gap;
					break;
				case PaperGapType.Black:
					//黑标纸
					cmds = CustomCommandBytes.SetPaperType_Black;
					break;
				case PaperGapType.Unset:
					//未设置(暂定为不打印)
					break;
			}
			if (cmds != null)
				UsbDevice.Write(cmds, 10000);
		}

		public override void SetPrintDensity(int density)
		{
			var cmds = CustomCommandBytes.SetPrintDensity;
			// The value is sent zero-based: density 3 is written as 2 into the last byte of the
			// command. SetPrintSpeed does the same.
			cmds[cmds.Length - 1] = (byte)(density - 1);
			UsbDevice.Write(cmds, 10000);
		}

		public override void SetPrintSpeed(int speed)
		{
			var cmds = CustomCommandBytes.SetPrintSpeed;
			cmds[cmds.Length - 1] = (byte)(speed - 1);
			UsbDevice.Write(cmds, 10000);
		}

		public override byte[] GetPrintData(PrintItem printItem)
		{
			var actualPrintBitmap = GetActualPrintBitmap(printItem);

			#region 
			// Bytes per row is floor(width / 8), so up to seven rightmost pixels are dropped: a
			// 485-pixel width gives 60 bytes. x is written as one byte in the header and in each
			// row.
			double column = 8;
			//字节行数=点阵列数/作用域（单位像素）
			var x = (int)Math.Floor(actualPrintBitmap.Width / column);

			//row 行数
			var y = actualPrintBitmap.Height;
			//总标区数
			byte labelCount = 1;
			byte direction = 1; //0为顺时针旋转90度 1为逆时针旋转90度
			byte blackOnly = 0;
			int labelLength = actualPrintBitmap.Height; //标签长度扩展

			// Label length is the bitmap height in rows, low byte first. The offset is always
			// zero.
			var bytesLow = labelLength % 0x100;
			var bytesHigh = labelLength / 0x100;

			var offsetLow = 0; //偏移量低字节
			var offsetHigh = 0; //偏移量高字节

			#region 发送设置命令

			var lstAll = new List<byte>();
			// Header order is SetLabelParameters, length, offset, bytes per row, label-only flag,
			// label count and direction. The four-byte data length is added once the rows are
			// built.
			lstAll.AddRange(CustomCommandBytes.SetLabelParameters);
			lstAll.Add((byte)bytesLow);
			lstAll.Add((byte)bytesHigh);
			lstAll.Add((byte)offsetLow);
			lstAll.Add((byte)offsetHigh);
			lstAll.Add((byte)x);
			lstAll.Add(blackOnly);  // 0x00 (0x01为不打印加工条带，只打印标签）
			lstAll.Add(labelCount); //标签数量
			lstAll.Add(direction);

			#endregion

			var lstPrintLine = new List<byte>();
			int[] valueArr = new int[] { 0x80, 0x40, 0x20, 0x10, 0x8, 0x4, 0x2, 0x1 };

			#region 发送打印图片命令

			BitmapData data = actualPrintBitmap.LockBits(new Rectangle(0, 0, actualPrintBitmap.Width, actualPrintBitmap.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			unsafe
			{
				byte* ptr = (byte*)(data.Scan0);

				for (int i = 0; i < actualPrintBitmap.Height; i++)
				{
					// Each row is PrintLine, its byte count x, then x raster bytes.
					lstPrintLine.AddRange(CustomCommandBytes.PrintLine);
					lstPrintLine.Add((byte)x);
					var currIndex = 0;
					//按打印点阵数
					for (int j = 0; j < x; j++)
					{
						int bwValue = 0;
						for (int k = 0; k < column; k++) //水平方向取8个点
						{
							//采用多通道计算
							var r = ptr[currIndex];
							var g = ptr[currIndex + 1];
							var b = ptr[currIndex + 2];

							// A pixel stays blank only if all three channels are at least 150. Any
							// darker channel makes it a printed dot.
							if (r >= 150 && g >= 150 && b >= 150)
							{
							}
							else
							{
								bwValue += valueArr[k];
							}
							currIndex += 3;
						}
						lstPrintLine.Add((byte)bwValue);
					}
					ptr = ptr + data.Stride;
				}
			}

			#endregion

			actualPrintBitmap.UnlockBits(data);
			data = null;
			GC.Collect();
			GC.WaitForPendingFinalizers();
			GC.Collect();

			// Splits the row-data size into four bytes, written low first: 70000 (0x11170) gives
			// 112, 17, 1, 0.
			var dataLengtha = lstPrintLine.Count / 0x1000000;
			var dataLengthb = (lstPrintLine.Count - dataLengtha * 0x1000000) / 0x10000;
			var dataLengthc = (lstPrintLine.Count - dataLengtha * 0x1000000 - dataLengthb * 0x10000) / 0x100;
			var dataLengthd = lstPrintLine.Count % 0x100;

			lstAll.Add((byte)dataLengthd);
			lstAll.Add((byte)dataLengthc);
			lstAll.Add((byte)dataLengthb);
			lstAll.Add((byte)dataLengtha);

			lstAll.AddRange(lstPrintLine);

			// After the raster the paper moves to the next gap, and the printer is reset.
			lstAll.AddRange(CustomCommandBytes.GoToNextGap);

			//送完复位
			lstAll.AddRange(CustomCommandBytes.Initialize);
			return lstAll.ToArray();
			#endregion
		}
		#endregion

		protected override PrinterError Send(List<byte[]> packages)
		{
			// The first package is sent without a status check. Each later one waits up to 60 s
			// for the idle state. A failed wait returns LastError, or Offlined if none is
			// recorded. A failed write stops the loop and returns its error.
			var isFirstPackage = true;
			foreach (var package in packages)
			{
				if (isFirstPackage || WaitForPrinterReady(60 * 1000))
				{
					isFirstPackage = false;
					var sendResult = base.Send(package);
					if (sendResult != PrinterError.NoError)
						return sendResult;
				}
				else
				{
					if (LastError != null)
						return LastError.Value;
					return PrinterError.Offlined;
				}
			}
			return PrinterError.NoError;
		}

		/// <summary>
		/// 获取 状态 指令
		/// 串口打印机会更多次地不成功，增加一次次数
		/// </summary>
		/// <returns></returns>
		protected virtual int GetMaxTryGetStateCount()
		{
			// Number of extra status requests, 100 ms apart, made after a status request gets no
			// reply. Subclasses can raise it.
			return 5;
		}

		/// <summary>
		/// 等待打印机准备
		/// </summary>
		/// <returns></returns>
		public override bool WaitForPrinterReady(int timeOut = 60 * 1000)
		{
			var totalTime = 0;
			while (totalTime < timeOut)
			{
				// totalTime grows by 10 per pass however long the reads and sleeps take, so the
				// timeout caps the number of polls: 60000 allows 6000.
				totalTime += 10; //延迟10毫秒

				var state = UsbDevice.WriteAndRead(CustomCommandBytes.GetState, 2000);
				//超时一次再尝试一次
				int tryCount = 0;
				int maxTryCount = GetMaxTryGetStateCount();

				while (state == null && tryCount < maxTryCount)
				{
					System.Threading.Thread.Sleep(100);
					state = UsbDevice.WriteAndRead(CustomCommandBytes.GetState, 2000);
					tryCount++;
				}

				if (state != null && state.Length >= 1)
				{
					// Only the first status byte is checked: bit 4 means error, bit 5 busy, and
					// neither means idle.
					byte[] byteData = new byte[] { state[0] };

					BitArray bitArr = new BitArray(byteData);
					if (bitArr[4]) //打印发生错误
					{
						OnError();
						return false;
					}
					else if (bitArr[5]) //打印机正忙
					{
						System.Threading.Thread.Sleep(10);
					}
					else //打印空闲
					{
						return true;
					}
				}
				else //未知情况导致超时
				{
					// No reply after all retries counts as offline at once, without waiting out
					// the timeout.
					LastError = PrinterError.Offlined;
					return false;
				}
			}
			LastError = PrinterError.Offlined;
			return false;
		}

		//获取截至状态出错的信息
		private void OnError()
		{
			// If no reply arrives, up to five more requests follow, 300 ms apart.
			byte[] lastError = UsbDevice.WriteAndRead(CustomCommandBytes.GetError, 2000);

			//怕采集不到状态而使用多次
			int tryCount = 0;
			int maxTryCount = 5;
			while (lastError == null && tryCount < maxTryCount)
			{
				System.Threading.Thread.Sleep(300);
				lastError = UsbDevice.WriteAndRead(CustomCommandBytes.GetError, 2000);
				tryCount++;
			}

			if (lastError != null && lastError.Length >= 1)
			{
				int length = 3;
				if (lastError.Length < 3)
					length = lastError.Length;

				var tmpArr = new byte[length];
				for (int i = 0; i < length; i++)
				{
					tmpArr[i] = lastError[i];
				}

				BitArray bitArr = new BitArray(tmpArr);
				// At most the first three reply bytes are used, and bits 0 and 1 are skipped. The
				// index of the first set bit becomes the PrinterError, so a first byte of 0x08
				// gives (PrinterError)3. With no set bit or no reply, the error is Offlined.
				for (int i = 2; i < bitArr.Length; i++)
				{
					if (bitArr[i])
					{
						LastError = (PrinterError)i;
						return;
					}
				}
			}
			LastError = PrinterError.Offlined;
		}
	}
}
