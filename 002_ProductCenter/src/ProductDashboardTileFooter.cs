/*
 * Describes the footer strip of a dashboard tile: colors, a note text, padding and an icon, all
 * filled from one XElement. LoadFromStorage skips null storage, and the virtual core reader skips
 * storage that is not an XElement, so a subclass can override how the element is read.
 */
using System.Drawing;
using System.Xml.Linq;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class ProductDashboardTileFooter
    {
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

        public void LoadFromStorage(object storage)
        {
            if (storage != null)
            {
                this.LoadFromStorageCore(storage);
            }
        }

        /// <summary>
        /// Each value comes from a child element of the same name. Padding reads pass 5 as their
        /// fallback, against 10 in ProductDashboardTileTitle. Colors go through
        /// ColorTranslator.FromHtml, which turns the empty fallback text into Color.Empty. The icon
        /// comes from GetImageByElement on the icon child.
        /// </summary>
        protected virtual void LoadFromStorageCore(object storage)
        {
            XElement xElement = storage as XElement;
            if (xElement != null)
            {
                this.Backcolor = ColorTranslator.FromHtml(ProductCenterXmlSource.GetElementValue(xElement.Element("backcolor"), string.Empty));
                this.Forecolor = ColorTranslator.FromHtml(ProductCenterXmlSource.GetElementValue(xElement.Element("forecolor"), string.Empty));
                this.Notes = ProductCenterXmlSource.GetElementValue(xElement.Element("notes"), string.Empty);
                this.HorizontalPadding = ProductCenterXmlSource.GetElementValue(xElement.Element("horizontalPadding"), 5);
                this.VerticalPadding = ProductCenterXmlSource.GetElementValue(xElement.Element("verticalPadding"), 5);
                this.Icon = ProductCenterXmlSource.GetImageByElement(xElement.Element("icon"));
            }
        }
    }
}
