/*
 * Pairs a ProductStatus value with the tile and subtitle shown for that status, all read from one
 * XElement.
 */
using System;
using System.Xml.Linq;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class ProductLicenseActivationDashboard
    {
        public ProductLicenseActivationDashboard()
        { }

        public ProductStatus ActivationStatus { get; set; }
        public ProductDashboardTile DashboardTile { get; set; }
        public ProductDashBoardSubtitle SubTitle { get; set; }

        public void LoadFromStorage(object storage)
        {
            if (storage != null)
            {
                this.LoadFromStorageCore(storage);
            }
        }

        protected virtual void LoadFromStorageCore(object storage)
        {
            XElement e = storage as XElement;
            if (e != null)
            {
                // The name child must spell a ProductStatus member; Enum.Parse is case-sensitive
                // here and throws for unknown or empty text, so when it fails the tile and
                // subtitle below are not read.
                this.ActivationStatus = (ProductStatus)Enum.Parse(typeof(ProductStatus), ProductCenterXmlSource.GetElementValue(e.Element("name"), string.Empty));

                // Tile and subtitle are optional; a missing child leaves its property unchanged,
                // which is null on a new object.
                XElement tileElem = e.Element("dashboardTile");
                if (tileElem != null)
                {
                    this.DashboardTile = new ProductDashboardTile();
                    this.DashboardTile.LoadFromStorage(tileElem);
                }

                XElement subtitleElem = e.Element("subTitle");
                if (subtitleElem != null)
                {
                    this.SubTitle = new ProductDashBoardSubtitle();
                    this.SubTitle.LoadFromStorage(subtitleElem);
                }
            }
        }
    }
}
