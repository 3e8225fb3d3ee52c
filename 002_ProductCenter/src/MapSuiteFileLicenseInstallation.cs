/*
 * Manages file-based product licenses on this machine. It reads every .lic file from two
 * configured directories and keeps only those whose machine name matches this computer. From the
 * product entries in those files it works out installation status, expiry dates and days left.
 * Most actions follow one sequence: check the account's purchase or evaluation records, send the
 * current license file bytes to an AccountServiceClient, replace the file with the returned bytes
 * on success, then build an ActivationLog entry. When the service has recorded an activation or
 * deactivation but the file write is refused, the opposite service call is made so both sides
 * agree. Validation helpers report problems by throwing InvalidOperationException, which the
 * public methods catch and turn into a response message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO.Compression;
using System.Windows.Forms;
using System.Globalization;
using DalreNia.MapSuite.ProductCenter.AccountServices;
using DalreNia.MapSuite.ProductCenter.Properties;

namespace DalreNia.MapSuite.ProductCenter
{
	/// <summary>
	/// Holds no fields, so every call loads the license files from disk again instead of reusing
	/// earlier results.
	/// </summary>
	internal class MapSuiteFileLicenseInstallation : IMapSuiteInstallation
	{
        /// <summary>
        /// Uses the matching license entries when there are any. With none, it falls back to the
        /// account's purchase and evaluation records, and with no account it returns an
        /// InstallationEntity with default values.
        /// </summary>
        public InstallationEntity GetProductInstallationStatus(UserAccount currentAccount, Guid productId, string version)
        {
            List<MapSuiteFileLicenseProduct> products = GetProductsFromLicense(productId, version);
            ProductStatus status = ProductStatus.Installed;
            // Evaluation is the starting upper bound. Only entries whose Type is at or below the
            // current best are taken, so the lowest LicenseType value seen wins.
            LicenseType type = LicenseType.Evaluation;
            if (products.Count > 0)
            {
                DateTime finalExpiredDate = DateTime.MinValue;
                foreach (MapSuiteFileLicenseProduct product in products)
                {
                    // An entry with a lower type replaces the date outright, while one with the
                    // same type can only raise it. Example: two same-type entries expiring on the
                    // 10th and the 20th give the 20th. If no entry has a type at or below
                    // Evaluation, Status stays Installed and ActionDate stays DateTime.MinValue.
                    if (product.Type <= type)
                    {
                        if (product.Type == type)
                        {
                            if (product.ExpiredDate > finalExpiredDate)
                            {
                                finalExpiredDate = product.ExpiredDate;
                            }
                        }
                        else
                        {
                            finalExpiredDate = product.ExpiredDate;
                        }
                        // Status comes from the last accepted entry in list order, which need not
                        // be the entry that supplied the latest date.
                        status = product.ProductStatus;
                        type = product.Type;
                    }
                }

                return new InstallationEntity { Status = status, ActionDate = finalExpiredDate };
            }
            else
            {
                var entity = new InstallationEntity();
                if (currentAccount == null) { return entity; }
                entity.Status = GetProductStatusForCurrentAccount(currentAccount, productId);
                return entity;
            }
        }

        /// <summary>
        /// Checks for a purchase first and looks at evaluations only when there is none. With
        /// neither, or with a null account, the result stays Installed.
        /// </summary>
        public ProductStatus GetProductStatusForCurrentAccount(UserAccount currentAccount, Guid productId)
        {
            ProductStatus status = ProductStatus.Installed;
            if (currentAccount == null) { return status; }
            // The first purchase whose nested product id matches is used; any later duplicates are
            // ignored.
            PurchasedProduct purchasedProduct = currentAccount.PurchasedProducts.FirstOrDefault(p => p.Product.ProductId == productId);
            if (purchasedProduct != null)
            {
                // A purchase that is not a subscription is always Activated. A subscription is
                // Activated while its expiry is still ahead and becomes Subscription once it has
                // passed. Example: an expiry half a day ahead gives Activated, and one two days
                // behind gives Subscription.
                status = (purchasedProduct.LicenseIsSubscription && (((purchasedProduct.LicenseExpireDate - DateTime.Now).TotalDays) > 0)) || (!purchasedProduct.LicenseIsSubscription) ? ProductStatus.Activated : ProductStatus.Subscription;
            }
            else
            {
                EvaluationProduct evaluationProduct = currentAccount.EvaluationProducts.FirstOrDefault(p => p.Product.ProductId == productId);
                if (evaluationProduct != null)
                {
                    var days = (evaluationProduct.ExpireDate - DateTime.Now).TotalDays;
                    // Any positive remainder, even a fraction of a day, still counts as an active
                    // evaluation.
                    status = (days > 0) ? ProductStatus.Evaluation : ProductStatus.EvaluationExpired;
                }
            }

            return status;
        }

        /// <summary>
        /// Returns -1 when no license entry matches. Otherwise it returns the largest day count
        /// across all matching entries, evaluation and full alike.
        /// </summary>
        public int GetSubscriptionDaysLeft(Guid productId, string version)
        {
            var products = GetProductsFromLicense(productId, version);
            if(products.Count == 0)
            {
                return -1;
            }

            int days = products.Max(item =>
            {
                DateTime expiredDate = item.ExpiredDate;
                // Counts from midnight today and adds one so the expiry day itself is included.
                // Example: today the 1st and expiry the 3rd at midnight gives 2 + 1 = 3. An expiry
                // at midnight today gives 1, and one at midnight yesterday gives 0. Math.Round
                // rounds a half to the even neighbour, so 2.5 becomes 2.
                return (int)Math.Round(expiredDate.Subtract(DateTime.Now.Date).TotalDays, 0) + 1;
            });

            return days;
        }

        /// <summary>
        /// Does not read an expiry date from the entry. Instead it finds the days left by hashing
        /// candidate dates and comparing each result with the entry's Encrypted value.
        /// </summary>
        public int GetEvaluationDaysLeft(Guid productId, string version)
        {
            var products = GetProductsFromLicense(productId, version);
            if (products.Count == 0)
            {
                return -1;
            }

            // The left and right factors come from an encryptor looked up by product id, and the
            // same pair is used for every entry.
            MapSuiteRegistryEncryptor registryEncryptor = InternalHelper.GetMapSuiteRegistryEncryptorById(productId);
            int days = products.Max(item =>
            {
                // Midnight today, so every candidate below lies a whole number of days from now.
                DateTime today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                int range = -1;
                // Tries offsets 0 to 60 inclusive and stops at the first offset whose hash
                // matches; that offset is the days left. An entry with no match in this window
                // gives -1. Because the outer Max takes the largest value, one matching entry
                // outweighs any number of -1 results.
                for (int i = 0; i <= 60; i++)
                {
                    // The hash input is the Base64 of the left factor, then the invariant-culture
                    // text of the candidate's OLE Automation date, then the Base64 of the right
                    // factor, joined in that order. Changing the order, the culture or the text
                    // encoding would stop every comparison from matching.
                    if (EncryptionHelper.Sha1Encrypt(Convert.ToBase64String(Encoding.UTF8.GetBytes(registryEncryptor.LeftFactor)) + today.AddDays(i).ToOADate().ToString(CultureInfo.InvariantCulture) + Convert.ToBase64String(Encoding.UTF8.GetBytes(registryEncryptor.RightFactor))) == item.Encrypted)
                    {
                        range = i;
                        break;
                    }
                }

                return range;
            });

            return days;
        }

		/// <summary>
		/// currentAccount must not be null, because it is used before the try block. Unlike
		/// ExtendEvaluation, this always reads and rewrites the fixed development license file
		/// instead of searching for the file that holds the product. An account with no evaluation
		/// entry for the product gets a new one carrying only the product id.
		/// </summary>
		public EvaluationResponse StartEvaluation(UserAccount currentAccount, Guid productId, string version, bool subscribeToEmails)
		{
			var productChoice = currentAccount.EvaluationProducts.FirstOrDefault(p => p.Product.ProductId == productId);
            if (productChoice == null)
            {
                productChoice = new EvaluationProduct();
                productChoice.Product = new AccountServices.MapSuiteProduct() { ProductId = productId };
            }

		    string targetFilepath = GetDevelopmentLicenseFile();
            // A missing file, or one that loads as the empty license, is sent as a zero-length
            // array instead of stopping the request.
            byte[] fileRead = ReadLicense(targetFilepath);
            try
            {
                {
                    using (AccountServiceClient service = AccountServiceClient.Create())
                    {
                        var response = service.StartEvaluation(currentAccount, productChoice.Product, version, true, Environment.MachineName, fileRead);
                        if (response.Succeeded)
                        {
                            // The file is replaced only after the service reports success, so a
                            // failed request leaves the local license as it was.
                            WriteLicense(targetFilepath, response.HashedText);
                            ActivationLog log = new ActivationLog();
                            log.ProdcutId = productChoice.Product.ProductId;
                            log.ActivationType = ActivationType.StartEvaluation;
                            // The colons are quoted literals, so the time separator stays ':'
                            // whatever the current culture.
                            log.ActiveDate = DateTime.Now.ToString("yyyy-MM-dd HH':'mm':'ss");
                            log.Version = version;
                            log.Username = currentAccount.Email;
                            WriteActivationLog(log);
                        }
                        return response;
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, and the caller gets a generic failure text
                // instead of the exception details.
                Logger.Error(ex.Message);
                return new EvaluationResponse() { Message = Resources.EvaluationStartFailureMessageTextGeneric };
            }
		}

		public EvaluationResponse ExtendEvaluation(UserAccount currentAccount, Guid productId, string version)
		{
            // Falls back to the development file path when no license holds the product in one of
            // these four evaluation states. The existence check below is what stops the request
            // when even that file is missing.
            string targetFilepath = GetTargetLicenseFile(productId,
                version,
                ProductStatus.Evaluation,
                ProductStatus.EvaluationExpired,
                ProductStatus.ExtendedEvaluation,
                ProductStatus.ExtendEvaluationExpired);
            if (!File.Exists(targetFilepath))
            {
                return new EvaluationResponse() { Message = Resources.NotLicenseFileFound };
            }

            // An extension needs an evaluation record already on the account; unlike
            // StartEvaluation, none is created here.
            var productChoice = currentAccount.EvaluationProducts.FirstOrDefault(p => p.Product.ProductId == productId);
            if (productChoice == null)
            {
                return new EvaluationResponse() { Message = Resources.EvaluationExtendFailedMessageTextGeneric };
            }

            try
            {
                {
                    using (AccountServiceClient service = AccountServiceClient.Create())
                    {
                        // The current status decides the isExtend flag sent to the service: only
                        // ExtendedEvaluation and ExtendEvaluationExpired set it.
                        ProductStatus status = GetProductInstallationStatus(currentAccount, productId, version).Status;
                        bool isExtend = status == ProductStatus.ExtendedEvaluation || status == ProductStatus.ExtendEvaluationExpired;
                        // The days-left argument comes from the hash search and is -1 when no date
                        // in the 61-day window matches.
                        var response = service.ExtendEvaluation(currentAccount, productChoice.Product, version, GetEvaluationDaysLeft(productId, version), isExtend, Environment.MachineName, ReadLicense(targetFilepath));
                        if (response.Succeeded)
                        {
                            WriteLicense(targetFilepath, response.HashedText);
                            ActivationLog log = new ActivationLog();
                            log.ProdcutId = productChoice.Product.ProductId;
                            log.ActivationType = ActivationType.ExtendEvaluation;
                            log.ActiveDate = DateTime.Now.ToString("yyyy-MM-dd HH':'mm':'ss");
                            log.Version = version;
                            log.Username = currentAccount.Email;
                            WriteActivationLog(log);
                        }

                        return response;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                return new EvaluationResponse() { Message = Resources.EvaluationExtendFailedMessageTextGeneric };
            }
		}

		/// <summary>
		/// Needs a purchase whose registry data passes ValidateRegistryData.
		/// InvalidOperationException from that check reaches the outer handler, while errors from
		/// the service or file steps reach the inner catch-all.
		/// </summary>
		public ActionResponse ActivatedProduct(UserAccount currentAccount, Guid productId, string version)
		{
            var productChoice = currentAccount.PurchasedProducts.FirstOrDefault(p => p.Product.ProductId == productId);
            // Without a purchase there is no serial number to activate with, so the method returns
            // before creating any service client.
            if (productChoice == null) { return new ActionResponse { Message = Resources.DonotHaveLicense }; }
            
            try
            {
                // Runs before the service client is created, so registry data that fails the check
                // never reaches the service.
                ValidateRegistryData(productChoice.LicenseRegistryData);
                
                {
                    using (AccountServiceClient service = AccountServiceClient.Create())
                    {
                        try
                        {
                            string targetFilepath = GetDevelopmentLicenseFile();
                            byte[] fileRead = ReadLicense(targetFilepath);
                            // Sends the current development license bytes, which may be empty,
                            // together with the account id, serial number and machine name.
                            ActionResponse response = service.ActivatedProduct(currentAccount.AccountID, productChoice.Product.ProductId, version, productChoice.SerialNumber, Environment.MachineName, fileRead);
                            if (response.Succeeded)
                            {
                                try
                                {
                                    // Only an UnauthorizedAccessException from this write leads to
                                    // the compensating deactivation below; any other exception
                                    // goes to the inner catch-all.
                                    WriteLicense(targetFilepath, response.HashedText);
                                }
                                catch (UnauthorizedAccessException unauthorizedAccessException)
                                {
                                    Logger.Error(unauthorizedAccessException.ToString());
                                    //The service already recorded the change but the license file could not be written, so roll it back.
                                    service.DeactivatedProduct(currentAccount.AccountID, productChoice.Product.ProductId, version, productChoice.SerialNumber, Environment.MachineName, response.HashedText);
                                    return new ActionResponse { Message = Resources.ActivateUnauthorizedAccessExceptionMessage };
                                }

                                ActivationLog log = new ActivationLog();
                                log.ProdcutId = productChoice.Product.ProductId;
                                log.ActivationType = ActivationType.FullActivation;
                                log.ActiveDate = DateTime.Now.ToString("yyyy-MM-dd HH':'mm':'ss");
                                log.Version = version;
                                log.Username = currentAccount.Email;
                                WriteActivationLog(log);
                            }

                            return response;
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(ex.ToString());
                            return new ActionResponse { Message = Resources.ActivateExceptionMessage };
                        }
                    }
                }
            }
            catch (InvalidOperationException ex)
            {
                Logger.Error(ex.ToString());
                return new ActionResponse { Message = Resources.ActivateExceptionMessage };
            }
		}

		/// <summary>
		/// Looks for the file holding the product as Activated or Subscription, and confirms its
		/// serial number matches the account's purchase before contacting the service.
		/// </summary>
		public ActionResponse DeactivatedProduct(UserAccount currentAccount, Guid productId, string version)
		{
            string targetFilepath = GetTargetLicenseFile(productId, version, ProductStatus.Activated, ProductStatus.Subscription);
            if (!File.Exists(targetFilepath))
            {
                return new ActionResponse() { Message = Resources.NotLicenseFileFound };
            }

            try
            {
                // Throws InvalidOperationException for a missing purchase, a file without the
                // product's full entry, or a serial number mismatch. The first handler below
                // returns that message to the caller unchanged and does not log it.
                ValidateExitsLicenseForCurrentAccount(productId, targetFilepath, currentAccount);

                {
                    using (AccountServiceClient service = AccountServiceClient.Create())
                    {
                        // First cannot fail here, because the validation above has already found
                        // this purchase.
                        PurchasedProduct purchasedProduct = currentAccount.PurchasedProducts.First(p => p.Product.ProductId == productId);
                        byte[] fileRead = ReadLicense(targetFilepath);
                        ActionResponse response = service.DeactivatedProduct(currentAccount.AccountID, productId, version, purchasedProduct.SerialNumber, Environment.MachineName, fileRead);
                        if (response.Succeeded)
                        {
                            try
                            {
                                WriteLicense(targetFilepath, response.HashedText);
                            }
                            catch (UnauthorizedAccessException unauthorizedAccessException)
                            {
                                Logger.Error(unauthorizedAccessException.ToString());
                                //The service already recorded the change but the license file could not be written, so roll it back.
                                service.ActivatedProduct(currentAccount.AccountID, purchasedProduct.Product.ProductId, version, purchasedProduct.SerialNumber, Environment.MachineName, response.HashedText);
                                return new ActionResponse { Message = Resources.DeactivateUnauthorizedAccessExceptionMessage };
                            }

                            ActivationLog log = new ActivationLog();
                            log.ProdcutId = purchasedProduct.Product.ProductId;
                            log.ActivationType = ActivationType.FullDeactivation;
                            log.ActiveDate = DateTime.Now.ToString("yyyy-MM-dd HH':'mm':'ss");
                            log.Version = version;
                            log.Username = currentAccount.Email;
                            WriteActivationLog(log);
                        }

                        return response;
                    }
                }
            }
            catch (InvalidOperationException ex)
            {
                return new ActionResponse { Message = ex.Message };
            }
            catch (Exception ex)
            {
                Logger.Error(ex.ToString());
                return new ActionResponse { Message = Resources.DeactivateFailedMessageCaptionCanceled };
            }
		}

        /// <summary>
        /// Validates the purchase and then returns the service's history for that product and
        /// serial number. Every exception, including the validation one, is logged and returned
        /// with its own message.
        /// </summary>
        public ActionResponse<ActivationHistory[]> GetActivationHistoryForProduct(UserAccount currentAccount, Guid productId)
		{
            try
            {
                ValidateProductForCurrentAccount(productId, currentAccount);

                {
                    using (AccountServiceClient service = AccountServiceClient.Create())
                    {
                        PurchasedProduct purchasedProduct = currentAccount.PurchasedProducts.First(p => p.Product.ProductId == productId);
                        ActivationHistory[] data = service.GetActivationHistoryForProduct(currentAccount.AccountID, purchasedProduct.Product.ProductId, purchasedProduct.SerialNumber);
                        return new ActionResponse<ActivationHistory[]> { Succeeded = true, Data = data };
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.ToString());
                return new ActionResponse<ActivationHistory[]>() { Message = ex.Message };
            }
		}

		/// <summary>
		/// Reads and writes the deployment license file instead of the development one. On success,
		/// the message the service returned is replaced with a fixed success text.
		/// </summary>
		public ActionResponse ActivatedProductionServer(UserAccount currentAccount, Guid productId, string version)
		{
            // currentFingerPrint holds a file path. If that file does not exist yet, empty bytes
            // are sent to the service.
            var currentFingerPrint = GetDeploymentLicenseFile();
            try
            {
                ValidateProductForCurrentAccount(productId, currentAccount);

                {
                    using (AccountServiceClient service = AccountServiceClient.Create())
                    {
                        PurchasedProduct purchasedProduct = currentAccount.PurchasedProducts.First(p => p.Product.ProductId == productId);
                        byte[] fileRead = ReadLicense(currentFingerPrint);
                        ActionResponse response = service.ActivatedProductionServer(currentAccount.AccountID, productId, version, purchasedProduct.SerialNumber, Environment.MachineName, fileRead);
                        if (response.Succeeded)
                        {
                            try
                            {
                                WriteLicense(currentFingerPrint, response.HashedText);
                            }
                            catch (UnauthorizedAccessException unauthorizedAccessException)
                            {
                                Logger.Error(unauthorizedAccessException.ToString());
                                //The service already recorded the change but the license file could not be written, so roll it back.
                                service.DeactivatedProductionServer(currentAccount.AccountID, productId, version, purchasedProduct.SerialNumber, Environment.MachineName, response.HashedText);
                                return new ActionResponse { Message = Resources.InstallationServerUnauthorizedAccessExceptionMessage };
                            }

                            ActivationLog log = new ActivationLog();
                            log.ProdcutId = purchasedProduct.Product.ProductId;
                            log.ActivationType = ActivationType.ServerActivation;
                            log.ActiveDate = DateTime.Now.ToString("yyyy-MM-dd HH':'mm':'ss");
                            log.Version = version;
                            log.Username = currentAccount.Email;
                            WriteActivationLog(log);
                            response.Message = Resources.InstallationDeploymentServerSuccessfully;
                        }

                        return response;
                    }
                }
            }
            catch (InvalidOperationException ex)
            {
                Logger.Error(ex.ToString());
                return new ActionResponse { Message = ex.Message };
            }
            catch (Exception ex)
            {
                Logger.Error(ex.ToString());
                return new ActionResponse { Message = Resources.InstallationDeploymentServerFailed };
            }
		}

		/// <summary>
		/// Finds the license file through the fixed id below, accepting only the Activated state.
		/// It then checks that one of the file's full entries carries any serial number the account
		/// owns.
		/// </summary>
		public ActionResponse DeactivatedProductionServer(UserAccount currentAccount, Guid productId, string version)
		{
            // This fixed id, not productId, chooses which file to use. productId is still used for
            // the account checks and for the service call.
            Guid developmentProductId = new Guid("E6A5B92E-C41D-4DE5-A488-1FE2B18215F8");
            string targetFilepath = GetTargetLicenseFile(developmentProductId, version, ProductStatus.Activated);

            if (!File.Exists(targetFilepath))
            {
                return new ActionResponse() { Message = Resources.NotLicenseFileFound };
            }

            try
            {
                ValidateProductForCurrentAccount(productId, currentAccount);
                ValidateExitsServerLicenseForCurrentAccount(productId, targetFilepath, currentAccount);

                {
                    using (AccountServiceClient service = AccountServiceClient.Create())
                    {
                        PurchasedProduct purchasedProduct = currentAccount.PurchasedProducts.First(p => p.Product.ProductId == productId);
                        byte[] fileRead = ReadLicense(targetFilepath);
                        ActionResponse response = service.DeactivatedProductionServer(currentAccount.AccountID, productId, version, purchasedProduct.SerialNumber, Environment.MachineName, fileRead);
                        if (response.Succeeded)
                        {
                            try
                            {
                                WriteLicense(targetFilepath, response.HashedText);
                            }
                            catch (UnauthorizedAccessException unauthorizedAccessException)
                            {
                                Logger.Error(unauthorizedAccessException.ToString());
                                //The service already recorded the change but the license file could not be written, so roll it back.
                                service.ActivatedProductionServer(currentAccount.AccountID, productId, version, purchasedProduct.SerialNumber, Environment.MachineName, response.HashedText);
                                return new ActionResponse { Message = Resources.UninstallationServerUnauthorizedAccessExceptionMessage };
                            }

                            ActivationLog log = new ActivationLog();
                            log.ProdcutId = purchasedProduct.Product.ProductId;
                            log.ActivationType = ActivationType.ServerDeactivation;
                            log.ActiveDate = DateTime.Now.ToString("yyyy-MM-dd HH':'mm':'ss");
                            log.Version = version;
                            log.Username = currentAccount.Email;
                            WriteActivationLog(log);
                            response.Message = Resources.UninstallDeploymentServerSuccessfully;
                        }
                        return response;
                    }
                }
            }
            catch (InvalidOperationException ex)
            {
                Logger.Error(ex.ToString());
                return new ActionResponse { Message = ex.Message };
            }
            catch (Exception ex)
            {
                Logger.Error(ex.ToString());
                return new ActionResponse { Message = Resources.UninstallDeploymentServerFailed };
            }
		}

        /// <summary>
        /// Rejects an empty Guid or an empty version before anything else runs. The service builds
        /// the license content from the account, product, version, serial number and machine name;
        /// no current file bytes are sent.
        /// </summary>
        public ActionResponse InstallDeploymentTestServerLicense(UserAccount currentAccount, Guid productId, string version)
        {
            if (productId == default(Guid) || string.IsNullOrEmpty(version))
            {
                return new ActionResponse { Message = Resources.ArgumentsInvalid };
            }

            string currentFingerPrint = GetDeploymentTestLicenseFile();
            try
            {
                ValidateProductForCurrentAccount(productId, currentAccount);

                {
                    using (AccountServiceClient service = AccountServiceClient.Create())
                    {
                        PurchasedProduct purchasedProduct = currentAccount.PurchasedProducts.First(p => p.Product.ProductId == productId);
                        ActionResponse response = service.CreateDeploymentTestServerEncryption(currentAccount.AccountID, productId, version, purchasedProduct.SerialNumber, Environment.MachineName);
                        if (response.Succeeded)
                        {
                            try
                            {
                                // There is no compensating service call here. A refused write only
                                // returns the access-denied message.
                                WriteLicense(currentFingerPrint, response.HashedText);
                            }
                            catch (UnauthorizedAccessException unauthorizedAccessException)
                            {
                                Logger.Error(unauthorizedAccessException.ToString());
                                return new ActionResponse { Message = Resources.InstallationDeploymentTestServerUnauthorizedAccessExceptionMessage };
                            }

                            ActivationLog log = new ActivationLog();
                            log.ProdcutId = purchasedProduct.Product.ProductId;
                            // Logged with ServerActivation, the same type the production server
                            // activation uses.
                            log.ActivationType = ActivationType.ServerActivation;
                            log.ActiveDate = DateTime.Now.ToString("yyyy-MM-dd HH':'mm':'ss");
                            log.Version = version;
                            log.Username = currentAccount.Email;
                            WriteActivationLog(log);
                            response.Message = Resources.InstallationDeploymentTestServerSuccessfully;
                        }

                        return response;
                    }
                }
            }
            catch (InvalidOperationException ex)
            {
                Logger.Error(ex.ToString());
                return new ActionResponse { Message = ex.Message };
            }
            catch (Exception ex)
            {
                Logger.Error(ex.ToString());
                return new ActionResponse { Message = Resources.InstallationDeploymentTestServerFailed };
            }
        }

        /// <summary>
        /// Removes the deployment test license locally after checking that the file belongs to the
        /// account. The service is not contacted.
        /// </summary>
        public ActionResponse UninstallDeploymentTestServerLicense(UserAccount currentAccount, Guid productId, string version)
        {
            if (productId == default(Guid) || string.IsNullOrEmpty(version))
            {
                return new ActionResponse { Message = Resources.ArgumentsInvalid };
            }

            string currentFingerPrint = GetDeploymentTestLicenseFile();
            try
            {
                ValidateProductForCurrentAccount(productId, currentAccount);
                // Runs before the delete, so a file whose evaluation entries carry none of the
                // account's serial numbers is never removed.
                ValidateExitsServerTestLicenseForCurrentAccount(productId, currentFingerPrint, currentAccount);

                try
                {
                    var fi = new FileInfo(currentFingerPrint);
                    if (fi.Exists)
                    {
                        // ReadOnly is cleared first because deleting a read-only file throws
                        // UnauthorizedAccessException.
                        fi.Attributes &= ~FileAttributes.ReadOnly;
                        fi.Delete();
                    }
                }
                catch (UnauthorizedAccessException unauthorizedAccessException)
                {
                    Logger.Error(unauthorizedAccessException.ToString());
                    return new ActionResponse { Message = Resources.UninstallationDeploymentTestServerUnauthorizedAccessExceptionMessage };
                }

                ActivationLog log = new ActivationLog();
                log.ProdcutId = productId;
                log.ActivationType = ActivationType.ServerActivation;
                log.ActiveDate = DateTime.Now.ToString("yyyy-MM-dd HH':'mm':'ss");
                log.Version = version;
                log.Username = currentAccount.Email;
                WriteActivationLog(log);
                // Reports success even when the file did not exist, since the delete step is
                // skipped in that case.
                return new ActionResponse { Succeeded = true, Message = Resources.UninstallDeploymentTestServerSuccessfully };
            }
            catch (InvalidOperationException ex)
            {
                Logger.Error(ex.ToString());
                return new ActionResponse { Message = ex.Message };
            }
            catch (Exception ex)
            {
                Logger.Error(ex.ToString());
                return new ActionResponse { Message = Resources.InstallationDeploymentTestServerFailed };
            }
        }

		/// <summary>
		/// Matches by serial number only: the file's full entry for this product must carry the
		/// same serial as the account's purchase of it.
		/// </summary>
		private void ValidateExitsLicenseForCurrentAccount(Guid productId, string licenseFile, UserAccount currentAccount)
		{            
            var purchasedProduct = currentAccount.PurchasedProducts.FirstOrDefault(p => p.Product.ProductId == productId);
            if (purchasedProduct == null) { throw new InvalidOperationException(Resources.DeactivateFailedMessageTextWrongAccount); }

            var license = MapSuiteFileLicense.Load(licenseFile);
            var mapsuiteProduct = license.FullProducts.FirstOrDefault(p => p.ProductId == productId);
            if (mapsuiteProduct == null) { throw new InvalidOperationException(Resources.InvalidLicenseFile); }
            if (mapsuiteProduct.SerialNumber != purchasedProduct.SerialNumber) { throw new InvalidOperationException(Resources.DeactivateFailedMessageTextWrongAccount); }
		}

        /// <summary>
        /// Any evaluation entry in the file passes if its serial belongs to any of the account's
        /// purchases, whatever product the entry is for. productId is only used to confirm the
        /// account bought the product.
        /// </summary>
        private void ValidateExitsServerTestLicenseForCurrentAccount(Guid productId, string licenseFile, UserAccount currentAccount)
        {
            var purchasedProduct = currentAccount.PurchasedProducts.FirstOrDefault(p => p.Product.ProductId == productId);
            if (purchasedProduct == null) { throw new InvalidOperationException(Resources.UninstallationDeploymentFailedMessageTextWrongAccount); }

            var mapsuiteLicense = MapSuiteFileLicense.Load(licenseFile);
            // Purchases without a serial number are left out, so an entry with an empty or null
            // serial can never match.
            var serialNumbers = currentAccount.PurchasedProducts
                .Where(p => !string.IsNullOrEmpty(p.SerialNumber))
                .Select(p => p.SerialNumber)
                .ToList();

            var mapsuiteProduct = mapsuiteLicense.EvalProducts.FirstOrDefault(p => serialNumbers.Contains(p.SerialNumber));
            if (mapsuiteProduct == null) { throw new InvalidOperationException(Resources.UninstallationDeploymentFailedMessageTextWrongAccount); }
        }

        /// <summary>
        /// Same check as the one above, but applied to the file's full entries instead of its
        /// evaluation entries.
        /// </summary>
        private void ValidateExitsServerLicenseForCurrentAccount(Guid productId, string licenseFile, UserAccount currentAccount)
        {
            var purchasedProduct = currentAccount.PurchasedProducts.FirstOrDefault(p => p.Product.ProductId == productId);
            if (purchasedProduct == null) { throw new InvalidOperationException(Resources.UninstallationDeploymentFailedMessageTextWrongAccount); }

            var mapsuiteLicense = MapSuiteFileLicense.Load(licenseFile);
            var serialNumbers = currentAccount.PurchasedProducts
                .Where(p => !string.IsNullOrEmpty(p.SerialNumber))
                .Select(p => p.SerialNumber)
                .ToList();

            var mapsuiteProduct = mapsuiteLicense.FullProducts.FirstOrDefault(p => serialNumbers.Contains(p.SerialNumber));
            if (mapsuiteProduct == null) { throw new InvalidOperationException(Resources.UninstallationDeploymentFailedMessageTextWrongAccount); }
        }

        /// <summary>
        /// Throws InvalidOperationException when the account has no purchase of the product.
        /// Callers depend on this check before using First on the same lookup.
        /// </summary>
        private void ValidateProductForCurrentAccount(Guid productId, UserAccount currentAccount)
        {
            var productChoice = currentAccount.PurchasedProducts.FirstOrDefault(p => p.Product.ProductId == productId);
            if (productChoice == null) { throw new InvalidOperationException(Resources.DonotPurchaseProduction); }
        }

        /// <summary>
        /// The data is Base64 text that decodes to rows separated by '|', each in the form
        /// key:value. A MachineName row must equal this machine's name, compared case-sensitively,
        /// and MapSuiteValue and ProductValue rows must both be present with non-empty values.
        /// Otherwise InvalidOperationException is thrown. Example:
        /// MachineName:PC1|MapSuiteValue:a|ProductValue:b passes on a machine named PC1.
        /// </summary>
        private void ValidateRegistryData(string registryData)
        {
            if (string.IsNullOrEmpty(registryData))
            {
                throw new InvalidOperationException(string.Format(Resources.LicenseErrorDataNotAvailable, Environment.NewLine));
            }

            var mapSuiteRegistry = string.Empty;
            var productRegistry = string.Empty;
            var data = EncryptionHelper.GetBase64Decoding(registryData).Split('|');
            foreach (var row in data)
            {
                // Keys match by prefix, ignoring case. The value taken is the text between the
                // first and second colons.
                if (row.StartsWith("MachineName", StringComparison.OrdinalIgnoreCase))
                {
                    var temp = row.Split(':')[1];
                    if (Environment.MachineName != temp)
                    {
                        throw new InvalidOperationException(string.Format(Resources.LicenseErrorMachineNameMismatch, Environment.NewLine));
                    }
                }
                else if (row.StartsWith("MapSuiteValue", StringComparison.OrdinalIgnoreCase))
                {
                    mapSuiteRegistry = row.Split(':')[1];
                }
                else if (row.StartsWith("ProductValue", StringComparison.OrdinalIgnoreCase))
                {
                    productRegistry = row.Split(':')[1];
                }
            }

            if (string.IsNullOrEmpty(mapSuiteRegistry) || string.IsNullOrEmpty(productRegistry))
            {
                throw new InvalidOperationException(string.Format(Resources.LicenseErrorDataNotAvailable, Environment.NewLine));
            }
        }

        /// <summary>
        /// Maps each file path to its loaded license, keeping only licenses whose machine name
        /// matches this computer, ignoring case.
        /// </summary>
        private Dictionary<string, MapSuiteFileLicense> LoadLicensesForCurrentMachine()
        {
            string[] licenseFiles = GetLicenseFiles();
            var machineLicenses = new Dictionary<string, MapSuiteFileLicense>();
            foreach (var licenseFile in licenseFiles)
            {
                var license = MapSuiteFileLicense.Load(licenseFile);
                if (Environment.MachineName.Equals(license.MachineName, StringComparison.InvariantCultureIgnoreCase))
                {
                    // Add never meets a repeated key, because GetLicenseFiles has already removed
                    // duplicate paths.
                    machineLicenses.Add(licenseFile, license);
                }
            }

            return machineLicenses;
        }

        /// <summary>
        /// Evaluation entries come first in the list and full entries after them. This order
        /// matters to GetProductInstallationStatus, whose status follows the last accepted entry.
        /// Versions are compared as major.minor text, so a version argument of "9.0" matches
        /// entries 9.0.x.y.
        /// </summary>
        private List<MapSuiteFileLicenseProduct> GetProductsFromLicense(Guid productId, string version)
        {
            var machineLicenses = LoadLicensesForCurrentMachine();
            var products = machineLicenses.Values
                                        .SelectMany(license => license.EvalProducts.Where(p => p.ProductId == productId && p.Version.ToString(2).Equals(version))).ToList();

            products.AddRange(machineLicenses.Values
                                        .SelectMany(license => license.FullProducts.Where(p => p.ProductId == productId && p.Version.ToString(2).Equals(version))).ToList());
            return products;
        }

        /// <summary>
        /// Distinct matters when both configured directories point to the same path, which would
        /// otherwise list each file twice.
        /// </summary>
        private string[] GetLicenseFiles()
        {
            var list = new List<string>();
            var possiblePaths = GetPossiblePath();
            foreach (var licPath in possiblePaths)
            {
                if (Directory.Exists(licPath))
                {
                    list.AddRange(Directory.GetFiles(licPath, "*.lic"));
                }
            }

            return list.Distinct().ToArray();
        }

        private IEnumerable<string> GetPossiblePath()
        {
            yield return GlobalSettings.Instance.OldDevelopmentLicenseDirectory;
            yield return GlobalSettings.Instance.LicenseDirectory;
        }

        /// <summary>
        /// Returns the first file, in dictionary enumeration order, whose evaluation or full
        /// entries hold the product and version in one of the given states. With no match it
        /// returns the development file path, which may not exist.
        /// </summary>
        private string GetTargetLicenseFile(Guid productId, string version, params ProductStatus[] currentStatus)
        {
            var machineLicenses = LoadLicensesForCurrentMachine();

            foreach (var license in machineLicenses)
            {
                Func<MapSuiteFileLicenseProduct, bool> action = node => node.ProductId == productId && node.Version.ToString(2) == version && currentStatus.Contains<ProductStatus>(node.ProductStatus);
                if (license.Value.EvalProducts.Any<MapSuiteFileLicenseProduct>(action) || license.Value.FullProducts.Any<MapSuiteFileLicenseProduct>(action))
                    return license.Key;
            }

            return GetDevelopmentLicenseFile();
        }

	    /// <summary>
	    /// One fixed file name in the license directory for each kind of license: development,
	    /// deployment and deployment test.
	    /// </summary>
	    private string GetDevelopmentLicenseFile()
	    {
	        return Path.Combine(GlobalSettings.Instance.LicenseDirectory, "MapSuiteDevelopment.lic");
	    }

        private string GetDeploymentLicenseFile()
        {
            return Path.Combine(GlobalSettings.Instance.LicenseDirectory, "MapSuiteDeployment.lic");
        }

        private string GetDeploymentTestLicenseFile()
        {
            return Path.Combine(GlobalSettings.Instance.LicenseDirectory, "MapSuiteDeploymentTest.lic");
        }

		/// <summary>
		/// Missing files and files that load as the empty license both give a zero-length array,
		/// and that array is what the service calls receive as the current license.
		/// </summary>
		private byte[] ReadLicense(string filepath)
		{
            if (!File.Exists(filepath) || IsLicenseFileInValid(filepath))
            {
                return new byte[] { };
            }

            return File.ReadAllBytes(filepath);
		}

        private bool IsLicenseFileInValid(string filePath)
        {
            var mapsuiteLicense = MapSuiteFileLicense.Load(filePath);
            return (mapsuiteLicense == MapSuiteFileLicense.Empty);
        }

		/// <summary>
		/// A null result leaves the file untouched. An existing file is made writable and deleted
		/// before the new bytes are written, and a missing parent directory is created first.
		/// Errors while clearing the attribute are ignored, so any access failure comes from Delete
		/// or WriteAllBytes and reaches the callers' UnauthorizedAccessException handlers.
		/// </summary>
		private void WriteLicense(string filepath, byte[] hashedText)
		{
			if (hashedText != null)
			{
                var fi = new FileInfo(filepath);
                if (fi.Exists)
                {
                    try
                    {
                        fi.Attributes &= ~FileAttributes.ReadOnly;
                    }
                    catch
                    { }
                    fi.Delete();
                }
                else
                {
                    var discFolder = Path.GetDirectoryName(filepath);
                    if (!string.IsNullOrEmpty(discFolder) && !Directory.Exists(discFolder))
                    {
                        Directory.CreateDirectory(discFolder);
                    }
                }

				File.WriteAllBytes(filepath, hashedText);
			}
		}

        private void WriteActivationLog(ActivationLog log)
        { }
	}
}
