/*
 * Base class for a device that queues print tasks and prints each one on a background thread,
 * turning a PrintItem into byte packages that go out through the abstract Send(byte[]). Callers
 * create tasks with the Print overloads or with CreatePrintTask followed by Do. AddPrintTask adds
 * the task to PrintTaskList under a lock, and OnNewPrintTask starts it at once if no current task
 * is active. ExecutePrintTask then walks the pages and copies, sending each copy through
 * Print(PrintItem), GetPrintDataList and Send. OnPrintTaskCompleted clears the current task and
 * starts the first Waiting task in the list; derived classes supply limits, command data and
 * readiness checks through virtual members.
 */
using Print.Carving;
using Print.MutilColorPrint;
using Print.Series;
using RFID;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using Utils;

namespace Print
{
    public abstract class Printer : IPrinter
    {
        /// <summary>
        /// Transport hook that writes one package to the device and reports the outcome; Send(List)
        /// calls it once per package.
        /// </summary>
        protected abstract PrinterError Send(byte[] data);

        #region 字段
        /// <summary>
        /// Backing field for Name; while it is null or empty the getter returns DefaultName
        /// instead.
        /// </summary>
        private string _name;
		/// <summary>
		/// Backing field for State; only the setter below may change it, so StateChanged fires on
		/// real transitions.
		/// </summary>
		private PrinterState _state;
        /// <summary>
        /// Holds the worker most recently started by ExecutePrintTask; each new run overwrites it.
        /// </summary>
        private Thread _printTaskThread; //打印线程
		/// <summary>
		/// Guards every add, remove and next-task lookup on PrintTaskList, because callers and the
		/// print worker thread touch the list from different threads.
		/// </summary>
		private object _objectForLockTaskList = new object();
		#endregion


        #region Constructor
        public Printer(string vPath)
        {
            // Stored as given; its setter is private, so it cannot change after construction.
            VPath = vPath;

            // Created before the virtual InitializeDefaultProperty call, so an override already
            // sees a non-null task list.
            PrintTaskList = new List<PrintTask>();

            // A virtual call from the base constructor runs the most derived override before any
            // derived constructor body, so overrides must not depend on state set there.
            InitializeDefaultProperty();
        }
        #endregion

        #region 属性
        public string DefaultName { get; set; }
        public string Name
        {
            get {
                // Example: after Name is set to "", the getter returns DefaultName, which is
                // "PT-xxDC" with the base defaults.
                if (string.IsNullOrEmpty(_name))
                    return DefaultName;
                else
                    return _name;
            }
            set
            {
                _name = value;
            }
        }

        // 获取用户在页面选择的打印机速度对应的实际速度值，通常用来进行速度/密度的映射转换
        // 搭配 GetSelectableSpeeds（）使用
        public virtual int GetActualSpeed(int speed) { return speed; }

        // 获取用户在页面选择的打印机速度对应的实际速度值，通常用来进行速度/密度的映射转换
        // 搭配 GetSelectableDensity（）使用
        public virtual int GetActualDensity(int density) { return density; }



        /// <summary>
        /// Nullable and not assigned by the base defaults, so it stays null unless a derived class
        /// sets it.
        /// </summary>
        public PrinterSeriesType? PrinterSeriesType { get; protected set; }
		public double DefaultLabelWidth { get; set; }
		public double DefaultLabelHeight { get; set; }
		public string ActualName { get; set; }
		public virtual bool IsOnline { get; set; }
		public string CurrentNameID { get; set; }
		public string Version { get; set; }
		public string SerialNumber { get; set; }
		public string VPath { get; private set; }
		public string IconPath { get; set; }
		public bool IsRFIDEnabled { get; protected set; }
		public bool IsMutilColrEnabled { get; protected set; }
		public bool IsCarvingEnabled { get; protected set; }
		public PrintPosition PrintPosition { get; protected set; }
		public PrinterState State
		{
			get { return _state; }
			set
			{
				// Repeated assignments, such as Idle on each task completion while already idle,
				// raise no event.
				if (_state == value) return;
				_state = value;
                // The handler runs on the thread that assigned State, which can be the print
                // worker thread.
                if (StateChanged != null)
                {
                    StateChanged(this, value);
                }
			}
		}
		public event PrinterStateChangedEventHandler StateChanged;



        public PrintCmdMode PrintCmdMode { get; protected set; }
		public double MaxPrintWidth { get; set; }
		public double MaxPrintHeight { get; set; }
		public double MinPrintWidth { get; set; }
		public int MaxLabelWidth { get; protected set; }
		public int MaxLabelHeight { get; protected set; }
		public int MinLabelWidth { get; protected set; }
		public int MinLabelHeight { get; protected set; }
		public bool IsForcePrintWidth { get; protected set; }
		public int DefaultSpeed { get; protected set; }
		public int MinSpeed { get; protected set; }
		public int MaxSpeed { get; protected set; }
		public int DefaultDensity { get; protected set; }
		public int MinDensity { get; protected set; }
		public int MaxDensity { get; protected set; }
		///<summary>
		///打印头 像素个数/1 mm
		/// </summary>
		protected double PixelCountPerMM { get; set; }
		/// <summary>
		/// 标签左边距
		/// </summary>
		public double DefaultMarginLeft { get; protected set; }
		/// <summary>
		/// 标签上边距
		/// </summary>
		public double DefaultMarginTop { get; protected set; }
		/// <summary>
		/// 标签右边距
		/// </summary>
		public double DefaultMarginRight { get; protected set; }
        /// <summary>
        /// 打印任务列表
        /// </summary>
        public List<PrintTask> PrintTaskList { get; protected set; }
        /// <summary>
        /// 当前打印任务
        /// </summary>
        public PrintTask CurrentPrintTask { get; protected set; }
        #endregion
        #region 方法
        /// <summary>
        /// 初始化打印机默认属性值
        /// 派生类必须重写此方法并初始化所有字段,否则系统会出现不可预料的错误
        /// </summary>
        protected virtual void InitializeDefaultProperty()
        {
            // Pixel density used for every mm-to-pixel conversion below; at 8 a 50 mm label
            // becomes 400 pixels.
            PixelCountPerMM = 8;
            PrintCmdMode = PrintCmdMode.ESC;
            PrintPosition = PrintPosition.Left;

            // Height is left unbounded, while the width limits below are in mm and are also used
            // for alignment and cropping.
            MaxPrintHeight = double.MaxValue; //设置成double.MaxValue;
            MaxPrintWidth = 52;
            MinPrintWidth = 5;

            MinLabelWidth = 10;
            MinLabelHeight = 10;
            MaxLabelHeight = 999;
            MaxLabelWidth = 999;
            MinSpeed = 1;
            MaxSpeed = 5;
            DefaultSpeed = 3;
            MinDensity = 1;
            MaxDensity = 15;
            DefaultDensity = 6;
            
			IconPath = "pack://application:,,,/Print;component/Images/T3200.png";
            DefaultName = "PT-xxDC";
            // The base accepts all four gap types; series classes replace this list to restrict
            // the choice.
            PaperTypes = new List<PaperGapType>();
            PaperTypes.Add(PaperGapType.None);
            PaperTypes.Add(PaperGapType.Gap);
            PaperTypes.Add(PaperGapType.Black);
            PaperTypes.Add(PaperGapType.Hole);

            IsRFIDEnabled = false;
            // Empty list, matching IsRFIDEnabled being false.
            RFIDTypes = new List<RFIDType>();
        }

        #region 标签（耗材）

        /// <summary>
        /// 标签类型（耗材）
        /// </summary>
        public List<PaperGapType> PaperTypes { get; protected set; }


        /// <summary>
        /// 标签中RFID的类型
        /// </summary>
        public List<RFIDType> RFIDTypes { get; protected set; }

        #endregion

        #region 打印速度
        /// <summary>
        /// Builds the inclusive range MinSpeed..MaxSpeed; the defaults 1..5 give [1, 2, 3, 4, 5],
        /// and MinSpeed above MaxSpeed gives an empty list.
        /// </summary>
        public virtual List<int> GetSelectableSpeeds()
        {
            List<int> selectableValues = new List<int>();
            for (int i = MinSpeed; i <= MaxSpeed; i++)
            {
                selectableValues.Add(i);
            }
            return selectableValues;
        }
        #endregion

        #region 打印浓度
        /// <summary>
        /// Same inclusive construction for density; the defaults 1..15 give 15 values.
        /// </summary>
        public virtual List<int> GetSelectableDensity()
        {
            List<int> selectableValues = new List<int>();
            for (int i = MinDensity; i <= MaxDensity; i++)
            {
                selectableValues.Add(i);
            }
            return selectableValues;
        }
        #endregion
        #region 将标签类型映射为打印机指令类型
        /// <summary>
        /// Maps a gap type to its command byte; any value outside the four cases falls through to
        /// 0x02, the same byte as Gap.
        /// </summary>
        private byte GetPaperType(PaperGapType paperGapType)
        {
            switch (paperGapType)
            {
                case PaperGapType.None:
                    return 0x00;
                case PaperGapType.Black:
                    return 0x01;
                case PaperGapType.Gap:
                    return 0x02;
                case PaperGapType.Hole:
                    return 0x03;
            }
            return 0x02;
        }
        #endregion
        #region 开始打印任务
        /// <summary>
        /// 在此处可以设定打印机选项
        /// </summary>
        protected virtual void OnPrintTaskBegin(PrintTask printTask)
        {
            // Applies paper type, density and speed in that order with the raw PrintItem values;
            // the base setters do nothing, so the effect comes from overrides.
            SetPaperType(printTask.PrintItem.PagerGapType);
            SetPrintDensity(printTask.PrintItem.Density);
            SetPrintSpeed(printTask.PrintItem.Speed);
        }
        #endregion

        #region 获取打印命令流
        /// <summary>
        /// Derived printers supply their command stream by overriding this method or
        /// GetPrintDataList.
        /// </summary>
        public virtual byte[] GetPrintData(PrintItem printItem)
        {
            return null;
        }

        /// <summary>
        /// 一部分打印机打印机不支持一次打印超过32KB的数据流
        /// 这种情况下通过GetPrintDataList方法，将打印机的数据流拆分成
        ///多个小于32KB的数据包，以获得更快的打印速度
        /// </summary>
        public virtual List<byte[]> GetPrintDataList(PrintItem printItem)
        {
            // Wraps the single stream as a one-element list, so printers without splitting still
            // go through Send(List).
            return new List<byte[]> { GetPrintData(printItem) };
        }

        /// <summary>
        /// Sends the packages in order and returns the first error; the remaining packages are then
        /// skipped, and an empty list returns NoError.
        /// </summary>
        protected virtual PrinterError Send(List<byte[]> packages)
        {
            foreach (var package in packages)
            {
                var result = Send(package);
                if (result != PrinterError.NoError)
                    return result;
            }

            return PrinterError.NoError;
        }
        #endregion

        /// <summary>
        /// 打印指定图像
        /// </summary>
        /// <param name="bitmap">要打印的图像</param>
        /// <param name="density">浓度</param>
        /// <param name="speed">速度</param>
        /// <param name="paperGapType">耗材类型</param>
        /// <param name="width">图片宽度</param>
        /// <param name="height">图片高度</param>
        /// 
        public PrintTask Print(Bitmap bitmap, int width, int height, int density, int speed, PaperGapType paperGapType)
        {
            // Builds a one-copy task with default Direction and zero margins, queues it and
            // returns it immediately, possibly after printing has already started on the worker
            // thread.
            var printItem = new PrintItem();
            printItem.Density = density;
            printItem.Speed = speed;
            printItem.Width = width;
            printItem.Height = height;
            printItem.PagerGapType = paperGapType;
            printItem.Image = bitmap;

            var task = new PrintTask();
            task.PrintCount = 1;
            task.SelectedPrinter = this;
            task.PrintItem = printItem;
            this.AddPrintTask(task);
            return task;
        }
        /// <summary>
        /// 等待打印机状态变为就绪
        /// 如果打印机是慢速打印机，比如DR1500等，使用使用此方法等待打印机就绪再进行下一步动作
        /// </summary>
        public virtual bool WaitForPrinterReady(int timeOut = 60000)
        {
            // The base waits a fixed 300 ms and reports ready, ignoring timeOut; a false result
            // makes ExecutePrintTask fault the task with GetLastError.
            System.Threading.Thread.Sleep(300);
            return true;
        }

        /// <summary>
        /// 打印指定图像文件
        /// </summary>
        /// <param name="imagePath">图像文件路径</param>
        /// <param name="density">浓度</param>
        /// <param name="speed">速度</param>
        /// <param name="paperGapType">耗材类型</param>
        /// <param name="width">图片宽度</param>
        /// <param name="height">图片高度</param>
        /// 
        public PrintTask Print(string imagePath, int width, int height, int density, int speed, PaperGapType paperGapType)
        {
            // The loaded Bitmap is handed to the task and is not disposed here.
            var image = new Bitmap(imagePath);
            return this.Print(image, width, height, density, speed, paperGapType);
        }

        /// <summary>
        /// 设置打印机打印过的耗材类型
        /// </summary>
        /// <param name="paperType">耗材类型</param>
        public virtual void SetPaperType(PaperGapType paperType)
        {
        }

        /// <summary>
        /// 设置打印机打印速度
        /// </summary>
        /// <param name="speed">打印速度值，为打印机SDK中提供的依次递增的速度值</param>
        public virtual void SetPrintSpeed(int speed)
        {
        }

        /// <summary>
        /// 设置打印机的打印浓度
        /// </summary>
        /// <param name="density">浓度值，为打印机SDK中提供的依次递增的值</param>
        public virtual void SetPrintDensity(int density)
        {
        }

        /// <summary>
        /// 获取实际打印项
        /// 可以对实际打印项进行 
        /// 1：耗材类型锁定,2:根据打印机IP强制设置实际打印的宽高,3:设置打印方向
        /// 4:添加自定义元素(序列号,二维码,hello数据)4.切割无打印区域
        /// 5:旋转图片
        /// 6:图片平移
        /// 当页面上的PrintItem和实际打印需要不一致时，可以重写此方法调节
        /// </summary>
        /// <param name="printItem">源打印项</param>
        /// <returns>实际要打印的打印项</returns>
        public virtual PrintItem GetActualPrintItem(PrintItem printItem)
        {
            // Builds a new item from the page item: it maps density and speed through
            // GetActualDensity and GetActualSpeed, rotates a copy of the image, converts mm to
            // pixels, resizes and offsets the image, then crops it with CutNoPrintArea.
            PrintItem result = new PrintItem();
            result.ColorInfos = printItem.ColorInfos;
            result.CarvingInfo = printItem.CarvingInfo;
            // Works on a copy so that RotateFlip below never changes the caller's bitmap.
            result.Image = new Bitmap(printItem.Image);
            result.Density = printItem.Density;
            result.Speed = printItem.Speed;
            result.PagerGapType = printItem.PagerGapType;
            result.Width = printItem.Width;
            result.MarginLeft = printItem.MarginLeft;
            result.MarginTop = printItem.MarginTop;
            result.Height = printItem.Height;
            result.Density = this.GetActualDensity(printItem.Density);
            result.Speed = this.GetActualSpeed(printItem.Speed);
            // For 90 and 270 degrees the width and height are swapped so the sizes match the
            // rotated image; 180 degrees keeps them.
            if (printItem.Direction == PrintDirection.Rotate270)
            {
                result.Image.RotateFlip(RotateFlipType.Rotate270FlipNone);
                result.Width = printItem.Height;
                result.Height = printItem.Width;
            }
            else if (printItem.Direction == PrintDirection.Rotate90)
            {
                result.Image.RotateFlip(RotateFlipType.Rotate90FlipNone);
                result.Width = printItem.Height;
                result.Height = printItem.Width;
            }
            else if (printItem.Direction == PrintDirection.Rotate180)
            {
                result.Image.RotateFlip(RotateFlipType.Rotate180FlipNone);
            }
            // Right-aligned printers shift the image by the unused head width; with MaxPrintWidth
            // 52, a 40 mm width and 8 px/mm the shift is ceil(12 * 8) = 96 px.
            int startPaintPoints = 0;
            if (PrintPosition == PrintPosition.Right && result.Width < MaxPrintWidth)
                startPaintPoints = (int)Math.Ceiling((this.MaxPrintWidth - result.Width) * this.PixelCountPerMM);

            //根据页边距重新调整图片的大小
            int startPaintX = (int)(startPaintPoints + (result.MarginLeft * PixelCountPerMM));
            // The vertical offset rounds up while the horizontal one truncates; MarginTop 1.3 mm
            // gives ceil(10.4) = 11 px, and MarginLeft 1.3 mm gives 10 px.
            int startPaintY = (int)Math.Ceiling(result.MarginTop * PixelCountPerMM);
            // Target size in pixels; a 40 x 30 mm label at 8 px/mm becomes 320 x 240.
            int needPaintWidth = (int)Math.Ceiling(result.Width * PixelCountPerMM);
            int needPaintHeight = (int)Math.Ceiling(result.Height * PixelCountPerMM);

            var bitmap = ImageUtil.ResizeAndTranslate(result.Image, needPaintWidth, needPaintHeight, startPaintX, startPaintY);
            // The rotated copy is released once the resized bitmap exists; only the cropped bitmap
            // survives in the result.
            result.Image.Dispose();

            result.Image = CutNoPrintArea(bitmap, printItem.PagerGapType, result.MarginLeft);
            bitmap.Dispose();
            return result;
        }

        /// <summary>
        /// Crops the bitmap to the printable area. Left and center alignment start at
        /// DefaultMarginLeft pixels; right alignment starts at 0 and trims (marginLeft +
        /// DefaultMarginRight) pixels from the right, clamped at 0. Gap paper also skips
        /// DefaultMarginTop pixels from the top.
        /// </summary>
        protected virtual Bitmap CutNoPrintArea(Bitmap original, PaperGapType paperGapType, double marginLeft = 0)
        {
            double startX = DefaultMarginLeft * PixelCountPerMM;
            double rightMargin = 0;
            if (this.PrintPosition == PrintPosition.Right)
            {
                startX = 0;
                rightMargin = (marginLeft + this.DefaultMarginRight) * PixelCountPerMM;
                if (rightMargin < 0)
                    rightMargin = 0;
            }
     
            double startY = 0;
            if (paperGapType == PaperGapType.Gap)//如果为间隙耗材则打印图片整体下移
            {
                startY = DefaultMarginTop * PixelCountPerMM;
            }
            double needPrintWidth = (original.Width - startX - rightMargin);

            double needPrintHeight = (original.Height - startY);
            Bitmap result;
            // Center alignment caps the width at the head width and centers the crop; a 500 px
            // image with MaxPrintWidth 52 at 8 px/mm keeps 416 px starting at x = 42.
            if (this.PrintPosition == PrintPosition.Center)
            {
                double standardWidthTotal = PixelCountPerMM * MaxPrintWidth;
                if (needPrintWidth > standardWidthTotal)
                {
                    startX += (needPrintWidth - standardWidthTotal) / 2;
                    needPrintWidth = standardWidthTotal;
                }
            }
            // A computed width or height of zero or less makes the Bitmap constructor throw
            // ArgumentException.
            result = new Bitmap((int)needPrintWidth, (int)needPrintHeight);

            using (Graphics g1 = Graphics.FromImage(result))
            {
                g1.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                // Prefills white so that any part not covered by the source stays blank.
                g1.FillRectangle(Brushes.White, new Rectangle(0, 0, result.Width, result.Height));

                // Copies the source rectangle starting at (startX, startY) to the top-left corner
                // of the result.
                g1.DrawImage(original, 0, 0, new RectangleF((int)startX, (int)startY,
                   (int)needPrintWidth, (int)needPrintHeight), GraphicsUnit.Pixel);
            }

            return result;
        }
        #endregion

        #region 继续打印挂起的打印任务
        /// <summary>
        /// Un-pauses the task if it is current; otherwise the task is set back to Waiting and
        /// queued again, keeping its saved page and copy counters so it resumes. A Canceled task
        /// keeps that state, because PrintTask.State ignores every change after cancellation.
        /// </summary>
        public virtual void ContinueTask(PrintTask printTask)
        {
            if (CurrentPrintTask == printTask)
            {
                printTask.IsPaused = false;
            }
            else
            {
                printTask.State = PrintTaskState.Waiting;
                this.AddPrintTask(printTask);
            }
        }
        #endregion

        #region 获取真正要打印的位图
        protected virtual System.Drawing.Bitmap GetActualPrintBitmap(PrintItem printItem)
        {
            // Only the image of the adjusted item is returned; its mapped density, speed and sizes
            // are discarded.
            printItem = this.GetActualPrintItem(printItem);
            return printItem.Image;
        }
        #endregion

        #region Doit
        /// <summary>
        /// Same as CreatePrintTask followed by Do: without a full page range, CurrentPageNumber
        /// stays at the constructor's 1.
        /// </summary>
        public PrintTask Print(PrintItem printItem, int printCount)
        {
            var task = new PrintTask();
            task.PrintCount = printCount;
            task.SelectedPrinter = this;
            task.PrintItem = printItem;

            if (printItem.StartPageNumber != null && printItem.EndPageNumber != null)
            {
                task.CurrentPageNumber = printItem.StartPageNumber.Value;
            }

            this.AddPrintTask(task);
            return task;
        }
        /// <summary>
        /// Returns an unqueued task, so handlers such as GetPrintImageHandler can be attached
        /// before Do queues it.
        /// </summary>
        public PrintTask CreatePrintTask(PrintItem printItem, int printCount)
        {
            var task = new PrintTask();
            task.PrintCount = printCount;
            task.SelectedPrinter = this;
            task.PrintItem = printItem;

            if (printItem.StartPageNumber != null && printItem.EndPageNumber != null)
            {
                task.CurrentPageNumber = printItem.StartPageNumber.Value;
            }
            return task;
        }
        public void Do(PrintTask printTask)
        {
            this.AddPrintTask(printTask);
        }
        #endregion
		/// <summary>
		/// The list is locked only for the add; OnNewPrintTask runs outside the lock, and the task
		/// stays listed until ExecutePrintTask removes it.
		/// </summary>
		protected void AddPrintTask(PrintTask printTask)
		{
			lock (_objectForLockTaskList)
			{
				PrintTaskList.Add(printTask);
			}
			this.OnNewPrintTask(printTask);
		}
		#region 当任务被推入打印任务队列，先检查当前打印任务状态，如果打印机空闲则立即执行打印任务
		/// <summary>
		/// Starts the task when there is no current task or the current one has ended (Canceled,
		/// Completed or Fault), and reruns it if it is already current; otherwise it waits in the
		/// list for OnPrintTaskCompleted.
		/// </summary>
		private void OnNewPrintTask(PrintTask printTask)
		{
            // 如果当前没有打印任务，将指定的打印任务设置为当前打印任务，并执行
			if (CurrentPrintTask == null || CurrentPrintTask.State == PrintTaskState.Canceled || CurrentPrintTask.State == PrintTaskState.Completed ||
                CurrentPrintTask.State==PrintTaskState.Fault)
			{
                // 执行任务
                CurrentPrintTask = printTask;
				this.ExecutePrintTask(printTask);

			}
			else if (CurrentPrintTask == printTask)
			{
                // 执行任务
                this.ExecutePrintTask(printTask);

			}
        }
        #endregion
        /// <summary>
        /// Its result decides, in ExecutePrintTask, whether the copy counts as printed or faults
        /// the task.
        /// </summary>
        protected virtual PrinterError Print(PrintItem printItem)
        {
            var packages = GetPrintDataList(printItem);
            return this.Send(packages);
        }

        /// <summary>
        /// Removes the task from the queue, marks it and the printer as Printing, and starts a
        /// background thread. The thread loops pages from CurrentPageNumber to the end page, and
        /// copies from PrintedCount to PrintCount; both counters live on the task, so a re-queued
        /// task resumes where it stopped. Every exit path ends in OnPrintTaskCompleted.
        /// </summary>
        protected virtual void ExecutePrintTask(PrintTask printTask)
        {
            lock (_objectForLockTaskList) PrintTaskList.Remove(printTask);
			printTask.State = PrintTaskState.Printing;
            this.State = PrinterState.Printing;
            _printTaskThread = new Thread(() =>
            {
                try
                {
                    // Running total passed to UpdateProgress. With a range it restarts as
                    // (CurrentPageNumber - StartPageNumber) * PrintCount + PrintedCount; example:
                    // pages 2..4, 2 copies, PrintedCount 1, CurrentPageNumber 3 gives 1 * 2 + 1 = 3.
                    int printedCount = printTask.PrintedCount;
                    // Always passes 1, whatever PrintCount is.
                    this.Initalize(1);
                    this.OnPrintTaskBegin(printTask);
                    // The printer must be ready before the first copy; if not, the task faults
                    // with GetLastError before anything is sent.
                    if (!WaitForPrinterReady())
                    {
                        printTask.PrinterError = this.GetLastError();
                        printTask.State = PrintTaskState.Fault;
                        OnPrintTaskCompleted(printTask);
                        return;
                    }
                    // Without a full range exactly one page is printed, page 1..1, provided
                    // CurrentPageNumber is still 1.
                    int startPageNumber = 1;
                    int endPageNumber = 1;
                    if (printTask.PrintItem.StartPageNumber != null && printTask.PrintItem.EndPageNumber != null)
                    {
                        startPageNumber = printTask.PrintItem.StartPageNumber.Value;
                        endPageNumber = printTask.PrintItem.EndPageNumber.Value;
                        printedCount = (printTask.CurrentPageNumber - startPageNumber) * printTask.PrintCount + printTask.PrintedCount;
                    }

                    for (int i = printTask.CurrentPageNumber; i <= endPageNumber; i++)
                    {
                        printTask.CurrentPageNumber = i;
                        // Refreshes the image and carving paths for each page; without a range,
                        // the task keeps returning its fixed image.
                        printTask.PrintItem.Image = printTask.GetBitmap(i);
                        printTask.PrintItem.CarvingInfo = printTask.GetCarvingPaths(i);
                        // Starts at PrintedCount, so copies already finished on this page are
                        // skipped on resume.
                        for (int count = printTask.PrintedCount; count < printTask.PrintCount; count++)
                        {
                            // Cancellation is seen only between copies, never in the middle of a
                            // send.
                            if (printTask.State == PrintTaskState.Canceled || printTask.State == PrintTaskState.Fault)
                            {
                                OnPrintTaskCompleted(printTask);
                                return;
                            }

                            printTask.State = PrintTaskState.Printing;

                            if (printTask.PrintItem.WriteRFID)
                            {
                                printTask.PrintItem.RFIDData = printTask.GetRFIDContent(i);
                            }
                            // A missing image faults the task with UnknowError unless this printer
                            // is an ICarvingDevice.
                            if ((printTask.PrintItem.Image == null) && !(this is ICarvingDevice))
                            {
                                if (printTask.State == PrintTaskState.Printing)
                                {
                                    printTask.PrinterError = PrinterError.UnknowError;
                                    printTask.State = PrintTaskState.Fault;
                                    OnPrintTaskCompleted(printTask);
                                    return;
                                }
                            }

                            var sendResult = Print(printTask.PrintItem);

                            if (sendResult != PrinterError.NoError)
                            {
                                printTask.PrinterError = sendResult;
                                printTask.State = PrintTaskState.Fault;
                                OnPrintTaskCompleted(printTask);
                                return;
                            }

                            // The running total rises as soon as the send succeeds, while
                            // PrintedCount rises only after the printer is ready again, so a fault
                            // during the wait leaves PrintedCount on the copy that was just sent.
                            printedCount++;
                            printTask.UpdateProgress(printedCount);
                            // Short pause after a send before polling readiness.
                            Thread.Sleep(100);
                            //打印机打印是开始打印说明已经发送成功，此时就不检查发送结果，而是等待打印完成
                            if (!this.WaitForPrinterReady())
                            {
                                printTask.PrinterError = this.GetLastError();
                                printTask.State = PrintTaskState.Fault;
                                OnPrintTaskCompleted(printTask);
                                return;
                            }
                            printTask.PrintedCount++;
                        }

                        // Resets the copy counter for the next page and advances the page; after
                        // the last page CurrentPageNumber is one past the end page.
                        printTask.PrintedCount = 0;
                        printTask.CurrentPageNumber++;
                        printTask.UpdatePageNumber(printTask.CurrentPageNumber);
                    }
                    // Has no effect if the task was canceled meanwhile, since Canceled is final.
                    printTask.State = PrintTaskState.Completed;
                }
                catch (Exception ex)
                {
                    // Any exception is logged and reported as Offlined.
                    LogUtil.Log(ex, "");
                    printTask.PrinterError = PrinterError.Offlined;
                    printTask.State = PrintTaskState.Fault;
                }
                OnPrintTaskCompleted(printTask);
            });
            // Background threads do not keep the process alive.
            _printTaskThread.IsBackground = true;
            _printTaskThread.Start();
        }

        #region 获取打印机错误
        public PrinterError? LastError { get;protected set; }

        public virtual PrinterError? GetLastError()
        {
            return LastError;
        }
        #endregion
        #region 当前打印任务完毕
        /// <summary>
        /// 当一个打印任务结束时
        /// 1.检查当前任务是不是打印中的任务,如果是,则置空CurrentPrintTask
        /// 2.检查任务队列,如果有未完成的打印任务,则执行
        /// </summary>
        /// <param name="printTask"></param>
        protected virtual void OnPrintTaskCompleted(PrintTask printTask)
        {
            // Clears the current task only if it matches, so a completion for a non-current task
            // leaves the running task in place.
            if (CurrentPrintTask == printTask)
            {
                CurrentPrintTask = null;
            }
            PrintTask nextPrintTask = null;
            // Set before looking for the next task, so listeners see Idle and then Printing when a
            // queued task follows.
            State = PrinterState.Idle;
            lock (_objectForLockTaskList)
            {
                // Picks the first Waiting task in insertion order; the list lock is released
                // before that task starts.
                nextPrintTask = this.PrintTaskList.FirstOrDefault(t => t.State == PrintTaskState.Waiting);
            }
            if (nextPrintTask != null)
            {
                CurrentPrintTask = nextPrintTask;
                // Runs on the finishing worker thread, which then starts a fresh thread for the
                // next task.
                ExecutePrintTask(nextPrintTask);
            }
        }
        #endregion

        #region 打印任务取消
        protected virtual void OnPrintTaskCancel(PrintTask printTask)
        {
        }


        #endregion

        #region 打印任务出现故障
        protected virtual void OnPrintTaskFault(PrintTask printTask)
        {

        }
        #endregion

        #region 初始化操作
        /// <summary>
        /// No-op in the base; ExecutePrintTask calls it at the start of each run.
        /// </summary>
        protected virtual void Initalize(int printCount) { }
        #endregion
    }
}
