/*
 * Shapes a point symbol can take; Circle is the default value.
 */
namespace DalreNia.Core
{
    internal enum PointSymbolType
    {
        Circle,
        Square,
        Triangle
    }
}
