namespace Print
{
    /// <summary>
    /// 打印机状态信息
    /// </summary>
    public class PrinterStateInfo
    {
        public bool IsOutOfPaper { get; set; }
        public bool IsOverHeat { get; set; }
        public bool IsPrintHeaderError { get; set; }
        public bool IsBusy { get; set; }
        public bool IsPrintFinished { get; set; }
        public bool IsCarveFinished { get; set; }
        public bool IsLidOpened { get; set; }
    }
}
