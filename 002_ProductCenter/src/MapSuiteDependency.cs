/*
 * Describes a dependency with a title, download location, description and a further-details link,
 * all taken from one XML element in the constructor.
 */
using System.Xml.Linq;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class MapSuiteDependency
    {
        public MapSuiteDependency(XElement xElement)
        {
            // Each of these three children is required: Element returns null for a missing one,
            // and reading Value on that null throws NullReferenceException.
            title = xElement.Element("title").Value;
            system32Url = xElement.Element("system32Url").Value;
            description = xElement.Element("description").Value;
            moreDetail = new HyperLink();
            // The details link goes through HyperLink.LoadFromStorage, which tolerates a missing
            // moreDetail element and leaves the link's fields null.
            moreDetail.LoadFromStorage(xElement.Element("moreDetail"));
        }

        #region Private Fields

        private string title;

        private HyperLink moreDetail;

        private string description;

        private string system32Url;

        #endregion

        #region Public Properties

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

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public string System32Url
        {
            get { return system32Url; }
            set { system32Url = value; }
        }

        #endregion
    }
}
