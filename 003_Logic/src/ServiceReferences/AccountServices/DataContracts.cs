using System;
using System.Runtime.Serialization;

#if PRODUCT_CENTER_WINDOW
namespace DalreNia.MapSuite.ProductCenter.AccountServices
#else
namespace DalreNia.ProductCenter.AccountServices
#endif
{
    [DataContract(Name = "UserAccount", Namespace = "http://schemas.datacontract.org/2004/07/MapSuiteAccountService.Mode")]
    public class UserAccount
    {
        [DataMember]
        public Guid AccountID { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public PurchasedProduct[] PurchasedProducts { get; set; }

        [DataMember]
        public EvaluationProduct[] EvaluationProducts { get; set; }
    }

    [DataContract(Name = "MapSuiteProduct", Namespace = "http://schemas.datacontract.org/2004/07/MapSuiteAccountService.Mode")]
    public class MapSuiteProduct
    {
        [DataMember]
        public Guid ProductId { get; set; }

        [DataMember]
        public bool? IsServerLicense { get; set; }

        [DataMember]
        public Guid? DeveloperProductId { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    [DataContract(Name = "PurchasedProduct", Namespace = "http://schemas.datacontract.org/2004/07/MapSuiteAccountService.Mode")]
    public class PurchasedProduct
    {
        [DataMember]
        public MapSuiteProduct Product { get; set; }

        [DataMember]
        public string SerialNumber { get; set; }

        [DataMember]
        public DateTime LicenseExpireDate { get; set; }

        [DataMember]
        public bool LicenseIsSubscription { get; set; }

        [DataMember]
        public string LicenseRegistryData { get; set; }

        [DataMember]
        public ActivationHistory[] ActivationHistories { get; set; }

        [DataMember]
        public bool ServerIsPurchased { get; set; }

        [DataMember]
        public int Licenses { get; set; }
    }

    [DataContract(Name = "EvaluationProduct", Namespace = "http://schemas.datacontract.org/2004/07/MapSuiteAccountService.Mode")]
    public class EvaluationProduct
    {
        [DataMember]
        public MapSuiteProduct Product { get; set; }

        [DataMember]
        public DateTime ExpireDate { get; set; }
    }

    [DataContract(Name = "ActivationHistory", Namespace = "http://schemas.datacontract.org/2004/07/MapSuiteAccountService.Mode")]
    public class ActivationHistory
    {
        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public DateTime ActivateDate { get; set; }

        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public string Action { get; set; }
    }

    [DataContract(Name = "ActionResponse", Namespace = "http://schemas.datacontract.org/2004/07/MapSuiteAccountService.Mode")]
    [KnownType(typeof(EvaluationResponse))]
    public class ActionResponse
    {
        [DataMember]
        public bool Succeeded { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public byte[] HashedText { get; set; }
    }

    [DataContract(Name = "EvaluationResponse", Namespace = "http://schemas.datacontract.org/2004/07/MapSuiteAccountService.Mode")]
    public class EvaluationResponse : ActionResponse
    {
    }

    [DataContract(Name = "ProductDailyBuild", Namespace = "http://schemas.datacontract.org/2004/07/MapSuiteAccountService.Mode")]
    public class ProductDailyBuild
    {
    }
}
