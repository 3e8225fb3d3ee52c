/*
 * A list panel for a product's code samples, project templates or videos, built from one object
 * array holding the part, product name, file cache and a shared GUID-to-control map. Items are
 * split into pages once, under the first category and again under each item's own category, and
 * handed to a navigation bar. Choosing a category or page clears the scrollable panel and stacks
 * that page's item controls down it, reusing controls already in the shared map. A search filters
 * the current category's pages and reloads the navigation bar's search source with the re-paged
 * matches.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    class MsListView : MsBaseControl
    {
        private string productName;
        private string relatedPartName;
        private ProductRelatedListSubPart relatedPart;
        private FileDataCache dataCache;
        private Dictionary<string, Control> itemControlDict;

        private MsListViewNavigation lvNavigation;
        private MsListViewSearchBar lvSearch;
        private MsScrollablePanel msapContent;

        public MsListView(object obj) : base(obj)
        {

        }

        /// <summary>
        /// Expects the array in the order part, product name, cache, control map. Part types other
        /// than the three listed, or a first sub-part that is not a list sub-part, return before
        /// any child control is created.
        /// </summary>
        protected override void Initialization(object obj)
        {
            base.Initialization();

            object[] objects = obj as object[];
            ProductRelatedPart part = objects[0] as ProductRelatedPart;
            productName = objects[1].ToString();
            dataCache = objects[2] as FileDataCache;
            itemControlDict = objects[3] as Dictionary<string, Control>;

            if (part is ProductCodeSamplePart)
            {
                relatedPartName = "CodeSamples";
            }
            else if (part is ProductProjectTemplatesPart)
            {
                relatedPartName = "ProjectTemplates";
            }
            else if (part is ProductVideosPart)
            {
                relatedPartName = "Videos";
            }
            else
            {
                return;
            }

            relatedPart = part.SubParts[0] as ProductRelatedListSubPart;
            if (relatedPart == null)
            {
                return;
            }

            msapContent = new MsScrollablePanel();
            // The content panel starts 70 pixels down when paging is on, leaving room for the
            // navigation and search bars across the top.
            msapContent.FixedBounds = new Rectangle(0, relatedPart.IsPagging ? 70 : 0, 100, 100);
            msapContent.ResetingChildControl += MsapContent_ResetingChildControl;
            Controls.Add(msapContent);

            lvNavigation = new MsListViewNavigation();
            lvNavigation.BoundsFixedType = MsBoundsFixedType.FixedLeftTop;
            lvNavigation.FixedBounds = new Rectangle(0, 0, 300, 70);
            lvNavigation.CategoryChanged += LvNavigation_CategoryChanged;
            lvNavigation.CategoryPrefix = relatedPart.CategoryPrefix;
            lvNavigation.DataSource = GetNavigationDataSource(relatedPart);
            if (relatedPart.IsPagging)
            {
                Controls.Add(lvNavigation);
            }

            lvSearch = new MsListViewSearchBar();
            lvSearch.BoundsFixedType = MsBoundsFixedType.FixedLeftTop;
            lvSearch.FixedBounds = new Rectangle(550, 0, 320, 70);
            lvSearch.Searching += LvSearch_Searching;
            lvSearch.SearchPrefix = relatedPart.SearchPrefix;
            if (relatedPart.IsPagging && relatedPart.IsSearchSupport)
            {
                Controls.Add(lvSearch);
            }
        }

        /// <summary>
        /// Fits each child to the panel width minus three spacings, floored at zero; a panel 800
        /// wide with spacing 10 gives children 770 wide.
        /// </summary>
        private void MsapContent_ResetingChildControl(object sender, ChildControlResetEventArgs e)
        {
            var width = msapContent.Width - msapContent.Spacing * 3;
            if (width < 0)
            {
                width = 0;
            }
            e.ResetSize = new Size(width, e.ResetSize.Height);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            lvNavigation.RefreshForce();

            // The search bar stays against the right edge but never left of 550: a width of 1000
            // puts it at 680, and a width of 700 would give 380, which is raised to 550.
            var x = Width - 320;
            if (x < 550)
            {
                x = 550;
            }
            lvSearch.FixedLocation = new Point(x, lvSearch.FixedLocation.Y);
            lvSearch.SetBoundsToFixed();
            lvSearch.RefreshForce();

            msapContent.FixedSize = new Size(Width, relatedPart.IsPagging ? Height - 70 : Height);

            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Case-insensitive search that returns the first start index of the pattern, or -1. It
        /// finds candidate starts by the first character, rejects them on the second, then checks
        /// the rest from index 2; "ap" in "Maps" returns 1. Callers must not pass an empty pattern,
        /// because the first character is read without a check.
        /// </summary>
        private int FastIndexOf(string source, string pattern)
        {
            source = source.ToLowerInvariant();
            pattern = pattern.ToLowerInvariant();

            bool foundUnmatch;

            var sourceLength = source.Length;
            var patternLength = pattern.Length;

            // The number of positions where the pattern can still fit; every IndexOf below ends
            // its search before this bound, so the reads at result + i stay inside the source.
            var lengthDif = sourceLength - patternLength + 1;
            if (lengthDif < 1)
            {
                return -1;
            }

            var patternStart = pattern[0];
            var patternEnd = pattern.Length > 1 ? pattern[1] : ' ';

            var result = source.IndexOf(patternStart, 0, lengthDif);
            while (result != -1)
            {
                if (pattern.Length > 1 && source[result + 1] != patternEnd)
                {
                    // The prefix increment runs before the count is computed, so the search
                    // resumes one past the rejected start and still stops at lengthDif.
                    result = source.IndexOf(patternStart, ++result, lengthDif - result);
                    continue;
                }

                // Stays true only if every character from index 2 on matches at this start.
                foundUnmatch = true;
                for (int i = 2; i < pattern.Length; i++)
                {
                    if (source[result + i] != pattern[i])
                    {
                        foundUnmatch = false;
                        break;
                    }
                }
                if (foundUnmatch)
                {
                    return result;
                }
                result = source.IndexOf(patternStart, ++result, lengthDif - result);
            }

            return -1;
        }

        /// <summary>
        /// An item is kept when its title or its description contains the pattern, and is added
        /// once even if both match. A null or empty pattern returns the input list itself, not a
        /// copy.
        /// </summary>
        private List<ProductRelatedListItem> GetSearchItems(List<ProductRelatedListItem> items, string searchPattern)
        {
            var result = new List<ProductRelatedListItem>();
            if (string.IsNullOrEmpty(searchPattern))
            {
                return items;
            }
            foreach (var i in items)
            {
                if (FastIndexOf(i.Title, searchPattern) > -1)
                {
                    result.Add(i);
                }
                else if (FastIndexOf(i.Description, searchPattern) > -1)
                {
                    result.Add(i);
                }
            }
            return result;
        }

        private void LvSearch_Searching(object sender, ListViewSearchBarEventArgs e)
        {
            // The current category's data is a list of pages, so each page is filtered and the
            // matches are joined in page order.
            var items = lvNavigation.DataSource.GetPageData(lvNavigation.CurrentCategoryIndex);
            List<ProductRelatedListItem> searchItems = new List<ProductRelatedListItem>();
            foreach (var i in items)
            {
                searchItems.AddRange(GetSearchItems(i as List<ProductRelatedListItem>, e.SearchPattern));
            }
            // Old results are cleared first so the new pages do not add to a previous search.
            lvNavigation.SearchDataSource.ClearData();
            foreach (var item in GetPagesItems(searchItems, relatedPart.PageSize))
            {
                // GetPagesItems builds each page backwards, so reversing it restores the order of
                // the matches.
                item.Reverse();
                lvNavigation.SearchDataSource.AddData(lvNavigation.SearchDataSource.GetCategoryIndexes().First(), item);
            }
            lvNavigation.EnableSearchDataSource = true;
        }

        private void LvNavigation_CategoryChanged(object sender, ListViewNavigationEventArgs e)
        {
            // The panel is cleared even when the new data is not an item list, which leaves it
            // empty.
            msapContent.ClearAllControls();

            var currentData = e.CurrentData as List<ProductRelatedListItem>;
            if (currentData == null)
            {
                return;
            }

            Point controlLocation = new Point(0, 0);
            foreach (var i in currentData)
            {
                MsListViewItem item;
                // Controls are cached by item GUID in the map shared with the caller, so paging
                // back shows the same control instances instead of new ones.
                if (itemControlDict.ContainsKey(i.ItemGuid))
                {
                    item = itemControlDict[i.ItemGuid] as MsListViewItem;
                }
                else
                {
                    item = new MsListViewItem(new object[] { i, dataCache, productName, relatedPartName });
                    itemControlDict.Add(i.ItemGuid, item);
                    // Clicking an item clears the selection of every other item in the panel.
                    item.Click += (sender2, e2) =>
                    {
                        foreach (object c in msapContent.Controls)
                        {
                            if (c != sender2)
                            {
                                (c as MsListViewItem).ItemSelected = false;
                            }
                        }
                    };
                }
                item.FixedBounds = new Rectangle(controlLocation.X, controlLocation.Y, 100, 165);
                msapContent.Controls.Add(item);
                msapContent.RefreshForce();

                // Items are stacked in one column, each below the previous one by its actual
                // height.
                controlLocation.Y += item.Height;
            }
        }

        private ListViewNavigationDataSource GetNavigationDataSource(ProductRelatedListSubPart subPart)
        {
            ListViewNavigationDataSource result = new ListViewNavigationDataSource(subPart.Categories);

            // Without categories a single key "0" with an empty name is used, so every item still
            // has a category to be paged under.
            if (subPart.Categories.Count == 0)
            {
                result = new ListViewNavigationDataSource(new Dictionary<string, string>() { { "0", string.Empty } });
            }
            else
            {
                result = new ListViewNavigationDataSource(subPart.Categories);
            }

            // All items are first paged under the first category key (or "0"), so that category
            // lists everything.
            foreach (var pageData in GetPagesItems(subPart.Items, subPart.PageSize))
            {
                if (subPart.Categories.Count == 0)
                {
                    result.AddData("0", pageData);
                }
                else
                {
                    result.AddData(subPart.Categories.Keys.ElementAt(0), pageData);
                }
            }

            // Items are then grouped by their CategoryId and each group is paged under its own
            // key.
            var itemDict = new Dictionary<string, List<ProductRelatedListItem>>();
            foreach (var i in subPart.Items)
            {
                if (!itemDict.ContainsKey(i.CategoryId))
                {
                    itemDict.Add(i.CategoryId, new List<ProductRelatedListItem>());
                }
                itemDict[i.CategoryId].Add(i);
            }
            foreach (var kv in itemDict)
            {
                foreach (var pageData in GetPagesItems(kv.Value, subPart.PageSize))
                {
                    result.AddData(kv.Key, pageData);
                }
            }

            return result;
        }

        /// <summary>
        /// Splits items into pages of at most pageSize, starting a new page when the last one is
        /// full. Each item is inserted at the front, so pages come out reversed: A, B, C with size
        /// 2 gives [B, A] and [C]. A page size of zero or less puts every item on its own page, and
        /// no items gives no pages.
        /// </summary>
        private List<List<ProductRelatedListItem>> GetPagesItems(List<ProductRelatedListItem> items, int pageSize)
        {
            var pagesItems = new List<List<ProductRelatedListItem>>();
            foreach (var i in items)
            {
                if (pagesItems.Count == 0 || pagesItems.Last().Count >= pageSize)
                {
                    pagesItems.Add(new List<ProductRelatedListItem>());
                }
                pagesItems.Last().Insert(0, i);
            }
            return pagesItems;
        }
    }
}
