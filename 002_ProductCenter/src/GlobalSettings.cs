/*
 * Process-wide settings reached through a lazily created Instance. They load the product center
 * description from XML, track the selected product and the logged-in user, and build the
 * per-version folder and file paths the application uses. Setting User raises UserStateChanged,
 * and Dispose drops all subscribers and marks the object disposed.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using DalreNia.MapSuite.ProductCenter.AccountServices;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class GlobalSettings : IDisposable
    {
        private static GlobalSettings instance;

        private ProductCenter productCenterForm;
        private MapSuiteProduct selectedProduct;
        private UserAccount user;
        private bool disposed;

        public event EventHandler UserStateChanged;

        public static GlobalSettings Instance
        {
            get { return instance ?? (instance = new GlobalSettings()); }
        }

        public ProductCenter ProductCenterForm
        {
            get
            {
                // A failed load returns ProductCenter.Empty, so each later access retries reading
                // the XML file until one succeeds.
                if (productCenterForm == null || productCenterForm == ProductCenter.Empty)
                {
                    productCenterForm = LoadProductCenter(DefaultProductCenterXmlFilePath);
                }

                return productCenterForm;
            }
        }

        public MapSuiteProduct SelectedProduct
        {
            // This defaults once to the first product and keeps it. If the list is empty it stays
            // null, and the lookup is retried on each call.
            get { return selectedProduct ?? (selectedProduct = ProductCenterForm.MapSuiteProducts.FirstOrDefault()); }
            set { selectedProduct = value; }
        }

        public UserAccount User
        {
            get { return user; }
            set
            {
                user = value;
                // Every assignment raises the event, including assigning the same value again or
                // null.
                UserStateChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool IsLogin
        {
            get { return user != null; }
        }

        public bool FromConsole { get; set; }

        public MainForm MainForm { get; set; }

        public bool IsOnline { get; set; }

        public bool IsXmlUpdated { get; set; }

        public bool IsWindows
        {
            get { return InternalHelper.GetCurrentOperationSystem() == ProductOperationSystem.Windows; }
        }

        public void OpenLink(string url)
        {
            if (IsWindows)
            {
                System.Diagnostics.Process.Start(url);
            }
            else
            {
                // Off Windows, the URL is passed to xdg-open wrapped in double quotes, with any
                // quote inside it backslash-escaped.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("xdg-open", "\"" + url.Replace("\"", "\\\"") + "\"") { UseShellExecute = false });
            }
        }

        public bool IsDisposedOnMono
        {
            get { return disposed && InternalHelper.IsRunningOnMono(); }
        }

        public string DefaultVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(2); }
        }

        public string MachineInformation
        {
            // The string from GetMachineInfo goes through EncryptionHelper.DesEncrypt and then
            // GetBase64Encoding.
            get { return EncryptionHelper.GetBase64Encoding(EncryptionHelper.DesEncrypt(InternalHelper.GetMachineInfo())); }
        }

        public string DefaultProductCenterXmlFilePath
        {
            get { return Path.Combine(ProductCenterFolder, "ProductCenter.xml"); }
        }

        public string DefaultTempProductCenterXmlFilePath
        {
            get { return Path.Combine(Path.GetTempPath(), "ProductCenter.tmp"); }
        }

        public string DefaultXmlDownloadUrl
        {
            // Reads the XmlDownloadUrl app setting from the executing assembly's own config file.
            // The key has to exist there; otherwise Settings returns null and .Value throws.
            get { return ConfigurationManager.OpenExeConfiguration(Assembly.GetExecutingAssembly().Location).AppSettings.Settings["XmlDownloadUrl"].Value; }
        }

        public string DefaultProductCenterloggerFilePath
        {
            get { return InternalHelper.GetPathBySystem(@"Documents\DalreNia\Map Suite {version}\ProductCenter.log", DefaultVersion); }
        }

        public string DefaultCredentialCacheFilePath
        {
            get { return Path.Combine(ProductCenterFolder, "Credential.cache"); }
        }

        public string DefaultSamplesCacheFolder
        {
            // A folder configured in the product center XML takes precedence; otherwise the
            // per-version default under Documents is used.
            get { return ProductCenterForm.SamplesCacheFolder ?? InternalHelper.GetPathBySystem(@"Documents\DalreNia\Map Suite {version}\", DefaultVersion); }
        }

        public string LicenseDirectory
        {
            get { return ProductCenterForm.LicenseCacheFolder ?? ProductCenterFolder; }
        }

        public string OldDevelopmentLicenseDirectory
        {
            get { return InternalHelper.GetPathBySystem(@"AppData\Local\DalreNia\Map Suite {version}\", DefaultVersion); }
        }

        private string ProductCenterFolder
        {
            get { return InternalHelper.GetPathBySystem(@"AppData\Local\DalreNia\Map Suite {version}\Product Center\", DefaultVersion); }
        }

        public void RemoveEvents()
        {
            UserStateChanged = null;
        }

        public void Dispose()
        {
            RemoveEvents();
            // Events are cleared before the flag is set. IsDisposedOnMono reports the flag only
            // when running on Mono.
            disposed = true;
        }

        private static ProductCenter LoadProductCenter(string path)
        {
            try
            {
                var productCenter = new ProductCenter();
                productCenter.LoadFromStorage(XDocument.Load(path).Root);
                return productCenter;
            }
            catch (Exception ex)
            {
                Logger.Error(ex.ToString());
                // Any failure to read or parse the file is logged and turned into the Empty marker
                // rather than thrown.
                return ProductCenter.Empty;
            }
        }
    }
}
