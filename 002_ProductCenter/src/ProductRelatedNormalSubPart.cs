/*
 * A subpart with a description, an optional image beside it, a gallery of pictures and an optional
 * RSS feed source, each read from named children of the subpart element. The base class reads the
 * title and moreDetail link before this reader runs.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class ProductRelatedNormalSubPart : ProductRelatedSubPart
    {
        private AwasomePicture descriptionImage;
        private List<AwasomePicture> awasomePictures;
        private string description;
        private OnlineResource rss;

        public ProductRelatedNormalSubPart()
        { }

        public AwasomePicture DescriptionImage
        {
            get { return descriptionImage; }
            set { descriptionImage = value; }
        }

        /// <summary>
        /// Created on first read so it is never null when read; the gallery order follows the order
        /// of the awasomePicture elements in the XML.
        /// </summary>
        public List<AwasomePicture> AwasomePictures
        {
            get 
            {
                if (awasomePictures == null)
                {
                    awasomePictures = new List<AwasomePicture>();
                }
                return awasomePictures; 
            }
            set { awasomePictures = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public OnlineResource Rss
        {
            get { return rss; }
            set { rss = value; }
        }

        /// <summary>
        /// Only Description is assigned on every load. descriptionImage, awasomePictures and rss
        /// are optional, and when they are absent their members stay as they were. Pictures are
        /// appended, so loading again repeats them.
        /// </summary>
        protected override void LoadFromStorageCore(XElement xElement)
        {
            if (xElement != null)
            {
                XElement descriptionImageElem = xElement.Element("descriptionImage");
                if (descriptionImageElem != null)
                {
                    this.DescriptionImage = new AwasomePicture();
                    this.DescriptionImage.LoadFromStorage(descriptionImageElem);
                }
                this.Description = ProductCenterXmlSource.GetElementValue(xElement.Element("description"), string.Empty);

                XElement awasomePictureElem = xElement.Element("awasomePictures");
                if (awasomePictureElem != null)
                {
                    foreach (XElement itemElem in awasomePictureElem.Elements("awasomePicture"))
                    {
                        AwasomePicture pic = new AwasomePicture();
                        pic.LoadFromStorage(itemElem);
                        this.AwasomePictures.Add(pic);
                    }
                }

                // The rss element is handed to OnlineResource, which reads its own fields from it.
                if (xElement.Element("rss") != null)
                {
                    this.Rss = new OnlineResource();
                    this.Rss.LoadFromStorage(xElement.Element("rss"));
                }
            }
        }
    }
}
