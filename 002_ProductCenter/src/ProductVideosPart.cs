/*
 * A videos page made of list subparts, displayed with the same MsListView2 control as the project
 * templates page.
 */
using System.Xml.Linq;
using System.Collections.Generic;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class ProductVideosPart:ProductRelatedPart
    {
        private List<ProductRelatedListSubPart> subparts;

        /// <summary>
        /// A separate list typed as ProductRelatedListSubPart and created on first read;
        /// LoadFromStorageCore does not add to it, so it stays empty unless a caller fills it.
        /// </summary>
        public List<ProductRelatedListSubPart> Subpart
        {
            get 
            {
                if (subparts == null)
                {
                    subparts = new List<ProductRelatedListSubPart>();
                }
                return subparts; 
            }
            set { subparts = value; }
        }

        protected override string GetLoadControlType()
        {
            return "DalreNia.MapSuite.ProductCenter.MsListView2";
        }

        /// <summary>
        /// Each subpart element becomes a ProductRelatedListSubPart, appended to the inherited
        /// SubParts list in document order.
        /// </summary>
        protected override void LoadFromStorageCore(XElement xElement)
        {
            if (xElement != null)
            {
                XElement subpartsElem = xElement.Element("subparts");
                if (subpartsElem != null)
                {
                    foreach (XElement subelem in subpartsElem.Elements("subpart"))
                    {
                        ProductRelatedListSubPart subpart = new ProductRelatedListSubPart();
                        subpart.LoadFromStorage(subelem);
                        this.SubParts.Add(subpart);
                    }
                }
            }
        }
    }
}
