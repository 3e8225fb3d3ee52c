/*
 * Carries the text and colours for a tile's heading: TileButton draws Prefix in PrefixForecolor as
 * a small first line, then its own Text below in Forecolor. The suffix and padding values are
 * stored alongside these for other readers of the object.
 */
using System.Drawing;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class Title
    {
        private Color prefixForecolor;
        public Color PrefixForecolor
        {
            get { return prefixForecolor; }
            set { prefixForecolor = value; }
        }

        private string prefix;
        public string Prefix
        {
            get { return prefix; }
            set { prefix = value; }
        }

        /// <summary>
        /// Applied to every word of the tile's main text, including words moved onto later lines.
        /// </summary>
        private Color forecolor;
        public Color Forecolor
        {
            get { return forecolor; }
            set { forecolor = value; }
        }

        private string suffix;
        public string Suffix
        {
            get { return suffix; }
            set { suffix = value; }
        }

        private Color suffixForecolor;

        public Color SuffixForecolor
        {
            get { return suffixForecolor; }
            set { suffixForecolor = value; }
        }

        private int horizontalPadding;
        public int HorizontalPadding
        {
            get { return horizontalPadding; }
            set { horizontalPadding = value; }
        }

        private int verticalPadding;
        public int VerticalPadding
        {
            get { return verticalPadding; }
            set { verticalPadding = value; }
        }
    }
}
