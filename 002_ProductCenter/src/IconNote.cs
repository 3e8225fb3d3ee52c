/*
 * Holds the image, text and colours for the strip along the bottom of a tile: TileButton fills the
 * banner with Backcolor, writes Notes in Forecolor, and places Icon to the left of the note text.
 */
using System.Drawing;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class IconNote
    {
        /// <summary>
        /// May be null; TileButton then shifts the note text right instead of drawing an image.
        /// </summary>
        private Image icon;
        public Image Icon
        {
            get { return icon; }
            set { icon = value; }
        }


        private string notes;
        public string Notes
        {
            get { return notes; }
            set { notes = value; }
        }


        private Color forecolor;
        public Color Forecolor
        {
            get { return forecolor; }
            set { forecolor = value; }
        }

        private Color backcolor;
        public Color Backcolor
        {
            get { return backcolor; }
            set { backcolor = value; }
        }

        private int verticalPadding;
        public int VerticalPadding
        {
            get { return verticalPadding; }
            set { verticalPadding = value; }
        }

        private int horizontalPadding;
        public int HorizontalPadding
        {
            get { return horizontalPadding; }
            set { horizontalPadding = value; }
        }
    }
}
