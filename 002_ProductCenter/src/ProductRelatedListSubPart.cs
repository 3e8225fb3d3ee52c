/*
 * Models a searchable, paged list with category filters and items; it is the subpart type used by
 * the project templates and videos pages. The base LoadFromStorage reads the title and moreDetail
 * link, and then LoadFromStorageCore reads the settings, categories and items. Categories map an
 * id to display text, and each item carries a CategoryId text taken from its own attribute.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class ProductRelatedListSubPart : ProductRelatedSubPart
    {
        private bool isSearchSupport;
        private bool isPagging;
        private int pageSize;
        /// <summary>
        /// Keyed by each category's id attribute, with the category element's text as the value.
        /// </summary>
        private Dictionary<string, string> categories;
        private string searchPrefix;
        private string categoryPrefix;
        private List<ProductRelatedListItem> items;

        public bool IsSearchSupport
        {
            get { return isSearchSupport; }
            set { isSearchSupport = value; }
        }

        public bool IsPagging
        {
            get { return isPagging; }
            set { isPagging = value; }
        }

        public int PageSize
        {
            get { return pageSize; }
            set { pageSize = value; }
        }

        public Dictionary<string, string> Categories
        {
            get
            {
                if (categories == null)
                {
                    categories = new Dictionary<string, string>();
                }
                return categories;
            }
            set { categories = value; }
        }

        public string SearchPrefix
        {
            get { return searchPrefix; }
            set { searchPrefix = value; }
        }

        public string CategoryPrefix
        {
            get { return categoryPrefix; }
            set { categoryPrefix = value; }
        }

        public List<ProductRelatedListItem> Items
        {
            get
            {
                if (items == null)
                {
                    items = new List<ProductRelatedListItem>();
                }

                return items;
            }
            set { items = value; }
        }

        protected override void LoadFromStorageCore(XElement xElement)
        {
            if (xElement != null)
            {
                // Settings come from child elements with fallbacks: paging on, 10 per page, search
                // on, and the prompts "Show:" and "Find a Sample:". The IsPagging element name is
                // capitalised while the others start lower-case, so the XML must use that exact
                // spelling.
                this.isPagging = ProductCenterXmlSource.GetElementValue(xElement.Element("IsPagging"), true);
                this.PageSize = ProductCenterXmlSource.GetElementValue(xElement.Element("pageSize"), 10);
                this.CategoryPrefix = ProductCenterXmlSource.GetElementValue(xElement.Element("categoryPrefix"), "Show:");
                this.IsSearchSupport = ProductCenterXmlSource.GetElementValue(xElement.Element("isSearchSupport"), true);
                this.SearchPrefix = ProductCenterXmlSource.GetElementValue(xElement.Element("searchPrefix"), "Find a Sample:");

                XElement categoriesElement = xElement.Element("categories");
                if (categoriesElement != null)
                {
                    foreach (XElement categoryElem in categoriesElement.Elements("category"))
                    {
                        // Every category needs an id attribute, and Dictionary.Add throws
                        // ArgumentException when two categories share an id, so ids must be unique
                        // within one subpart.
                        this.Categories.Add(categoryElem.Attribute("id").Value, categoryElem.Value);
                    }
                }

                XElement itemsElement = xElement.Element("items");
                if (itemsElement != null)
                {
                    foreach (XElement itemElem in itemsElement.Elements("item"))
                    {
                        ProductRelatedListItem item = new ProductRelatedListItem();
                        // A missing categoryId or appliedProduct attribute becomes an empty string
                        // rather than null.
                        item.CategoryId = itemElem.Attribute("categoryId") != null ? itemElem.Attribute("categoryId").Value : string.Empty;
                        item.AppliedProduct = itemElem.Attribute("appliedProduct") != null ? itemElem.Attribute("appliedProduct").Value : string.Empty;
                        item.Title = ProductCenterXmlSource.GetElementValue(itemElem.Element("title"), string.Empty);

                        XElement hyperLinkElem = itemElem.Element("hyperlinks");
                        if (hyperLinkElem != null)
                        {
                            foreach (XElement linkElem in hyperLinkElem.Elements("link"))
                            {
                                HyperLink link = new HyperLink();
                                link.LoadFromStorage(linkElem);
                                item.HyperLinks.Add(link);
                            }
                        }

                        // The picture is optional and stays null when absent.
                        if (itemElem.Element("awasomePicture") != null)
                        {
                            item.AwasomePicture = new AwasomePicture();
                            item.AwasomePicture.LoadFromStorage(itemElem.Element("awasomePicture"));
                        }
                        item.Description = ProductCenterXmlSource.GetElementValue(itemElem.Element("description"), string.Empty);
                        // Items and categories are appended to the existing collections, so
                        // loading the same subpart twice duplicates the items and makes the
                        // category Add throw on the repeated ids.
                        this.Items.Add(item);
                    }
                }
            }
        }
    }
}
