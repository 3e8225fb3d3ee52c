/*
 * Declares internal enums that classify how samples are launched, product platforms, sales
 * categories, license activation states, operating systems, and message box buttons and icons.
 */
namespace DalreNia.MapSuite.ProductCenter
{
    internal enum SampleLaunchType
    {
        Unknown,
        Wiki,
        Github,
        Gitlab,
        SecureZip,
        FreeZip
    }

    internal enum ProductPlatforms
    {
        Desktop,
        Web,
        Mobile,
        /// <summary>
        /// Unknown is fourth, so it has the value 3, and a default ProductPlatforms value is
        /// Desktop, not Unknown.
        /// </summary>
        Unknown,
        Service
    }

    internal enum ProductSalesCategory
    {
        Purchase,
        FreeDownload,
        Advertisement
    }

    internal enum ProductLicenseActivationStatus
    {
        Installation,
        Purchased,
        Evaluation,
        EvaluationStarted,
        EvaluationExpired,
        PurchasedActivated,
        PurchasedExpired,
    }

    internal enum ProductOperationSystem
    {
        Windows,
        Linux,
        MacOSX
    }

    internal enum MsMessageBoxButtons
    {
        YesNo,
        OK
    }

    internal enum MsMessageBoxIcons
    {
        Error,
        Warning,
        Information,
        Question
    }
}
