/*
 * Pairs a bounds rectangle with MsBoundsFixedType flags for fixed sides.
 */
using System.Drawing;

namespace DalreNia.MapSuite.ProductCenter
{
    interface IMsBaseBounds
    {
        Rectangle FixedBounds { get; set; }

        MsBoundsFixedType BoundsFixedType { get; set; }
    }
}
