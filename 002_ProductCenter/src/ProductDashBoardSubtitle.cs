/*
 * Describes the subtitle block of a license dashboard: an action name, a status icon, a status
 * description and optional history and extend links, all read from an XML element. LoadFromStorage
 * ignores null storage, and LoadFromStorageCore parses only an XElement, so any other input leaves
 * every property unchanged. Subclasses can replace the parsing by overriding LoadFromStorageCore.
 */
using System.Drawing;
using System.Xml.Linq;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class ProductDashBoardSubtitle
    {
        #region List field members

        private string licenseActionName;
        private Image licenseStatusIcon;
        private string licenseStatusDescription;
        private HyperLink historyLink;
        private HyperLink extendLink;

        #endregion

        #region List properties

        public string LicenseActionName
        {
            get { return this.licenseActionName; }
            set { this.licenseActionName = value; }
        }

        public Image LicenseStatusIcon
        {
            get { return this.licenseStatusIcon; }
            set { this.licenseStatusIcon = value; }
        }

        public string LicenseStatusDescription
        {
            get { return this.licenseStatusDescription; }
            set { this.licenseStatusDescription = value; }
        }

        public HyperLink HistoryLink
        {
            get { return this.historyLink; }
            set { this.historyLink = value; }
        }

        public HyperLink ExtendLink
        {
            get { return this.extendLink; }
            set { this.extendLink = value; }
        }

        #endregion

        public void LoadFromStorage(object storage)
        {
            if (storage != null)
            {
                this.LoadFromStorageCore(storage);
            }
        }

        protected virtual void LoadFromStorageCore(object storage)
        {
            XElement xElement = storage as XElement;

            if (xElement != null)
            {
                this.LicenseActionName = ProductCenterXmlSource.GetElementValue(xElement.Element("actionName"), string.Empty);
                // The image comes from ProductCenterXmlSource.GetImageByElement, given the
                // statusIcon element, which may be absent.
                this.LicenseStatusIcon = ProductCenterXmlSource.GetImageByElement(xElement.Element("statusIcon"));
                this.LicenseStatusDescription = ProductCenterXmlSource.GetElementValue(xElement.Element("statusDescription"), string.Empty);

                // Both links stay null unless moreActions holds a history or extend element. A
                // link is created only when its element is present and then loads itself from it,
                // so callers must check either link for null before use.
                XElement moreActionsElement = xElement.Element("moreActions");
                if (moreActionsElement != null)
                {
                    XElement historyElement = moreActionsElement.Element("history");

                    if (historyElement != null)
                    {
                        this.HistoryLink = new HyperLink();
                        this.HistoryLink.LoadFromStorage(historyElement);
                    }

                    XElement extendElement = moreActionsElement.Element("extend");
                    if (extendElement != null)
                    {
                        this.ExtendLink = new HyperLink();
                        this.ExtendLink.LoadFromStorage(extendElement);
                    }
                }
            }
        }
    }
}
