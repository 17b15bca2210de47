/*
 * Converts a ZXing BitMatrix into a frozen WPF PathGeometry made of axis-aligned rectangles, one
 * closed figure per rectangle. ToPathGeometry first copies the set cells into a map from column
 * index to that column's set row indices. It then repeatedly takes a column's topmost remaining
 * cell and uses GetEdge to grow a rectangle first downward, then rightward. The covered cells are
 * removed from the map, and the rectangle is emitted through GetPathFigure. Merging runs of cells
 * this way yields fewer figures than one per cell, so a solid vertical bar becomes a single
 * rectangle. Coordinates are cell indices multiplied by PointWidth.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Media;
using System.Windows;

namespace Codes
{
    /// <summary>
    /// 编码分布方式，将ZXing的BitMatrix转为PathGeometry
    /// </summary>
    public class BitMatrixToPathGeometryConverter
    {
        /// <summary>
        /// Side length of one matrix cell in output units. The constructor sets it to 10, and
        /// neither factory changes it.
        /// </summary>
        public double PointWidth { get; set; }

        public BitMatrixToPathGeometryConverter()
        {
            PointWidth = 10;
        }

        public PathGeometry ToPathGeometry(ZXing.Common.BitMatrix matrix)
        {
            PathGeometry pathGeometry = new PathGeometry();

            // Rows are added in increasing order, so each list stays sorted and First() is the
            // column's topmost remaining cell.
            Dictionary<int, List<int>> pointsMatrix = new Dictionary<int, List<int>>();
            for (int i = 0; i < matrix.Width; i++)
            {
                pointsMatrix[i] = new List<int>();
                for (int j = 0; j < matrix.Height; j++)
                {
                    // The BitMatrix indexer takes x then y, so i is the column and j the row.
                    if (matrix[i, j])
                    {
                        pointsMatrix[i].Add(j);
                    }
                }
            }

            while (pointsMatrix.Count > 0)
            {
                // item keeps a reference to the column's list, so removals below stay visible to
                // the inner loop even after the key is dropped from the map.
                var item = pointsMatrix.First();
                while (item.Value.Count > 0)
                {
                    System.Drawing.Point start = new System.Drawing.Point(item.Key, item.Value.First());
                    // downEnd is the last set cell of the contiguous run going down from start.
                    System.Drawing.Point downEnd = GetEdge(pointsMatrix, start, 0, 1);
                    System.Drawing.Point rightEnd = start;
                    System.Drawing.Point temp = new System.Drawing.Point(rightEnd.X + 1, rightEnd.Y);
                    while (pointsMatrix.ContainsKey(temp.X) && pointsMatrix[temp.X].Contains(temp.Y))
                    {
                        // A neighbour column joins only if its run from the same top row reaches
                        // at least as low as downEnd. For example, if columns 0 and 1 have rows
                        // 0–4 set and column 2 has only rows 0–2, widening stops after column 1. A
                        // neighbour's longer run is allowed, and its lower cells stay in the map
                        // for a later rectangle.
                        if (GetEdge(pointsMatrix, temp, 0, 1).Y < downEnd.Y)
                        {
                            break;
                        }

                        rightEnd = temp;
                        temp = new System.Drawing.Point(rightEnd.X + 1, rightEnd.Y);
                    }

                    var left = start.X;
                    var top = start.Y;
                    var right = rightEnd.X;
                    var bottom = downEnd.Y;
                    for (int i = left; i <= right; i++)
                    {
                        for (int j = top; j <= bottom; j++)
                        {
                            // Each pass deletes at least the start cell, which is what lets the
                            // loops end.
                            pointsMatrix[i].Remove(j);
                        }

                        if (pointsMatrix[i].Count == 0)
                        {
                            // Dropping emptied columns keeps the widening test on later passes
                            // from seeing them.
                            pointsMatrix.Remove(i);
                        }
                    }

                    pathGeometry.Figures.Add(GetPathFigure(left, right, top, bottom));
                }

                // Also clears columns that never had any set cell, since their empty lists skip
                // the inner loop. Removing a key already dropped above does nothing.
                pointsMatrix.Remove(item.Key);
            }

            // Freezing makes the geometry read-only, which lets WPF use it from other threads.
            pathGeometry.Freeze();
            return pathGeometry;
        }

        private PathFigure GetPathFigure(int left, int right, int top, int bottom)
        {
            var figure = new PathFigure()
            {
                IsClosed = true,
                StartPoint = new System.Windows.Point(left * PointWidth, top * PointWidth),
                Segments =
                {
                    new LineSegment()
                    {
                        // The far edges use right + 1 and bottom + 1 because the indices are
                        // inclusive cells. With left 0, right 1, top 0, bottom 4 and width 10, the
                        // rectangle runs from (0,0) to (20,50).
                        Point = new System.Windows.Point((right + 1) * PointWidth, top * PointWidth)
                    },
                    new LineSegment()
                    {
                        Point = new System.Windows.Point((right + 1) * PointWidth, (bottom + 1) * PointWidth)
                    },
                    new LineSegment()
                    {
                        Point = new System.Windows.Point(left * PointWidth, (bottom + 1) * PointWidth)
                    }
                }
            };

            return figure;
        }

        /// <summary>
        /// Steps from point by (deltaX, deltaY) while the next cell is still set, and returns the
        /// last set cell reached. That is point itself if the first step already leaves the set.
        /// </summary>
        private System.Drawing.Point GetEdge(Dictionary<int, List<int>> matrix, System.Drawing.Point point, int deltaX, int deltaY)
        {
            System.Drawing.Point temp = new System.Drawing.Point(point.X + deltaX, point.Y + deltaY);
            while (matrix.ContainsKey(temp.X) && matrix[temp.X].Contains(temp.Y))
            {
                point = temp;
                temp = new System.Drawing.Point(point.X + deltaX, point.Y + deltaY);
            }

            return point;
        }
    }
}
