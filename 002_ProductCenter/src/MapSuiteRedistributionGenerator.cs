/*
 * Asks the account service to build a redistribution encryption for one product version and
 * application name. The account's serial number is attached only when the product is among its
 * purchases and the installer reports it as Activated or Subscription; otherwise an empty serial
 * is sent. Any exception from the service call is logged and turned into an ActionResponse
 * carrying a resource message, so callers inspect the response instead of catching.
 */
using System;
using System.Linq;
using DalreNia.MapSuite.ProductCenter.AccountServices;
using DalreNia.MapSuite.ProductCenter.Properties;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class MapSuiteRedistributionGenerator : IMapSuiteRedistributionGenerator
    {
        public ActionResponse Create(UserAccount currentAccount, Guid productId, string version, string appName)
        {
            // A default Guid, or a null or empty version or app name, returns at once without
            // contacting the service.
            if (productId == default(Guid) || string.IsNullOrEmpty(version) || string.IsNullOrEmpty(appName))
            {
                return new ActionResponse { Message = Resources.ArgumentsInvalid };
            }

            // Stays empty when the product was not purchased or its installation status is
            // anything other than the two accepted ones.
            string serialNumber = string.Empty;

            // If several purchases share the product id, the first one supplies the serial number.
            PurchasedProduct purchaseProduct = currentAccount.PurchasedProducts.FirstOrDefault(p => p.Product.ProductId == productId);
            if (purchaseProduct != null)
            {
                ProductStatus productStatus = MapSuiteFileLicenseActivator.Installer.GetProductInstallationStatus(currentAccount, productId, version).Status;
                if (productStatus == ProductStatus.Activated || productStatus == ProductStatus.Subscription)
                {
                    serialNumber = purchaseProduct.SerialNumber;
                }
            }

            try
            {
                // The client is disposed when the using block exits, after the service response
                // has been obtained.
                using (var client = AccountServiceClient.Create())
                {
                    return client.CreateRedistributionEncryption(currentAccount.AccountID, productId, version, serialNumber, appName);
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, not its stack trace.
                Logger.Error(ex.Message);
                return new ActionResponse { Message = Resources.FailedCreateRedistributionFile };
            }
        }
    }
}
