using System.Xml.Linq;

namespace DalreNia.MapSuite.ProductCenter
{
    /// <summary>
    /// Only affect business logic, so just set internal now.
    /// </summary>
    internal class OnlineResource
    {
        private string requestUrl;
        private int limitedCount;
        private string failedRequestMessage;

        /// <summary>
        /// Possible Url to get resource.It can't be null or empty.
        /// </summary>
        public string RequestUrl
        {
            get { return requestUrl; }
            set { requestUrl = value; }
        }

        /// <summary>
        /// A limited count to use.
        /// </summary>
        public int LimitedCount
        {
            get { return limitedCount; }
            set { limitedCount = value; }
        }

        /// <summary>
        /// A failed request message.
        /// </summary>
        public string FailedRequestMessage
        {
            get { return failedRequestMessage; }
            set { failedRequestMessage = value; }
        }


        /// <summary>
        /// Use this method to Load info.
        /// </summary>
        /// <param name="storage"></param>
        public void LoadFromStorage(object storage)
        {
            // A null storage is ignored, and the current values are kept.
            if (storage != null)
            {
                LoadFromStorageCore(storage);
            }
        }

        /// <summary>
        /// Storage that is not an XElement is silently ignored. Overrides replace this XML parsing
        /// completely.
        /// </summary>
        protected virtual void LoadFromStorageCore(object storage)
        {
            XElement xElement = storage as XElement;
            if (xElement != null)
            {
                // All three properties are always reassigned here, so values set earlier are
                // replaced. The second argument is the default handed to GetElementValue.
                RequestUrl = ProductCenterXmlSource.GetElementValue(xElement.Element("requestUrl"), string.Empty);
                FailedRequestMessage = ProductCenterXmlSource.GetElementValue(xElement.Element("failedRequestMessage"), string.Empty);
                LimitedCount = ProductCenterXmlSource.GetElementValue(xElement.Element("limitedCount"), 0);
            }
        }
    }

}
