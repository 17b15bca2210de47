using System.Windows;
using System.Windows.Media;

namespace Geometrys
{
    /// <summary>
    /// 点的几何运算
    /// </summary>
    public static class PointUtil
    {
        /// <summary>
        /// 绕中心点旋转，角度单位为度，与WPF的Matrix.RotateAt相同
        /// </summary>
        public static Point Rotate(Point point, Point center, double angle)
        {
            Matrix matrix = Matrix.Identity;
            matrix.RotateAt(angle, center.X, center.Y);
            return matrix.Transform(point);
        }
    }
}
