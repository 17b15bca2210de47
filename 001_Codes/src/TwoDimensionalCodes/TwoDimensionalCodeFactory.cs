/*
 * Encodes a TwoDimensionalCode into a WPF PathGeometry through ZXing. GetImage turns the code's
 * character set into a .NET Encoding with GetEncoding. It then builds ZXing hints for that
 * character set, an error correction level and a zero margin. MultiFormatWriter produces a square
 * BitMatrix, which BitMatrixToPathGeometryConverter turns into the geometry. A null code or blank
 * text gives null, and any exception is logged and also yields null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZXing;
using ZXing.Common;
using ZXing.QrCode.Internal;
using System.Drawing.Drawing2D;
using System.Windows.Media;

namespace Codes.TwoDimensionalCodes
{
    /// <summary>
    /// 二维码生成
    /// </summary>
    public class TwoDimensionalCodeFactory
    {
        /// <summary>
        /// 根据编码类型取得字符集
        /// </summary>
        /// <param name="encodingType"></param>
        /// <returns></returns>
        private static Encoding GetEncoding(TwoDimensionalCodeEncoding encodingType)
        {
            // Enum values not named in the switch fall through to UTF-8.
            switch (encodingType)
            {
                case TwoDimensionalCodeEncoding.UTF_8:

                    return Encoding.UTF8;


                case TwoDimensionalCodeEncoding.GBK:

                    return Encoding.GetEncoding("gbk");


                case TwoDimensionalCodeEncoding.ISO8859_1:

                    return Encoding.GetEncoding("iso-8859-1");

            }

            return Encoding.UTF8;

        }

        /// <summary>
        /// 取得二维码的图象
        /// </summary>
        /// <param name="code"></param>
        /// <param name="width">二维码图象宽度</param>
        /// <returns></returns>
        public static PathGeometry GetImage(TwoDimensionalCode code, int width)
        {
            try
            {
                if (code == null || string.IsNullOrWhiteSpace(code.Text))
                {
                    return null;
                }

                Encoding cSet = GetEncoding(code.Encoding);

                #region 设置格式

                MultiFormatWriter multiFormatWriter = new MultiFormatWriter();
                Dictionary<EncodeHintType, object> hints = new Dictionary<EncodeHintType, object>();
                //设置字符集编码类型
                hints.Add(EncodeHintType.CHARACTER_SET, cSet.WebName);

                // None of the three declared systems equals AZTEC, so each of them gets an error
                // correction hint. Only a value cast from AZTEC skips it.
                if (code.System != (TwoDimensionalCodeSystem)BarcodeFormat.AZTEC)
                {
                    if (code.System == TwoDimensionalCodeSystem.PDF_417)
                    {
                        // PDF_417 receives Level as a bare integer rather than a QR
                        // ErrorCorrectionLevel.
                        hints.Add(EncodeHintType.ERROR_CORRECTION, code.Level);
                    }
                    else
                    {
                        //指定纠错等级,纠错级别（L 7%、M 15%、Q 25%、H 30%）
                        ErrorCorrectionLevel eccLevel = ErrorCorrectionLevel.H;
                        // Levels 0–3 map to L, M, Q and H. Any other value keeps the H set above,
                        // and the default Level of 3 also gives H.
                        switch ((ErrorCorrectionLevelEnum)code.Level)
                        {
                            case ErrorCorrectionLevelEnum.L:
                                eccLevel = ErrorCorrectionLevel.L;
                                break;
                            case ErrorCorrectionLevelEnum.Q:
                                eccLevel = ErrorCorrectionLevel.Q;
                                break;
                            case ErrorCorrectionLevelEnum.M:
                                eccLevel = ErrorCorrectionLevel.M;
                                break;
                            case ErrorCorrectionLevelEnum.H:
                                eccLevel = ErrorCorrectionLevel.H;
                                break;
                        }

                        hints.Add(EncodeHintType.ERROR_CORRECTION, eccLevel);
                    }
                }

                // Asks ZXing not to write an ECI marker naming the character set into the symbol.
                hints.Add(EncodeHintType.DISABLE_ECI, true);
                hints.Add(EncodeHintType.MARGIN, 0);

                #endregion

                // width is used for both sides, so the matrix is square. The enum value is cast
                // straight to BarcodeFormat, so TwoDimensionalCodeSystem numbers must match
                // ZXing's.
                BitMatrix byteMatrix = multiFormatWriter.encode(code.Text, (BarcodeFormat)code.System, width, width, hints);
                return new BitMatrixToPathGeometryConverter().ToPathGeometry(byteMatrix);
            }
            catch (System.Exception ex)
            {
                Utils.LogUtil.Log(ex);
            }

            return null;
        }

    }
}
