/*
 * Abstract base with no members that AreaStyle, LineStyle and PointStyle derive from.
 */
namespace DalreNia.Core
{
    internal abstract class Style
    {
    }
}
