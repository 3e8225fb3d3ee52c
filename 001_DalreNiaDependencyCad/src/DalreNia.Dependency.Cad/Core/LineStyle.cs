/*
 * Line style around one pen. RoundCap is false unless set through CreateSimpleLineStyle, which
 * also builds the pen from color, width and dash style.
 */
namespace DalreNia.Core
{
    internal class LineStyle : Style
    {
        public LineStyle(GeoPen outerPen)
        {
            OuterPen = outerPen;
        }

        public GeoPen OuterPen { get; private set; }

        public bool RoundCap { get; private set; }

        public static LineStyle CreateSimpleLineStyle(GeoColor color, float width, LineDashStyle dashStyle, bool roundCap)
        {
            return new LineStyle(new GeoPen(color, width) { DashStyle = dashStyle }) { RoundCap = roundCap };
        }
    }
}
