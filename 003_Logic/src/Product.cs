/*
 * Defines the product model the tool works with. Product holds identity, license status,
 * activation history and samples. Its license actions pass its id and version, together with
 * GlobalSettings.User, to GlobalSettings.LicenseInstallation and report only the Succeeded flag of
 * each response. Activation records one entry of activation history, and ProductSample names a
 * downloadable sample. GenerateRuntimeLicense also writes the returned bytes to a dated file in a
 * chosen folder.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using DalreNia.ProductCenter.AccountServices;

namespace DalreNia.ProductCenter
{
    /// <summary>
    /// Plain record of one activation event; the parameterless constructor fills in empty strings
    /// and DateTime.MinValue rather than nulls.
    /// </summary>
    public class Activation
    {
        private string userName;
        private DateTime date;
        private string version;
        private string action;

        public Activation()
            : this(string.Empty, DateTime.MinValue, string.Empty, string.Empty)
        { }

        public Activation(string userName, DateTime date, string version, string action)
        {
            this.userName = userName;
            this.date = date;
            this.version = version;
            this.action = action;
        }

        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }

        public string Version
        {
            get { return version; }
            set { version = value; }
        }

        public string Action
        {
            get { return action; }
            set { action = value; }
        }
    }

    public class Product
    {
        private Guid id;
        private string name;
        private ProductStatus status;
        private DateTime licenseExpirationDate;
        private string serialKey;
        /// <summary>
        /// Exposed through a getter only, so callers add to this existing collection rather than
        /// replacing it.
        /// </summary>
        private Collection<Activation> activationHistory;
        private string version;
        private string platform;
        private Collection<ProductSample> samples;


        /// <summary>
        /// Defaults describe an unidentified product with an expired evaluation, with empty strings
        /// and collections; platform is the only field left null.
        /// </summary>
        public Product()
        {
            id = Guid.Empty;
            name = string.Empty;
            status = ProductStatus.EvaluationExpired;
            licenseExpirationDate = DateTime.MinValue;
            serialKey = string.Empty;
            activationHistory = new Collection<Activation>();
            version = string.Empty;
            samples = new Collection<ProductSample>();
        }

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

        public Collection<Activation> ActivationHistory
        {
            get { return activationHistory; }
        }

        public string Version
        {
            get { return version; }
            set { version = value; }
        }

        public string Platform
        {
            get { return platform; }
            set { platform = value; }
        }

        public Collection<ProductSample> Samples
        {
            get { return samples; }
            set { samples = value; }
        }

        /// <summary>
        /// Deactivates and then reactivates; if deactivation fails, it returns false without
        /// attempting activation.
        /// </summary>
        public bool RefreshLicense()
        {
            return GlobalSettings.LicenseInstallation.DeactivatedProduct(GlobalSettings.User, this.id, this.version).Succeeded
                ? GlobalSettings.LicenseInstallation.ActivatedProduct(GlobalSettings.User, this.id, this.version).Succeeded
                : false;
        }

        public bool ActivateLicense()
        {
            return GlobalSettings.LicenseInstallation.ActivatedProduct(GlobalSettings.User, this.id, this.version).Succeeded;
        }

        public bool DeactivateLicense()
        {
            return GlobalSettings.LicenseInstallation.DeactivatedProduct(GlobalSettings.User, this.id, this.version).Succeeded;
        }

        public bool StartEvaluation()
        {
            return GlobalSettings.LicenseInstallation.StartEvaluation(GlobalSettings.User, this.id, this.version, true).Succeeded;
        }

        public bool ExtendEvaluation()
        {
            return GlobalSettings.LicenseInstallation.ExtendEvaluation(GlobalSettings.User, this.id, this.version).Succeeded;
        }

        /// <summary>
        /// Returns true only when the service succeeds, returns bytes and those bytes are written;
        /// any exception, including one from creating the folder or the file, yields false.
        /// </summary>
        public bool GenerateRuntimeLicense(string applicationName, string outputPath)
        {
            try
            {
                ActionResponse actionResponse = GlobalSettings.LicenseInstallation.GenerateRuntimeLicense(GlobalSettings.User, this.id, this.version, applicationName);

                if (actionResponse.Succeeded && actionResponse.HashedText != null)
                {
                    // Creates the output folder, along with any missing parent folders, when it
                    // does not exist.
                    if (!Directory.Exists(outputPath))
                    {
                        Directory.CreateDirectory(outputPath);
                    }

                    // The file name is the product name, a space, the local date as yyyy-MM-dd and
                    // the .mapsuitelicense extension. File.Create overwrites an existing file, so
                    // a second run for the same product on the same day replaces the first.
                    using (FileStream sw = File.Create(Path.Combine(outputPath, string.Format("{0} {1}.mapsuitelicense", this.name, DateTime.Now.ToString("yyyy-MM-dd")))))
                    {
                        sw.Write(actionResponse.HashedText, 0, actionResponse.HashedText.Length);
                        sw.Close();
                    }

                    return true;
                }

                return false;
            }
            catch
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Pairs a sample's name with its download address, both held as plain strings.
    /// </summary>
    public class ProductSample
    {
        private string sampleName;
        private string sampleDownloadUri;

        public string SampleName
        {
            get { return sampleName; }
            set { sampleName = value; }
        }

        public string SampleDownloadUri
        {
            get { return sampleDownloadUri; }
            set { sampleDownloadUri = value; }
        }
    }
}
