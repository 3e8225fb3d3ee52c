/*
 * Area style holding either an outline pen or a fill brush; each constructor sets only one,
 * leaving the other null.
 */
namespace DalreNia.Core
{
    internal class AreaStyle : Style
    {
        public AreaStyle(GeoPen outlinePen)
        {
            OutlinePen = outlinePen;
        }

        public AreaStyle(GeoSolidBrush fillBrush)
        {
            FillBrush = fillBrush;
        }

        public GeoPen OutlinePen { get; private set; }

        public GeoSolidBrush FillBrush { get; private set; }
    }
}
