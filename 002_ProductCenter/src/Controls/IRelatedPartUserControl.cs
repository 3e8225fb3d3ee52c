/*
 * Contract for user controls that carry a settable ProductRelatedPart.
 */
namespace DalreNia.MapSuite.ProductCenter
{
    internal interface IRelatedPartUserControl
    {
        ProductRelatedPart RelatedPart { get; set; }
    }
}
