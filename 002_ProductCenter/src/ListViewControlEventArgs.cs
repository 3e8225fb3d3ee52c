/*
 * Two small carriers for event data: one holds a search pattern that defaults to an empty string,
 * the other an item index that defaults to 0, which MsListViewToolStrip passes to SelectedItem
 * handlers.
 */
namespace DalreNia.MapSuite.ProductCenter
{
    internal class ListViewSearchBarEventArgs
    {
        private string searchPattern;

        public string SearchPattern
        {
            get { return searchPattern; }
            set { searchPattern = value; }
        }

        public ListViewSearchBarEventArgs()
            : this(string.Empty)
        { }

        public ListViewSearchBarEventArgs(string searchPattern)
        {
            this.searchPattern = searchPattern;
        }
    }

    internal class ListViewToolStripEventArgs
    {
        private int itemIndex;

        public int ItemIndex
        {
            get { return itemIndex; }
            set { itemIndex = value; }
        }

        public ListViewToolStripEventArgs()
            : this(0)
        { }

        public ListViewToolStripEventArgs(int itemIndex)
        {
            this.itemIndex = itemIndex;
        }
    }
}
