/*
 * MsPanel subtype with no added behavior; it draws the same four borders.
 */
namespace DalreNia.MapSuite.ProductCenter
{
    internal class MsTabPanel : MsPanel
    {
    }
}
