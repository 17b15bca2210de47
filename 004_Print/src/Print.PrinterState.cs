namespace Print
{
    /// <summary>
    /// 定义打印机状态
    /// </summary>
    public enum PrinterState
    {
        /// <summary>
        /// 空闲
        /// </summary>
        Idle,

        /// <summary>
        /// 打印中
        /// </summary>
        Printing,

        /// <summary>
        /// 脱机（不是在线）
        /// </summary>
        Offline
    }


    /// <summary>
    /// 定义状态改变事件
    /// </summary>
    /// <param name="sender"></param>
    public delegate void PrinterStateChangedEventHandler(IPrinter sender, PrinterState newState);
}
