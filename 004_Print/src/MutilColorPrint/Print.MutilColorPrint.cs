using System.Drawing;

namespace Print.MutilColorPrint
{
    /// <summary>
    /// 支持的颜色
    /// </summary>
    public enum ColorType
    {
        Black,
        White,
        Red,
        Green,
        Blue,
        Yellow,
        /// <summary>
        /// Custom stands for any colour outside the named ones; the enum carries no colour value
        /// itself.
        /// </summary>
        Custom,
    }


    /// <summary>
    /// 彩色打印机
    /// </summary>
    public interface IMutilColorPrinter
    {
        /// <summary>
        /// 获取打印机当前碳带的颜色
        /// </summary>
        /// <returns></returns>
        Color? GetPrinterRibbonColor();
    }
}
