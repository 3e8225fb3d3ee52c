/*
 * Flag values marking which sides of a bounds are fixed; several names share the same bits.
 */
namespace DalreNia.MapSuite.ProductCenter
{
    public enum MsBoundsFixedType
    {
        None,
        Left,
        Right,
        /// <summary>
        /// Implicitly 3, which is Left | Right, so All works out to 15.
        /// </summary>
        Horizontal,
        Top = 4,
        Bottom = 8,
        Vertical = Top | Bottom,
        All = Vertical | Horizontal,
        TopLeft = Top | Left,
        XPositionYPosition = Top | Left,
        FixedWidth = Horizontal,
        FixedHeight = Vertical,
        FixedLocationAndSize = All,
    }
}
