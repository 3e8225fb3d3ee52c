/*
 * Base for shapes that rotate in place about a pivot. The static helpers rotate one vertex, or
 * replace every vertex of a collection, by a degree angle; positive angles turn counterclockwise
 * in y-up axes.
 */
using System;
using System.Collections.ObjectModel;

namespace DalreNia.Core
{
    internal abstract class BaseShape
    {
        public abstract void Rotate(PointShape pivot, float degreeAngle);

        protected static Vertex Rotate(Vertex vertex, PointShape pivot, float degreeAngle)
        {
            // Translate to the pivot, apply the 2D rotation matrix, translate back; for example
            // (1,0) about the origin by 90 degrees gives about (0,1).
            var radians = degreeAngle * Math.PI / 180;
            var x = vertex.X - pivot.X;
            var y = vertex.Y - pivot.Y;
            return new Vertex(pivot.X + x * Math.Cos(radians) - y * Math.Sin(radians), pivot.Y + x * Math.Sin(radians) + y * Math.Cos(radians));
        }

        protected static void Rotate(Collection<Vertex> vertices, PointShape pivot, float degreeAngle)
        {
            for (var i = 0; i < vertices.Count; i++)
            {
                // Vertex is a struct, so each element is replaced with a new value rather than
                // changed in place.
                vertices[i] = Rotate(vertices[i], pivot, degreeAngle);
            }
        }
    }
}
