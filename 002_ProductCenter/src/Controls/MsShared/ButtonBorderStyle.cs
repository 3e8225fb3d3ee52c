/*
 * One border edge: thickness, color and dash pattern, drawn as a single line. The default has
 * thickness 0, which Draw treats as no border, so nothing is painted.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class ButtonBorderStyle
    {
        public ButtonBorderStyle()
            : this(0, Color.Empty, DashStyle.Solid)
        {
        }

        public ButtonBorderStyle(int thinkness, Color color, DashStyle borderStyle)
        {
            Thinkness = thinkness;
            Color = color;
            BorderStyle = borderStyle;
        }

        public int Thinkness { get; set; }

        public Color Color { get; set; }

        public DashStyle BorderStyle { get; set; }

        public void Draw(Graphics g, Point start, Point end)
        {
            if (Thinkness <= 0)
            {
                return;
            }

            // A new pen is created and disposed on each draw, so changing the properties takes
            // effect on the next paint.
            using (var pen = new Pen(Color, Thinkness) { DashStyle = BorderStyle })
            {
                g.DrawLine(pen, start, end);
            }
        }
    }
}
