/*
 * Provides the public licensing entry points: a product listing tied to an account login, and a
 * guarded way to show the licensing dialogs for one product. GetProducts logs in, then merges the
 * global product catalog with the user's purchased and evaluation records into Product objects.
 * ShowUI lets each product id open the dialogs at most once per process and serializes the dialog
 * flow with a lock and a shared semaphore. It reports OK whenever the installed license status
 * counts as valid afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DalreNia.MapSuite.ProductCenter.AccountServices;

namespace DalreNia.MapSuite.ProductCenter
{
	/// <summary>
	/// Product Center License Manager
	/// </summary>
	public class LicenseManager : IDisposable
	{
		/// <summary>
		/// A single-slot semaphore held by whichever dialog flow is running. Both ShowUI paths take
		/// it, and both release it on the early return as well as in their finally blocks.
		/// </summary>
		private static SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1);
		/// <summary>
		/// Holds the product ids whose UI has already been requested. It also serves as the lock
		/// object for ShowUI.
		/// </summary>
		private static List<Guid> hasShownforProducts = new List<Guid>();

		/// <summary>
		/// Returns a collection of Map Suite generic products
		/// </summary>
		/// <param name="userName">User name for the account.</param>
		/// <param name="passwrod">Password for the account.</param>
		/// <returns>Collection of Map Suite products</returns>
		public static Collection<Product> GetProducts(string userName, string passwrod)
		{
			// The collection is returned empty, not null, when the login fails. The login has to
			// succeed before the user's purchased and evaluation lists are read.
			Collection<Product> products = new Collection<Product>();
			LocalCredentailManager credentailManager = new LocalCredentailManager() { UserName = userName, Password = passwrod };
			if (!credentailManager.LoginWithCredential().Succeed)
			{
				return products;
			}

			foreach (MapSuiteProduct msProducts in GlobalSettings.Instance.ProductCenterForm.MapSuiteProducts)
			{
				Product product = new Product();
				product.Id = msProducts.Id;
				product.Name = msProducts.Name;
				product.Version = msProducts.Version;

				// Check if already purchased
				PurchasedProduct purchasedProduct = GlobalSettings.Instance.User.PurchasedProducts.FirstOrDefault(pp => pp.Product.ProductId == msProducts.Id);

				// Check if in evaluation
				EvaluationProduct evaluationProduct = GlobalSettings.Instance.User.EvaluationProducts.FirstOrDefault(ep => ep.Product.ProductId == msProducts.Id);

				// A purchase wins over an evaluation. A product found in both lists is reported as
				// Purchased, and its serial key and activation history are copied into Activation
				// entries.
				if (purchasedProduct != null)
				{
					product.Status = ProductStatus.Purchased;
					product.LicenseExpirationDate = purchasedProduct.LicenseExpireDate;
					product.SerialKey = purchasedProduct.SerialNumber;
					foreach (ActivationHistory history in purchasedProduct.ActivationHistories)
					{
						Activation activation = new Activation();
						activation.UserName = history.UserName;
						activation.Date = history.ActivateDate;
						activation.Version = history.Version;
						activation.Action = history.Action;

						product.ActivationHistory.Add(activation);
					}
				}
				else if (evaluationProduct != null)
				{
					product.Status = ProductStatus.Evaluation;
					product.SerialKey = string.Empty;
					product.LicenseExpirationDate = evaluationProduct.ExpireDate;
				}
				else
				{
					// A product that is neither purchased nor in evaluation counts as
					// EvaluationExpired, with DateTime.MinValue as its expiration date.
					product.Status = ProductStatus.EvaluationExpired;
					product.SerialKey = string.Empty;
					product.LicenseExpirationDate = DateTime.MinValue;
				}

				products.Add(product);
			}

			return products;
		}

		/// <summary>
		/// The comtainer for Form window to display.
		/// </summary>
		/// <param name="productId">Product id which should be selected or activated or activatedOrEvaluated automatically</param>
		/// <param name="managerMode">Product manager mode which shouldn be used within this window</param>
		/// <returns>Dialog result</returns>
		public static DialogResult ShowUI(Guid productId, LicenseManagerMode managerMode = LicenseManagerMode.PreselectProduct)
		{
			// The lock is held while the dialogs are open, so a second call for any product waits
			// until the first flow finishes.
			lock (hasShownforProducts)
			{
				DialogResult dialogResult = DialogResult.Abort;
				// Example: the first call for product A shows the dialogs and returns their
				// result. A later call for A skips the dialogs and returns Abort, or OK if the
				// license check now passes.
				if (!hasShownforProducts.Exists(item => item == productId))
				{
					hasShownforProducts.Add(productId);
					dialogResult = InternalHelper.IsRunningOnMono() ? ShowUIOnMono(productId, managerMode) : ShowUIOnWindow(productId, managerMode);
				}

				// A valid license overrides whatever result the dialogs returned.
				return HasValidLicenseForProduct(productId) ? DialogResult.OK : dialogResult;
			}
		}

		#region Private Methods

		void IDisposable.Dispose()
		{
			if (null != semaphoreSlim)
			{
				semaphoreSlim.Dispose();
				semaphoreSlim = null;
			}
		}

		/// <summary>
		/// Runs the dialogs on the calling thread. Exceptions from the dialogs are swallowed, which
		/// leaves the result at Abort or at whatever was set before the failure.
		/// </summary>
		private static DialogResult ShowUIOnMono(Guid productId, LicenseManagerMode managerMode)
		{
			semaphoreSlim.Wait();
			if (HasValidLicenseForProduct(productId))
			{
				semaphoreSlim.Release();
				return DialogResult.Yes;
			}

			DialogResult dialogResult = DialogResult.Abort;
			try
			{
				DialogResult result = new frmSplashScreen().ShowDialog();
				if (result == DialogResult.Yes)
				{
					// The third argument is true only when a specific product id was passed.
					MainForm mainForm = new MainForm(productId, managerMode, productId != Guid.Empty);
					dialogResult = mainForm.ShowDialog();
				}
				if (result == DialogResult.No)
				{
					// In working mode selection, Yes opens the main form, Cancel leaves the result
					// at Abort and any other choice opens offline activation.
					result = new WorkingModeSelection().ShowDialog();
					if (result == DialogResult.Yes)
					{
						MainForm mainForm = new MainForm(productId, managerMode, productId != Guid.Empty);
						dialogResult = mainForm.ShowDialog();
					}
					else if (result != DialogResult.Cancel)
					{
						OfflineActivation activation = new OfflineActivation();
						dialogResult = activation.ShowDialog();
					}
				}
			}
			catch
            { }
            finally
            {
				semaphoreSlim.Release();
            }

			new Form();

			return dialogResult;
		}

		/// <summary>
		/// Runs the dialog flow inside Task.Run and blocks on task.Result until it ends. The
		/// semaphore is released in the task's finally block, so it is freed on the pool thread. A
		/// swallowed exception yields Abort.
		/// </summary>
		private static DialogResult ShowUIOnWindow(Guid productId, LicenseManagerMode managerMode)
		{
			semaphoreSlim.Wait();
			if (HasValidLicenseForProduct(productId))
			{
				semaphoreSlim.Release();
				return DialogResult.Yes;
			}

            Task<DialogResult> task = Task.Run(() =>
            {
                try
                {
                    DialogResult result = new frmSplashScreen().ShowDialog();
                    if (result == DialogResult.Yes)
                    {
                        MainForm mainForm = new MainForm(productId, managerMode, productId != Guid.Empty);
                        return mainForm.ShowDialog();
                    }
                    else if (result == DialogResult.No)
                    {
                        result = new WorkingModeSelection().ShowDialog();
                        if (result == DialogResult.Cancel)
                        {
                            return result;
                        }
                        else if (result == DialogResult.Yes)
                        {
                            MainForm mainForm = new MainForm(productId, managerMode, productId != Guid.Empty);
                            return mainForm.ShowDialog();
                        }
                        else
                        {
                            OfflineActivation activation = new OfflineActivation();
                            return activation.ShowDialog();
                        }
                    }
                }
                catch
                { }
                finally
                {
                    semaphoreSlim.Release();
                }
                return DialogResult.Abort;
			});

			return task.Result;
		}

		/// <summary>
		/// Asks the installer for the product's status at the default version. Installed,
		/// SubscriptionExpired, EvaluationExpired and ExtendEvaluationExpired give false, and every
		/// other status gives true.
		/// </summary>
		private static bool HasValidLicenseForProduct(Guid productId)
		{
			ProductStatus productStatus = MapSuiteFileLicenseActivator.Installer.GetProductInstallationStatus(null, productId, GlobalSettings.Instance.DefaultVersion).Status;
			return productStatus != ProductStatus.Installed && productStatus != ProductStatus.SubscriptionExpired && productStatus != ProductStatus.EvaluationExpired && productStatus != ProductStatus.ExtendEvaluationExpired;
		}

		#endregion
	}
}
