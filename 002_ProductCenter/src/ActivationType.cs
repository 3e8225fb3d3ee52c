/*
 * Names license actions: starting or extending evaluation, and full or server activation changes.
 */
namespace DalreNia.MapSuite.ProductCenter
{
    enum ActivationType
    {
        StartEvaluation,
        ExtendEvaluation,
        FullActivation,
        FullDeactivation,
        ServerActivation,
        ServerDeactivation
    }
}
