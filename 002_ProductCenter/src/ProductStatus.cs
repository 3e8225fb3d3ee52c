/*
 * Values are numbered from zero in declaration order, so Installed (0) is the default and
 * PendingActivation is 10.
 */
namespace DalreNia.MapSuite.ProductCenter
{
    /// <summary>
    /// Map Suite product status.
    /// </summary>
    public enum ProductStatus
    {
        Installed,
        Evaluation,
        Activated,
        ExtendedEvaluation,
        EvaluationExpired,
        ExtendEvaluationExpired,
        Subscription,
        SubscriptionExpired,
        Purchased,
        DeploymentTestServer,
        PendingActivation,
    }
}
