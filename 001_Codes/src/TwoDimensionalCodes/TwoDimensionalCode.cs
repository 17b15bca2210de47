using System.Text;

namespace Codes.TwoDimensionalCodes
{
    /// <summary>
    /// 二维码模型
    /// </summary>
    public class TwoDimensionalCode
    {
        public string Text { get; set; }
        /// <summary>
        /// 二维码是由黑白模块构成的几何图形，从这个数据编码系统又可分为 QR码、Data Matrix/Maxicode、CM码、Vericode、釉面码、龙贝码、GoCode、Intelligent Mail Barcod1457e、棱方码。
        /// </summary>
        public TwoDimensionalCodeSystem System { get; set; }
        /// <summary>
        /// 默认：H
        /// </summary>
        public int Level { get; set; }
        /// <summary>
        /// 编码字符集；默认utf-8
        /// </summary>
        public TwoDimensionalCodeEncoding Encoding { get; set; }

        public TwoDimensionalCode()
        {
            // 3 is ErrorCorrectionLevelEnum.H; for PDF_417 the number is passed to the encoder
            // unmapped.
            Level = 3;
            Encoding = TwoDimensionalCodeEncoding.UTF_8;
            System = TwoDimensionalCodeSystem.QR_CODE;
        }
    }
}
