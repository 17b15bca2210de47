namespace Print
{
    /// <summary>
    /// 打印机错误
    /// </summary>
    public enum PrinterError
    {

        /// <summary>
        /// 未知错误
        /// </summary>
        UnknowError = -1,

        /// <summary>
        /// 没有错误
        /// </summary>
        NoError = 0,

        /// <summary>
        /// 离线
        /// </summary>
        Offlined,

        /// <summary>
        /// 缺纸
        /// </summary>
        OutOfPaper,

        /// <summary>
        /// 盖子打开
        /// </summary>
        LidOpened,

        /// <summary>
        /// 打印机发动机故障
        /// </summary>
        PrinterEngineError,

        /// <summary>
        /// 打印头过热
        /// </summary>
        Overheated,


        /// <summary>
        /// 碳带无法识别
        /// </summary>
        UnidentifiedCarbonRibbon,


        /// <summary>
        /// 没有匹配的碳带
        /// </summary>
        OutOfCarbonRibbon,


        /// <summary>
        /// 写RFID失败
        /// </summary>
        WriteRFIDFailed,


        /// <summary>
        /// 切纸失败
        /// </summary>
        CutFailed,

        /// <summary>
        /// 进纸时，堵转, 响完所有的步进停止
        /// </summary>
        LockedRotor,

        /// <summary>
        /// 电量过低
        /// </summary>
        PowerIsTooLow,


        #region 以下为RFID在打印机中发生的错误


        /// <summary>
        /// 打印机头舱没有锁住
        /// </summary>
        PrinterHeaderUnLocked = 1000,

        /// <summary>
        /// 不合理的参数
        /// </summary>
        RFIDInvalidParameters = 1001,

        /// <summary>
        /// 超时错误，一般是没有发现标签导致
        /// </summary>
        RFIDTimeOut = 1002,

        /// <summary>
        /// 不支持的命令(不是100XX系列)
        /// </summary>
        RFIDNoSupport = 1003,

        /// <summary>
        /// 没有标签
        /// </summary>
        RFIDNoTag = 1017,

        /// <summary>
        /// 错误的标签密码
        /// </summary>
        RFIDWrongPassword = 1018,

        /// <summary>
        /// 读标签失败
        /// </summary>
        RFIDReadFailed = 1019,

        /// <summary>
        /// 写标签失败
        /// </summary>
        RFIDWriteFailed = 1020,

        /// <summary>
        /// 锁标签失败
        /// </summary>
        RFIDLockFailed = 1021,

        /// <summary>
        /// 销毁标签失败 
        /// </summary>
        RFIDKillFailed = 1022,

        #endregion

        /// <summary>
        /// 打印任务被取消(这不是真正的错误)
        /// </summary>
        PrintCanceled = 10000
    }
}
