/*
 * Holds a pair of picture paths, a thumbnail and an original, filled from an XML element.
 * LoadFromStorage skips a null input and hands anything else to the overridable
 * LoadFromStorageCore, which reads the child elements.
 */
using System.Xml.Linq;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class AwasomePicture
    {
        private string thumbnail;

        private string original;

        public string Thumbnail
        {
            get { return thumbnail; }
            set { thumbnail = value; }
        }

        public string Original
        {
            get { return original; }
            set { original = value; }
        }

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
            // The cast yields null for anything that is not an XElement, so such input leaves both
            // properties unchanged.
            XElement xElement = storage as XElement;

            if (xElement != null)
            {
                Thumbnail = ProductCenterXmlSource.GetElementValue(xElement.Element("thumbnail"), string.Empty);
                Original = ProductCenterXmlSource.GetElementValue(xElement.Element("orginal"), string.Empty);
            }
        }
    }
}
