using System.Collections.Generic;
using Carving.Models;

namespace Carving
{
    /// <summary>
    /// 雕刻任务信息
    /// </summary>
    public class CarvingInfo
    {
        /// <summary>
        /// 雕刻区域宽度
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// 雕刻区域高度
        /// </summary>
        public double Height { get; set; }

        /// <summary>
        /// 雕刻区域旋转角度
        /// </summary>
        public double RotateAngle { get; set; }

        /// <summary>
        /// 偏移X
        /// </summary>
        public double OffsetX { get; set; }

        /// <summary>
        /// 偏移Y
        /// </summary>
        public double OffsetY { get; set; }

        /// <summary>
        /// 路径集合，实际雕刻时需要多路径
        /// 数据格式为正常坐标系下的值
        /// </summary>
        public List<List<CarvingPoint>> PathList { get; set; }
    }
}
