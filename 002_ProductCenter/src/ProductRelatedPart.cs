/*
 * Base for a product page section. It loads the name common to all sections, then lets the
 * subclass read its own content and name the control that displays it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace DalreNia.MapSuite.ProductCenter
{
    internal abstract class ProductRelatedPart
    {
        private string loadControlType;
        private Guid productId;
        private string name;
        private List<ProductRelatedSubPart> subParts;

        public Guid ProductId
        {
            get { return productId; }
            set { productId = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Created on first read; subclasses add their parsed subparts here.
        /// </summary>
        public List<ProductRelatedSubPart> SubParts
        {
            get
            {
                if (subParts == null)
                {
                    subParts = new List<ProductRelatedSubPart>();
                }
                
                return subParts;
            }
            set { subParts = value; }
        }

        /// <summary>
        /// Read-only and set only by LoadFromStorage, so it stays null until a load with non-null
        /// storage.
        /// </summary>
        public string LoadControlType
        {
            get { return loadControlType; }
        }

        protected abstract void LoadFromStorageCore(XElement xElement);
        protected abstract string GetLoadControlType();

        public void LoadFromStorage(object storage)
        {
            if (storage != null)
            {
                // The control type is set before any parsing, so it is already in place even if
                // the name or subclass reading throws afterwards.
                this.loadControlType = GetLoadControlType();
                XElement xElement = storage as XElement;
                this.Name = ProductCenterXmlSource.GetElementValue(xElement.Element("name"), string.Empty);

                LoadFromStorageCore(xElement);
            }
        }
    }
}
