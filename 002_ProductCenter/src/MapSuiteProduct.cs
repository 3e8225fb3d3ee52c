/*
 * Describes one product read from a product XML element: name, id, version, platform, supported
 * operating systems, sales category, download link and related parts. The element holds only
 * string keys for platform, operating systems and sales category. ProductCenter therefore builds
 * its lookup tables first and passes them in so the keys can be resolved to enum values. The
 * activation status is not read from XML; it is held for MainForm and its panels to read.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Linq;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class MapSuiteProduct
    {
        #region Fields
        private string name;
        private string version;
        private Guid id;
        private ProductSalesCategory salesCategory;
        private ProductPlatforms platform;
        private List<ProductOperationSystem> operationSystem;
        private List<ProductRelatedPart> relatedParts;
        private HyperLink downloadLink;

        /// <summary>
        /// Not set by LoadFromStorage. MainForm compares it to decide when to leave
        /// ActivateOrEvaluateProduct mode.
        /// </summary>
        internal ProductStatus ActivationStatus { get; set; }
        #endregion

        public MapSuiteProduct()
        { 
            // Nothing 
        }

        #region Properties

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public string Version
        {
            get { return this.version; }
            set { this.version = value; }
        }

        public Guid Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        public ProductSalesCategory SalesCategory
        {
            get { return this.salesCategory; }
            set { this.salesCategory = value; }
        }

        public ProductPlatforms Platform
        {
            get { return this.platform; }
            set { this.platform = value; }
        }

        /// <summary>
        /// Never returns null: a null list is replaced with a new empty one on read. Loading
        /// appends to it, so loading the same product twice lists each system twice.
        /// </summary>
        public List<ProductOperationSystem> OperationSystem
        {
            get { return this.operationSystem == null ? this.operationSystem = new List<ProductOperationSystem>() : this.operationSystem; }
            set { this.operationSystem = value; }
        }

        /// <summary>
        /// Follows the same lazy rule as OperationSystem, and loading also appends here.
        /// </summary>
        public List<ProductRelatedPart> RelatedParts
        {
            get { return this.relatedParts == null ? this.relatedParts = new List<ProductRelatedPart>() : this.relatedParts; }
            set { this.relatedParts = value; }
        }

        public HyperLink DownloadLink
        {
            get { return this.downloadLink; }
            set { this.downloadLink = value; }
        }

        #endregion

        /// <summary>
        /// A null storage is ignored; subclasses can change how storage is parsed by overriding
        /// LoadFromStorageCore.
        /// </summary>
        public void LoadFromStorage(object storage, Dictionary<string, ProductPlatforms> platforms, 
                                                    Dictionary<string, ProductSalesCategory> salesCategories, 
                                                    Dictionary<string, ProductOperationSystem> operationSystems)
        {
            if (storage != null)
            {
                this.LoadFromStorageCore(storage, platforms, salesCategories, operationSystems);
            }
        }

        /// <summary>
        /// Only an XElement is parsed; any other storage leaves the product unchanged.
        /// </summary>
        protected virtual void LoadFromStorageCore(object storage, Dictionary<string, ProductPlatforms> platforms, 
                                                                   Dictionary<string, ProductSalesCategory> salesCategories,
                                                                   Dictionary<string, ProductOperationSystem> operationSystems)
        {
            XElement xElement = storage as XElement;

            if (xElement != null)
            {
                this.Name = ProductCenterXmlSource.GetElementValue(xElement.Element("name"), string.Empty);
                // Guid.Parse throws FormatException unless productid holds a well-formed GUID, so
                // loading stops here for a product without one.
                this.Id = Guid.Parse(ProductCenterXmlSource.GetElementValue(xElement.Element("productid"), string.Empty));
                this.Version = ProductCenterXmlSource.GetElementValue(xElement.Element("version"), string.Empty);
                string platform = ProductCenterXmlSource.GetElementValue(xElement.Element("platform"), string.Empty);
                
                // The OS keys are gathered first and resolved against the supplied table after the
                // other values are read.
                List<string> supportedOS = new List<string>();
                XElement operationSystemElement = xElement.Element("operationSystems");
                if (operationSystemElement != null)
                {
                    foreach (var osElement in operationSystemElement.Elements("os"))
                    {
                        supportedOS.Add(osElement.Value);
                    }
                }

                string salesCategory = ProductCenterXmlSource.GetElementValue(xElement.Element("salesCategory"), string.Empty);
                XElement downloadLinkElement = xElement.Element("downloadLink");
                if (downloadLinkElement != null)
                {
                    HyperLink link = new HyperLink();
                    link.LoadFromStorage(downloadLinkElement);
                    this.DownloadLink = link;
                }

                // Dictionary indexers throw KeyNotFoundException for a key missing from the table.
                // That includes an empty key when the element is absent and no empty id was
                // registered. Each platform, os and salesCategory value must therefore match an id
                // from ProductCenter's definition lists.
                this.Platform = platforms[platform];
                foreach (var supportItem in supportedOS)
                {
                    this.OperationSystem.Add(operationSystems[supportItem]);
                }
                this.SalesCategory = salesCategories[salesCategory];

                // load related parts
                XElement relatedPartsElement = xElement.Element("relatedParts");
                if (relatedPartsElement != null)
                {
                    foreach (var part in relatedPartsElement.Elements("part"))
                    {
                        // The type attribute gives the full name of a class in this assembly that
                        // derives from ProductRelatedPart, such as ProductCodeSamplePart. That
                        // class is created by reflection, and each part then loads itself from its
                        // own element.
                        ProductRelatedPart productRelatedPart = Assembly.GetExecutingAssembly().CreateInstance(part.Attribute("type").Value.ToString()) as ProductRelatedPart;
                        productRelatedPart.LoadFromStorage(part);
                        this.RelatedParts.Add(productRelatedPart);
                    }
                }
            }
        }
    }
}
