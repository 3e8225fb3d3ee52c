using System.ServiceModel;

#if PRODUCT_CENTER_WINDOW
namespace DalreNia.MapSuite.ProductCenter.AccountServices
#else
namespace DalreNia.ProductCenter.AccountServices
#endif
{
    public class AccountServiceClient : ClientBase<IAccountService>
    {
        public AccountServiceClient(BasicHttpBinding binding, EndpointAddress address)
            : base(binding, address)
        {
        }

        public static AccountServiceClient Create()
        {
            var binding = new BasicHttpBinding() { MaxReceivedMessageSize = int.MaxValue };
#if PRODUCT_CENTER_WINDOW
            var accountServiceUrl = GlobalSettings.Instance.ProductCenterForm.AccountServiceUrl;
#else
            var accountServiceUrl = GlobalSettings.AccountServiceUrl;
#endif
            return new AccountServiceClient(binding, new EndpointAddress(accountServiceUrl + "/AccountService.svc"));
        }

        public UserAccount Login(string email, string hashedPassword, string versionNumber, string machineInformation)
        {
            return Channel.Login(email, hashedPassword, versionNumber, machineInformation);
        }

        public EvaluationResponse StartEvaluation(UserAccount userAccount, MapSuiteProduct product, string versionNumber, bool subscribeToEmails, string machineName, byte[] hashedText)
        {
            return Channel.StartEvaluation(userAccount, product, versionNumber, subscribeToEmails, machineName, hashedText);
        }

        public EvaluationResponse ExtendEvaluation(UserAccount userAccount, MapSuiteProduct product, string versionNumber, int daysLeft, bool alreadyExtended, string machineName, byte[] hashedText)
        {
            return Channel.ExtendEvaluation(userAccount, product, versionNumber, daysLeft, alreadyExtended, machineName, hashedText);
        }

        public ActionResponse ActivatedProduct(System.Guid accountId, System.Guid productId, string version, string serialNumber, string machineName, byte[] hashedText)
        {
            return Channel.ActivatedProduct(accountId, productId, version, serialNumber, machineName, hashedText);
        }

        public ActionResponse DeactivatedProduct(System.Guid accountId, System.Guid productId, string version, string serialNumber, string machineName, byte[] hashedText)
        {
            return Channel.DeactivatedProduct(accountId, productId, version, serialNumber, machineName, hashedText);
        }

        public ActivationHistory[] GetActivationHistoryForProduct(System.Guid accountId, System.Guid productId, string activationKey)
        {
            return Channel.GetActivationHistoryForProduct(accountId, productId, activationKey);
        }

        public ActionResponse CreateRedistributionEncryption(System.Guid accountId, System.Guid productId, string version, string serialNumber, string appName)
        {
            return Channel.CreateRedistributionEncryption(accountId, productId, version, serialNumber, appName);
        }

        public ActionResponse ActivatedProductionServer(System.Guid accountId, System.Guid productId, string version, string serialNumber, string machineName, byte[] hashedText)
        {
            return Channel.ActivatedProductionServer(accountId, productId, version, serialNumber, machineName, hashedText);
        }

        public ActionResponse DeactivatedProductionServer(System.Guid accountId, System.Guid productId, string version, string serialNumber, string machineName, byte[] hashedText)
        {
            return Channel.DeactivatedProductionServer(accountId, productId, version, serialNumber, machineName, hashedText);
        }

        public ActionResponse CreateDeploymentTestServerEncryption(System.Guid accountId, System.Guid productId, string version, string serialNumber, string machineName)
        {
            return Channel.CreateDeploymentTestServerEncryption(accountId, productId, version, serialNumber, machineName);
        }
    }
}
