/*
 * Linear symbologies. BarCodeFactory casts these numeric values straight to ZXing's BarcodeFormat.
 */
namespace Codes.BarCodes
{
    /// <summary>
    /// 条形码系统
    /// </summary>
    public enum BarCodeSystem
    {
        Codabar = 2,
        Code_39 = 4,
        Code_93 = 8,
        Code_128 = 16,
        EAN_8 = 64,
        EAN_13 = 128,
        ITF = 256,
        UPC_A = 16384,
        UPC_E = 32768,
    }
}
