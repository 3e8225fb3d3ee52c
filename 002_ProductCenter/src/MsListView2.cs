/*
 * Lists the items of a code sample, project template or video part as stacked item controls in a
 * scrolling panel, with an optional category navigator and search bar above. Initialization
 * unpacks the argument array from the body view and keeps only the part's first sub part.
 * GetNavigationDataSource pages its items per category, and each CategoryChanged event fills the
 * panel with one page, reusing item controls from the shared dictionary. A search filters the
 * current category's pages by title or description, repages the hits into the navigator's search
 * source and switches to it. OnSizeChanged keeps the regions sized to the control.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class MsListView2 : MsBaseControl
    {
        #region Private Fields

        private string productName;
        private string relatedPartName;
        private ProductRelatedListSubPart relatedPart;
        private FileDataCache dataCache;
        private Dictionary<string, System.Windows.Forms.Control> itemControlDict;
        private MsListViewNavigation2 lvNavigation;
        private MsListViewSearchBar2 lvSearch;
        private MsScrollablePanel msapContent;

        #endregion Private Fields

        #region Public Constructors

        public MsListView2(object obj)
            : base(obj)
        { }
        #endregion Public Constructors

        #region Protected Methods

        protected override void Initialization(object obj)
        {
            base.Initialization();
            // Indexes 0 to 3 hold the part, product name, data cache and shared item-control
            // dictionary, in that order.
            object[] parameter = (obj as object[]);
            var relatedPart = (parameter[0] as ProductRelatedPart);
            productName = parameter[1].ToString();
            dataCache = parameter[2] as FileDataCache;
            itemControlDict = parameter[3] as Dictionary<string, System.Windows.Forms.Control>;

            // relatedPartName is passed to every item control; any other part type returns here
            // and leaves the view with no child controls.
            if (relatedPart is ProductCodeSamplePart)
            {
                this.relatedPartName = "CodeSamples";
            }
            else if (relatedPart is ProductProjectTemplatesPart)
            {
                this.relatedPartName = "ProjectTemplates";
            }
            else if (relatedPart is ProductVideosPart)
            {
                this.relatedPartName = "Videos";
            }
            else
            {
                return;
            }
            // Only the first sub part is shown, and only when it is a ProductRelatedListSubPart.
            this.relatedPart = (relatedPart.SubParts[0] as ProductRelatedListSubPart);
            if (this.relatedPart == null)
            {
                return;
            }
            msapContent = new MsScrollablePanel();

            // When paging, the content starts 70 pixels down, leaving room for the navigation and
            // search bars; otherwise it starts at the top.
            msapContent.FixedBounds = new System.Drawing.Rectangle(0, this.relatedPart.IsPagging ? 70 : 0, 100, 100);
            msapContent.ResetingChildControl += MsapContent_ResetingChildControl;
            this.Controls.Add(msapContent);
            lvNavigation = new MsListViewNavigation2();
            lvNavigation.BoundsFixedType = MsBoundsFixedType.FixedWidth | MsBoundsFixedType.FixedHeight;
            lvNavigation.FixedBounds = new System.Drawing.Rectangle(0, 0, 300, 70);
            lvNavigation.CategoryChanged += LvNavigation_CategoryChanged;
            lvNavigation.CategoryPrefix = this.relatedPart.CategoryPrefix;
            // The navigator gets its data even when it is not added, because search reads
            // lvNavigation.DataSource.
            lvNavigation.DataSource = GetNavigationDataSource(this.relatedPart);
            if (this.relatedPart.IsPagging) this.Controls.Add(lvNavigation);

            lvSearch = new MsListViewSearchBar2();
            lvSearch.BoundsFixedType = MsBoundsFixedType.FixedWidth | MsBoundsFixedType.FixedHeight;
            lvSearch.FixedBounds = new System.Drawing.Rectangle(550, 0, 320, 70);
            lvSearch.Searching += LvSearch_Searching;
            lvSearch.SearchPrefix = this.relatedPart.SearchPrefix;
            // Search is only offered together with paging.
            if (this.relatedPart.IsPagging && this.relatedPart.IsSearchSupport)
            {
                this.Controls.Add(lvSearch);
            }
        }

        /// <summary>
        /// Sets each child's width to the panel width less three spacings, keeping its height;
        /// width 800 and Spacing 10 give 770, and a narrow panel gives 0 rather than a negative
        /// width.
        /// </summary>
        private void MsapContent_ResetingChildControl(object sender, ChildControlResetEventArgs e)
        {
            int width = msapContent.Width - msapContent.Spacing * 3;
            if (width < 0) width = 0;
            e.ResetSize = new System.Drawing.Size(width, e.ResetSize.Height);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            lvNavigation.RefreshForce();

            // Right-aligns the 320-pixel search bar but never left of x = 550: width 1000 puts it
            // at 680, while width 700 would give 380 and is raised to 550.
            int x = this.Width - 320;
            if (x < 550) x = 550;
            lvSearch.FixedLocation = new System.Drawing.Point(x, lvSearch.FixedLocation.Y);
            lvSearch.SetBoundsToFixed();
            lvSearch.RefreshForce();

            // Content takes the full width, and the height below the 70-pixel bar when paging.
            msapContent.FixedSize = new System.Drawing.Size(this.Width, this.relatedPart.IsPagging ? this.Height - 70 : this.Height);

            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Returns the first position of pattern in source ignoring case, or -1. Both are
        /// lower-cased, then each start where the first character matches and the whole pattern
        /// still fits is tested: the second character first, the rest only if it matches.
        /// </summary>
        private int FastIndexOf(string source, string pattern)
        {
            source = source.ToLowerInvariant();
            pattern = pattern.ToLowerInvariant();

            bool isMatch;
            int srcLen, patternLen, pos, firstIndex, startIndex;
            char first, second;

            srcLen = source.Length;
            patternLen = pattern.Length;
            // pos counts the start positions with room for the pattern: source length 10 and
            // pattern length 3 give 8 (starts 0 to 7); a pattern longer than the source returns -1
            // at once.
            pos = srcLen - patternLen + 1;
            if (pos < 1) return -1;

            first = pattern[0];
            // For a one-character pattern, second is never compared, since the check below
            // requires a length above 1.
            second = pattern.Length > 1 ? pattern[1] : ' ';

            firstIndex = source.IndexOf(first, 0, pos);
            while (firstIndex != -1)
            {
                if (pattern.Length > 1 && source[firstIndex + 1] != second)
                {
                    firstIndex = source.IndexOf(first, firstIndex + 1, pos - firstIndex - 1);
                    continue;
                }
                if (patternLen > 2)
                {
                    startIndex = firstIndex + 1;
                    isMatch = true;

                    for (int i = 2; i < patternLen; i++)
                    {
                        if (source[firstIndex + i] != pattern[i])
                        {
                            isMatch = false;
                            break;
                        }
                    }

                    if (isMatch)
                    {
                        return firstIndex;
                    }
                    // Resumes the scan one past the failed start, still bounded by pos.
                    firstIndex = source.IndexOf(first, startIndex, pos - startIndex);
                }
                else
                {
                    return firstIndex;
                }
            }

            return -1;
        }

        /// <summary>
        /// A null or empty pattern returns the input list itself. Otherwise an item is added once
        /// if its title matches, and its description is only checked when the title does not.
        /// </summary>
        private List<ProductRelatedListItem> GetSearchItems(List<ProductRelatedListItem> items, string searchPattern)
        {
            var searchItems = new List<ProductRelatedListItem>();
            if (string.IsNullOrEmpty(searchPattern)) return items;
            foreach (ProductRelatedListItem item in items)
            {
                int count = FastIndexOf(item.Title, searchPattern);
                if (count > -1)
                {
                    searchItems.Add(item);
                    continue;
                }
                count = FastIndexOf(item.Description, searchPattern);
                if (count > -1)
                {
                    searchItems.Add(item);
                    continue;
                }
            }

            return searchItems;
        }

        private void LvSearch_Searching(object sender, ListViewSearchBarEventArgs e)
        {
            // Search covers only the pages of the category now selected in the navigator.
            List<object> items = this.lvNavigation.DataSource.GetPageData(lvNavigation.CurrentCategoryIndex);
            List<ProductRelatedListItem> searchItems = new List<ProductRelatedListItem>();
            foreach (object item in items)
            {
                searchItems.AddRange(this.GetSearchItems((item as List<ProductRelatedListItem>), e.SearchPattern));
            }

            // Earlier results are cleared, and all new pages go into the search source's first
            // category.
            this.lvNavigation.SearchDataSource.ClearData();
            foreach (List<ProductRelatedListItem> pagedItems in GetPagesItems(searchItems, this.relatedPart.PageSize))
            {
                // GetPagesItems fills each page back to front, so reversing puts the hits back in
                // the order they were found.
                pagedItems.Reverse();
                this.lvNavigation.SearchDataSource.AddData(this.lvNavigation.SearchDataSource.GetCategoryIndexes().First(), pagedItems);
            }

            this.lvNavigation.EnableSearchDataSource = true;
        }

        /// <summary>
        /// Refills the panel with the page carried by the event; data that is not an item list
        /// leaves the panel empty.
        /// </summary>
        private void LvNavigation_CategoryChanged(object sender, ListViewNavigationEventArgs e)
        {
            this.msapContent.ClearAllControls();
            List<ProductRelatedListItem> subItems = e.CurrentData as List<ProductRelatedListItem>;
            if (subItems == null)
            {
                return;
            }

            System.Drawing.Point fixedPoint = new System.Drawing.Point(0, 0);
            foreach (ProductRelatedListItem subItem in subItems)
            {
                MsListViewItem2 mltv;
                // Controls are reused by ItemGuid from the dictionary shared with other views, so
                // each item control is built, and its click handler attached, only once.
                if (itemControlDict.ContainsKey(subItem.ItemGuid))
                {
                    mltv = itemControlDict[subItem.ItemGuid] as MsListViewItem2;
                }
                else
                {
                    mltv = new MsListViewItem2(new object[] { subItem, dataCache, productName, relatedPartName });
                    itemControlDict.Add(subItem.ItemGuid, mltv);
                    // Clicking an item clears the selection of every other item in this panel.
                    mltv.Click += (sender2, e2) =>
                    {
                        foreach (var item in msapContent.Controls)
                        {
                            if (item != sender2)
                            {
                                (item as MsListViewItem2).ItemSelected = false;
                            }
                        }
                    };
                }

                mltv.FixedBounds = new System.Drawing.Rectangle(fixedPoint.X, fixedPoint.Y, 100, 165);

                msapContent.Controls.Add(mltv);
                msapContent.RefreshForce();
                // Items stack top to bottom, each starting where the previous one's height ends,
                // read after RefreshForce.
                fixedPoint.Y += mltv.Height;
            }
        }

        /// <summary>
        /// Builds the navigator source. First every item is paged into one category: the first one
        /// listed, or a single category keyed "0" when none are listed. Then items are grouped by
        /// CategoryId and each group is paged under its own key.
        /// </summary>
        private ListViewNavigationDataSource GetNavigationDataSource(ProductRelatedListSubPart subPart)
        {
            ListViewNavigationDataSource dataSource = new ListViewNavigationDataSource(subPart.Categories);
            if (subPart.Categories.Count == 0)
            {
                dataSource = new ListViewNavigationDataSource(new Dictionary<string, string>() { { "0", string.Empty } });
            }
            else
            {
                dataSource = new ListViewNavigationDataSource(subPart.Categories);
            }

            foreach (var groupItems in GetPagesItems(subPart.Items, subPart.PageSize))
            {
                if (subPart.Categories.Count == 0)
                {
                    dataSource.AddData("0", groupItems);
                }
                else
                {
                    dataSource.AddData(subPart.Categories.Keys.ElementAt(0), groupItems);
                }
            }

            // Groups keep the order in which their items appear in subPart.Items.
            Dictionary<string, List<ProductRelatedListItem>> categoryDict = new Dictionary<string, List<ProductRelatedListItem>>();

            foreach (var item in subPart.Items)
            {
                if (!categoryDict.ContainsKey(item.CategoryId))
                {
                    categoryDict.Add(item.CategoryId, new List<ProductRelatedListItem>());
                }
                categoryDict[item.CategoryId].Add(item);
            }

            foreach (var kvp in categoryDict)
            {
                foreach (var item in GetPagesItems(kvp.Value, subPart.PageSize))
                {
                    dataSource.AddData(kvp.Key, item);
                }
            }
            return dataSource;
        }

        /// <summary>
        /// Splits items into pages of at most pageSize, inserting each item at the front of its
        /// page: items A to E with page size 2 give [B, A], [D, C], [E]. A page size of 0 or less
        /// puts each item on its own page.
        /// </summary>
        private List<List<ProductRelatedListItem>> GetPagesItems(List<ProductRelatedListItem> items, int pageSize)
        {
            List<List<ProductRelatedListItem>> pagesItems = new List<List<ProductRelatedListItem>>();
            foreach (var item in items)
            {
                if (pagesItems.Count == 0 || pagesItems.Last().Count >= pageSize)
                {
                    pagesItems.Add(new List<ProductRelatedListItem>());
                }
                pagesItems.Last().Insert(0, item);
            }
            return pagesItems;
        }

        #endregion Protected Methods
    }
}
