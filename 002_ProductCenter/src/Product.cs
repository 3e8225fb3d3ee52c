using System;
using System.Collections.ObjectModel;
using DalreNia.MapSuite.ProductCenter.AccountServices;
namespace DalreNia.MapSuite.ProductCenter
{
    public class Product
    {
        #region Private Fields

        private Guid id;
        private string name;
        private ProductStatus status;
        private DateTime licenseExpirationDate;
        private string serialKey;
        private Collection<Activation> activationHistory;
        private string version;

        #endregion

        #region Constructors
        
        public Product()
        {
            // A new product starts as EvaluationExpired with DateTime.MinValue as its expiration
            // date, not as an evaluating product.
            id = Guid.Empty;
            name = string.Empty;
            status = ProductStatus.EvaluationExpired;
            licenseExpirationDate = DateTime.MinValue;
            serialKey = string.Empty;
            activationHistory = new Collection<Activation>();
            version = string.Empty;
        }

        #endregion

        #region Public Properties

        public Guid Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public ProductStatus Status
        {
            get { return status; }
            set { status = value; }
        }

        public DateTime LicenseExpirationDate
        {
            get { return licenseExpirationDate; }
            set { licenseExpirationDate = value; }
        }

        public string SerialKey
        {
            get { return serialKey; }
            set { serialKey = value; }
        }

        /// <summary>
        /// There is no setter, so callers add to or clear this same collection instance.
        /// </summary>
        public Collection<Activation> ActivationHistory
        {
            get { return activationHistory; }
        }

        public string Version
        {
            get { return version; }
            set { version = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Activate current product license.
        /// </summary>
        /// <remarks>This method activates product license with user account and current version.</remarks>
        /// <returns>Return <see cref="Boolean"/>, it reflects whether activated license successfully or failed.</returns>
        public bool ActivateLicense()
        {
            // Sends the shared GlobalSettings user together with this product's id and version.
            var response = new MapSuiteFileLicenseInstallation().ActivatedProduct(GlobalSettings.Instance.User, id, version);
            return response.Succeeded;
        }

        /// <summary>
        /// Deactivate current product license.
        /// </summary>
        /// <remarks>This method deactivates product license with user account and current version.</remarks>
        /// <returns>Return <see cref="Boolean"/>, it reflects whether deactivated license successfully or failed.</returns>
        public bool DeactivateLicense()
        {
            var response = new MapSuiteFileLicenseInstallation().DeactivatedProduct(GlobalSettings.Instance.User, id, version);
            return response.Succeeded;
        }

        /// <summary>
        /// Generate runtime license.
        /// </summary>
        /// <remarks>This method generates runtime license for specific product with user account, current product version and application name.</remarks>
        /// <returns>Return <see cref="Boolean"/>, it reflects whether generated successfully or failed.</returns>
        public bool GenerateRuntimeLicense(string applicationName, string outputPath)
        {
            try
            {
                var response = MapSuiteFileLicenseActivator.RedistributionGenerator.Create(GlobalSettings.Instance.User, id, version, applicationName);
                // A successful response that carries no HashedText still counts as failure, and no
                // file is written.
                if (response.Succeeded && response.HashedText != null)
                {
                    // CreateDirectory also creates any missing parent folders.
                    if (!System.IO.Directory.Exists(outputPath))
                    {
                        System.IO.Directory.CreateDirectory(outputPath);
                    }
                    // The file name is "<name> yyyy-MM-dd.rlic" using the local date. File.Create
                    // overwrites an existing file, so a second run on the same day replaces the
                    // earlier license.
                    using (var stream = System.IO.File.Create(System.IO.Path.Combine(outputPath, string.Format("{0} {1}.rlic", name, DateTime.Now.ToString("yyyy-MM-dd")))))
                    {
                        stream.Write(response.HashedText, 0, response.HashedText.Length);
                        stream.Close();
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                // Any exception, from the service call or the file write, becomes false instead of
                // propagating.
                return false;
            }
        }

        #endregion
    }
}
