/*
 * Polyline stored as an ordered vertex collection. The parameterless constructor starts empty.
 * Rotation replaces vertices inside the same collection, so anyone holding it sees the change.
 */
using System.Collections.ObjectModel;

namespace DalreNia.Core
{
    internal class LineShape : BaseShape
    {
        public LineShape()
            : this(new Collection<Vertex>())
        {
        }

        public LineShape(Collection<Vertex> vertices)
        {
            Vertices = vertices;
        }

        public Collection<Vertex> Vertices { get; private set; }

        public override void Rotate(PointShape pivot, float degreeAngle)
        {
            Rotate(Vertices, pivot, degreeAngle);
        }
    }
}
