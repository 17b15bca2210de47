/*
 * PrintItem carries what to print and how: image or page source, direction, paper type, speed,
 * density, size in mm and optional RFID data. PrintTask tracks one queued job for Printer: copy
 * count, current page, copies done on that page and a Canceled-sticky state. It also raises state,
 * progress and page events, and supplies each page's image, carving paths and RFID data through
 * handlers when a page range is set.
 */
using Carving;
using Print.MutilColorPrint;
using RFID;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using Utils;

namespace Print
{
    public class PrintItem
    {
        #region 打印相关属性
        /// <summary>
        /// 打印图像数据
        /// </summary>
        public System.Drawing.Bitmap Image { get; set; }
        public UIElement UIElement { get; set; }

        public List<ColorInfo> ColorInfos { get; set; }

        public CarvingInfo CarvingInfo { get; set; }
        /// <summary>
        /// A page range takes effect only when both bounds are set; PrintTask then asks its
        /// handlers for each page's data.
        /// </summary>
        public int? StartPageNumber { get; set; }
        public int? EndPageNumber { get; set; }

        #endregion
        #region RFID写入

        /// <summary>
        /// 是否在打印图片时，将RFID数据写入耗材中
        /// </summary>
        public RFIDType RFIDType { get; set; }
        public RFIDPosition RFIDPosition { get; set; }
        /// <summary>
        /// Overwritten before each copy from GetRFIDContent when WriteRFID is set.
        /// </summary>
        public byte[] RFIDData { get; set; }
        public bool WriteRFID { get; set; }

        #endregion
        #region 打印参数
        /// <summary>
        /// 打印朝向:0度,90度,180度,270度
        /// </summary>
        public PrintDirection Direction { get; set; }
        /// <summary>
        /// 耗材类型
        /// </summary>
        public PaperGapType PagerGapType { get; set; }
        /// <summary>
        /// 打印速度
        /// </summary>
        public int Speed { get; set; }
        /// <summary>
        /// 打印浓度
        /// </summary>
        public int Density { get; set; }
        /// <summary>
        /// 标签宽度
        /// </summary>
        public int Width { get; set; }
        ///<summary>
        /// 标签高度
        /// </summary>
        public int Height { get; set; }
      
        /// <summary>
        /// Margins in mm, converted to pixels with the printer's PixelCountPerMM.
        /// </summary>
        public double MarginLeft { get; set; }
        public double MarginTop { get; set; }

    
        #endregion
    }

    public class PrintTask
    {
        /// <summary>
        /// New tasks start Waiting, which is the state OnPrintTaskCompleted looks for.
        /// </summary>
        private PrintTaskState _state = PrintTaskState.Waiting;

        public PrintTask()
        {
            this.ID = Guid.NewGuid();
            // Page 1 is the default, so a task without a range prints page 1 once per copy.
            this.CurrentPageNumber = 1;
        }
        public bool IsPaused { get; set; }
        #region 打印国际数量相关
        #region PrintCount
        public int PrintCount { get; set; }
        #endregion

        #region PrintedPageCount
        /// <summary>
        /// Set only through UpdateProgress; it holds the running total across all pages, not the
        /// per-page count.
        /// </summary>
        public int PrintedPageCount { get; private set; }
        #endregion

        #region PrintedCount
        /// <summary>
        /// Copies finished on the current page; the printer resets it to 0 after each page.
        /// </summary>
        public int PrintedCount { get; set; }
        #endregion

        #region CurrentPageNumber
        public int CurrentPageNumber { get; set; }
        
        #endregion
        #endregion

        #region 设置项目
        public PrintItem PrintItem { get; set; }
        #endregion
        #region 选中的打印机
        public IPrinter SelectedPrinter { get; set; }
        #endregion

        #region 任务状态
        /// <summary>
        /// 任务当前状态
        /// </summary>
        public PrintTaskState State
        {
            get { return _state; }
            set
            {
                // Canceled is terminal: once canceled, later assignments neither change the state
                // nor raise StateChanged.
                if (_state == value) return;
                if (_state == PrintTaskState.Canceled)
                {
                    return;
                }
                _state = value;

                if (StateChanged != null)
                {
                    StateChanged(this, value);
                }
            }
        }
        #endregion
        #region 错误代码

        /// <summary>
        /// 错误代码
        /// </summary>
        public PrinterError? PrinterError { get; set; }
        #endregion

        public Guid ID { get; private set; }

        #region 事件

        public event PrintTaskStateChangedEventHandler StateChanged;
        public event PrintProgressChangedEventHandler ProgressChanged;
        public event PrintProgressChangedEventHandler PageNumberChanged;
        public event EventHandler WrongRibbonColor;
        public event EventHandler LidNotClosedAfterChangedRibbon;
        #endregion

        #region 方法
        /// <summary>
        /// 取消打印任务
        /// </summary>
        public void Cancel()
        {
            // Only waiting or printing tasks can be canceled; completed or faulted tasks are left
            // as they are.
            if (this.State == PrintTaskState.Waiting || this.State == PrintTaskState.Printing )
            {
                this.State = PrintTaskState.Canceled;
            }
        }
        /// <summary>
        /// 更新页码
        /// </summary>
        /// <param name="pageNumber"></param>
        public void UpdatePageNumber(int pageNumber)
        {
            // Setting CurrentPageNumber here also moves the page the print loop resumes from.
            this.CurrentPageNumber = pageNumber;
            if (this.PageNumberChanged != null)
            {
                this.PageNumberChanged(this, pageNumber);
            }
        }
        /// <summary>
        /// 更新进度
        /// </summary>
        /// <param name="printedPageCount">当前已完成打印的个数</param>
        public void UpdateProgress(int printedPageCount)
        {
            // The value is passed on unchanged to ProgressChanged handlers.
            this.PrintedPageCount = printedPageCount;
            if (this.ProgressChanged != null)
            {
                this.ProgressChanged(this, printedPageCount);
            }
        }
        

        
        #endregion
       
        public GetCarvingPathsHandler GetCarvingPathsHandler { get; set; }

		public GetPrintImageHandler GetPrintImageHandler { get; set; }

		public GetPrintUIHandler GetPrintUIHandler { get; set; }

		public GetRFIDDataHandler GetRFIDDataHandler { get; set; }

        public UIElement GetPrintUI(int pageNumber)
        {
            // Calls the handler unconditionally, so a null handler throws NullReferenceException.
            return this.GetPrintUIHandler(pageNumber);
        }
        public Bitmap GetBitmap(int pageNumber)
        {
            // && binds tighter than ||, so the handler is used when a full range is set or no
            // image exists; for example, no range with an image set returns the same image for
            // every page.
            if (this.PrintItem.StartPageNumber != null && this.PrintItem.EndPageNumber != null || this.PrintItem.Image == null)
            {
                return this.GetPrintImageHandler(pageNumber);
            }
            return this.PrintItem.Image;

        }

        public CarvingInfo GetCarvingPaths(int pageNumber)
        {
            if (this.PrintItem.StartPageNumber != null && this.PrintItem.EndPageNumber != null || this.PrintItem.CarvingInfo == null)
            {
                // Unlike GetBitmap, a null handler falls back to the stored CarvingInfo, which may
                // itself be null.
                if(this.GetCarvingPathsHandler != null)
                return this.GetCarvingPathsHandler(pageNumber);
            }
            return this.PrintItem.CarvingInfo;
        }


        public byte[] GetRFIDContent(int pageNumber)
        {
            // Uses the same range-or-missing-image test as GetBitmap, not a test on RFIDData.
            if (this.PrintItem.StartPageNumber != null && this.PrintItem.EndPageNumber != null || this.PrintItem.Image == null)
            {
                return this.GetRFIDDataHandler(pageNumber);
            }
            return this.PrintItem.RFIDData;

        }

        public virtual void OnWrongRibbonColr()
        {
            // Printer implementations raise these events to report ribbon problems to whoever
            // handles the task.
            if (WrongRibbonColor != null)
                WrongRibbonColor(this, new EventArgs());
        }

        public virtual void OnLidNotClosedAfterChangedRibbon()
        {
            if (LidNotClosedAfterChangedRibbon != null)
                LidNotClosedAfterChangedRibbon(this, new EventArgs());
        }
    }
}
