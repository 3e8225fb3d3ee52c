/*
 * Immutable 2D coordinate value; rotation code builds new vertices instead of changing existing
 * ones.
 */
namespace DalreNia.Core
{
    internal struct Vertex
    {
        public Vertex(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; private set; }

        public double Y { get; private set; }
    }
}
