/*
 * Plain data holder for one entry in a list subpart: title, description, category, target product,
 * links and an optional picture.
 */
using System;
using System.Collections.Generic;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class ProductRelatedListItem
    {
        private AwasomePicture awasomePicture;
        private string title;
        private List<HyperLink> hyperLinks;
        private string description;
        private string categoryId;
        private string appliedProduct;
        private string itemGuid;

        /// <summary>
        /// Each instance gets a fresh GUID string at construction, and ItemGuid has no setter. Two
        /// items loaded from identical XML therefore still have different ItemGuid values, and the
        /// id does not carry over when the list is reloaded.
        /// </summary>
        public ProductRelatedListItem()
        {
            itemGuid = Guid.NewGuid().ToString();
        }

        public string ItemGuid
        {
            get { return itemGuid; }
        }

        public AwasomePicture AwasomePicture
        {
            get { return awasomePicture; }
            set { awasomePicture = value; }
        }

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        /// <summary>
        /// Created on first read so loaders can add links directly; assigning null resets it to a
        /// new empty list on the next read.
        /// </summary>
        public List<HyperLink> HyperLinks
        {
            get
            {
                if (hyperLinks == null)
                {
                    hyperLinks = new List<HyperLink>();
                }

                return hyperLinks;
            }
            set { hyperLinks = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public string CategoryId
        {
            get { return categoryId; }
            set { categoryId = value; }
        }

        public string AppliedProduct
        {
            get { return appliedProduct; }
            set { appliedProduct = value; }
        }
    }
}
