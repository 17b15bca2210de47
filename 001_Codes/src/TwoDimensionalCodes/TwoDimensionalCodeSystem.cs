/*
 * Two-dimensional symbologies. Their values are cast directly to ZXing's BarcodeFormat when
 * encoding.
 */
namespace Codes.TwoDimensionalCodes
{
    /// <summary>
    /// 二维码编码系统
    /// </summary>
    public enum TwoDimensionalCodeSystem
    {
        DATA_MATRIX = 32,
        PDF_417 = 1024,
        QR_CODE = 2048,
    }
}
