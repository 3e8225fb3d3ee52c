namespace DalreNia.ProductCenter.AccountServices {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="AccountServices.IAccountService")]
    public interface IAccountService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAccountService/Login", ReplyAction="http://tempuri.org/IAccountService/LoginResponse")]
        DalreNia.ProductCenter.AccountServices.UserAccount Login(string email, string hashedPassword, string versionNumber, string machineInformation);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAccountService/Login", ReplyAction="http://tempuri.org/IAccountService/LoginResponse")]
        System.Threading.Tasks.Task<DalreNia.ProductCenter.AccountServices.UserAccount> LoginAsync(string email, string hashedPassword, string versionNumber, string machineInformation);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAccountService/StartEvaluation", ReplyAction="http://tempuri.org/IAccountService/StartEvaluationResponse")]
        DalreNia.ProductCenter.AccountServices.EvaluationResponse StartEvaluation(DalreNia.ProductCenter.AccountServices.UserAccount userAccount, DalreNia.ProductCenter.AccountServices.MapSuiteProduct product, string versionNumber, bool subscribeToEmails, string machineName, byte[] hashedText);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAccountService/StartEvaluation", ReplyAction="http://tempuri.org/IAccountService/StartEvaluationResponse")]
        System.Threading.Tasks.Task<DalreNia.ProductCenter.AccountServices.EvaluationResponse> StartEvaluationAsync(DalreNia.ProductCenter.AccountServices.UserAccount userAccount, DalreNia.ProductCenter.AccountServices.MapSuiteProduct product, string versionNumber, bool subscribeToEmails, string machineName, byte[] hashedText);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAccountService/ExtendEvaluation", ReplyAction="http://tempuri.org/IAccountService/ExtendEvaluationResponse")]
        DalreNia.ProductCenter.AccountServices.EvaluationResponse ExtendEvaluation(DalreNia.ProductCenter.AccountServices.UserAccount userAccount, DalreNia.ProductCenter.AccountServices.MapSuiteProduct product, string versionNumber, int daysLeft, bool alreadyExtended, string machineName, byte[] hashedText);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAccountService/ExtendEvaluation", ReplyAction="http://tempuri.org/IAccountService/ExtendEvaluationResponse")]
        System.Threading.Tasks.Task<DalreNia.ProductCenter.AccountServices.EvaluationResponse> ExtendEvaluationAsync(DalreNia.ProductCenter.AccountServices.UserAccount userAccount, DalreNia.ProductCenter.AccountServices.MapSuiteProduct product, string versionNumber, int daysLeft, bool alreadyExtended, string machineName, byte[] hashedText);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAccountService/ActivatedProduct", ReplyAction="http://tempuri.org/IAccountService/ActivatedProductResponse")]
        DalreNia.ProductCenter.AccountServices.ActionResponse ActivatedProduct(System.Guid accountId, System.Guid productId, string version, string serialNumber, string machineName, byte[] hashedText);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAccountService/ActivatedProduct", ReplyAction="http://tempuri.org/IAccountService/ActivatedProductResponse")]
        System.Threading.Tasks.Task<DalreNia.ProductCenter.AccountServices.ActionResponse> ActivatedProductAsync(System.Guid accountId, System.Guid productId, string version, string serialNumber, string machineName, byte[] hashedText);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAccountService/DeactivatedProduct", ReplyAction="http://tempuri.org/IAccountService/DeactivatedProductResponse")]
        DalreNia.ProductCenter.AccountServices.ActionResponse DeactivatedProduct(System.Guid accountId, System.Guid productId, string version, string serialNumber, string machineName, byte[] hashedText);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAccountService/DeactivatedProduct", ReplyAction="http://tempuri.org/IAccountService/DeactivatedProductResponse")]
        System.Threading.Tasks.Task<DalreNia.ProductCenter.AccountServices.ActionResponse> DeactivatedProductAsync(System.Guid accountId, System.Guid productId, string version, string serialNumber, string machineName, byte[] hashedText);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAccountService/GetActivationHistoryForProduct", ReplyAction="http://tempuri.org/IAccountService/GetActivationHistoryForProductResponse")]
        DalreNia.ProductCenter.AccountServices.ActivationHistory[] GetActivationHistoryForProduct(System.Guid accountId, System.Guid productId, string activationKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAccountService/GetActivationHistoryForProduct", ReplyAction="http://tempuri.org/IAccountService/GetActivationHistoryForProductResponse")]
        System.Threading.Tasks.Task<DalreNia.ProductCenter.AccountServices.ActivationHistory[]> GetActivationHistoryForProductAsync(System.Guid accountId, System.Guid productId, string activationKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAccountService/GetProductsList", ReplyAction="http://tempuri.org/IAccountService/GetProductsListResponse")]
        string[] GetProductsList();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAccountService/GetProductsList", ReplyAction="http://tempuri.org/IAccountService/GetProductsListResponse")]
        System.Threading.Tasks.Task<string[]> GetProductsListAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAccountService/GetDailyBuilds", ReplyAction="http://tempuri.org/IAccountService/GetDailyBuildsResponse")]
        DalreNia.ProductCenter.AccountServices.ProductDailyBuild[] GetDailyBuilds(System.Guid userId, string version);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAccountService/GetDailyBuilds", ReplyAction="http://tempuri.org/IAccountService/GetDailyBuildsResponse")]
        System.Threading.Tasks.Task<DalreNia.ProductCenter.AccountServices.ProductDailyBuild[]> GetDailyBuildsAsync(System.Guid userId, string version);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAccountService/CreateRedistributionEncryption", ReplyAction="http://tempuri.org/IAccountService/CreateRedistributionEncryptionResponse")]
        DalreNia.ProductCenter.AccountServices.ActionResponse CreateRedistributionEncryption(System.Guid accountId, System.Guid productId, string version, string serialNumber, string appName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAccountService/CreateRedistributionEncryption", ReplyAction="http://tempuri.org/IAccountService/CreateRedistributionEncryptionResponse")]
        System.Threading.Tasks.Task<DalreNia.ProductCenter.AccountServices.ActionResponse> CreateRedistributionEncryptionAsync(System.Guid accountId, System.Guid productId, string version, string serialNumber, string appName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAccountService/ActivatedProductionServer", ReplyAction="http://tempuri.org/IAccountService/ActivatedProductionServerResponse")]
        DalreNia.ProductCenter.AccountServices.ActionResponse ActivatedProductionServer(System.Guid accountId, System.Guid productId, string version, string serialNumber, string machineName, byte[] hashedText);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAccountService/ActivatedProductionServer", ReplyAction="http://tempuri.org/IAccountService/ActivatedProductionServerResponse")]
        System.Threading.Tasks.Task<DalreNia.ProductCenter.AccountServices.ActionResponse> ActivatedProductionServerAsync(System.Guid accountId, System.Guid productId, string version, string serialNumber, string machineName, byte[] hashedText);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAccountService/DeactivatedProductionServer", ReplyAction="http://tempuri.org/IAccountService/DeactivatedProductionServerResponse")]
        DalreNia.ProductCenter.AccountServices.ActionResponse DeactivatedProductionServer(System.Guid accountId, System.Guid productId, string version, string serialNumber, string machineName, byte[] hashedText);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAccountService/DeactivatedProductionServer", ReplyAction="http://tempuri.org/IAccountService/DeactivatedProductionServerResponse")]
        System.Threading.Tasks.Task<DalreNia.ProductCenter.AccountServices.ActionResponse> DeactivatedProductionServerAsync(System.Guid accountId, System.Guid productId, string version, string serialNumber, string machineName, byte[] hashedText);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAccountService/CreateDeploymentTestServerEncryption", ReplyAction="http://tempuri.org/IAccountService/CreateDeploymentTestServerEncryptionResponse")]
        DalreNia.ProductCenter.AccountServices.ActionResponse CreateDeploymentTestServerEncryption(System.Guid accountId, System.Guid productId, string version, string serialNumber, string machineName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAccountService/CreateDeploymentTestServerEncryption", ReplyAction="http://tempuri.org/IAccountService/CreateDeploymentTestServerEncryptionResponse")]
        System.Threading.Tasks.Task<DalreNia.ProductCenter.AccountServices.ActionResponse> CreateDeploymentTestServerEncryptionAsync(System.Guid accountId, System.Guid productId, string version, string serialNumber, string machineName);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PurchaseType", Namespace="http://schemas.datacontract.org/2004/07/MapSuiteAccountService.Mode")]
    public enum PurchaseType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Evaluation = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Purchased = 1,
    }
}
