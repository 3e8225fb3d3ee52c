/*
 * Contract for controls that reload their elements and take product status updates with a token.
 */
namespace DalreNia.MapSuite.ProductCenter
{
    internal interface IUiNotified
    {
        bool Reloaded { get; }

        void ReloadElements();

        void UpdateStatus(MapSuiteProduct product, string token);
    }
}
