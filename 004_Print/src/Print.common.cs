using System;
using System.Collections.Generic;
using System.Drawing;
using RFID;



namespace Print
{
    /// <summary>
    /// 定义打印机
    /// </summary>
    public interface IPrinter
    {
        /// <summary>
        /// 打印机当前ID名称
        /// </summary>
        string CurrentNameID { get; set; }

        /// <summary>
        /// 打印机系列类型
        /// </summary>
        Series.PrinterSeriesType? PrinterSeriesType { get; }

        /// <summary>
        /// 最大可选浓度
        /// </summary>
        int MaxDensity { get; }

        /// <summary>
        /// 最小可选浓度
        /// </summary>
        int MinDensity { get; }

        /// <summary>
        /// 默认浓度
        /// </summary>
        int DefaultDensity { get; }

        /// <summary>
        /// 最小速度
        /// </summary>
        int MinSpeed { get; }

        /// <summary>
        /// 最大速度
        /// </summary>
        int MaxSpeed { get; }

        /// <summary>
        /// 默认速度
        /// </summary>
        int DefaultSpeed { get; }

        /// <summary>
        /// 获取或设置打印机是否在线
        /// </summary>
        bool IsOnline { get; set; }

        /// <summary>
        /// 实际打印机类型
        /// </summary>
        string ActualName { get; set; }

        /// <summary>
        /// RFID是否可用
        /// </summary>
        bool IsRFIDEnabled { get; }

        /// <summary>
        /// 彩色打印机
        /// </summary>
        bool IsMutilColrEnabled { get; }

        /// <summary>
        /// 可雕刻
        /// </summary>
        bool IsCarvingEnabled { get; }

        /// <summary>
        /// 获取最后一次发生的打印机错误
        /// </summary>
        /// <returns></returns>
        PrinterError? GetLastError();

        /// <summary>
        /// 打印机状态
        /// </summary>
        PrinterState State { get; set; }

        /// <summary>
        /// 状态改变时发生
        /// </summary>
        event PrinterStateChangedEventHandler StateChanged;


        /// <summary>
        /// 打印机图标路径
        /// </summary>
        string IconPath { set; get; }

        /// <summary>
        /// 支持的纸张类型
        /// </summary>
        List<PaperGapType> PaperTypes { get; }

        /// <summary>
        /// RFID类型,如果不支持RFID，TagTypes为null
        /// </summary>
        List<global::RFID.RFIDType> RFIDTypes { get; }

        /// <summary>
        /// 是否需要打印宽度
        /// 某些积墨打印机在打直流码时，需要设置打印宽度，否则效果很差(MX-E30)
        /// </summary>
        bool IsForcePrintWidth { get; }

        /// <summary>
        /// 最大打印宽度
        /// </summary>
        double MaxPrintWidth { get; set; }

        /// <summary>
        /// 最小打印宽度
        /// </summary>
        double MinPrintWidth { get; set; }

        /// <summary>
        /// 最大标签宽度
        /// </summary>
        int MaxLabelWidth { get; }

        /// <summary>
        /// 最大标签高度
        /// </summary>
        int MaxLabelHeight { get; }

        /// <summary>
        /// 最小标签宽度
        /// </summary>
        int MinLabelWidth { get; }

        /// <summary>
        /// 最小标签高度
        /// </summary>
        int MinLabelHeight { get; }


        /// <summary>
        /// 标签式打印机的默认标签宽度
        /// </summary>
        double DefaultLabelWidth { get; set; }

        /// <summary>
        /// 标签式打印机的默认标签高度
        /// </summary>
        double DefaultLabelHeight { get; set; }


        /// <summary>
        /// 获取打印机设置的默认左边距
        /// </summary>
        double DefaultMarginLeft { get; }


        /// <summary>
        /// 获取打印机设置的默认顶边距
        /// </summary>
        double DefaultMarginTop { get; }

        /// <summary>
        /// 获取打印机设置的默认右边距
        /// </summary>
        double DefaultMarginRight { get; }


        /// <summary>
        /// 登记纸打印机打印出的图像在纸面上的位置
        /// </summary>
        PrintPosition PrintPosition { get; }

        /// <summary>
        /// 打印机名称（ID），名称应是唯一的
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// 打印机序列号
        /// </summary>
        string SerialNumber { get; set; }

        /// <summary>
        /// 获取打印机的软件版本号
        /// </summary>
        string Version { get; set; }


        /// <summary>
        /// 打印机的虚拟路径
        /// </summary>
        string VPath { get; }


        /// <summary>
        /// 所有打印任务
        /// </summary>
        List<PrintTask> PrintTaskList { get; }


        /// <summary>
        /// 正在进行的打印任务
        /// </summary>
        PrintTask CurrentPrintTask { get; }


        /// <summary>
        /// 打印文件,图片地址
        /// </summary>
        /// <param name="imagePath"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="density"></param>
        /// <param name="speed"></param>
        /// <param name="paperGapType"></param>
        /// <returns></returns>
        PrintTask Print(String imagePath, int width, int height, int density, int speed, PaperGapType paperGapType);


        /// <summary>
        /// 打印文件int 位图
        /// </summary>
        /// <param name="bitmap"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="density"></param>
        /// <param name="speed"></param>
        /// <param name="paperGapType"></param>
        /// <returns></returns>
        PrintTask Print(Bitmap bitmap, int width, int height, int density, int speed, PaperGapType paperGapType);


        /// <summary>
        /// 打印数据
        /// </summary>
        /// <param name="printItem"></param>
        /// <param name="printCount"></param>
        /// <returns></returns>
        PrintTask Print(PrintItem printItem, int printCount);


        /// <summary>
        /// 创建一个打印任务
        /// </summary>
        /// <param name="printItem"></param>
        /// <param name="printCount"></param>
        /// <returns></returns>
        PrintTask CreatePrintTask(PrintItem printItem, int printCount);


        /// <summary>
        /// 执行打印任务
        /// </summary>
        /// <param name="printTask"></param>
        void Do(PrintTask printTask);


        /// <summary>
        /// 任务发生状态改变后，继续执行
        /// </summary>
        /// <param name="printTask"></param>
        void ContinueTask(PrintTask printTask);


        /// <summary>
        /// 获取实际传给打印机的PrintItem
        /// </summary>
        /// <param name="printItem"></param>
        /// <returns></returns>
        PrintItem GetActualPrintItem(PrintItem printItem);

        /// <summary>
        /// 获取可选的浓度列表
        /// </summary>
        /// <returns></returns>
        List<int> GetSelectableDensity();

        /// <summary>
        /// 获取可选的速度列表
        /// </summary>
        /// <returns></returns>
        List<int> GetSelectableSpeeds();


    }


    /// <summary>
    /// 打印机管理接口
    /// </summary>
    public interface IPrinterManager
    {

        /// <summary>
        /// 获取系统当前所有的打印机
        /// </summary>
        /// <returns></returns>
        List<IPrinter> GetPrinters();


        /// <summary>
        /// 插入打印机事件
        /// </summary>
        event PrinterInsertedEventHandler PrinterInserted;


        /// <summary>
        /// 拔出打印机事件
        /// </summary>
        event PrinterRemovedEventHandler PrinterRemoved;
    }

    /// <summary>
    /// 打印机插入事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="printer"></param>
    public delegate void PrinterInsertedEventHandler(object sender, IPrinter printer);

    /// <summary>
    /// 打印机拔除事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="printer"></param>
    public delegate void PrinterRemovedEventHandler(object sender, IPrinter printer);

}
