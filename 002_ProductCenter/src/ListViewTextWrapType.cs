/*
 * Options for how list view text is split when wrapping: by word or by letter.
 */
namespace DalreNia.MapSuite.ProductCenter
{
    internal enum ListViewTextWrapType
    {
        SplitByWord,
        SplitByLetter
    }
}
