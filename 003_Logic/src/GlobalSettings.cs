/*
 * Collects the Product Center's shared settings in static members: the per-user folder, the
 * account-service and XML-download addresses from the app config, the product catalogue and the
 * locally stored licences. Version feeds the folder path, which is worked out once at type load.
 * That folder holds ProductCenter.xml, Credential.cache and the .lic files. Products stays null
 * until LoadProductCenterConfig succeeds, so that call must come first. LicenseFiles scans the
 * folder again on each call and keeps only licences for this machine.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using DalreNia.ProductCenter.AccountServices;

namespace DalreNia.ProductCenter
{
    internal class GlobalSettings
    {
        private static readonly GlobalSettings instance = new GlobalSettings();
        /// <summary>
        /// Worked out once from Version, so the folder stays fixed for the life of the process.
        /// </summary>
        private static readonly string productCenterFolder = InternalHelper.GetPathBySystem(@"AppData\Local\DalreNia\Map Suite {version}\Product Center\", Version);
        /// <summary>
        /// Opens the .config file next to the executing assembly, which need not be the host
        /// program's config.
        /// </summary>
        private static readonly KeyValueConfigurationCollection appSettings = ConfigurationManager.OpenExeConfiguration(Assembly.GetExecutingAssembly().Location).AppSettings.Settings;
        private static MapSuiteFileLicenseInstallation licenseInstallation = new MapSuiteFileLicenseInstallation();

        public static GlobalSettings Instance
        {
            get { return instance; }
        }

        public static Collection<Product> Products { get; private set; }

        public static UserAccount User { get; set; }

        public static MapSuiteFileLicenseInstallation LicenseInstallation
        {
            get { return licenseInstallation; }
        }

        public static string Version
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(2); }
        }

        public static string ProductCenterXmlPath
        {
            get { return Path.Combine(productCenterFolder, "ProductCenter.xml"); }
        }

        public static string CredentialCachePath
        {
            get { return Path.Combine(productCenterFolder, "Credential.cache"); }
        }

        public static string LicenseDirectory
        {
            get { return productCenterFolder; }
        }

        public static string AccountServiceUrl
        {
            // The settings collection gives null for a key that is absent, so a missing
            // AccountServiceUrl or XmlDownloadUrl throws NullReferenceException here.
            get { return appSettings["AccountServiceUrl"].Value; }
        }

        public static string XmlDownloadUrl
        {
            get { return appSettings["XmlDownloadUrl"].Value; }
        }

        /// <summary>
        /// Unlike the other members, this is an instance property and is read through Instance.
        /// </summary>
        public string DefaultProductCenterloggerFilePath
        {
            get { return InternalHelper.GetPathBySystem(@"Documents\DalreNia\Map Suite {version}\ProductCenter.log", Version); }
        }

        public static void LoadProductCenterConfig()
        {
            // Throws if the file is absent. Any required element or attribute missing further down
            // gives null and then a NullReferenceException.
            var root = XDocument.Load(ProductCenterXmlPath).Element("ProductCenter");
            // Maps each platform id to its text. Two platforms with the same id make ToDictionary
            // throw ArgumentException.
            var platforms = root.Element("platforms").Elements("platform").ToDictionary(p => p.Attribute("id").Value, p => p.Value);
            var products = new Collection<Product>();
            foreach (var element in root.Element("mapsuiteproducts").Elements("product"))
            {
                var product = new Product()
                {
                    Id = Guid.Parse(element.Element("productid").Value),
                    Name = element.Element("name").Value,
                    Version = element.Element("version").Value,
                    Platform = platforms[element.Element("platform").Value]
                };

                // Only parts whose type ends in ".ProductCodeSamplePart" give samples. A part
                // without a type attribute throws while the filter runs.
                var samples = element.Descendants("part")
                    .Where(p => p.Attribute("type").Value.EndsWith(".ProductCodeSamplePart"))
                    .Descendants("item");
                foreach (var item in samples)
                {
                    product.Samples.Add(new ProductSample()
                    {
                        SampleName = item.Element("title").Value,
                        SampleDownloadUri = item.Descendants("herf").First().Value
                    });
                }

                products.Add(product);
            }

            // Assigned only after every product parsed, so a failure part-way leaves the earlier
            // Products unchanged.
            Products = products;
        }

        public static Dictionary<string, MapSuiteFileLicense> LicenseFiles()
        {
            var licenses = new Dictionary<string, MapSuiteFileLicense>();
            if (Directory.Exists(LicenseDirectory))
            {
                // On .NET Framework a three-letter extension pattern also matches longer
                // extensions, so a file ending ".lics" would be loaded as well.
                foreach (var file in Directory.GetFiles(LicenseDirectory, "*.lic"))
                {
                    var license = MapSuiteFileLicense.Load(file);
                    // The machine-name comparison ignores case. A licence with a null machine name
                    // gives false and is skipped, as are licences made for other machines.
                    if (Environment.MachineName.Equals(license.MachineName, StringComparison.OrdinalIgnoreCase))
                    {
                        licenses.Add(file, license);
                    }
                }
            }

            return licenses;
        }
    }
}
