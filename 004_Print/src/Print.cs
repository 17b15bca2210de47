using RFID;

namespace Print
{
    /// <summary>
    /// 登记纸打印机打印出的图像在纸面上的位置
    /// </summary>
    public enum PrintPosition
    {
        /// <summary>
        /// 在纸张左边
        /// </summary>
        Left,


        /// <summary>
        /// 在纸张右边
        /// </summary>
        Right,

        /// <summary>
        /// 居中
        /// </summary>
        Center
    }


    /// <summary>
    /// 打印纸的走纸间隙的类型
    /// </summary>
    public enum PaperGapType
    {
        /// <summary>
        /// 需要间隙
        /// </summary>
        Gap = 1,

        /// <summary>
        /// 无间隙
        /// </summary>
        None = 2,

        /// <summary>
        /// 打孔
        /// </summary>
        Hole = 3,

        /// <summary>
        /// 黑标纸
        /// </summary>
        Black = 4,


        /// <summary>
        /// 未知
        /// </summary>
        Unset = 255
    }



    /// <summary>
    /// 打印机指令的类型
    /// </summary>
    public enum PrintCmdMode
    {
        /// <summary>
        /// ESC指令
        /// </summary>
        ESC,

        /// <summary>
        /// CPCL指令
        /// </summary>
        CPCL,

        /// <summary>
        /// TSPL指令
        /// </summary>
        TSPL,


        /// <summary>
        /// 自定义的指令
        /// </summary>
        Custom
    }


    /// <summary>
    /// 打印方向
    /// </summary>
    public enum PrintDirection
    {
        /// <summary>
        /// 不旋转
        /// </summary>
        Normal,

        /// <summary>
        /// 旋转90度
        /// </summary>
        Rotate90,

        /// <summary>
        /// 旋转180度
        /// </summary>
        Rotate180,

        /// <summary>
        /// 旋转270度
        /// </summary>
        Rotate270
    }


    //>>>>>>>>>>>>>>>>>>>>>>  热敏打印机(NT18 NT21)
    public enum TSPLPrinterState
    {
        /// <summary>
        /// Bits: 1 head open, 2 paper jam, 4 out of paper, 8 out of ribbon. Combinations are sums,
        /// for example 8+4+1 = 13.
        /// </summary>
        Normal = 0,
        HeadOpened =1,
        PaperJam = 2,
        PaperJamAndHeadOpened = 3,
        OutOfPaper = 4,
        OutOfPaperAndHeadOpened = 5,
        /// <summary>
        /// Jam together with out of paper (6, 7, 14, 15) has no member, so those values stay
        /// unnamed.
        /// </summary>
        OutOfRibbon = 8, 
        OutOfRibbonAndHeadOpened = 9,
        OutOfRibbonAndPaperJam = 10, 
        OutOfRibbonAndPaperJamAndHeadOpened = 11 , 
        OutOfRibbonAndOutOfPaper = 12 ,
        OutOfRibbonAndOutOfPaperAndHeadOpened = 13,
        /// <summary>
        /// Pause, Printing and OtherError are single bits 16, 32 and 128. Combined with any other
        /// bit, they match no named member.
        /// </summary>
        Pause = 16,
        Printing = 32,
        OtherError = 128 ,
    }
}
