using System;
using System.Collections.Generic;
using System.Windows;

namespace Geometrys
{
    /// <summary>
    /// 外接矩形确定的椭圆
    /// </summary>
    public class Ellipse
    {
        public Ellipse(Rect rect)
        {
            Rect = rect;
        }

        public Rect Rect { get; private set; }

        /// <summary>
        /// 用lineCount条直线近似椭圆：按角度等分取lineCount + 1个点，最后一点与第一点相同，使轮廓闭合
        /// </summary>
        public List<Point> GetPoints(int lineCount)
        {
            double radiusX = Rect.Width / 2;
            double radiusY = Rect.Height / 2;
            double centerX = Rect.X + radiusX;
            double centerY = Rect.Y + radiusY;
            var points = new List<Point>();
            for (int i = 0; i < lineCount; i++)
            {
                double angle = 2 * Math.PI * i / lineCount;
                points.Add(new Point(centerX + radiusX * Math.Cos(angle), centerY + radiusY * Math.Sin(angle)));
            }
            points.Add(points[0]);
            return points;
        }
    }
}
