/*
 * Mutable point shape. Rotating applies the base vertex rotation and writes the new coordinates
 * back, so every holder of this instance, such as an EllipseShape's Center, sees it move.
 */
namespace DalreNia.Core
{
    internal class PointShape : BaseShape
    {
        public PointShape(Vertex vertex)
            : this(vertex.X, vertex.Y)
        {
        }

        public PointShape(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; private set; }

        public double Y { get; private set; }

        public override void Rotate(PointShape pivot, float degreeAngle)
        {
            var vertex = Rotate(new Vertex(X, Y), pivot, degreeAngle);
            X = vertex.X;
            Y = vertex.Y;
        }
    }
}
