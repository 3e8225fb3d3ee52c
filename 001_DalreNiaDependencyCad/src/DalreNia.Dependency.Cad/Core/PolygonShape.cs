/*
 * Polygon with one outer ring and a hole list that starts empty. Rotation moves the outer ring and
 * every hole about the same pivot.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace DalreNia.Core
{
    internal class PolygonShape : BaseShape
    {
        public PolygonShape(RingShape outerRing)
        {
            OuterRing = outerRing;
            InnerRings = new Collection<RingShape>();
        }

        public RingShape OuterRing { get; private set; }

        public Collection<RingShape> InnerRings { get; private set; }

        public bool IsWithin(PolygonShape targetShape)
        {
            // Only this polygon's outer-ring vertices are tested, not its edges or holes. Each
            // vertex must fall inside the target's outer ring and outside every target hole. An
            // empty outer ring returns true.
            return OuterRing.Vertices.All(v => targetShape.OuterRing.Contains(v) && !targetShape.InnerRings.Any(r => r.Contains(v)));
        }

        public override void Rotate(PointShape pivot, float degreeAngle)
        {
            OuterRing.Rotate(pivot, degreeAngle);
            foreach (var innerRing in InnerRings)
            {
                innerRing.Rotate(pivot, degreeAngle);
            }
        }
    }
}
