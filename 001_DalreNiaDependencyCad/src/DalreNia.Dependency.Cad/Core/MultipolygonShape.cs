/*
 * Group of polygons that rotates by rotating each member polygon in place about the same pivot;
 * the collection passed in is kept as given.
 */
using System.Collections.ObjectModel;

namespace DalreNia.Core
{
    internal class MultipolygonShape : BaseShape
    {
        public MultipolygonShape(Collection<PolygonShape> polygons)
        {
            Polygons = polygons;
        }

        public Collection<PolygonShape> Polygons { get; private set; }

        public override void Rotate(PointShape pivot, float degreeAngle)
        {
            foreach (var polygon in Polygons)
            {
                polygon.Rotate(pivot, degreeAngle);
            }
        }
    }
}
