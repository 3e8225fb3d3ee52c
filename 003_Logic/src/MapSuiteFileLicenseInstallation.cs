/*
 * Manages product licensing on this machine by combining license files on disk with the signed-in
 * account's purchase and evaluation records. Status queries gather entries from all loaded license
 * files that match a product id and a "major.minor" version, and use the account's records only
 * when no entry exists. The evaluation, activation and server methods share one sequence: check
 * the account, read the current license bytes (empty when the file is absent or unreadable), send
 * them to the account service, and on success overwrite the file with the bytes the service
 * returns. If that write is denied, the full and production-server methods call the opposite
 * service operation with the returned bytes so the server and the disk agree. Most failures come
 * back as response messages rather than exceptions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using DalreNia.ProductCenter.AccountServices;
using DalreNia.ProductCenter;
using Math = System.Math;

namespace DalreNia.ProductCenter
{
	/// <summary>
	/// Holds no fields, so every call works only from its arguments, GlobalSettings and the files
	/// in the license directory.
	/// </summary>
	class MapSuiteFileLicenseInstallation
	{
		public InstallationEntity GetProductInstallationStatus(UserAccount currentAccount, Guid productId, string version)
		{
			// Entries from evaluation sections come first in this list, then entries from full
			// sections, and the loop below depends on that order when entries tie.
			List<MapSuiteFileLicenseProduct> licenseProducts = GetProductsFromLicense(productId, version);
			if (licenseProducts.Count > 0)
			{
				// Starting at Evaluation means only entries whose LicenseType value is less than
				// or equal to Evaluation can be picked. If none qualifies, the result stays
				// Installed with DateTime.MinValue.
				ProductStatus status = ProductStatus.Installed;
				LicenseType type = LicenseType.Evaluation;
				DateTime expirdDate = DateTime.MinValue;
				foreach (var item in licenseProducts)
				{
					// Keeps the lowest LicenseType seen so far. Status comes from the last entry
					// of that type, while the date is the latest ExpiredDate among entries of that
					// type. For example, two entries of the lowest type expiring on March 1 and
					// then February 1 give the February entry's status but the March date.
					if (item.Type <= type)
					{
						if (item.Type == type)
						{
							if (item.ExpiredDate > expirdDate)
							{
								expirdDate = item.ExpiredDate;
							}
						}
						else
						{
							// A strictly lower type discards the date gathered for the higher
							// type, even if that date was later.
							expirdDate = item.ExpiredDate;
						}
						status = item.ProductStatus;
						type = item.Type;
					}
				}
				return new InstallationEntity()
				{
					Status = status,
					ActionDate = expirdDate
				};
			}
			else
			{
				// With no license entries, an anonymous caller gets a default entity, and a
				// signed-in caller gets a status worked out from account data alone.
				InstallationEntity entity = new InstallationEntity();
				if (currentAccount == null)
				{
					return entity;
				}

				entity.Status = GetProductStatusForCurrentAccount(currentAccount, productId);
				return entity;
			}
		}

		/// <summary>
		/// Purchases win over evaluations. A purchased subscription still in the future gives
		/// Activated, a lapsed one gives SubscriptionExpired, and a non-subscription purchase
		/// always gives Activated. With no purchase, an evaluation gives Evaluation or
		/// EvaluationExpired. With neither record, or with a null account, the result is Installed.
		/// </summary>
		public ProductStatus GetProductStatusForCurrentAccount(UserAccount currentAccount, Guid productId)
		{
			var status = ProductStatus.Installed;
			if (currentAccount == null)
			{
				return status;
			}

			var product = currentAccount.PurchasedProducts.FirstOrDefault(p => p.Product.ProductId == productId);
			if (product != null)
			{
				// The comparison uses DateTime.Now with its time of day, so a subscription ending
				// later today still counts as active.
				status = product.LicenseIsSubscription && (product.LicenseExpireDate - DateTime.Now).TotalDays > 0 ? ProductStatus.Activated : product.LicenseIsSubscription ? ProductStatus.SubscriptionExpired : ProductStatus.Activated;
			}
			else
			{
				//Check if they have an eval for this product
				var evalproduct = currentAccount.EvaluationProducts.FirstOrDefault(p => p.Product.ProductId == productId);
				if (evalproduct != null)
				{
					status = (evalproduct.ExpireDate - DateTime.Now).TotalDays > 0 ? ProductStatus.Evaluation : ProductStatus.EvaluationExpired;
				}
			}

			return status;
		}

		/// <summary>
		/// Returns -1 when no entry matches. Otherwise it returns the largest count across entries,
		/// counting the expiry day itself as a day left.
		/// </summary>
		public int GetSubscriptionDaysLeft(Guid productId, string version)
		{
			var mapSuiteFiles = GetProductsFromLicense(productId, version);
			if (mapSuiteFiles.Count == 0)
			{
				return -1;
			}

			return mapSuiteFiles.Max(item =>
			{
				DateTime date = item.ExpiredDate;
				// Counts from today's midnight, then adds one. An expiry at midnight today gives 0
				// + 1 = 1, midnight tomorrow gives 2, and midnight yesterday gives 0. At 18:00
				// today, 0.75 rounds to 1 and the result is 2. At 12:00, 0.5 rounds to even (0)
				// and the result is 1.
				return (int)Math.Round(date.Subtract(DateTime.Now.Date).TotalDays, 0) + 1;
			});
		}

		/// <summary>
		/// Returns -1 when no entry matches. Each entry's Encrypted value is compared with hashes
		/// built for today and each of the next 60 days. The result is the largest matching offset
		/// among the entries, or -1 if no entry matches any of the 61 days.
		/// </summary>
		public int GetEvaluationDaysLeft(Guid productId, string version)
		{
			var mapSuiteFiles = GetProductsFromLicense(productId, version);
			if (mapSuiteFiles.Count == 0)
			{
				return -1;
			}
			var encryptor=InternalHelper.GetMapSuiteEncryptorById(productId);
			return mapSuiteFiles.Max(item =>
				{
					// Midnight today, so ToOADate yields a whole number of days and the hash does
					// not depend on the current time.
					var todayAOADate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
					var daysFromInstall = -1;
					for (var i = 0; i <= 60; i++)
					{
					    // The hashed text is Base64(LeftFactor), then the date as an
					    // invariant-culture OA number, then Base64(RightFactor). The invariant
					    // culture keeps the text the same under any locale. For example, a match
					    // at i = 12 means the entry encodes the date twelve days from today.
					    if (EncryptionHelper.Sha1Encrypt(Convert.ToBase64String(Encoding.UTF8.GetBytes(encryptor.LeftFactor)) + todayAOADate.AddDays(i).ToOADate().ToString(CultureInfo.InvariantCulture) + Convert.ToBase64String(Encoding.UTF8.GetBytes(encryptor.RightFactor))) == item.Encrypted)
						{
							daysFromInstall = i;
							break;
						}
					}
					return daysFromInstall;
				});
		}

		/// <summary>
		/// A null account throws here, outside the try block. An account without an evaluation
		/// record still gets a request, sent with a product object that carries only the id.
		/// </summary>
		public EvaluationResponse StartEvaluation(UserAccount currentAccount, Guid productId, string version, bool subscribeToEmails)
		{
			var product = currentAccount.EvaluationProducts.FirstOrDefault(p => p.Product.ProductId == productId);
			if (product == null)
			{
				product = new EvaluationProduct() { Product = new MapSuiteProduct() { ProductId = productId } };
			}

			// The evaluation is always written to the development file. ReadLicense sends empty
			// bytes when that file is missing or unreadable, so a first evaluation still reaches
			// the service.
			var licenseFile = GetDevelopmentLicenseFile();
			var hashedContent = ReadLicense(licenseFile);

			try
			{
				using (var client = AccountServiceClient.Create())
				{
					var response = client.StartEvaluation(currentAccount, product.Product, version, true, Environment.MachineName, hashedContent);

					if (response.Succeeded)
					{
						// The returned bytes replace the whole file, so any other entries in it
						// are whatever the service put back.
						WriteLicense(licenseFile, response.HashedText);
						var log = new ActivationLog();
						log.ProdcutId = product.Product.ProductId;
						log.ActivationType = ActivationType.StartEvaluation;
						log.ActiveDate = DateTime.Now.ToString("yyyy-MM-dd HH':'mm':'ss");
						log.Version = version;
						log.Username = currentAccount.Email;
						WriteActivationLog(log);
					}

					return response;
				}
			}
			catch (Exception ex)
			{
				// Any failure, including one from creating the client, becomes a generic message,
				// and only the exception text is logged.
				Logger.Error(ex.Message);
				return new EvaluationResponse() { Message = MessageResources.EvaluationStartFailureMessageTextGeneric };
			}
		}

		public EvaluationResponse ExtendEvaluation(UserAccount currentAccount, Guid productId, string version)
		{
			// Finds the file that already holds an evaluation entry in any evaluation state. If
			// none does, the development file path is returned even when it does not exist, which
			// the check below catches.
			var licenseFile = GetTargetLicenseFile(productId, version, ProductStatus.Evaluation, ProductStatus.EvaluationExpired, ProductStatus.ExtendedEvaluation, ProductStatus.ExtendEvaluationExpired);
			if (!File.Exists(licenseFile))
			{
				return new EvaluationResponse() { Message = MessageResources.NotLicenseFileFound };
			}

			var product = currentAccount.EvaluationProducts.FirstOrDefault(p => p.Product.ProductId == productId);
			if (product == null)
			{
				return new EvaluationResponse() { Message = MessageResources.EvaluationExtendFailedMessageTextGeneric };
			}

			try
			{
				using (var client = AccountServiceClient.Create())
				{
					// These are computed after the client is created, so their failures are also
					// caught below. The current status decides whether the service is told this is
					// a repeat extension.
					var status = GetProductInstallationStatus(currentAccount, productId, version).Status;
					var isExtendEvaluation = status == ProductStatus.ExtendedEvaluation || status == ProductStatus.ExtendEvaluationExpired;
					// GetEvaluationDaysLeft can be -1 here when no hash matched within 60 days,
					// and that value is sent to the service unchanged.
					var response = client.ExtendEvaluation(currentAccount, product.Product, version, GetEvaluationDaysLeft(productId, version), isExtendEvaluation, Environment.MachineName, ReadLicense(licenseFile));
					if (response.Succeeded)
					{
						WriteLicense(licenseFile, response.HashedText);
						var log = new ActivationLog();
						log.ProdcutId = product.Product.ProductId;
						log.ActivationType = ActivationType.ExtendEvaluation;
						log.ActiveDate = DateTime.Now.ToString("yyyy-MM-dd HH':'mm':'ss");
						log.Version = version;
						log.Username = currentAccount.Email;
						WriteActivationLog(log);
					}

					return response;
				}
			}
			catch (Exception ex)
			{
				Logger.Error(ex.Message);
				return new EvaluationResponse() { Message = MessageResources.EvaluationExtendFailedMessageTextGeneric };
			}
		}

		// Full Product Activation
		public ActionResponse ActivatedProduct(UserAccount currentAccount, Guid productId, string version)
		{
			// A null account throws here. Without a purchase record, nothing touches the service
			// or the disk.
			var product = currentAccount.PurchasedProducts.FirstOrDefault(p => p.Product.ProductId == productId);
			if (product == null)
			{
				return new ActionResponse() { Message = MessageResources.DonotHaveLicense };
			}

			try
			{
				// Decoding problems surface here as InvalidOperationException and are caught by
				// the outer handler.
				ValidateRegistryData(product.LicenseRegistryData);
				// The outer handler catches only InvalidOperationException, so other exceptions
				// from client creation or registry decoding reach the caller.
				using (var client = AccountServiceClient.Create())
				{
					try
					{
						var licenseFile = GetDevelopmentLicenseFile();
						var hashedContent = ReadLicense(licenseFile);
						var response = client.ActivatedProduct(currentAccount.AccountID, product.Product.ProductId, version, product.SerialNumber, Environment.MachineName, hashedContent);
						if (response.Succeeded)
						{
							try
							{
								// Activation has already been recorded on the server at this
								// point. If the file cannot be written, the deactivation below
								// undoes it using the same returned bytes. Any exception from that
								// undo is caught by the inner handler.
								WriteLicense(licenseFile, response.HashedText);
							}
							catch (UnauthorizedAccessException ex)
							{
								Logger.Error(ex.ToString());
								client.DeactivatedProduct(currentAccount.AccountID, product.Product.ProductId, version, product.SerialNumber, Environment.MachineName, response.HashedText);
								return new ActionResponse { Message = MessageResources.ActivateUnauthorizedAccessExceptionMessage };
							}

							var log = new ActivationLog();
							log.ProdcutId = product.Product.ProductId;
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
						return new ActionResponse { Message = MessageResources.ActivateExceptionMessage };
					}
				}
			}
			catch (InvalidOperationException ex)
			{
				Logger.Error(ex.ToString());
				return new ActionResponse { Message = MessageResources.ActivateExceptionMessage };
			}
		}

		public ActionResponse DeactivatedProduct(UserAccount currentAccount, Guid productId, string version)
		{
			// Only files holding an entry marked Activated or Subscription are eligible. Otherwise
			// the fallback development path is used, and the existence check applies to it.
			var licenseFile = GetTargetLicenseFile(productId, version, ProductStatus.Activated, ProductStatus.Subscription);
			if (!File.Exists(licenseFile))
			{
				return new ActionResponse() { Message = MessageResources.NotLicenseFileFound };
			}

			try
			{
				// Confirms that the file's full-license serial for this product matches the
				// account's purchased serial before the service is contacted.
				ValidateExitsLicenseForCurrentAccount(productId, licenseFile, currentAccount);

				using (var client = AccountServiceClient.Create())
				{
					// First cannot fail here, because the validation above already found the
					// purchase.
					var product = currentAccount.PurchasedProducts.First(p => p.Product.ProductId == productId);
					var hashedContent = ReadLicense(licenseFile);
					var response = client.DeactivatedProduct(currentAccount.AccountID, productId, version, product.SerialNumber, Environment.MachineName, hashedContent);
					if (response.Succeeded)
					{
						try
						{
							// If the file cannot be rewritten, the product is activated again on
							// the server, so the file that remains still matches the server
							// record.
							WriteLicense(licenseFile, response.HashedText);
						}
						catch (UnauthorizedAccessException ex)
						{
							Logger.Error(ex.ToString());
							client.ActivatedProduct(currentAccount.AccountID, product.Product.ProductId, version, product.SerialNumber, Environment.MachineName, response.HashedText);
							return new ActionResponse { Message = MessageResources.DeactivateUnauthorizedAccessExceptionMessage };
						}

						var log = new ActivationLog();
						log.ProdcutId = product.Product.ProductId;
						log.ActivationType = ActivationType.FullDeactivation;
						log.ActiveDate = DateTime.Now.ToString("yyyy-MM-dd HH':'mm':'ss");
						log.Version = version;
						log.Username = currentAccount.Email;
						WriteActivationLog(log);
					}

					return response;
				}
			}
			catch (InvalidOperationException ex)
			{
				// Validation messages are already meant for users, so they are returned as-is
				// without logging.
				return new ActionResponse() { Message = ex.Message };
			}
			catch (Exception ex)
			{
				Logger.Error(ex.ToString());
				return new ActionResponse { Message = MessageResources.DeactivateFailedMessageCaptionCanceled };
			}
		}

		public ActionResponse<ActivationHistory[]> GetActivationHistoryForProduct(UserAccount currentAccount, Guid productId)
		{
			try
			{
				// Every failure, including a missing purchase, returns the exception message with
				// Succeeded left unset.
				ValidateProductForCurrentAccount(productId, currentAccount);
				using (var client = AccountServiceClient.Create())
				{
					var product = currentAccount.PurchasedProducts.First(p => p.Product.ProductId == productId);
					var response = client.GetActivationHistoryForProduct(currentAccount.AccountID, productId, product.SerialNumber);
					return new ActionResponse<ActivationHistory[]> { Succeeded = true, Data = response };
				}
			}
			catch (Exception ex)
			{
				Logger.Error(ex.ToString());
				return new ActionResponse<ActivationHistory[]> { Message = ex.Message };
			}
		}

		public ActionResponse ActivatedProductionServer(UserAccount currentAccount, Guid productId, string version)
		{
			// The file is not required to exist. ReadLicense then sends empty bytes, and a
			// successful response creates the file.
			var licenseFile = GetDeploymentLicenseFile();

			try
			{
				ValidateProductForCurrentAccount(productId, currentAccount);

				using (var client = AccountServiceClient.Create())
				{
					var product = currentAccount.PurchasedProducts.First(p => p.Product.ProductId == productId);
					var hashedContent = ReadLicense(licenseFile);
					var response = client.ActivatedProductionServer(currentAccount.AccountID, productId, version, product.SerialNumber, Environment.MachineName, hashedContent);
					if (response.Succeeded)
					{
						try
						{
							WriteLicense(licenseFile, response.HashedText);
						}
						catch (UnauthorizedAccessException ex)
						{
							Logger.Error(ex.ToString());
							// Undoes the server-side activation when the deployment file cannot be
							// written.
							client.DeactivatedProductionServer(currentAccount.AccountID, productId, version, product.SerialNumber, Environment.MachineName, response.HashedText);
							return new ActionResponse { Message = MessageResources.InstallationServerUnauthorizedAccessExceptionMessage };
						}

						var log = new ActivationLog();
						log.ProdcutId = product.Product.ProductId;
						log.ActivationType = ActivationType.ServerActivation;
						log.ActiveDate = DateTime.Now.ToString("yyyy-MM-dd HH':'mm':'ss");
						log.Version = version;
						log.Username = currentAccount.Email;
						WriteActivationLog(log);

						response.Message = MessageResources.InstallationDeploymentServerSuccessfully;
					}
					return response;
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
				return new ActionResponse { Message = MessageResources.InstallationDeploymentServerFailed };
			}
		}

		public ActionResponse DeactivatedProductionServer(UserAccount currentAccount, Guid productId, string version)
		{
			// The license file is looked up by this fixed id and by Activated entries only, not by
			// productId. When nothing matches, the development file path is checked instead.
			var testProductId = new Guid("595011BB-41CD-4F9A-866F-B23947C46C65");
			var licenseFile = GetTargetLicenseFile(testProductId, version, ProductStatus.Activated);
			if (!File.Exists(licenseFile))
			{
				return new ActionResponse() { Message = MessageResources.NotLicenseFileFound };
			}

			try
			{
				ValidateProductForCurrentAccount(productId, currentAccount);
				// Passes if any full entry in the file carries any non-empty serial from this
				// account. The entry does not have to belong to productId.
				ValidateExitsServerLicenseForCurrentAccount(productId, licenseFile, currentAccount);

				using (var client = AccountServiceClient.Create())
				{
					var product = currentAccount.PurchasedProducts.First(p => p.Product.ProductId == productId);
					var hashedContent = ReadLicense(licenseFile);
					var response = client.DeactivatedProductionServer(currentAccount.AccountID, productId, version, product.SerialNumber, Environment.MachineName, hashedContent);
					if (response.Succeeded)
					{
						try
						{
							WriteLicense(licenseFile, response.HashedText);
						}
						catch (UnauthorizedAccessException ex)
						{
							Logger.Error(ex.ToString());
							// Re-activates on the server when the file cannot be rewritten,
							// keeping the server and the disk consistent.
							client.ActivatedProductionServer(currentAccount.AccountID, productId, version, product.SerialNumber, Environment.MachineName, response.HashedText);
							return new ActionResponse { Message = MessageResources.UninstallationServerUnauthorizedAccessExceptionMessage };
						}
						var log = new ActivationLog();
						log.ProdcutId = product.Product.ProductId;
						log.ActivationType = ActivationType.ServerDeactivation;
						log.ActiveDate = DateTime.Now.ToString("yyyy-MM-dd HH':'mm':'ss");
						log.Version = version;
						log.Username = currentAccount.Email;
						WriteActivationLog(log);
						response.Message = MessageResources.UninstallDeploymentServerSuccessfully;
					}
					return response;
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
				return new ActionResponse { Message = MessageResources.UninstallDeploymentServerFailed };
			}
		}

		public ActionResponse InstallDeploymentTestServerLicense(UserAccount currentAccount, Guid productId, string version)
		{
			// An empty id or version is rejected before the account is read, so invalid arguments
			// never reach the service.
			if (productId == Guid.Empty || string.IsNullOrEmpty(version))
			{
				return new ActionResponse() { Message = MessageResources.ArgumentsInvalid };
			}

			var licenseFile = GetDeploymentTestLicenseFile();

			try
			{
				ValidateProductForCurrentAccount(productId, currentAccount);

				using (var client = AccountServiceClient.Create())
				{
					var product = currentAccount.PurchasedProducts.First(p => p.Product.ProductId == productId);
					// Unlike the other server operations, the existing file's content is not sent.
					// The service creates fresh content from the account and serial alone.
					var response = client.CreateDeploymentTestServerEncryption(currentAccount.AccountID, productId, version, product.SerialNumber, Environment.MachineName);
					if (response.Succeeded)
					{
						try
						{
							// A denied write is only reported. No service call is made to undo it.
							WriteLicense(licenseFile, response.HashedText);
						}
						catch (UnauthorizedAccessException ex)
						{
							Logger.Error(ex.ToString());
							return new ActionResponse { Message = MessageResources.InstallationDeploymentTestServerUnauthorizedAccessExceptionMessage };
						}
						var log = new ActivationLog();
						log.ProdcutId = product.Product.ProductId;
						log.ActivationType = ActivationType.ServerActivation;
						log.ActiveDate = DateTime.Now.ToString("yyyy-MM-dd HH':'mm':'ss");
						log.Version = version;
						log.Username = currentAccount.Email;
						WriteActivationLog(log);

						response.Message = MessageResources.InstallationDeploymentTestServerSuccessfully;
					}

					return response;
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
				return new ActionResponse { Message = MessageResources.InstallationDeploymentTestServerFailed };
			}
		}

		public ActionResponse UninstallDeploymentTestServerLicense(UserAccount currentAccount, Guid productId, string version)
		{
			if (productId == Guid.Empty || string.IsNullOrEmpty(version))
			{
				return new ActionResponse() { Message = MessageResources.ArgumentsInvalid };
			}

			var licenseFile = GetDeploymentTestLicenseFile();

			try
			{
				ValidateProductForCurrentAccount(productId, currentAccount);
				// The check looks in the file's evaluation section for any non-empty serial
				// belonging to the account. Uninstalling is purely local, and no service call is
				// made.
				ValidateExitsServerTestLicenseForCurrentAccount(productId, licenseFile, currentAccount);

				try
				{
					var licenseFileInfo = new FileInfo(licenseFile);
					if (licenseFileInfo.Exists)
					{
						// The read-only flag is cleared first so that Delete is not refused for
						// that reason.
						licenseFileInfo.Attributes &= ~FileAttributes.ReadOnly;
						licenseFileInfo.Delete();
					}
				}
				catch (UnauthorizedAccessException ex)
				{
					Logger.Error(ex.ToString());
					return new ActionResponse { Message = MessageResources.UninstallationDeploymentTestServerUnauthorizedAccessExceptionMessage };
				}

				var log = new ActivationLog();
				log.ProdcutId = productId;
				log.ActivationType = ActivationType.ServerActivation;
				log.ActiveDate = DateTime.Now.ToString("yyyy-MM-dd HH':'mm':'ss");
				log.Version = version;
				log.Username = currentAccount.Email;
				WriteActivationLog(log);

				return new ActionResponse() { Succeeded = true, Message = MessageResources.UninstallDeploymentTestServerSuccessfully };
			}
			catch (InvalidOperationException ex)
			{
				Logger.Error(ex.ToString());
				return new ActionResponse { Message = ex.Message };
			}
			catch (Exception ex)
			{
				Logger.Error(ex.ToString());
				return new ActionResponse { Message = MessageResources.InstallationDeploymentTestServerFailed };
			}
		}


		// Runtime License
		public ActionResponse GenerateRuntimeLicense(UserAccount currentAccount, Guid productId, string version, string appName)
		{
			// An empty id, version or application name is rejected before anything else is done.
			if (productId == Guid.Empty || string.IsNullOrEmpty(version) || string.IsNullOrEmpty(appName))
			{
				return new ActionResponse() { Message = MessageResources.ArgumentsInvalid };
			}

			// Stays empty unless the product is purchased and its installation status is
			// Purchased, Activated or Subscription. In every other case the request is sent
			// without a serial number.
			var serialNumber = string.Empty;
			var product = currentAccount.PurchasedProducts.FirstOrDefault(p => p.Product.ProductId == productId);

			if (product != null)
			{
				var status = GlobalSettings.LicenseInstallation.GetProductInstallationStatus(currentAccount, productId, version).Status;
				if (status == ProductStatus.Purchased || status == ProductStatus.Activated || status == ProductStatus.Subscription)
				{
					serialNumber = product.SerialNumber;
				}
			}

			try
			{
				using (var client = AccountServiceClient.Create())
				{
					// The service's response is returned unchanged, including its success flag and
					// message.
					return client.CreateRedistributionEncryption(currentAccount.AccountID, productId, version, serialNumber, appName);
				}
			}
			catch (Exception ex)
			{
                Logger.Error(ex.Message);
                return new ActionResponse() { Message = MessageResources.FailedCreateRedistributionFile };
			}
		}

		/// <summary>
		/// Throws InvalidOperationException with a user-facing message when the account has no
		/// purchase for the product, the file has no full entry for it, or the two serial numbers
		/// differ.
		/// </summary>
		private void ValidateExitsLicenseForCurrentAccount(Guid productId, string licenseFile, UserAccount currentAccount)
		{
			PurchasedProduct purchasedProducts = currentAccount.PurchasedProducts.FirstOrDefault(p => p.Product.ProductId == productId);
			if (purchasedProducts == null)
			{
				throw new InvalidOperationException(MessageResources.DeactivateFailedMessageTextWrongAccount);
			}

			MapSuiteFileLicense mapSuiteFile = MapSuiteFileLicense.Load(licenseFile);
			MapSuiteFileLicenseProduct productLicense = mapSuiteFile.FullProducts.FirstOrDefault(p => p.ProductId == productId);
			if (productLicense == null)
			{
				throw new InvalidOperationException(MessageResources.InvalidLicenseFile);
			}

			if (productLicense.SerialNumber != purchasedProducts.SerialNumber)
			{
				throw new InvalidOperationException(MessageResources.DeactivateFailedMessageTextWrongAccount);
			}
		}

		/// <summary>
		/// Requires a purchase of productId, then accepts any evaluation entry whose serial is one
		/// of the account's non-empty serials. Excluding blank serials stops entries without a
		/// serial from matching.
		/// </summary>
		private void ValidateExitsServerTestLicenseForCurrentAccount(Guid productId, string licenseFile,UserAccount currentAccount)
		{
			PurchasedProduct purchasedProducts = currentAccount.PurchasedProducts.FirstOrDefault(p => p.Product.ProductId == productId);
			if (purchasedProducts == null)
			{
				throw new InvalidOperationException(MessageResources.UninstallationDeploymentFailedMessageTextWrongAccount);
			}

			MapSuiteFileLicense mapSuiteFile = MapSuiteFileLicense.Load(licenseFile);
			var serialNumbers = currentAccount.PurchasedProducts.Where(p=>!string.IsNullOrEmpty(p.SerialNumber)).Select(p => p.SerialNumber).ToList();
			MapSuiteFileLicenseProduct productLicense = mapSuiteFile.EvalProducts.FirstOrDefault(p => serialNumbers.Contains(p.SerialNumber));
			if (productLicense == null)
			{
				throw new InvalidOperationException(MessageResources.UninstallationDeploymentFailedMessageTextWrongAccount);
			}
		}

		/// <summary>
		/// Same rule as the test-server check, applied to the file's full entries instead of its
		/// evaluation entries.
		/// </summary>
		private void ValidateExitsServerLicenseForCurrentAccount(Guid productId, string licenseFile,UserAccount currentAccount)
		{
			PurchasedProduct purchasedProducts = currentAccount.PurchasedProducts.FirstOrDefault(p => p.Product.ProductId == productId);
			if (purchasedProducts == null)
			{
				throw new InvalidOperationException(MessageResources.UninstallationDeploymentFailedMessageTextWrongAccount);
			}

			MapSuiteFileLicense mapSuiteFile = MapSuiteFileLicense.Load(licenseFile);
			var serialNumbers = currentAccount.PurchasedProducts.Where(p => !string.IsNullOrEmpty(p.SerialNumber)).Select(p => p.SerialNumber).ToList();
			MapSuiteFileLicenseProduct productLicense = mapSuiteFile.FullProducts.FirstOrDefault(p => serialNumbers.Contains(p.SerialNumber));
			if (productLicense == null)
			{
				throw new InvalidOperationException(MessageResources.UninstallationDeploymentFailedMessageTextWrongAccount);
			}
		}

		/// <summary>
		/// A null account throws NullReferenceException rather than InvalidOperationException, so
		/// callers' specific handlers do not catch it.
		/// </summary>
		private void ValidateProductForCurrentAccount(Guid productId, UserAccount currentAccount)
		{
			PurchasedProduct purchasedProducts = currentAccount.PurchasedProducts.FirstOrDefault(p => p.Product.ProductId == productId);
			if (purchasedProducts == null)
			{
				throw new InvalidOperationException(MessageResources.DonotPurchaseProduction);
			}
		}

		/// <summary>
		/// The data is Base64 text that decodes to '|'-separated "Key:value" parts, with keys
		/// matched without regard to case. For example,
		/// "MachineName:PC1|MapSuiteValue:a|ProductValue:b" passes only on a machine named PC1. If
		/// there is no MachineName part, the machine is not checked.
		/// </summary>
		private void ValidateRegistryData(string registryData)
		{
			if (string.IsNullOrEmpty(registryData))
			{
				throw new InvalidOperationException(string.Format(MessageResources.LicenseErrorDataNotAvailable, Environment.NewLine));
			}
			string mapSuiteValue = string.Empty, productValue = string.Empty;
			string[] datas = EncryptionHelper.GetBase64Decoding(registryData).Split('|');
			foreach (string decodeData in datas)
			{
				if (decodeData.StartsWith("MachineName", StringComparison.OrdinalIgnoreCase))
				{
					// Takes only the text between the first and second colon. A matching part with
					// no colon throws IndexOutOfRangeException instead of
					// InvalidOperationException.
					string value = decodeData.Split(':')[1];
					// The machine name is compared case-sensitively, unlike the key.
					if (Environment.MachineName != value)
					{
						throw new InvalidOperationException(string.Format(MessageResources.LicenseErrorMachineNameMismatch, Environment.NewLine));
					}
				}
				else if (decodeData.StartsWith("MapSuiteValue", StringComparison.OrdinalIgnoreCase))
				{
					mapSuiteValue = decodeData.Split(':')[1];
				}
				else if (decodeData.StartsWith("ProductValue", StringComparison.OrdinalIgnoreCase))
				{
					productValue = decodeData.Split(':')[1];
				}
			}
			// Both values must be present and non-empty, whatever order the parts came in.
			if (string.IsNullOrEmpty(mapSuiteValue) || string.IsNullOrEmpty(productValue))
			{
				throw new InvalidOperationException(string.Format(MessageResources.LicenseErrorDataNotAvailable, Environment.NewLine));
			}
		}

		private List<MapSuiteFileLicenseProduct> GetProductsFromLicense(Guid productId, string version)
		{
			var licenses = GlobalSettings.LicenseFiles();
			List<MapSuiteFileLicenseProduct> licensedProducts = licenses.Values.SelectMany(license => license.EvalProducts
				.Where(p => p.ProductId == productId && p.Version.ToString(2).Equals(version))).ToList();
			licensedProducts.AddRange(licenses.Values.SelectMany(license => license.FullProducts
				.Where(p => p.ProductId == productId && p.Version.ToString(2).Equals(version))).ToList());

			return licensedProducts;
		}

		/// <summary>
		/// Need to scan test license and demeploment license file
		/// </summary>
		/// <param name="productId"> the target of product id</param>
		/// <param name="currentStatus"> the filter of product status</param>
		/// <returns></returns>
		private string GetTargetLicenseFile(Guid productId, string version, params ProductStatus[] currentStatus)
		{
			// Files are searched in the dictionary's enumeration order, and the first file with a
			// matching evaluation or full entry wins. The returned key is used as the file path.
			var mapSuiteFiles = GlobalSettings.LicenseFiles();
			foreach (var item in mapSuiteFiles)
			{
				Func<MapSuiteFileLicenseProduct, bool> predicate = (node) => node.ProductId == productId && node.Version.ToString(2) == version && currentStatus.Contains(node.ProductStatus);
				if (item.Value.EvalProducts.Any(predicate) || item.Value.FullProducts.Any(predicate))
				{
					return item.Key;
				}
			}
			// The fallback path may not exist, and every caller checks File.Exists before using
			// it.
			return GetDevelopmentLicenseFile();
		}

		/// <summary>
		/// If purchased, install, deployment - underlive license directory 
		/// </summary>
		/// <returns></returns>
		private string GetDevelopmentLicenseFile()
		{
			return Path.Combine(GlobalSettings.LicenseDirectory, "MapSuiteDevelopment.lic");
		}

		private string GetDeploymentLicenseFile()
		{
			return Path.Combine(GlobalSettings.LicenseDirectory, "MapSuiteDeployment.lic");
		}

		private string GetDeploymentTestLicenseFile()
		{
			return Path.Combine(GlobalSettings.LicenseDirectory, "MapSuiteDeploymentTest.lic");
		}

		/// <summary>
		/// Returns an empty array both for a missing file and for one that loads as the Empty
		/// sentinel, so the service never receives content that could not be parsed.
		/// </summary>
		private byte[] ReadLicense(string filepath)
		{
			if (!File.Exists(filepath) || IsLicenseFileInValid(filepath))
			{
				return new byte[] { };
			}
			else
			{
				return System.IO.File.ReadAllBytes(filepath);
			}
		}

		private bool IsLicenseFileInValid(string filePath)
		{
			// Compares with the shared Empty instance, so a file counts as invalid only when Load
			// returns that instance.
			return MapSuiteFileLicense.Load(filePath) == MapSuiteFileLicense.Empty;
		}

		private void WriteLicense(string filepath, byte[] hashedText)
		{
			// A null payload leaves the existing file untouched.
			if (hashedText != null)
			{
				var installedFileInfo = new FileInfo(filepath);
				if (installedFileInfo.Exists)
				{
					try
					{
						// Failing to clear the flag is ignored. Delete then raises its own
						// exception, such as UnauthorizedAccessException, which callers handle.
						installedFileInfo.Attributes &= ~FileAttributes.ReadOnly;
					}
					catch
					{ }
					installedFileInfo.Delete();
				}
				else
				{
					// The directory is created only when the file is missing. An existing file
					// implies its directory exists.
					var dir = Path.GetDirectoryName(filepath);
					if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
					{
						Directory.CreateDirectory(Path.GetDirectoryName(filepath));
					}
				}

				// Deleting first and then writing means a failed write leaves no license file at
				// all, rather than the previous one.
				File.WriteAllBytes(filepath, hashedText);
			}
		}

		private void WriteActivationLog(ActivationLog log)
		{
		}
	}
}
