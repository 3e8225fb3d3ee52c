using System.Linq;
using System.Xml.Linq;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class ProductRelatedServerToolSubPart : ProductRelatedSubPart
    {
        #region Private Fields

        private string downloadSuffix;

        #endregion


        /// <summary>
        /// Gets or sets the download suffix.
        /// </summary>
        public string DownloadSuffix
        {
            get { return downloadSuffix; }
            set { downloadSuffix = value; }
        }

        /// <summary>
        /// Load data from storage.
        /// </summary>
        /// <param name="xElement">The element which has data related to this object.</param>
        protected override void LoadFromStorageCore(XElement xElement)
        {
            // Only DownloadSuffix is read, since the base LoadFromStorageCore is not called. A
            // null element leaves it unchanged.
            if (xElement != null)
            {
                this.DownloadSuffix = ProductCenterXmlSource.GetElementValue(xElement.Element("downloadSuffix"), string.Empty);
            }
        }
    }
}
