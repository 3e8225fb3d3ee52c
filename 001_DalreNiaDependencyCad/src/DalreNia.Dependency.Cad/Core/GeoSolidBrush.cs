/*
 * Solid fill brush holding one color set at construction.
 */
namespace DalreNia.Core
{
    internal class GeoSolidBrush
    {
        public GeoSolidBrush(GeoColor color)
        {
            Color = color;
        }

        public GeoColor Color { get; private set; }
    }
}
