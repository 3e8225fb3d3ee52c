// Stand-in for the vendor's account service: the synchronous operations the Product Center calls, under the same contract name and actions.
using System;
using System.ServiceModel;
using DalreNia.ProductCenter.AccountServices;

namespace DalreNia.Stubs.VendorServer
{
    [ServiceContract(Name = "IAccountService", Namespace = "http://tempuri.org/")]
    public interface IAccountService
    {
        [OperationContract]
        UserAccount Login(string email, string hashedPassword, string versionNumber, string machineInformation);

        [OperationContract]
        EvaluationResponse StartEvaluation(UserAccount userAccount, MapSuiteProduct product, string versionNumber, bool subscribeToEmails, string machineName, byte[] hashedText);

        [OperationContract]
        EvaluationResponse ExtendEvaluation(UserAccount userAccount, MapSuiteProduct product, string versionNumber, int daysLeft, bool alreadyExtended, string machineName, byte[] hashedText);

        [OperationContract]
        ActionResponse ActivatedProduct(Guid accountId, Guid productId, string version, string serialNumber, string machineName, byte[] hashedText);

        [OperationContract]
        ActionResponse DeactivatedProduct(Guid accountId, Guid productId, string version, string serialNumber, string machineName, byte[] hashedText);

        [OperationContract]
        ActivationHistory[] GetActivationHistoryForProduct(Guid accountId, Guid productId, string activationKey);

        [OperationContract]
        ActionResponse CreateRedistributionEncryption(Guid accountId, Guid productId, string version, string serialNumber, string appName);

        [OperationContract]
        ActionResponse ActivatedProductionServer(Guid accountId, Guid productId, string version, string serialNumber, string machineName, byte[] hashedText);

        [OperationContract]
        ActionResponse DeactivatedProductionServer(Guid accountId, Guid productId, string version, string serialNumber, string machineName, byte[] hashedText);

        [OperationContract]
        ActionResponse CreateDeploymentTestServerEncryption(Guid accountId, Guid productId, string version, string serialNumber, string machineName);
    }
}
