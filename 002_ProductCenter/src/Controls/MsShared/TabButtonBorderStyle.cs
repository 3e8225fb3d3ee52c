/*
 * ButtonBorderStyle subtype that only forwards thickness, color and dash values to the base; it
 * has no parameterless constructor.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class TabButtonBorderStyle : ButtonBorderStyle
    {
        public TabButtonBorderStyle(int thinkness, Color color, DashStyle borderStyle)
            : base(thinkness, color, borderStyle)
        {
        }
    }
}
