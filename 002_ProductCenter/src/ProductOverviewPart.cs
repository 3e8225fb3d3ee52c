/*
 * Builds the overview page model: a welcome text, a list of frequently used links and a list of
 * subparts whose concrete class is named in the XML. ProductRelatedPart reads the name first and
 * then calls LoadFromStorageCore here. GetLoadControlType reports MsOverview as the control that
 * displays it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Linq;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class ProductOverviewPart : ProductRelatedPart
    {
        private string welcome;
        private List<HyperLink> topClickedLinks;

        public string Welcome
        {
            get
            {
                return welcome;
            }
            set
            {
                welcome = value;
            }
        }

        /// <summary>
        /// Created on first read, so callers can Add without a null check; assigning null makes the
        /// next read create a new empty list.
        /// </summary>
        public List<HyperLink> TopClickedLinks
        {
            get
            {
                if (topClickedLinks == null)
                {
                    topClickedLinks = new List<HyperLink>();
                }

                return topClickedLinks;
            }
            set { topClickedLinks = value; }
        }

        protected override void LoadFromStorageCore(XElement xElement)
        {
            if (xElement != null)
            {
                this.Welcome = ProductCenterXmlSource.GetElementValue(xElement.Element("welcome"), string.Empty);

                XElement topClickedLinksElem = xElement.Element("topClickLinks");
                if (topClickedLinksElem != null)
                {
                    // Links are appended, so loading twice into one object duplicates them.
                    foreach (XElement linkElem in topClickedLinksElem.Elements("link"))
                    {
                        HyperLink topClickedLink = new HyperLink();
                        topClickedLink.LoadFromStorage(linkElem);
                        this.TopClickedLinks.Add(topClickedLink);
                    }
                }

                XElement subpartsElem = xElement.Element("subparts");
                if (subpartsElem != null)
                {
                    foreach (XElement subelem in subpartsElem.Elements("subpart"))
                    {
                        // The type attribute must hold a full type name from this assembly that
                        // derives from ProductRelatedSubPart. The instance is created with its
                        // public parameterless constructor and then loads its own content from the
                        // same subpart element.
                        ProductRelatedSubPart subpart = Assembly.GetExecutingAssembly().CreateInstance(subelem.Attribute("type").Value.ToString()) as ProductRelatedSubPart;
                        subpart.LoadFromStorage(subelem);
                        this.SubParts.Add(subpart);
                    }
                }
            }
        }

        protected override string GetLoadControlType()
        {
            return "DalreNia.MapSuite.ProductCenter.MsOverview";
        }
    }
}
