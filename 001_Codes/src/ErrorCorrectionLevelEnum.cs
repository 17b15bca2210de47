/*
 * Error correction levels. TwoDimensionalCodeFactory maps values 0–3 to ZXing's QR levels.
 */
namespace Codes
{
    /// <summary>
    /// 纠错级别
    /// </summary>
    public enum ErrorCorrectionLevelEnum
    {
        L = 0,
        M = 1,
        Q = 2,
        H = 3,
    }
}
