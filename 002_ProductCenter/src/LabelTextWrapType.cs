/*
 * Chooses whether label text wraps at word or letter boundaries.
 */
namespace DalreNia.MapSuite.ProductCenter
{
    enum LabelTextWrapType
    {
        SplitByWord,
        SplitByLetter
    }
}
