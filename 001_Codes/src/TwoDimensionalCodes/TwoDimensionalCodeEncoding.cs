/*
 * Character sets. TwoDimensionalCodeFactory maps each one to a .NET Encoding.
 */
namespace Codes.TwoDimensionalCodes
{
    /// <summary>
    /// 二维码编码字符集
    /// </summary>
    public enum TwoDimensionalCodeEncoding
    {
        UTF_8 = 1,
        GBK = 2,
        ISO8859_1 = 3,
    }
}
