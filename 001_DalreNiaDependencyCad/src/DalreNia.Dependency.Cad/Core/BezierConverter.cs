/*
 * Flattens a cubic Bézier curve into points by recursive de Casteljau subdivision at t = 0.5. Each
 * split point is added to bezierPointSet in curve order. The endpoints x1,y1 and x4,y4 are never
 * added, and the collection is not cleared between calls, so points accumulate.
 */
using System.Collections.ObjectModel;
using System.Windows;

namespace DalreNia.Core
{
    internal class BezierConverter
    {
        private const int maxLevel = 10;
        private const double flatnessTolerance = 0.25;

        public Collection<Point> bezierPointSet = new Collection<Point>();

        public void ConvertBezierIntoLineSegments(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, int level)
        {
            var dx = x4 - x1;
            var dy = y4 - y1;
            // Cross products of each control point's offset with the chord: each equals the
            // control point's distance from the chord line times the chord length.
            var d2 = System.Math.Abs((x2 - x4) * dy - (y2 - y4) * dx);
            var d3 = System.Math.Abs((x3 - x4) * dy - (y3 - y4) * dx);
            // Dividing both sides by the squared chord length, this stops once the two distances
            // sum to at most 0.5. Depth stops after level 10, so a call at level 0 adds at most
            // 2047 points. When the endpoints coincide both sides are 0, so nothing is added.
            if (level > maxLevel || (d2 + d3) * (d2 + d3) <= flatnessTolerance * (dx * dx + dy * dy))
            {
                return;
            }

            var x12 = (x1 + x2) / 2;
            var y12 = (y1 + y2) / 2;
            var x23 = (x2 + x3) / 2;
            var y23 = (y2 + y3) / 2;
            var x34 = (x3 + x4) / 2;
            var y34 = (y3 + y4) / 2;
            var x123 = (x12 + x23) / 2;
            var y123 = (y12 + y23) / 2;
            var x234 = (x23 + x34) / 2;
            var y234 = (y23 + y34) / 2;
            var x1234 = (x123 + x234) / 2;
            var y1234 = (y123 + y234) / 2;

            // Left half, then its shared midpoint, then right half keeps the points ordered from
            // start to end.
            ConvertBezierIntoLineSegments(x1, y1, x12, y12, x123, y123, x1234, y1234, level + 1);
            bezierPointSet.Add(new Point(x1234, y1234));
            ConvertBezierIntoLineSegments(x1234, y1234, x234, y234, x34, y34, x4, y4, level + 1);
        }
    }
}
