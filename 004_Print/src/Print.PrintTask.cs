namespace Print
{
    /// <summary>
    /// 定义打印任务状态改变事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="newState"></param>
    public delegate void PrintTaskStateChangedEventHandler(PrintTask sender, PrintTaskState newState);


    /// <summary>
    /// 定义进度改变事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="printedPageCount"></param>
    public delegate void PrintProgressChangedEventHandler(PrintTask sender, int printedPageCount);

    /// <summary>
    /// 打印任务的状态
    /// </summary>
    public enum PrintTaskState
    {
        /// <summary>
        /// 正在等待打印
        /// </summary>
        Waiting,

        /// <summary>
        /// 正在打印
        /// </summary>
        Printing,

        /// <summary>
        /// 完成
        /// </summary>
        Completed,

        /// <summary>
        /// 碳带错
        /// </summary>
        Fault,

        /// <summary>
        /// 任务取消
        /// </summary>
        Canceled,

        /// <summary>
        /// 换碳带后没有合上盖子（旧的错误码0x52 ）
        /// </summary>
        LidNotClosedAfterChangedRibbon,

        /// <summary>
        /// 需要更换碳带(30推出来，10 30推回去) 或者碳带已经全部用完 
        /// </summary>
        NeedChangeRibbon,

        /// <summary>
        /// 碳带颜色错误
        /// </summary>
        WrongColorRibbon

    }

   
}
