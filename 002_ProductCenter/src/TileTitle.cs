/*
 * Holds the text and colours for a tile button's heading. MsTileButton draws Prefix in
 * PrefixForecolor at the top-left, then word-wraps the button's own Text beneath it in Forecolor.
 */
using System.Drawing;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class TileTitle
    {
        private Color prefixForecolor;

        private string prefix;

        private Color forecolor;

        private string suffix;

        private Color suffixForecolor;

        private int horizontalPadding;

        private int verticalPadding;

        public Color PrefixForecolor
        {
            get { return prefixForecolor; }
            set { prefixForecolor = value; }
        }

        /// <summary>
        /// Measured with the prefix font to decide how far down the product name starts, so a
        /// taller prefix pushes the wrapped name lower.
        /// </summary>
        public string Prefix
        {
            get { return prefix; }
            set { prefix = value; }
        }

        public Color Forecolor
        {
            get { return forecolor; }
            set { forecolor = value; }
        }

        public string Suffix
        {
            get { return suffix; }
            set { suffix = value; }
        }

        public Color SuffixForecolor
        {
            get { return suffixForecolor; }
            set { suffixForecolor = value; }
        }

        public int HorizontalPadding
        {
            get { return horizontalPadding; }
            set { horizontalPadding = value; }
        }

        public int VerticalPadding
        {
            get { return verticalPadding; }
            set { verticalPadding = value; }
        }
    }
}
