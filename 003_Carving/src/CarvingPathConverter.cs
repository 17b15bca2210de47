/*
 * Turns WPF geometry into carving paths. Each inner list is one continuous path made of plain
 * points for straight moves, ArcCarvingPoint for circular arcs and CircleCarvingPoint for full
 * circles. The constructor fixes a frame of left, top, width, height and angle. Every point,
 * whatever its kind, goes through ToCarvingPoint, which turns it about the frame centre and then
 * shifts it by left and top. The Geometry entry picks the PathGeometry or EllipseGeometry overload
 * by runtime type.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Carving.Models;
using Geometrys;

namespace Carving
{
    /// <summary>
    /// 雕刻路径转换
    /// </summary>
    public class CarvingPathConverter
    {
        /// <summary>
        /// Width and height are used only to find the rotation centre (width/2, height/2), in the
        /// geometry's own coordinates; left and top are added after the rotation.
        /// </summary>
        public CarvingPathConverter(double left, double top, double width, double height, double rotateAngle)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
            RotateAngle = rotateAngle;
            DefaultCircleRadius = 20.0;
        }

        public double Left { get; private set; }
        public double Top { get; private set; }
        public double Width { get; private set; }
        public double Height { get; private set; }
        public double RotateAngle { get; private set; }

        /// <summary>
        /// 转换Geometry成雕刻数据
        /// </summary>
        /// <param name="geometry"></param>
        /// <returns></returns>
        public List<List<CarvingPoint>> ToCarvingPaths(Geometry geometry)
        {
            var carvingPaths = new List<List<CarvingPoint>>();
            // Only path and ellipse geometries are converted; any other kind, such as a rectangle
            // or a group, yields the empty list.
            if (geometry is PathGeometry)
            {
                return ToCarvingPaths(geometry as PathGeometry);
            }
            else if (geometry is EllipseGeometry)
            {
                return ToCarvingPaths(geometry as EllipseGeometry);
            }
            return carvingPaths;
        }

        /// <summary>
        /// 转换PathGeometry成雕刻数据
        /// </summary>
        /// <param name="pathGeometry"></param>
        /// <returns></returns>
        public List<List<CarvingPoint>> ToCarvingPaths(PathGeometry pathGeometry)
        {
            var carvingPaths = new List<List<CarvingPoint>>();
            foreach (var figure in pathGeometry.Figures)
            {
                var carvingPath = new List<CarvingPoint>();
                // Each figure becomes its own path that begins at the figure's start point;
                // segments store only where they end, so this point gives the first move its
                // origin.
                carvingPath.Add(ToCarvingPoint(figure.StartPoint));
                carvingPaths.Add(carvingPath); //注意这里，曲线矢量图形顺序画弧移动，和顺序画G01不一样，所以上面添加了StartPoint

                foreach (var segment in figure.Segments)
                {
                    if (segment is LineSegment)
                    {
                        var segmentLine = segment as LineSegment;
                        carvingPath.Add(ToCarvingPoint(segmentLine.Point));
                    }
                    else if (segment is ArcSegment)
                    {
                        var arcSegment = segment as ArcSegment;
                        // The arc's end point is turned and shifted like any other point, but the
                        // radius is copied as it is, since the transform only turns and shifts.
                        // Segment kinds not handled here add no point.
                        if (arcSegment.Size.Width == arcSegment.Size.Height) //圆弧判断，椭圆圆弧暂不处理
                        {
                            var carvingPoint = ToCarvingPoint(arcSegment.Point);
                            var arcLine = new ArcCarvingPoint();
                            arcLine.X = carvingPoint.X;
                            arcLine.Y = carvingPoint.Y;
                            arcLine.Raidus = arcSegment.Size.Width;
                            arcLine.IsLargeArc = arcSegment.IsLargeArc;
                            arcLine.IsClockDirection = arcSegment.SweepDirection == SweepDirection.Counterclockwise; // WPF顺时针和逆时针是反的
                            carvingPath.Add(arcLine);
                        }
                    }
                    else if (segment is PolyLineSegment)
                    {
                        var polyLine = segment as PolyLineSegment;
                        foreach (var point in polyLine.Points)
                        {
                            carvingPath.Add(ToCarvingPoint(point));
                        }
                    }
                }

                // A closed figure repeats its start point so the path ends where it began; an open
                // figure stops at the end of its last segment.
                if (figure.IsClosed)
                {
                    carvingPath.Add(ToCarvingPoint(figure.StartPoint));
                }
            }

            return carvingPaths;
        }

        /// <summary>
        /// 圆半径
        /// </summary>
        public double DefaultCircleRadius { get; set; }

        /// <summary>
        /// 椭圆转换
        /// </summary>
        /// <param name="ellipseGeometry"></param>
        /// <returns></returns>
        public List<List<CarvingPoint>> ToCarvingPaths(EllipseGeometry ellipseGeometry)
        {
            var carvingPaths = new List<List<CarvingPoint>>();

            // Exact equality decides the circle case; radii that differ by any amount take the
            // sampled branch.
            if (ellipseGeometry.RadiusX == ellipseGeometry.RadiusY) //正圆，用钻孔模式
            {
                CarvingPoint movePoint = new CarvingPoint();
                var carvingPath = new List<CarvingPoint>();
                // The start point is the leftmost point of the circle whose centre is turned and
                // offset as every other point is. For example, centre (50,30), radius 10, no
                // rotation and Left = Top = 5 give (45,35).
                var center = ToCarvingPoint(ellipseGeometry.Center);
                movePoint.X = center.X - ellipseGeometry.RadiusX;
                movePoint.Y = center.Y;
                carvingPath.Add(movePoint);

                CircleCarvingPoint p = new CircleCarvingPoint();
                p.X = movePoint.X;
                p.Y = movePoint.Y;
                // The centre is stored relative to the start point: the start is the leftmost
                // point, so the centre lies RadiusX to its right on the same line, e.g. radius 10
                // gives (10, 0). IsClockDirection keeps its default.
                p.CenterX = ellipseGeometry.RadiusX;
                p.CenterY = 0;
                carvingPath.Add(p);
                carvingPaths.Add(carvingPath);
            }
            else //取点画线
            {
                // The bounding box is built from the untransformed centre and radii; each point
                // returned for a count of 60 is then turned and shifted.
                var ellipse = new Ellipse(new Rect(ellipseGeometry.Center.X - ellipseGeometry.RadiusX, ellipseGeometry.Center.Y - ellipseGeometry.RadiusY,
                    ellipseGeometry.RadiusX * 2, ellipseGeometry.RadiusY * 2));
                int lineCount = 60;
                var points = ellipse.GetPoints(lineCount);
                var carvingPath = new List<CarvingPoint>();
                foreach (var p in points)
                {
                    carvingPath.Add(ToCarvingPoint(p));
                }
                carvingPaths.Add(carvingPath);
            }
            return carvingPaths;
        }

        public CarvingPoint ToCarvingPoint(Point point)
        {
            return ToCarvingPoint(Left, Top, Width, Height, RotateAngle, point);
        }

        public static CarvingPoint ToCarvingPoint(double left, double top, double width, double height, double angle, Point point)
        {
            // C# % keeps the sign of the left operand, so 370 becomes 10, -370 becomes -10, and
            // any multiple of 360 becomes 0 and skips the rotation.
            angle = angle % 360; //小于360度
            if (angle != 0)
            {
                //测试偏移和旋转角度
                Point center = new Point(width / 2, height / 2);
                point = PointUtil.Rotate(point, center, angle);
            }
            // The offset comes after the rotation, e.g. angle 720, left 5, top 5 and point (10,
            // 20) give (15, 25).
            return new CarvingPoint() { X = point.X + left, Y = point.Y + top };
        }

    }
}
