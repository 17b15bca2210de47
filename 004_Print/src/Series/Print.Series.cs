/*
 * Lists the printer series an IPrinter reports through its nullable PrinterSeriesType property,
 * with Unknow fixed at -1 and the known series numbered explicitly from 1 to 9.
 */
namespace Print.Series
{
    /// <summary>
    /// 打印机系列类型
    /// </summary>
    public enum PrinterSeriesType
    {
        /// <summary>
        /// 未知
        /// </summary>
        Unknow = -1,

        PT50Series = 1,

        PT66Series = 2,

        PT80Series = 3,


        PT68Series = 4,

        WidePrinterSeries = 5,

        PT801Series = 6,

        PT210Series = 7,

        Q1Series = 8,

        /// <summary>
        /// 雕刻机系列
        /// </summary>
        CarvingSeries = 9
    }

   
}
