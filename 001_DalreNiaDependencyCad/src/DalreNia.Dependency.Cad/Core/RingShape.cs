/*
 * Closed vertex ring that rotates in place and answers point-in-polygon queries by the even-odd
 * ray-crossing rule.
 */
using System.Collections.ObjectModel;

namespace DalreNia.Core
{
    internal class RingShape : BaseShape
    {
        public RingShape(Collection<Vertex> vertices)
        {
            Vertices = vertices;
        }

        public Collection<Vertex> Vertices { get; private set; }

        public override void Rotate(PointShape pivot, float degreeAngle)
        {
            Rotate(Vertices, pivot, degreeAngle);
        }

        public bool Contains(Vertex vertex)
        {
            var inside = false;
            // j trails i and starts at the last vertex, so the closing edge from last to first is
            // included without repeating the first vertex. An empty ring skips the loop and
            // returns false.
            for (int i = 0, j = Vertices.Count - 1; i < Vertices.Count; j = i++)
            {
                var a = Vertices[i];
                var b = Vertices[j];
                // An edge counts when it straddles the horizontal line through the point and
                // crosses that line to the point's right. The straddle test excludes horizontal
                // edges, so the division never sees b.Y equal to a.Y. Example: for the square
                // (0,0),(2,0),(2,2),(0,2) and point (1,1), only the edge at x = 2 counts, so the
                // result is inside.
                if ((a.Y > vertex.Y) != (b.Y > vertex.Y) && vertex.X < (b.X - a.X) * (vertex.Y - a.Y) / (b.Y - a.Y) + a.X)
                {
                    inside = !inside;
                }
            }

            return inside;
        }
    }
}
