/*
 * Pen with a fixed color and width; dash style starts as Solid and is the only property that can
 * change later.
 */
namespace DalreNia.Core
{
    internal class GeoPen
    {
        public GeoPen(GeoColor color, float width)
        {
            Color = color;
            Width = width;
            DashStyle = LineDashStyle.Solid;
        }

        public GeoColor Color { get; private set; }

        public float Width { get; private set; }

        public LineDashStyle DashStyle { get; set; }
    }
}
