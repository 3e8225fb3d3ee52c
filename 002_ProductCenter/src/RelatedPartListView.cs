/*
 * Shows one related-part list as a toolbar, holding a paging navigator and a search box, above a
 * scrollable panel of item controls. Assigning RelatedPart builds a navigation source that splits
 * the items into pages, once for the first category and once for each item CategoryId, and gives
 * it to the navigator. Each CategoryChanged from the navigator swaps in a new ListViewContent
 * filled with that page's items, reusing controls cached by ItemGuid in the shared
 * itemControlDict. A search filters the current category's pages by title or description, pages
 * the matches into the navigator's search source and turns on search mode, which raises
 * CategoryChanged again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Image = System.Drawing.Image;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class RelatedPartListView : UserControl
    {
        private string productName;
        private string relatedPartName;
        private ProductRelatedListSubPart relatedPart;
        private FileDataCache dataCache;
        /// <summary>
        /// Shared cache of item controls keyed by ItemGuid. Entries outlive page and category
        /// changes and are moved into each new content control.
        /// </summary>
        private Dictionary<string, Control> itemControlDict;

        private int toolBarHeight;
        private int searchBarWidth;

        private PictureBox pnlToolBar;
        private ListViewNavigation lvnToolBar;
        private ListViewSearchBar lvsToolBar;
        private MsScrollAblePanel pnlContent;

        public RelatedPartListView(string productName, string relatedPartName, FileDataCache dataCache, Dictionary<string, Control> itemControlDict)
        {
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.CacheText, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.BackColor = System.Drawing.Color.Transparent;

            this.productName = productName;
            this.relatedPartName = relatedPartName;
            this.relatedPart = null;
            this.dataCache = dataCache;
            this.itemControlDict = itemControlDict;

            this.toolBarHeight = 70;
            this.searchBarWidth = 320;

            InitializeComponent();
        }

        public ProductRelatedListSubPart RelatedPart
        {
            get { return relatedPart; }
            set
            {
                // A null value is stored, but RefreshComponent then returns early, so the previous
                // toolbar and content stay as they were.
                relatedPart = value;
                RefreshComponent();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                lvsToolBar.Dispose();
                lvnToolBar.Dispose();
                pnlToolBar.Dispose();
                pnlContent.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            pnlContent = new MsScrollAblePanel();
            pnlContent.Name = "pnlContent";
            pnlContent.BackColor = System.Drawing.Color.Transparent;
            pnlContent.Dock = DockStyle.Fill;
            this.Controls.Add(pnlContent);

            pnlToolBar = new PictureBox();
            pnlToolBar.Name = "pnlToolBar";
            pnlToolBar.BackColor = System.Drawing.Color.Transparent;
            pnlToolBar.Height = toolBarHeight;
            pnlToolBar.Dock = DockStyle.Top;
            this.Controls.Add(pnlToolBar);

            lvsToolBar = new ListViewSearchBar();
            lvsToolBar.Name = "lvsToolBar";
            lvsToolBar.Width = searchBarWidth;
            lvsToolBar.Dock = DockStyle.Right;
            lvsToolBar.Searching += LvsToolBar_Searching;
            pnlToolBar.Controls.Add(lvsToolBar);

            lvnToolBar = new ListViewNavigation();
            lvnToolBar.Name = "lvnToolBar";
            lvnToolBar.Dock = DockStyle.Fill;
            lvnToolBar.CategoryChanged += LvnToolBar_CategoryChanged;
            pnlToolBar.Controls.Add(lvnToolBar);
        }

        private void LvsToolBar_Searching(object sender, ListViewSearchBarEventArgs e)
        {
            // Only the current category of the main source is searched, never earlier results, so
            // each pattern starts from the full category. Each page entry is cast to a list of
            // items.
            List<object> currentDatas = lvnToolBar.DataSource.GetPageData(lvnToolBar.CurrentCategoryIndex);
            List<ProductRelatedListItem> searchItems = new List<ProductRelatedListItem>();
            foreach (object objData in currentDatas)
            {
                searchItems.AddRange(GetSearchItems(objData as List<ProductRelatedListItem>, e.SearchPattern));
            }

            // Old results are cleared first so that repeated searches do not pile up pages.
            lvnToolBar.SearchDataSource.ClearData();
            foreach (List<ProductRelatedListItem> datas in GetPagesItems(searchItems, relatedPart.PageSize))
            {
                // GetPagesItems stores each page reversed, so this puts the matches back in the
                // order they were found.
                datas.Reverse();
                lvnToolBar.SearchDataSource.AddData(lvnToolBar.SearchDataSource.GetCategoryIndexes().First(), datas);
            }
            // Setting the flag moves to the first search page and refreshes the navigator, whose
            // CategoryChanged then fills the content panel with the results.
            lvnToolBar.EnableSearchDataSource = true;
        }

        private void LvnToolBar_CategoryChanged(object sender, ListViewNavigationEventArgs e)
        {
            while (pnlContent.InternalPanel.Controls.Count > 0)
            {
                // The items stay in itemControlDict for the next visit and call back into the content that created them,
                // so only a content that created none (no Tag) is disposed.
                Control oldContent = pnlContent.InternalPanel.Controls[0];
                // Clearing the children first detaches the cached item controls, so that disposing
                // or dropping the old content does not take them with it.
                oldContent.Controls.Clear();
                pnlContent.InternalPanel.Controls.Remove(oldContent);
                if (oldContent.Tag == null)
                {
                    oldContent.Dispose();
                }
            }

            pnlContent.InternalPanel.Controls.Clear();
            pnlContent.InternalPanel.Controls.Add(new ListViewContent(productName, relatedPartName, dataCache)
            {
                Name = "lvcContent",
                Dock = DockStyle.Top,
            });

            List<ProductRelatedListItem> items = e.CurrentData as List<ProductRelatedListItem>;
            if (items != null)
            {
                ListViewContent content = pnlContent.InternalPanel.Controls["lvcContent"] as ListViewContent;
                int totalHeight = 0;
                foreach (ProductRelatedListItem item in items)
                {
                    int itemHeight = 0;
                    // Cached controls are moved into the new content, and only items seen for the
                    // first time are built by AddComponent. Tagging the content marks it as their
                    // creator, so the cleanup above does not dispose it.
                    if (itemControlDict.ContainsKey(item.ItemGuid))
                    {
                        content.Controls.Add(itemControlDict[item.ItemGuid]);
                        itemHeight = itemControlDict[item.ItemGuid].Height;
                    }
                    else
                    {
                        Control control = content.AddComponent(item);
                        itemControlDict.Add(item.ItemGuid, control);
                        content.Tag = itemControlDict;
                        itemHeight = control.Height;
                    }
                    totalHeight += itemHeight;
                }

                // Both heights are the sum of the item heights: items of 40, 60 and 50 px give
                // 150. Resources start loading only after every item is in place.
                pnlContent.InternalPanel.Height = content.Height = totalHeight;
                content.BeginLoadResources();
            }
        }

        private void RefreshComponent()
        {
            if (relatedPart == null)
            {
                return;
            }

            // With paging off the whole toolbar is hidden, search box included, whatever
            // IsSearchSupport says.
            if (relatedPart.IsPagging)
            {
                pnlToolBar.Enabled = true;
                pnlToolBar.Visible = true;
            }
            else
            {
                pnlToolBar.Enabled = false;
                pnlToolBar.Visible = false;
            }

            lvsToolBar.SearchPrefix = relatedPart.SearchPrefix;
            if (relatedPart.IsSearchSupport)
            {
                lvsToolBar.Enabled = true;
                lvsToolBar.Visible = true;
            }
            else
            {
                lvsToolBar.Enabled = false;
                lvsToolBar.Visible = false;
            }

            // The prefix is set before the source because the navigator's refresh does nothing
            // while its prefix is empty. Setting the source second runs the full refresh and fills
            // the content. If CategoryPrefix is empty, no content is shown at all.
            lvnToolBar.CategoryPrefix = relatedPart.CategoryPrefix;
            lvnToolBar.DataSource = GetNavigationDataSource(relatedPart);
            if (relatedPart.IsPagging)
            {
                lvnToolBar.Enabled = true;
                lvnToolBar.Visible = true;
            }
            else
            {
                lvnToolBar.Enabled = false;
                lvnToolBar.Visible = false;
            }
        }

        /// <summary>
        /// An empty pattern returns the input list itself, unfiltered. Otherwise Title is checked
        /// before Description, so each item is added at most once.
        /// </summary>
        private List<ProductRelatedListItem> GetSearchItems(List<ProductRelatedListItem> items, string searchPattern)
        {
            List<ProductRelatedListItem> searchItem = new List<ProductRelatedListItem>();
            if (string.IsNullOrEmpty(searchPattern))
            {
                return items;
            }

            foreach (ProductRelatedListItem item in items)
            {
                if (FastIndexOf(item.Title, searchPattern) > -1)
                {
                    searchItem.Add(item);
                }
                else if (FastIndexOf(item.Description, searchPattern) > -1)
                {
                    searchItem.Add(item);
                }
            }

            return searchItem;
        }

        /// <summary>
        /// Case-insensitive substring search that returns the first match index or -1. The pattern
        /// must be non-empty, which GetSearchItems ensures by returning early.
        /// </summary>
        private int FastIndexOf(string source, string pattern)
        {
            source = source.ToLowerInvariant();
            pattern = pattern.ToLowerInvariant();
            bool isFound;
            // This is the count of possible start positions: "banana" (6) with "na" (2) gives 5,
            // positions 0 to 4. A value below one means the pattern is longer than the source.
            int maxRightIndex = source.Length - pattern.Length + 1;

            if (maxRightIndex < 1)
            {
                return -1;
            }
            char ch1 = pattern[0];
            char ch2 = (pattern.Length > 1 ? pattern[1] : ' ');

            // Candidates are found by the first character, checked against the second, and then
            // the rest is compared from index 2. For "banana" and "na", IndexOf('n', 0, 5) gives 2
            // and source[3] is 'a', so 2 is returned.
            int idx = source.IndexOf(ch1, 0, maxRightIndex);
            while (idx != -1)
            {
                if ((pattern.Length > 1) && (source[idx + 1] != ch2))
                {
                    // The count maxRightIndex - idx - 1 keeps the next search inside the valid
                    // start positions after idx.
                    idx = source.IndexOf(ch1, (idx + 1), maxRightIndex - idx - 1);
                    continue;
                }
                isFound = true;
                for (int i = 2; i < pattern.Length; i++)
                {
                    if (source[idx + i] != pattern[i])
                    {
                        isFound = false;
                        break;
                    }
                }
                if (isFound)
                {
                    return idx;
                }
                idx = source.IndexOf(ch1, (idx + 1), maxRightIndex - idx - 1);
            }

            return -1;
        }

        private ListViewNavigationDataSource GetNavigationDataSource(ProductRelatedListSubPart subPart)
        {
            ListViewNavigationDataSource data = null;
            // With no categories, a single key "0" with an empty name is used, so the navigator
            // still has a first category to select.
            if (subPart.Categories.Count == 0)
            {
                data = new ListViewNavigationDataSource(new Dictionary<string, string>() { { "0", string.Empty } });
            }
            else
            {
                data = new ListViewNavigationDataSource(subPart.Categories);
            }

            // The first category, or "0", gets pages of every item, and each CategoryId then gets
            // pages of only its own items. With PageSize 2, items A, B and C add [B, A] and [C] to
            // the first category.
            foreach (List<ProductRelatedListItem> items in GetPagesItems(subPart.Items, subPart.PageSize))
            {
                if (subPart.Categories.Count == 0)
                {
                    data.AddData("0", items);
                }
                else
                {
                    data.AddData(subPart.Categories.Keys.ElementAt(0), items);
                }
            }

            // Each category list keeps the item order of subPart.Items until GetPagesItems
            // reverses it within each page.
            Dictionary<string, List<ProductRelatedListItem>> categoryDict = new Dictionary<string, List<ProductRelatedListItem>>();
            foreach (ProductRelatedListItem item in subPart.Items)
            {
                if (!categoryDict.ContainsKey(item.CategoryId))
                {
                    categoryDict.Add(item.CategoryId, new List<ProductRelatedListItem>());
                }
                categoryDict[item.CategoryId].Add(item);
            }
            foreach (KeyValuePair<string, List<ProductRelatedListItem>> item in categoryDict)
            {
                foreach (List<ProductRelatedListItem> items in GetPagesItems(item.Value, subPart.PageSize))
                {
                    data.AddData(item.Key, items);
                }
            }

            return data;
        }

        /// <summary>
        /// A new page is started when none exists or the last one has reached pageSize, and
        /// inserting at index 0 stores each page in reverse. Items A, B and C with pageSize 2 give
        /// [[B, A], [C]]. An empty list gives no pages, and a pageSize of 0 or less gives one item
        /// per page.
        /// </summary>
        private List<List<ProductRelatedListItem>> GetPagesItems(List<ProductRelatedListItem> items, int pageSize)
        {
            List<List<ProductRelatedListItem>> pagesItems = new List<List<ProductRelatedListItem>>();
            foreach (ProductRelatedListItem item in items)
            {
                if (pagesItems.Count == 0 || pagesItems.Last().Count >= pageSize)
                {
                    pagesItems.Add(new List<ProductRelatedListItem>());
                }
                pagesItems.Last().Insert(0, item);
            }
            return pagesItems;
        }
    }
}
