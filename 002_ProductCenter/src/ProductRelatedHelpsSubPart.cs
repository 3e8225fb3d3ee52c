/*
 * A subpart holding a list of help links, read from its hyperlinks child.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class ProductRelatedHelpsSubPart : ProductRelatedSubPart
    {
        private List<HyperLink> hyperLinks;

        public List<HyperLink> HyperLinks
        {
            get
            {
                if (hyperLinks == null)
                {
                    hyperLinks = new List<HyperLink>();
                }

                return hyperLinks;
            }
            set { hyperLinks = value; }
        }

        /// <summary>
        /// A hyperlinks child element is required here, since its link children are read directly
        /// from the result of Element. Each link element becomes a HyperLink, appended in document
        /// order.
        /// </summary>
        protected override void LoadFromStorageCore(XElement xElement)
        {
            if (xElement != null)
            {
                foreach (XElement linkElem in xElement.Element("hyperlinks").Elements("link"))
                {
                    HyperLink hyperLink = new HyperLink();
                    hyperLink.LoadFromStorage(linkElem);
                    this.HyperLinks.Add(hyperLink);
                }
            }
        }
    }
}
