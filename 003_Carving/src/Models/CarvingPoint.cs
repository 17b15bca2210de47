/*
 * Defines the point kinds of a carving path: a plain position, an arc end with radius and flags,
 * and a circle start with its centre as an offset. Copy returns a new instance of the same kind.
 * Rotate builds on Copy, so each kind keeps its extra fields, and the circle kind also turns its
 * centre offset.
 */
using System.Windows;
using Geometrys;

namespace Carving.Models
{
    /// <summary>
    /// 雕刻点信息
    /// </summary>
    public class CircleCarvingPoint : CarvingPoint
    {
        /// <summary>
        /// 相对于所画点，圆心X
        /// </summary>
        public double CenterX { get; set; }

        /// <summary>
        /// 相对于所画点，圆心Y
        /// </summary>
        public double CenterY { get; set; }

        /// <summary>
        /// 是否顺时针
        /// </summary>
        public bool IsClockDirection { get; set; }

        public override CarvingPoint Copy()
        {
            return new CircleCarvingPoint()
            {
                CenterX = this.CenterX,
                CenterY = this.CenterY,
                IsClockDirection = this.IsClockDirection,

                X = this.X,
                Y = this.Y
            };
        }

        /// <summary>
        /// The cast holds because Copy on this class returns a CircleCarvingPoint. The centre
        /// offset is relative to the point, so it turns about the origin by the same angle rather
        /// than about the given centre.
        /// </summary>
        public override CarvingPoint Rotate(double angle, Point center)
        {
            var p = base.Rotate(angle, center) as CircleCarvingPoint;
            Point circleCenter = new Point(CenterX, CenterY);
            circleCenter = PointUtil.Rotate(circleCenter, new Point(0, 0), angle);
            p.CenterX = circleCenter.X;
            p.CenterY = circleCenter.Y;
            return p;
        }
    }


    /// <summary>
    /// 弧线雕刻
    /// </summary>
    public class ArcCarvingPoint : CarvingPoint
    {
        public ArcCarvingPoint()
        {
            // Arcs default to clockwise; the path converter overwrites this from the WPF sweep
            // direction.
            IsClockDirection = true;
        }
        /// <summary>
        /// 半径
        /// </summary>
        public double Raidus { get; set; }

        /// <summary>
        /// 是否大弧线
        /// </summary>
        public bool IsLargeArc { get; set; }

        /// <summary>
        /// 是否顺时针
        /// </summary>
        public bool IsClockDirection { get; set; }

        public override CarvingPoint Copy()
        {
            return new ArcCarvingPoint()
            {
                X = this.X,
                Y = this.Y,
                Raidus = this.Raidus,
                IsLargeArc = this.IsLargeArc,
                IsClockDirection = this.IsClockDirection
            };
        }
    }

    /// <summary>
    /// 雕刻点信息
    /// </summary>
    public class CarvingPoint
    {
        public double X { get; set; }
        public double Y { get; set; }

        public virtual CarvingPoint Copy()
        {
            return new CarvingPoint()
            {
                X = this.X,
                Y = this.Y
            };
        }

        /// <summary>
        /// 旋转点信息
        /// </summary>
        public virtual CarvingPoint Rotate(double angle, Point center)
        {
            Point p = new Point(X, Y);
            p = PointUtil.Rotate(p, center, angle);
            // The virtual Copy keeps the subclass type and its extra fields, and the original
            // point is left unchanged.
            var result = this.Copy();
            result.X = p.X;
            result.Y = p.Y;
            return result;
        }
    }
}
