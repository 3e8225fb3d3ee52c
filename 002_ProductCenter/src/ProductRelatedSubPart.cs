/*
 * Base for subparts: it reads the shared title and an optional moreDetail link, then calls the
 * subclass reader on the same element.
 */
using System.Xml.Linq;

namespace DalreNia.MapSuite.ProductCenter
{
    internal abstract class ProductRelatedSubPart
    {
        private string title;
        private HyperLink moreDetail;

        protected abstract void LoadFromStorageCore(XElement xElement);

        public ProductRelatedSubPart()
        { }

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public HyperLink MoreDetail
        {
            get { return moreDetail; }
            set { moreDetail = value; }
        }

        public void LoadFromStorage(object storage)
        {
            // Storage that is not an XElement is ignored entirely, leaving every property as it
            // was.
            if (storage != null && storage is XElement)
            {
                XElement xElement = storage as XElement;
                this.Title = ProductCenterXmlSource.GetElementValue(xElement.Element("title"), string.Empty);
                XElement moreDetailsElem = xElement.Element("moreDetail");
                if (moreDetailsElem != null)
                {
                    XAttribute clickOperationTypeElem = moreDetailsElem.Attribute("type");
                    this.MoreDetail = new HyperLink();
                    // The type attribute on moreDetail becomes ClickOperationType before
                    // HyperLink.LoadFromStorage runs on the same element.
                    if (clickOperationTypeElem != null)
                    {
                        this.MoreDetail.ClickOperationType = clickOperationTypeElem.Value;
                    }

                    this.MoreDetail.LoadFromStorage(moreDetailsElem);
                }
                this.LoadFromStorageCore(xElement);
            }
        }
    }
}
