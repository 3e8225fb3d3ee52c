/*
 * Flattens circular arcs into polylines, either from a bulge between two vertices or from a center
 * with start and end angles, by stepping around the circle in angles of at most ten degrees.
 */
using System;
using System.Collections.ObjectModel;

namespace DalreNia.Core
{
    internal static class ArcToLineSegmentsHelper
    {
        private const double segmentAngle = Math.PI / 18;

        public static Collection<Vertex> ArcToLineSegments(Vertex startVertex, Vertex endVertex, double bulge)
        {
            // The bulge is the tangent of a quarter of the included angle, and the center lies on
            // the chord's perpendicular bisector, chord/(2·tan(θ/2)) from its midpoint. Example:
            // (0,0)→(2,0) with bulge 1 gives θ = π, an offset of about 0 and a center of (1,0).
            var includedAngle = 4 * Math.Atan(bulge);
            var dx = endVertex.X - startVertex.X;
            var dy = endVertex.Y - startVertex.Y;
            var chord = Math.Sqrt(dx * dx + dy * dy);
            var offset = chord / 2 / Math.Tan(includedAngle / 2) / chord;
            var center = new Vertex((startVertex.X + endVertex.X) / 2 - dy * offset, (startVertex.Y + endVertex.Y) / 2 + dx * offset);

            var vertices = GetArcVertices(center, startVertex, includedAngle);
            // The end vertex is dropped, so the result runs from startVertex to the last point
            // before endVertex.
            vertices.RemoveAt(vertices.Count - 1);
            return vertices;
        }

        public static Collection<Vertex> ArcToLineSegments(Vertex startVertex, Vertex endVertex, double startAngle, double endAngle, Vertex center)
        {
            // The sweep is forced into (0, 2π], so the arc is always traced counter-clockwise. For
            // example, 350° to 15° gives −335° + 360° = 25°.
            var sweep = endAngle - startAngle;
            if (sweep <= 0)
            {
                sweep += 2 * Math.PI;
            }

            var vertices = GetArcVertices(center, startVertex, sweep);
            // The last computed point is replaced by the exact endVertex, so rounding in cos/sin
            // cannot leave a gap at the arc's end.
            vertices[vertices.Count - 1] = endVertex;
            return vertices;
        }

        public static float RadianToDegree(double radians)
        {
            return (float)(radians * 180 / Math.PI);
        }

        private static Collection<Vertex> GetArcVertices(Vertex center, Vertex startVertex, double sweep)
        {
            // The radius and starting angle come from where startVertex sits relative to the
            // center, not from any angle the caller passed.
            var radius = Math.Sqrt(Math.Pow(startVertex.X - center.X, 2) + Math.Pow(startVertex.Y - center.Y, 2));
            var startAngle = Math.Atan2(startVertex.Y - center.Y, startVertex.X - center.X);
            // At least two segments are always produced; a 25° sweep gives ceil(2.5) = 3 segments,
            // which is four vertices counting the start point.
            var count = Math.Max(2, (int)Math.Ceiling(Math.Abs(sweep) / segmentAngle));

            var vertices = new Collection<Vertex>();
            for (var i = 0; i <= count; i++)
            {
                var angle = startAngle + sweep * i / count;
                vertices.Add(new Vertex(center.X + radius * Math.Cos(angle), center.Y + radius * Math.Sin(angle)));
            }

            return vertices;
        }
    }
}
