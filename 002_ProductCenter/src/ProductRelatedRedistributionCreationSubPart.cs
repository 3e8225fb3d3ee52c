/*
 * Reads an upload-enabled flag, button text and input watermark from child elements of an XML
 * element, passing false or an empty string as the fallback to GetElementValue.
 */
using System.Xml.Linq;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class ProductRelatedRedistributionCreationSubPart : ProductRelatedSubPart
    {
        private bool canUpload;
        private string inputWatermark;
        private string buttonText;

        /// <summary>
        /// Enable or disable buttons.
        /// </summary>
        public bool CanUpload
        {
            get { return canUpload; }
            set { canUpload = value; }
        }

        /// <summary>
        /// The input watermark.
        /// </summary>
        public string InputWatermark
        {
            get { return inputWatermark; }
            set { inputWatermark = value; }
        }

        /// <summary>
        /// Gets the button's text.
        /// </summary>
        public string ButtonText
        {
            get { return buttonText; }
            set { buttonText = value; }
        }

        /// <summary>
        /// A null element leaves all three properties as they were.
        /// </summary>
        protected override void LoadFromStorageCore(XElement xElement)
        {
            if (xElement != null)
            {
                // Element names are matched case-sensitively by XLinq, so "CanUpload" would not be
                // found.
                CanUpload = ProductCenterXmlSource.GetElementValue(xElement.Element("canUpload"), false);
                ButtonText = ProductCenterXmlSource.GetElementValue(xElement.Element("buttonText"), string.Empty);
                InputWatermark = ProductCenterXmlSource.GetElementValue(xElement.Element("inputWatermark"), string.Empty);
            }
        }
    }

}
