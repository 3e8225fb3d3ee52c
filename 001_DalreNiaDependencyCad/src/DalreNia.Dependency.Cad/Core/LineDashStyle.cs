/*
 * Dash patterns for a pen; Solid is the enum's default value.
 */
namespace DalreNia.Core
{
    internal enum LineDashStyle
    {
        Solid,
        Dash,
        Dot,
        DashDot,
        DashDotDot
    }
}
