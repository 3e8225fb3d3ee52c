// Stand-in for the vendor's account service. Sign-in answers an account with no purchases (unpaid);
// the licence server is not rebuilt: every licence operation is refused.
using System;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text;
using DalreNia.ProductCenter.AccountServices;

namespace DalreNia.Stubs.VendorServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class AccountService : IAccountService
    {
        private const string refusal = "The licence server of this stand-in refuses every licence request.";

        public UserAccount Login(string email, string hashedPassword, string versionNumber, string machineInformation)
        {
            if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(hashedPassword))
            {
                return null;
            }

            using (var md5 = MD5.Create())
            {
                return new UserAccount()
                {
                    AccountID = new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(email.ToLowerInvariant()))),
                    Email = email,
                    PurchasedProducts = new PurchasedProduct[0],
                    EvaluationProducts = new EvaluationProduct[0]
                };
            }
        }

        public EvaluationResponse StartEvaluation(UserAccount userAccount, MapSuiteProduct product, string versionNumber, bool subscribeToEmails, string machineName, byte[] hashedText)
        {
            return new EvaluationResponse() { Message = refusal };
        }

        public EvaluationResponse ExtendEvaluation(UserAccount userAccount, MapSuiteProduct product, string versionNumber, int daysLeft, bool alreadyExtended, string machineName, byte[] hashedText)
        {
            return new EvaluationResponse() { Message = refusal };
        }

        public ActionResponse ActivatedProduct(Guid accountId, Guid productId, string version, string serialNumber, string machineName, byte[] hashedText)
        {
            return Refuse();
        }

        public ActionResponse DeactivatedProduct(Guid accountId, Guid productId, string version, string serialNumber, string machineName, byte[] hashedText)
        {
            return Refuse();
        }

        public ActivationHistory[] GetActivationHistoryForProduct(Guid accountId, Guid productId, string activationKey)
        {
            return new ActivationHistory[0];
        }

        public ActionResponse CreateRedistributionEncryption(Guid accountId, Guid productId, string version, string serialNumber, string appName)
        {
            return Refuse();
        }

        public ActionResponse ActivatedProductionServer(Guid accountId, Guid productId, string version, string serialNumber, string machineName, byte[] hashedText)
        {
            return Refuse();
        }

        public ActionResponse DeactivatedProductionServer(Guid accountId, Guid productId, string version, string serialNumber, string machineName, byte[] hashedText)
        {
            return Refuse();
        }

        public ActionResponse CreateDeploymentTestServerEncryption(Guid accountId, Guid productId, string version, string serialNumber, string machineName)
        {
            return Refuse();
        }

        private static ActionResponse Refuse()
        {
            return new ActionResponse() { Message = refusal };
        }
    }
}
