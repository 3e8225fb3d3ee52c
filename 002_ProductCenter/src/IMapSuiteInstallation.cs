/*
 * Declares the licensing operations for a product identified by a Guid and a version string. These
 * cover querying installation and product status, counting subscription and evaluation days left,
 * starting or extending evaluations, activating or deactivating products and production servers,
 * and installing or uninstalling test server licenses. Most calls take the current UserAccount,
 * while the day counters take only product and version.
 */
using System;
using DalreNia.MapSuite.ProductCenter.AccountServices;

namespace DalreNia.MapSuite.ProductCenter
{
    interface IMapSuiteInstallation
    {
        InstallationEntity GetProductInstallationStatus(UserAccount currentAccount, Guid productId, string version);
        Int32 GetSubscriptionDaysLeft(Guid productId, string version);
        Int32 GetEvaluationDaysLeft(Guid productId, string version);
        EvaluationResponse StartEvaluation(UserAccount currentAccount, Guid productId, string version, bool subscribeToEmails);
        EvaluationResponse ExtendEvaluation(UserAccount currentAccount, Guid productId, string version);
        ActionResponse ActivatedProduct(UserAccount currentAccount, Guid productId, string version);
        ActionResponse DeactivatedProduct(UserAccount currentAccount, Guid productId, string version);
        /// <summary>
        /// History is queried per product alone, with no version argument.
        /// </summary>
        ActionResponse<ActivationHistory[]> GetActivationHistoryForProduct(UserAccount current, Guid productId);
        ActionResponse ActivatedProductionServer(UserAccount currentAccount, Guid productId, string version);
        ActionResponse DeactivatedProductionServer(UserAccount currentAccount, Guid productId, string version);
        ProductStatus GetProductStatusForCurrentAccount(UserAccount currentUser, Guid productId);
        ActionResponse InstallDeploymentTestServerLicense(UserAccount currentAccount, Guid productId, string version);
        ActionResponse UninstallDeploymentTestServerLicense(UserAccount currentAccount, Guid productId, string version);
    }
    /// <summary>
    /// Separate contract for creating a redistribution for a named application.
    /// </summary>
    interface IMapSuiteRedistributionGenerator
    {
        ActionResponse Create(UserAccount currentAccount, Guid productId, string version, string appName);
    }

}
