/*
 * Describes one licensed product and derives its status from the license type and expiry date.
 * ProductStatus is not stored: it is computed on each read from Type, ExpiredDate, SerialNumber
 * and the current local time, so the same object can change status once the clock passes
 * ExpiredDate.
 */
using System;

namespace DalreNia.ProductCenter
{
    internal class MapSuiteFileLicenseProduct
    {
        public Guid ProductId { get; set; }
        public LicenseType Type { get; set; }
        public DateTime ExpiredDate { get; set; }
        public DateTime? SoftwareAssuranceExpirationDate { get; set; }
        public string Encrypted { get; set; }
        public string AssemblyEntryName { get; set; }
        public string AssemblyCallingName { get; set; }
        public MapSuiteRegistryEncryptor Product { get; set; }
        public Version Version { get; set; }
        public string SerialNumber { get; set; }
        public string Watermark { get; set; }
        public string ExpirationExceptionMessage { get; set; }

        public ProductStatus ProductStatus
        {
            get
            {
                // Installed is the fallback whenever Type matches none of the branches below.
                ProductStatus productStatus = ProductStatus.Installed;
                // Strict comparison, so an ExpiredDate equal to DateTime.Now counts as expired;
                // DateTime comparison ignores Kind.
                if (ExpiredDate > DateTime.Now)
                {
                    if (Type == LicenseType.FullPerpetual)
                    {
                        productStatus = ProductStatus.Activated;
                    }
                    else if (Type == LicenseType.FullSubscription)
                    {
                        productStatus = ProductStatus.Subscription;
                    }
                    else if (Type == LicenseType.Evaluation)
                    {
                        // With SerialNumber set, an unexpired evaluation counts as
                        // PendingActivation, e.g. Evaluation, expiring tomorrow, serial present
                        // gives PendingActivation; null or empty gives Evaluation.
                        productStatus = string.IsNullOrEmpty(SerialNumber) ? ProductStatus.Evaluation : ProductStatus.PendingActivation;
                    }
                }
                else
                {
                    if (Type == LicenseType.Evaluation)
                    {
                        productStatus = ProductStatus.EvaluationExpired;
                    }
                    else if (Type == LicenseType.FullSubscription || Type == LicenseType.FullPerpetual)
                    {
                        // Once expired, both full types give SubscriptionExpired, FullPerpetual
                        // included.
                        productStatus = ProductStatus.SubscriptionExpired;
                    }
                }

                return productStatus;
            }
        }
    }
}
