/*
 * Holds a dashboard tile's background color plus optional title and footer objects, read from an
 * XElement. LoadFromStorage ignores null, and the core reader ignores anything that is not an
 * XElement. The title and footer children are handed to their own loaders.
 */
using System.Drawing;
using System.Xml.Linq;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class ProductDashboardTile
    {
        private Color backcolor;
        private ProductDashboardTileTitle title;
        private ProductDashboardTileFooter footer;

        public ProductDashboardTile()
        { }

        public Color Backcolor
        {
            get { return backcolor; }
            set { backcolor = value; }
        }

        public ProductDashboardTileTitle Title
        {
            get { return title; }
            set { title = value; }
        }

        public ProductDashboardTileFooter Footer
        {
            get { return footer; }
            set { footer = value; }
        }

        public void LoadFromStorage(object storage)
        {
            if (storage != null)
            {
                this.LoadFromStorageCore(storage);
            }
        }

        /// <summary>
        /// Title and Footer are replaced only when their child elements exist; otherwise they keep
        /// their previous values, which are null on a new tile. An empty backcolor string becomes
        /// Color.Empty through ColorTranslator.FromHtml, while malformed color text makes FromHtml
        /// throw.
        /// </summary>
        protected virtual void LoadFromStorageCore(object storage)
        {
            XElement xElement = storage as XElement;
            if (xElement != null)
            {
                this.Backcolor = ColorTranslator.FromHtml(ProductCenterXmlSource.GetElementValue(xElement.Element("backcolor"), string.Empty));

                XElement titleElement = xElement.Element("title");
                if (titleElement != null)
                {
                    this.Title = new ProductDashboardTileTitle();
                    this.Title.LoadFromStorage(titleElement);
                }

                XElement footerElement = xElement.Element("footer");
                if (footerElement != null)
                {
                    this.Footer = new ProductDashboardTileFooter();
                    this.Footer.LoadFromStorage(footerElement);
                }
            }
        }
    }
}
