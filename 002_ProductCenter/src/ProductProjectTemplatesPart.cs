/*
 * Represents a project templates page whose subparts are all list subparts, shown in the
 * MsListView2 control.
 */
using System.Xml.Linq;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class ProductProjectTemplatesPart : ProductRelatedPart
    {
        protected override string GetLoadControlType()
        {
            return "DalreNia.MapSuite.ProductCenter.MsListView2";
        }

        /// <summary>
        /// Every subpart element is read as a ProductRelatedListSubPart whatever its attributes,
        /// and the results are appended to the inherited SubParts in document order.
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
