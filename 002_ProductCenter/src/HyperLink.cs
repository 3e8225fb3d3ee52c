/*
 * Models a link with text, target, leading icon and description, loaded from an XML element.
 * LoadFromStorage filters out null, and LoadFromStorageCore, which subclasses can override, fills
 * the properties only when it is given an XElement.
 */
using System.Linq;
using System.Drawing;
using System.Xml.Linq;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class HyperLink
    {
        private string text;

        private string herf;

        private Image prefixIcon;

        private string description;

        /// <summary>
        /// Not filled by LoadFromStorageCore; it gets a value only when ClickOperationType is set
        /// directly.
        /// </summary>
        private string clickOperationType;

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public string Herf
        {
            get { return herf; }
            set { herf = value; }
        }

        public Image PrefixIcon
        {
            get { return prefixIcon; }
            set { prefixIcon = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public string ClickOperationType
        {
            get { return clickOperationType; }
            set { clickOperationType = value; }
        }

        /// <summary>
        /// A null storage object is ignored, so a link whose element is absent keeps its null
        /// fields instead of failing.
        /// </summary>
        public void LoadFromStorage(object storage)
        {
            if (storage != null)
            {
                LoadFromStorageCore(storage);
            }
        }

        /// <summary>
        /// Load data from xml storage.
        /// </summary>
        /// <param name="storage">The data related to XML object.</param>
        protected virtual void LoadFromStorageCore(object storage)
        {
            XElement xElement = storage as XElement;

            if (xElement != null)
            {
                this.Herf = ProductCenterXmlSource.GetElementValue(xElement.Element("herf"), string.Empty);
                this.Text = ProductCenterXmlSource.GetElementValue(xElement.Element("text"), string.Empty);
                // The icon element feeds PrefixIcon through GetImageByElement; the other three
                // children are read as strings, with string.Empty passed as the fallback argument.
                this.PrefixIcon = ProductCenterXmlSource.GetImageByElement(xElement.Element("icon"));
                this.Description = ProductCenterXmlSource.GetElementValue(xElement.Element("description"), string.Empty);
            }
        }
    }
}
