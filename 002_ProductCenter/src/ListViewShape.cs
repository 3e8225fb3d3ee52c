using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace DalreNia.MapSuite.ProductCenter
{
    /// <summary>
    /// Element that draws a filled rectangle with an optional border and rounded corners. Unlike
    /// the progress bar, it keeps no per-paint state.
    /// </summary>
    internal class ListViewShape : ListViewElement
    {
        Color color;                    //Background color.
        Color borderColor;              //Border color.
        int borderSize;                 //Border size.
        int roundRadius;                //Rounded corner size.

        /// <summary>
        /// Constructor.
        /// </summary>
        public ListViewShape()
        {
            // The defaults are Empty colours with zero border and radius until the properties are
            // set.
            this.color = Color.Empty;
            this.borderColor = Color.Empty;
            this.borderSize = 0;
            this.roundRadius = 0;
        }

        /// <summary>
        /// Background color.
        /// </summary>
        public Color Color
        {
            get { return this.color; }
            set { this.color = value; }
        }

        /// <summary>
        /// Border color.
        /// </summary>
        public Color BorderColor
        {
            get { return this.borderColor; }
            set { this.borderColor = value; }
        }

        /// <summary>
        /// Border size.
        /// </summary>
        public int BorderSize
        {
            get { return this.borderSize; }
            set { this.borderSize = value; }
        }

        /// <summary>
        /// Rounded corner size.
        /// </summary>
        public int RoundRadius
        {
            get { return this.roundRadius; }
            set { this.roundRadius = value; }
        }

        /// <summary>
        /// Draw.
        /// </summary>
        /// <param name="g"></param>
        public override void DrawCore(Graphics g)
        {
            // Uses only the stored settings, so repeated paints give identical output.
            DrawRectangle(g, this.color, this.borderColor, this.borderSize, this.roundRadius);
        }
    }
}
