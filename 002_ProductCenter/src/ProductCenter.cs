using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class ProductCenter
    {
        #region Fields
        /// <summary>
        /// Sentinel for an unloaded configuration. Its fields stay null, and MainForm compares
        /// against it by reference.
        /// </summary>
        public static readonly ProductCenter Empty = new ProductCenter();
        private string version;
        private string xmlVersion;
        private string copyRights;
        private FormInfo formInfo;
        private string versionNotes;
        private List<HyperLink> topHyperLinks;
        // Caches
        private string basedXmlCacheFolder;
        private string samplesCacheFolder;
        private string logFileCacheFolder;
        private string licenseCacheFolder;
        private string tempFilesCacheFolder;
        // Product collections
        private List<MapSuiteProduct> mapSuiteProducts;
        /// <summary>
        /// Keyed by the id attribute of each definition element; products refer to entries by these
        /// ids.
        /// </summary>
        private Dictionary<string, ProductPlatforms> platforms;
        private Dictionary<string, ProductOperationSystem> operationSystems;
        private Dictionary<string, ProductSalesCategory> salesCategories;

        /// <summary>
        /// One dashboard per status; a later entry for the same status replaces an earlier one.
        /// </summary>
        private Dictionary<ProductStatus, ProductLicenseActivationDashboard> productLicenseActivationDashboards;
        private MapSuiteDependency dependency;
        #endregion

        #region Properties
        public string Version { get { return this.version; } }

        public string XmlVersion { get { return this.xmlVersion; } }

        public string CopyRights { get { return this.copyRights; } }

        public FormInfo FormInfo { get { return this.formInfo; } }

        public string VersionNotes { get { return this.versionNotes; } }

        /// <summary>
        /// This and the other lazily created collections are never returned as null.
        /// </summary>
        public List<HyperLink> TopHyperLinks { get { return this.topHyperLinks == null ? this.topHyperLinks = new List<HyperLink>() : this.topHyperLinks; } }

        public string BasedXmlCacheFolder { get { return this.basedXmlCacheFolder; } }

        public string SamplesCacheFolder { get { return this.samplesCacheFolder; } }

        public string LogFileCacheFolder {get{return this.logFileCacheFolder;}}

        public string LicenseCacheFolder { get { return this.licenseCacheFolder; } }

        /// <summary>
        /// TempFilesCacheFolder is used to temporarily store files.
        /// </summary>
        public string TempFilesCacheFolder { get { return this.tempFilesCacheFolder; } }

        public List<MapSuiteProduct> MapSuiteProducts { get { return this.mapSuiteProducts == null ? this.mapSuiteProducts = new List<MapSuiteProduct>() : this.mapSuiteProducts; } }

        public Dictionary<string, ProductPlatforms> Platforms { get { return this.platforms == null ? this.platforms = new Dictionary<string, ProductPlatforms>() : this.platforms; } }

        public Dictionary<string, ProductOperationSystem> OperationSystem { get { return this.operationSystems == null ? this.operationSystems = new Dictionary<string, ProductOperationSystem>() : this.operationSystems; } }

        public Dictionary<string, ProductSalesCategory> SalesCategories { get { return this.salesCategories == null ? this.salesCategories = new Dictionary<string, ProductSalesCategory>() : this.salesCategories; } }

        internal Dictionary<ProductStatus, ProductLicenseActivationDashboard> ProductLicenseActivationDashboards { get { return this.productLicenseActivationDashboards == null ? this.productLicenseActivationDashboards = new Dictionary<ProductStatus, ProductLicenseActivationDashboard>() : this.productLicenseActivationDashboards; } }

        public string AccountServiceUrl { get; private set; }

        /// <summary>
        /// Null unless the XML has a dependency element.
        /// </summary>
        public MapSuiteDependency Dependency { get { return dependency; } }

        #endregion

        /// <summary>
        /// Load product data from a specific storage.
        /// </summary>
        /// <param name="storage">Storage could be anything which can be analysed to specific product.</param>
        public void LoadFromStorage(object storage)
        {
            if (storage != null)
            {
                this.LoadFromStorageCore(storage);
            }
        }

        protected virtual void LoadFromStorageCore(object storage)
        {
            // Any storage other than an XElement leaves every member at its default.
            XElement xElement = storage as XElement;

            if (xElement != null)
            {
                string defaultVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString(2);
                string defaultCopyRight = "Copyright © 2017 DalreNia LLC. All rights reserved.";
                
                // Version must be set before the cache folders, because GetPathBySystem passes it
                // along with each path template containing {version}.
                this.version = ProductCenterXmlSource.GetElementAttribute(xElement, "version", defaultVersion);
                this.xmlVersion =  ProductCenterXmlSource.GetElementAttribute(xElement, "xmlVersion", defaultVersion);
                this.versionNotes = ProductCenterXmlSource.GetElementValue(xElement.Element("versionNotes"), string.Empty);
                this.copyRights = ProductCenterXmlSource.GetElementValue(xElement.Element("copyright"), defaultCopyRight);
                this.AccountServiceUrl = ProductCenterXmlSource.GetElementValue(xElement.Element("accountServiceUrl"), string.Empty);

                // Both branches use the same five templates. With a cacheFolder element, each
                // child element can override its template; without one, all defaults are used.
                XElement cacheFolder = xElement.Element("cacheFolder");
                if (cacheFolder != null)
                {
                    this.basedXmlCacheFolder = GetPathBySystem(ProductCenterXmlSource.GetElementValue(cacheFolder.Element("xmlFile"), @"AppData\Local\DalreNia\Map Suite {version}\Product Center\"));
                    this.licenseCacheFolder = GetPathBySystem(ProductCenterXmlSource.GetElementValue(cacheFolder.Element("licenseFile"), @"AppData\Local\DalreNia\Map Suite {version}\Product Center\"));
                    this.logFileCacheFolder = GetPathBySystem(ProductCenterXmlSource.GetElementValue(cacheFolder.Element("logFile"), @"Documents\DalreNia\Map Suite {version}\ProductCenter.log"));
                    this.samplesCacheFolder = GetPathBySystem(ProductCenterXmlSource.GetElementValue(cacheFolder.Element("samplesFile"), @"Documents\DalreNia\Map Suite {version}\"));
                    this.tempFilesCacheFolder = GetPathBySystem(ProductCenterXmlSource.GetElementValue(cacheFolder.Element("cacheFiles"), @"Temp\DalreNia\Map Suite {version}\Product Center\Cache"));
                }
                else 
                {
                    this.basedXmlCacheFolder = GetPathBySystem(@"AppData\Local\DalreNia\Map Suite {version}\Product Center\");
                    this.licenseCacheFolder = GetPathBySystem(@"AppData\Local\DalreNia\Map Suite {version}\Product Center\");
                    this.logFileCacheFolder = GetPathBySystem(@"Documents\DalreNia\Map Suite {version}\ProductCenter.log");
                    this.samplesCacheFolder = GetPathBySystem(@"Documents\DalreNia\Map Suite {version}\");
                    this.tempFilesCacheFolder = GetPathBySystem(@"Temp\DalreNia\Map Suite {version}\Product Center\Cache");
                }

                // load setup form information
                XElement topLinks = xElement.Element("toplinks");
                if (topLinks != null)
                {
                    foreach (var hyperLinkElement in topLinks.Elements("toplink"))
                    {
                        HyperLink hyperLink = new HyperLink();
                        hyperLink.LoadFromStorage(hyperLinkElement);
                        this.TopHyperLinks.Add(hyperLink);
                    }
                }
                // FormInfo is always created, even when no FormInfo element exists, so any
                // XElement load passes MainForm's FormInfo check. The element, when present, only
                // adjusts its values.
                this.formInfo = new FormInfo();
                XElement formInfoElement = xElement.Element("FormInfo");
                if (formInfoElement != null)
                {
                    this.FormInfo.LoadFromStorage(formInfoElement);
                }

                XElement dependencyElement = xElement.Element("dependency");
                if (dependencyElement != null)
                {
                    this.dependency = new MapSuiteDependency(dependencyElement);
                }

                // load platform information
                XElement platformsElement = xElement.Element("platforms");
                if (platformsElement != null)
                {
                    foreach (var platformElement in platformsElement.Elements("platform"))
                    {
                        // Add throws ArgumentException on a repeated id, and Enum.Parse throws
                        // unless the text names a ProductPlatforms member. The other tables use
                        // Add the same way.
                        this.Platforms.Add(platformElement.Attribute("id").Value, (ProductPlatforms)Enum.Parse(typeof(ProductPlatforms), platformElement.Value));
                    }
                }

                // load OS information
                XElement operationSystemsElement = xElement.Element("operationSystems");
                if (operationSystemsElement != null)
                {
                    foreach (var operationSystemElement in operationSystemsElement.Elements("os"))
                    {
                        // Spaces are removed before parsing, so text such as "Foo Bar" must match
                        // a member named FooBar.
                        this.OperationSystem.Add(operationSystemElement.Attribute("id").Value, (ProductOperationSystem)Enum.Parse(typeof(ProductOperationSystem), operationSystemElement.Value.Replace(" ", "")));
                    }
                }

                // Load sales category information
                XElement salesCategoriesElement = xElement.Element("salesCategories");
                if (salesCategoriesElement != null)
                {
                    foreach (var salesCategoryElement in salesCategoriesElement.Elements("salesCategory"))
                    {
                        this.SalesCategories.Add(salesCategoryElement.Attribute("id").Value, (ProductSalesCategory)Enum.Parse(typeof(ProductSalesCategory), salesCategoryElement.Value));
                    }
                }

                // DashBoard block
                XElement licenseActivationStatusesElement = xElement.Element("licenseActivationStatuses");
                if (licenseActivationStatusesElement != null)
                {
                    foreach (var statusElement in licenseActivationStatusesElement.Elements("licenseActivationStatus"))
                    {
                        ProductLicenseActivationDashboard productLicenseActivationDashboard = new ProductLicenseActivationDashboard();
                        productLicenseActivationDashboard.LoadFromStorage(statusElement);
                        this.ProductLicenseActivationDashboards[productLicenseActivationDashboard.ActivationStatus] = productLicenseActivationDashboard;
                    }
                }

                // load MapSuite product information
                ProductOperationSystem currentOS = InternalHelper.GetCurrentOperationSystem();
                XElement mapsuiteProductsElement = xElement.Element("mapsuiteproducts");
                if (mapsuiteProductsElement != null)
                {
                    foreach (var pElement in mapsuiteProductsElement.Elements("product"))
                    {
                        MapSuiteProduct mapSuiteProduct = new MapSuiteProduct();
                        mapSuiteProduct.LoadFromStorage(pElement, this.Platforms, this.SalesCategories, this.OperationSystem);
                        if (mapSuiteProduct.OperationSystem.Contains(currentOS))
                        {
                            this.MapSuiteProducts.Add(mapSuiteProduct);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replace path with systematic path.
        /// </summary>
        /// <param name="path">data path</param>
        /// <returns>systematic path</returns>
        public string GetPathBySystem(string path)
        {
            return InternalHelper.GetPathBySystem(path, this.Version);
        }
    }
}
