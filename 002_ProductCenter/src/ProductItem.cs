/*
 * Turns a product's licence status into user-facing text: a detailed description taken from
 * resources and the label for the next action. Both properties fetch the installation record
 * lazily on first use, using the global user and default version, and then reuse it.
 */
using System;
using DalreNia.MapSuite.ProductCenter.Properties;
namespace DalreNia.MapSuite.ProductCenter
{
    internal class ProductItem
    {
        /// <summary>
        /// The setter is private, so the record is assigned only by the lazy lookups below; once
        /// set it is never refreshed, and a later status change is not reflected by this instance.
        /// </summary>
        public InstallationEntity Installation { get; private set; }

        public Guid Id { get; set; }

        public string Name { get; set; }

        public string StatusDescription
        {
            get
            {
                if (Installation == null)
                {
                    // Both getters repeat this lookup, so whichever one is read first fills the
                    // shared record for the other.
                    Installation = MapSuiteFileLicenseActivator.Installer.GetProductInstallationStatus(GlobalSettings.Instance.User, Id, GlobalSettings.Instance.DefaultVersion);
                }

                switch (Installation.Status)
                {
                    case ProductStatus.Installed:
                        return Resources.EvaluatingStatusDetailDescriptionForInstalled;
                    case ProductStatus.Purchased:
                        return Resources.HaveLicenseActivateDetailDescription;
                    case ProductStatus.Activated:
                        return Resources.ActivatedStatusDetailDescription;
                    case ProductStatus.Subscription:
                        // Days left are queried on every read and not cached, unlike the
                        // installation record; the count is inserted into the resource format
                        // string.
                        return string.Format(Resources.SubsriptionStatusDetailDescription, MapSuiteFileLicenseActivator.Installer.GetSubscriptionDaysLeft(Id, GlobalSettings.Instance.DefaultVersion));
                    case ProductStatus.SubscriptionExpired:
                        return Resources.SubscriptionExpiredStatusDetailDescription;
                    case ProductStatus.Evaluation:
                    case ProductStatus.ExtendedEvaluation:
                        // Evaluation and ExtendedEvaluation share one description, filled with the
                        // evaluation days left.
                        return string.Format(Resources.EvaluatingStatusDetailDescription, MapSuiteFileLicenseActivator.Installer.GetEvaluationDaysLeft(Id, GlobalSettings.Instance.DefaultVersion));
                    case ProductStatus.EvaluationExpired:
                        return Resources.EvaluationExpiredStatusDetailDescription;
                    case ProductStatus.ExtendEvaluationExpired:
                        return Resources.ExpiredStatusDetailDescription;
                    // A status not listed here yields an empty string rather than an error.
                    default:
                        return string.Empty;
                }
            }
        }

        public string NextStatusText
        {
            get
            {
                if (Installation == null)
                {
                    Installation = MapSuiteFileLicenseActivator.Installer.GetProductInstallationStatus(GlobalSettings.Instance.User, Id, GlobalSettings.Instance.DefaultVersion);
                }

                // For example, Installed maps to Start Evaluation; Purchased and every evaluating
                // or expired state map to Activate License; Activated and Subscription map to
                // Deactivate License.
                switch (Installation.Status)
                {
                    case ProductStatus.Activated:
                    case ProductStatus.Subscription:
                        return "Deactivate License";
                    case ProductStatus.Evaluation:
                    case ProductStatus.ExtendedEvaluation:
                    case ProductStatus.EvaluationExpired:
                    case ProductStatus.ExtendEvaluationExpired:
                    case ProductStatus.SubscriptionExpired:
                        return "Activate License";
                    case ProductStatus.Installed:
                        return "Start Evaluation";
                    case ProductStatus.Purchased:
                        return "Activate License";
                    default:
                        return string.Empty;
                }
            }
        }
    }
}
