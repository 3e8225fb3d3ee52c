/*
 * Describes the text of a dashboard tile title as a prefix and a suffix, each with its own color,
 * plus a main forecolor and padding. ProductDashboardTile creates and loads it when a title child
 * exists. LoadFromStorage drops null storage, and the virtual core reader drops anything that is
 * not an XElement.
 */
using System.Drawing;
using System.Xml.Linq;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class ProductDashboardTileTitle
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

        public void LoadFromStorage(object storage)
        {
            if (storage != null)
            {
                this.LoadFromStorageCore(storage);
            }
        }

        /// <summary>
        /// Reads seven children by name: three colors, two strings and two paddings. Colors are
        /// parsed with ColorTranslator.FromHtml, so forms such as "#RRGGBB" and known names such as
        /// "White" are accepted, and the empty fallback gives Color.Empty. Padding fallbacks are
        /// 10, twice the footer's 5.
        /// </summary>
        protected virtual void LoadFromStorageCore(object storage)
        {
            XElement xElement = storage as XElement;
            if (xElement != null)
            {
                this.Forecolor = ColorTranslator.FromHtml(ProductCenterXmlSource.GetElementValue(xElement.Element("forecolor"), string.Empty));
                this.Prefix = ProductCenterXmlSource.GetElementValue(xElement.Element("prefix"), string.Empty);
                this.PrefixForecolor = ColorTranslator.FromHtml(ProductCenterXmlSource.GetElementValue(xElement.Element("prefixForecolor"), string.Empty));
                this.Suffix = ProductCenterXmlSource.GetElementValue(xElement.Element("suffix"), string.Empty);
                this.SuffixForecolor = ColorTranslator.FromHtml(ProductCenterXmlSource.GetElementValue(xElement.Element("suffixForecolor"), string.Empty));
                this.HorizontalPadding = ProductCenterXmlSource.GetElementValue(xElement.Element("horizontalPadding"), 10);
                this.VerticalPadding = ProductCenterXmlSource.GetElementValue(xElement.Element("verticalPadding"), 10);
            }
        }
    }
}
