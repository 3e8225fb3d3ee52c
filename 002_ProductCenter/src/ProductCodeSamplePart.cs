/*
 * A related part displayed through the control type named by GetLoadControlType. Loading adds one
 * ProductRelatedListSubPart to SubParts for each subpart element under subparts; a null element or
 * a missing subparts element adds nothing.
 */
using System.Xml.Linq;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class ProductCodeSamplePart : ProductRelatedPart
    {
        #region Methods

        protected override string GetLoadControlType()
        {
            return "DalreNia.MapSuite.ProductCenter.MsListView2";
        }

        protected override void LoadFromStorageCore(XElement xElement)
        {
            if (xElement != null)
            {
                XElement subPartElement = xElement.Element("subparts");
                if (subPartElement != null)
                {
                    foreach (var part in subPartElement.Elements("subpart"))
                    {
                        ProductRelatedListSubPart subPart = new ProductRelatedListSubPart();
                        subPart.LoadFromStorage(part);
                        this.SubParts.Add(subPart);
                    }
                }
            }
        }

        #endregion
    }
}
