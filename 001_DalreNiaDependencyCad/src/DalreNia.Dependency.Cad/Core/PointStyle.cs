/*
 * Point symbol style made of a symbol kind, a solid brush and an integer size.
 * CreateSimplePointStyle wraps a plain color in a new GeoSolidBrush, so callers need not build the
 * brush themselves.
 */
namespace DalreNia.Core
{
    internal class PointStyle : Style
    {
        public PointStyle(PointSymbolType symbolType, GeoSolidBrush symbolBrush, int symbolSize)
        {
            SymbolType = symbolType;
            SymbolBrush = symbolBrush;
            SymbolSize = symbolSize;
        }

        public PointSymbolType SymbolType { get; private set; }

        public GeoSolidBrush SymbolBrush { get; private set; }

        public int SymbolSize { get; private set; }

        public static PointStyle CreateSimplePointStyle(PointSymbolType symbolType, GeoColor color, int size)
        {
            return new PointStyle(symbolType, new GeoSolidBrush(color), size);
        }
    }
}
