/*
 * Holds the icon, note text and colours for the strip at the bottom of a tile button. MsTileButton
 * fills the strip with Backcolor, draws Icon if one is present, and writes Notes in Forecolor,
 * skipping the note when it is null or empty.
 */
using System.Drawing;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class TileIconNote
    {
        /// <summary>
        /// When this is null, DrawBottomNote moves the note text right by twice the line padding so
        /// the text takes the icon's place.
        /// </summary>
        private Image icon;

        private string notes;

        private Color forecolor;

        private Color backcolor;

        private int verticalPadding;

        private int horizontalPadding;

        public Image Icon
        {
            get { return icon; }
            set { icon = value; }
        }

        public string Notes
        {
            get { return notes; }
            set { notes = value; }
        }

        public Color Forecolor
        {
            get { return forecolor; }
            set { forecolor = value; }
        }

        public Color Backcolor
        {
            get { return backcolor; }
            set { backcolor = value; }
        }

        public int VerticalPadding
        {
            get { return verticalPadding; }
            set { verticalPadding = value; }
        }

        public int HorizontalPadding
        {
            get { return horizontalPadding; }
            set { horizontalPadding = value; }
        }
    }
}
