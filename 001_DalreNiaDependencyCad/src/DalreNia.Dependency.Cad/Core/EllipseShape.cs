/*
 * Circle stored as an ellipse: the radius sets Width and Height to twice its value. Rotation moves
 * only the Center point, changing that shared PointShape in place.
 */
namespace DalreNia.Core
{
    internal class EllipseShape : BaseShape
    {
        public EllipseShape(PointShape center, double radius)
        {
            Center = center;
            Width = radius * 2;
            Height = radius * 2;
        }

        public PointShape Center { get; private set; }

        public double Width { get; private set; }

        public double Height { get; private set; }

        public override void Rotate(PointShape pivot, float degreeAngle)
        {
            Center.Rotate(pivot, degreeAngle);
        }
    }
}
