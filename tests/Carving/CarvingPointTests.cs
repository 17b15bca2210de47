#if NETFRAMEWORK
using System.Windows;
using Carving;
using Carving.Models;
using Xunit;

namespace Tests.Carving
{
    public class CarvingPointTests
    {
        [Fact]
        public void CopyKeepsTheSubtypeAndRotateTurnsAboutTheCentre()
        {
            var point = new CarvingPoint { X = 10, Y = 0 };
            var turned = point.Rotate(90, new Point(0, 0));
            Assert.Equal(0, turned.X, 9);
            Assert.Equal(10, turned.Y, 9);
            Assert.Equal(10, point.X);

            var arc = new ArcCarvingPoint { X = 4, Y = 2, Raidus = 3, IsLargeArc = true, IsClockDirection = false };
            var arcCopy = Assert.IsType<ArcCarvingPoint>(arc.Rotate(180, new Point(2, 2)));
            Assert.Equal(0, arcCopy.X, 9);
            Assert.Equal(2, arcCopy.Y, 9);
            Assert.Equal(3, arcCopy.Raidus);
            Assert.True(arcCopy.IsLargeArc);
            Assert.False(arcCopy.IsClockDirection);

            // The point turns about (5,5); its centre offset turns about the origin.
            var circle = new CircleCarvingPoint { X = 5, Y = 0, CenterX = 2, CenterY = 0, IsClockDirection = true };
            var circleCopy = Assert.IsType<CircleCarvingPoint>(circle.Rotate(90, new Point(5, 5)));
            Assert.Equal(10, circleCopy.X, 9);
            Assert.Equal(5, circleCopy.Y, 9);
            Assert.Equal(0, circleCopy.CenterX, 9);
            Assert.Equal(2, circleCopy.CenterY, 9);
            Assert.True(circleCopy.IsClockDirection);
        }

        [Fact]
        public void ToCarvingPointTurnsAboutTheBoxCentreThenOffsets()
        {
            // A 20 × 10 box turned 90° about (10,5): (0,0) goes to (15,-5), then moves by (100,200).
            var point = CarvingPathConverter.ToCarvingPoint(100, 200, 20, 10, 90, new Point(0, 0));
            Assert.Equal(115, point.X, 9);
            Assert.Equal(195, point.Y, 9);
            // 360° is no turn.
            point = CarvingPathConverter.ToCarvingPoint(1, 2, 20, 10, 360, new Point(3, 4));
            Assert.Equal(4, point.X);
            Assert.Equal(6, point.Y);
        }
    }
}
#endif
