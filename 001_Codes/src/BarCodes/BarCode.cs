namespace Codes.BarCodes
{
    /// <summary>
    /// 条形码模型
    /// </summary>
    public class BarCode
    {
        /// <summary>
        /// 条形码系统
        /// </summary>
        public BarCodeSystem System { get; set; }

        /// <summary>
        /// 编码的文本
        /// </summary>
        public string Text { get; set; }
    }
}
