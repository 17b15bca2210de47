/*
 * Turns a BarCode into a WPF PathGeometry, and separately computes a weighted mod-10 check digit
 * over a string of digits. GetPathGeometry first rejects text that is not purely letters and
 * digits, or whose length does not fit the chosen system. It then has ZXing's MultiFormatWriter
 * encode the text into a BitMatrix and hands that matrix to BitMatrixToPathGeometryConverter.
 * Rejected input comes back as null, and so does any exception, which is logged rather than
 * thrown. GetPathGeometry does not call GetCheckSum.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ZXing.Common;
using System.Windows;
using System.Windows.Media;
using ZXing;
using System.Drawing.Imaging;

namespace Codes.BarCodes
{
    public class BarCodeFactory
    {
        /// <summary>
        /// 条形码PathGeometry
        /// </summary>
        /// <param name="code">条形码模型</param>
        /// <param name="height">条形码高度</param>
        /// <param name="width">条形码宽度</param>
        /// <returns></returns>
        public static PathGeometry
            GetPathGeometry(BarCode code, int height, int width)
        {
            try
            {
                if (code == null || string.IsNullOrWhiteSpace(code.Text))
                {
                    return null;
                }

                BarCodeSystem codeType = code.System;
                var content = code.Text;

                #region 条码格式检查

                //仅支持数字和字母
                if (!Regex.IsMatch(content, @"^[A-Za-z0-9]+$"))
                {
                    // The pattern also refuses spaces and punctuation, so Code_39, Code_128 and
                    // Codabar text is limited to letters and digits too.
                    return null;
                }

                //ITF取偶数才行
                if (codeType == BarCodeSystem.ITF && content.Length % 2 != 0)
                {
                    // ITF pairs up digits, so text such as "12345" is refused here before ZXing
                    // sees it.
                    return null;
                }

                //UPC_E，长度不够 7/8 位
                if (codeType == BarCodeSystem.UPC_E && (content.Length != 7 && content.Length != 8))
                {
                    // Each length check accepts two lengths, such as 12 or 13 for EAN_13. Systems
                    // that are not listed only have to pass the pattern.
                    return null;
                }

                //UPC_A，长度不够 11/12 位
                if (codeType == BarCodeSystem.UPC_A && (content.Length != 11 && content.Length != 12))
                {
                    return null;
                }

                //EAN_8，长度不够 7/8 位
                if (codeType == BarCodeSystem.EAN_8 && (content.Length != 7 && content.Length != 8))
                {
                    return null;
                }

                //EAN_13，长度不够 12/13 位
                if (codeType == BarCodeSystem.EAN_13 && (content.Length != 12 && content.Length != 13))
                {
                    return null;
                }

                #endregion

                #region 设置格式

                // Level H is passed as a hint even though every code built here is
                // one-dimensional.
                ZXing.QrCode.Internal.ErrorCorrectionLevel eccLevel = ZXing.QrCode.Internal.ErrorCorrectionLevel.H;

                Dictionary<EncodeHintType, object> hints = new Dictionary<EncodeHintType, object>();
                hints.Add(EncodeHintType.ERROR_CORRECTION, eccLevel);
                // A margin of 0 keeps ZXing from adding blank quiet-zone columns, so the geometry
                // starts at the first bar.
                hints.Add(EncodeHintType.MARGIN, 0);
                hints.Add(EncodeHintType.PURE_BARCODE, true);

                #endregion

                MultiFormatWriter multiFormatWriter = new MultiFormatWriter();
                // The enum value is cast straight to BarcodeFormat, so BarCodeSystem members must
                // keep ZXing's numbers. Width and height go in that order even though this method
                // takes height first.
                BitMatrix byteMatrix = multiFormatWriter.encode(content, (BarcodeFormat)codeType, width, height, hints);
                // Each matrix cell becomes a PointWidth-sized square, which is 10 by default, so
                // the geometry is the matrix size scaled by ten.
                return new BitMatrixToPathGeometryConverter().ToPathGeometry(byteMatrix);
            }
            catch (System.Exception ex)
            {
                // An exception from encoding or conversion is logged, and the method falls through
                // to the null return.
                Utils.LogUtil.Log(ex);
            }

            return null;
        }

        /// <summary>
        /// 求条形码的校验位
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public static int? GetCheckSum(string content)
        {
            // The last digit and every second one before it weigh 3, the rest 1. Example: 1234567
            // gives (7+5+3+1)×3 + (6+4+2) = 60, check digit 0. An empty string gives 0; null
            // throws.
            //奇数与偶数求法
            int sum = 0, count = content.Length;
            // Walks backward from the last character in steps of two, so the rightmost digit is in
            // the group weighted by 3 whatever the length.
            for (int i = count - 1; i >= 0; i -= 2)
            {
                // Subtracting 48, the code of '0', turns a digit character into its value. Any
                // other character lands outside 0–9 and is rejected.
                var val = content[i] - 48;

                if (val < 0 || val > 9)
                {
                    throw new ArgumentException("Contents should only contain digits, but got '" + content[i] + "'");
                }

                sum += val;    //奇数之和
            }

            //奇数之和乘以系数3
            sum *= 3;

            // Starts one position left of the end and covers the remaining positions, each
            // weighted 1.
            for (int i = count - 2; i >= 0; i -= 2)
            {
                var val = content[i] - 48;

                if (val < 0 || val > 9)
                {
                    throw new ArgumentException("Contents should only contain digits, but got '" + content[i] + "'");
                }

                sum += val;    //偶数之和
            }

            // Taking the sum from 1000 keeps the remainder non-negative. With a sum of 57, 943 %
            // 10 gives 3, the amount that lifts the sum to a multiple of ten.
            return (1000 - sum) % 10;       //得出校验位的值
        }
    }
}   // end namespace
