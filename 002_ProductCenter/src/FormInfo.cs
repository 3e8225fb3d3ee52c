/*
 * Describes a window's size, title and logo, read from an XML element. LoadFromStorage ignores
 * null and defers to the overridable LoadFromStorageCore, which acts only when the input is an
 * XElement.
 */
using System.Linq;
using System.Xml.Linq;
using System.Drawing;
namespace DalreNia.MapSuite.ProductCenter
{
    internal class FormInfo
    {
        private int height;

        private string title;

        private int width;
        
        private Image logo;

        public int Height
        {
            get { return height; }
            set { height = value; }
        }

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public int Width
        {
            get { return width; }
            set { width = value; }
        }

        public Image Logo
        {
            get { return logo; }
            set { logo = value; }
        }

        /// <summary>
        /// Load data from xml storage.
        /// </summary>
        /// <param name="storage">The data related to XML object.</param>
        public void LoadFromStorage(object storage)
        {
            if (storage != null)
            {
                LoadFromStorageCore(storage);
            }
        }

        /// <summary>
        /// Load data from XML storage.
        /// </summary>
        /// <param name="storage">The data related to XML object.</param>
        protected virtual void LoadFromStorageCore(object storage)
        {
            XElement xElement = storage as XElement;

            if (xElement != null)
            {
                // LINQ to XML matches element names case-sensitively, so width and height must be
                // lowercase while Title and Logo must be capitalised. 1155 and 720 are the
                // fallback arguments passed for width and height.
                Width = ProductCenterXmlSource.GetElementValue(xElement.Element("width"), 1155);
                Height = ProductCenterXmlSource.GetElementValue(xElement.Element("height"), 720);
                Title = ProductCenterXmlSource.GetElementValue(xElement.Element("Title"), string.Empty);
                // The logo is built from the element by GetImageByElement rather than read as
                // text.
                Logo = ProductCenterXmlSource.GetImageByElement(xElement.Element("Logo"));
            }
        }
    }
}
