/*
 * Draws a paging bar made of a category drop-down and first, previous, next and last page buttons,
 * all placed as elements of one ListViewItem surface. A caller sets CategoryPrefix and DataSource,
 * and RefreshComponent does nothing until both are present. Each refresh lays out the
 * text-dependent positions again, rebuilds the drop-down items, repaints and raises
 * CategoryChanged with the current page's data. The state lives in currentCategoryIndex and
 * currentPage, while enableSearchDataSource switches page lookups to the single-category search
 * source. Button clicks go through SwitchPage and drop-down picks through
 * TspCategory_SelectedItem, and both end in RefreshComponent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class ListViewNavigation : UserControl
    {
        private ListViewNavigationDataSource dataSource;
        /// <summary>
        /// Holds search results under the one category key "search". Its pages are always read
        /// through its first category index, whatever currentCategoryIndex holds.
        /// </summary>
        private ListViewNavigationDataSource searchDataSource;
        private bool enableSearchDataSource;
        private string currentCategoryIndex;
        /// <summary>
        /// Reset to the active source's min page by the DataSource setter, the
        /// EnableSearchDataSource setter and a category pick, so it is not carried from one source
        /// or category to another.
        /// </summary>
        private int currentPage;

        private string categoryPrefix;

        private ListViewItem lviBase;

        private ListViewText lvtCategoryPrefix;
        private ListViewText lvtCategory;
        private ListViewImage lviCategory;
        private ListViewButton lvbCategory;
        private ListViewToolStrip tspCategory;

        private ListViewButton lvbPrevSection;
        private ListViewButton lvbPrevPage;

        private ListViewButton lvbNextPage;
        private ListViewButton lvbNextSection;

        private ListViewText lvtPrevSection;
        private ListViewText lvtPrevPage;

        private ListViewText lvtCurrentPage;

        private ListViewText lvtNextPage;
        private ListViewText lvtNextSection;

        public ListViewNavigation()
        {
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.CacheText, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.Opaque, false);

            BackColor = Color.Transparent;

            dataSource = null;
            // Created here and exposed without a setter, so SearchDataSource is never null;
            // callers refill this same instance.
            searchDataSource = new ListViewNavigationDataSource(new Dictionary<string, string>() { { "search", string.Empty } });
            enableSearchDataSource = false;
            currentCategoryIndex = string.Empty;
            currentPage = 1;

            categoryPrefix = string.Empty;

            InitializeComponent();
        }

        public ListViewNavigationDataSource DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                if (dataSource != null)
                {
                    enableSearchDataSource = false;
                    // First() throws on an empty category list, so an assigned source needs at
                    // least one category. Assigning also leaves search mode and starts at the
                    // first category's min page.
                    currentCategoryIndex = dataSource.GetCategoryIndexes().First();
                    currentPage = dataSource.GetMinPage(currentCategoryIndex);
                    RefreshComponent();
                }
            }
        }

        public ListViewNavigationDataSource SearchDataSource
        {
            get { return searchDataSource; }
        }

        public bool EnableSearchDataSource
        {
            get { return enableSearchDataSource; }
            set
            {
                enableSearchDataSource = value;
                // Entering search mode starts at the search source's first page. Leaving it
                // returns to the min page of the category that was active before, because
                // currentCategoryIndex is not changed while searching.
                if (enableSearchDataSource && searchDataSource != null)
                {
                    currentPage = searchDataSource.GetMinPage(searchDataSource.GetCategoryIndexes().First());
                }
                else if (!enableSearchDataSource && dataSource != null)
                {
                    currentPage = dataSource.GetMinPage(currentCategoryIndex);
                }
                RefreshComponent();
            }
        }

        public string CurrentCategoryIndex
        {
            get { return currentCategoryIndex; }
        }

        public int CurrentPage
        {
            get { return currentPage; }
        }

        public string CategoryPrefix
        {
            get { return categoryPrefix; }
            set
            {
                // Skipping an unchanged value avoids an extra refresh and an extra CategoryChanged
                // event.
                if (categoryPrefix == value)
                { return; }

                categoryPrefix = value;
                RefreshComponent();
            }
        }

        public event EventHandler<ListViewNavigationEventArgs> CategoryChanged;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                lviBase.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Raised on every refresh that gets past its guard, including plain page moves, so
        /// handlers receive the GetData result for the active source and page.
        /// </summary>
        protected virtual void OnCategoryChanged()
        {
            if (CategoryChanged != null)
            {
                CategoryChanged(this, new ListViewNavigationEventArgs(currentCategoryIndex, currentPage, GetData()));
            }
        }

        private void InitializeComponent()
        {
            lviBase = new ListViewItem();
            lviBase.Name = "lviBase";
            lviBase.BackColor = Color.Transparent;
            lviBase.Dock = DockStyle.Fill;
            this.Controls.Add(lviBase);

            lvtCategoryPrefix = new ListViewText();
            lvtCategoryPrefix.Name = "lvtCategoryPrefix";
            lvtCategoryPrefix.Color = Color.FromArgb(142, 142, 142);
            lvtCategoryPrefix.Font = Fonts.Font95;
            lvtCategoryPrefix.AutoSize = true;
            lvtCategoryPrefix.Location = new Point(1, 13);
            lvtCategoryPrefix.ZIndex = 0;
            lviBase.AddElement(lvtCategoryPrefix);

            lvtCategory = new ListViewText();
            lvtCategory.Name = "lvtCategory";
            lvtCategory.Color = Color.FromArgb(90, 90, 90);
            lvtCategory.Font = Fonts.Font95;
            lvtCategory.AutoSize = true;
            lvtCategory.Location = new Point(lvtCategoryPrefix.Bounds.X + lvtCategoryPrefix.GetTextSize().Width + 4, 13);
            lvtCategory.ZIndex = 1;
            lviBase.AddElement(lvtCategory);

            lviCategory = new ListViewImage();
            lviCategory.Name = "lviCategory";
            lviCategory.Image = InternalHelper.GetImageFromCache("Down.png");
            lviCategory.Location = new Point(lvtCategory.Bounds.X + lvtCategory.GetTextSize().Width, 10);
            lviCategory.Size = new Size(16, 16);
            lviCategory.ZIndex = 1;
            lviBase.AddElement(lviCategory);

            lvbCategory = new ListViewButton();
            lvbCategory.Name = "lvbCategory";
            lvbCategory.DefaultColor = Color.Transparent;
            lvbCategory.DefaultBorderColor = Color.FromArgb(128, 128, 128);
            lvbCategory.DefaultBorderSize = 1;
            lvbCategory.DefaultRoundRadius = 0;
            lvbCategory.Location = new Point(lvtCategory.Bounds.Left - 3, 10);
            lvbCategory.Size = new Size(lviCategory.Bounds.Right - lvtCategory.Bounds.Left + 3, 23);
            lvbCategory.Click += (e, args) =>
            {
                List<string> categoryIndexes = dataSource.GetCategoryIndexes();
                tspCategory.ShowToolStrip(categoryIndexes.IndexOf(currentCategoryIndex));
            };
            lvbCategory.ZIndex = 0;
            lviBase.AddElement(lvbCategory);

            tspCategory = new ListViewToolStrip(lviBase, new Point(lvbCategory.Bounds.Left, lvbCategory.Bounds.Bottom + 10));
            tspCategory.Name = "tspCategory";
            tspCategory.SelectedItem += TspCategory_SelectedItem;

            lvtPrevSection = new ListViewText();
            lvtPrevSection.Name = "lvtPrevSection";
            lvtPrevSection.Color = Color.FromArgb(90, 90, 90);
            lvtPrevSection.Font = Fonts.Font8;
            lvtPrevSection.AutoSize = false;
            lvtPrevSection.Text = "<<";
            lvtPrevSection.Location = new Point(2, 43);
            lvtPrevSection.Size = new Size(20, 20);
            lvtPrevSection.ZIndex = 1;
            lviBase.AddElement(lvtPrevSection);

            lvbPrevSection = new ListViewButton();
            lvbPrevSection.Name = "btnPrevSection";
            lvbPrevSection.DefaultColor = Color.Transparent;
            lvbPrevSection.DefaultBorderColor = Color.Transparent;
            lvbPrevSection.DefaultBorderSize = 1;
            lvbPrevSection.DefaultRoundRadius = 0;
            lvbPrevSection.HoverColor = Color.FromArgb(173, 216, 230);
            lvbPrevSection.HoverBorderColor = Color.FromArgb(173, 216, 230);
            lvbPrevSection.HoverBorderSize = 1;
            lvbPrevSection.HoverRoundRadius = 0;
            lvbPrevSection.Location = new Point(1, 43);
            lvbPrevSection.Size = new Size(18, 15);
            lvbPrevSection.Hovering += (e, args) =>
            {
                lvbPrevSection.RenderHover = true;
                lviBase.Cursor = Cursors.Hand;
            };
            lvbPrevSection.Hovered += (e, args) =>
            {
                lvbPrevSection.RenderHover = false;
                lviBase.Cursor = Cursors.Default;
            };
            lvbPrevSection.Click += (e, args) =>
            {
                SwitchPage(e);
            };
            lvbPrevSection.ZIndex = 0;
            lviBase.AddElement(lvbPrevSection);

            lvtPrevPage = new ListViewText();
            lvtPrevPage.Name = "lvtPrevSection";
            lvtPrevPage.Color = Color.FromArgb(90, 90, 90);
            lvtPrevPage.Font = Fonts.Font8;
            lvtPrevPage.AutoSize = false;
            lvtPrevPage.Text = "<";
            lvtPrevPage.Location = new Point(27, 43);
            lvtPrevPage.Size = new Size(20, 20);
            lvtPrevPage.ZIndex = 1;
            lviBase.AddElement(lvtPrevPage);

            lvbPrevPage = new ListViewButton();
            lvbPrevPage.Name = "lvbPrevPage";
            lvbPrevPage.DefaultColor = Color.Transparent;
            lvbPrevPage.DefaultBorderColor = Color.Transparent;
            lvbPrevPage.DefaultBorderSize = 1;
            lvbPrevPage.DefaultRoundRadius = 0;
            lvbPrevPage.HoverColor = Color.FromArgb(173, 216, 230);
            lvbPrevPage.HoverBorderColor = Color.FromArgb(173, 216, 230);
            lvbPrevPage.HoverBorderSize = 1;
            lvbPrevPage.HoverRoundRadius = 0;
            lvbPrevPage.Location = new Point(22, 43);
            lvbPrevPage.Size = new Size(18, 15);
            lvbPrevPage.Hovering += (e, args) =>
            {
                lvbPrevPage.RenderHover = true;
                lviBase.Cursor = Cursors.Hand;
            };
            lvbPrevPage.Hovered += (e, args) =>
            {
                lvbPrevPage.RenderHover = false;
                lviBase.Cursor = Cursors.Default;
            };
            lvbPrevPage.Click += (e, args) =>
            {
                SwitchPage(e);
            };
            lvbPrevPage.ZIndex = 0;
            lviBase.AddElement(lvbPrevPage);

            lvtCurrentPage = new ListViewText();
            lvtCurrentPage.Name = "lvtCurrentPage";
            lvtCurrentPage.Color = Color.FromArgb(90, 90, 90);
            lvtCurrentPage.Font = Fonts.Font95;
            lvtCurrentPage.AutoSize = true;
            lvtCurrentPage.Location = new Point(44, 43);
            lvtCurrentPage.ZIndex = 0;
            lviBase.AddElement(lvtCurrentPage);

            lvtNextPage = new ListViewText();
            lvtNextPage.Name = "lvtNextPage";
            lvtNextPage.Color = Color.FromArgb(90, 90, 90);
            lvtNextPage.Font = Fonts.Font8;
            lvtNextPage.AutoSize = false;
            lvtNextPage.Text = ">";
            lvtNextPage.Location = new Point(lvtCurrentPage.Bounds.Left + lvtCurrentPage.GetTextSize().Width + 8, 43);
            lvtNextPage.Size = new Size(20, 20);
            lvtNextPage.ZIndex = 1;
            lviBase.AddElement(lvtNextPage);

            lvbNextPage = new ListViewButton();
            lvbNextPage.Name = "lvbNextPage";
            lvbNextPage.DefaultColor = Color.Transparent;
            lvbNextPage.DefaultBorderColor = Color.Transparent;
            lvbNextPage.DefaultBorderSize = 1;
            lvbNextPage.DefaultRoundRadius = 0;
            lvbNextPage.HoverColor = Color.FromArgb(173, 216, 230);
            lvbNextPage.HoverBorderColor = Color.FromArgb(173, 216, 230);
            lvbNextPage.HoverBorderSize = 1;
            lvbNextPage.HoverRoundRadius = 0;
            lvbNextPage.Location = new Point(lvtNextPage.Bounds.Left - 5, 43);
            lvbNextPage.Size = new Size(18, 15);
            lvbNextPage.Hovering += (e, args) =>
            {
                lvbNextPage.RenderHover = true;
                lviBase.Cursor = Cursors.Hand;
            };
            lvbNextPage.Hovered += (e, args) =>
            {
                lvbNextPage.RenderHover = false;
                lviBase.Cursor = Cursors.Default;
            };
            lvbNextPage.Click += (e, args) =>
            {
                SwitchPage(e);
            };
            lvbNextPage.ZIndex = 0;
            lviBase.AddElement(lvbNextPage);

            lvtNextSection = new ListViewText();
            lvtNextSection.Name = "lvtNextSection";
            lvtNextSection.Color = Color.FromArgb(90, 90, 90);
            lvtNextSection.Font = Fonts.Font8;
            lvtNextSection.AutoSize = false;
            lvtNextSection.Text = ">>";
            lvtNextSection.Location = new Point(lvbNextPage.Bounds.Right + 5, 43);
            lvtNextSection.Size = new Size(20, 20);
            lvtNextSection.ZIndex = 1;
            lviBase.AddElement(lvtNextSection);

            lvbNextSection = new ListViewButton();
            lvbNextSection.Name = "lvbNextSection";
            lvbNextSection.DefaultColor = Color.Transparent;
            lvbNextSection.DefaultBorderColor = Color.Transparent;
            lvbNextSection.DefaultBorderSize = 1;
            lvbNextSection.DefaultRoundRadius = 0;
            lvbNextSection.HoverColor = Color.FromArgb(173, 216, 230);
            lvbNextSection.HoverBorderColor = Color.FromArgb(173, 216, 230);
            lvbNextSection.HoverBorderSize = 1;
            lvbNextSection.HoverRoundRadius = 0;
            lvbNextSection.Location = new Point(lvtNextSection.Bounds.Left - 2, 43);
            lvbNextSection.Size = new Size(18, 15);
            lvbNextSection.Hovering += (e, args) =>
            {
                lvbNextSection.RenderHover = true;
                lviBase.Cursor = Cursors.Hand;
            };
            lvbNextSection.Hovered += (e, args) =>
            {
                lvbNextSection.RenderHover = false;
                lviBase.Cursor = Cursors.Default;
            };
            lvbNextSection.Click += (e, args) =>
            {
                SwitchPage(e);
            };
            lvbNextSection.ZIndex = 0;
            lviBase.AddElement(lvbNextSection);
        }

        private void RefreshComponent()
        {
            // Until both a data source and a non-empty prefix exist, nothing is laid out and no
            // event is raised, so setting only one of them does nothing visible.
            if (dataSource == null || string.IsNullOrEmpty(categoryPrefix))
            { return; }

            lvtCategoryPrefix.Text = categoryPrefix;
            // Positions chain left to right from measured text widths: the name sits 4 px after
            // the prefix, the arrow image sits after the name, and the button wraps name and image
            // with a 3 px margin.
            lvtCategory.Location = new Point(lvtCategoryPrefix.Bounds.X + lvtCategoryPrefix.GetTextSize().Width + 4, 13);
            lvtCategory.Text = dataSource.GetCategoryName(currentCategoryIndex);
            lviCategory.Location = new Point(lvtCategory.Bounds.X + lvtCategory.GetTextSize().Width, 13);
            lvbCategory.Location = new Point(lvtCategory.Bounds.Left - 3, 10);
            lvbCategory.Size = new Size(lviCategory.Bounds.Right - lvtCategory.Bounds.Left + 3, 23);

            // The drop-down is filled in GetCategoryIndexes order, so the item index reported by
            // TspCategory_SelectedItem maps straight back to a category key.
            tspCategory.ClearItems();
            foreach (string index in dataSource.GetCategoryIndexes())
            {
                string text = dataSource.GetCategoryName(index);
                tspCategory.AddItem(text, lvtCategory.MeasureText(text, lvtCategory.Font));
            }
            tspCategory.PositionRelatedParent = new Point(lvbCategory.Bounds.Left, lvbCategory.Bounds.Bottom + 10);

            // The label width changes with its text, since "3/12" is wider than "3/4". The four
            // controls to its right are therefore moved, each one placed from the bounds of the
            // one before it.
            lvtCurrentPage.Text = string.Format("{0}/{1}", currentPage, GetMaxPage());
            lvtNextPage.Location = new Point(lvtCurrentPage.Bounds.Left + lvtCurrentPage.GetTextSize().Width + 8, 43);
            lvbNextPage.Location = new Point(lvtNextPage.Bounds.Left - 5, 43);
            lvtNextSection.Location = new Point(lvbNextPage.Bounds.Right + 5, 43);
            lvbNextSection.Location = new Point(lvtNextSection.Bounds.Left - 2, 43);

            Invalidate();
            OnCategoryChanged();
        }

        /// <summary>
        /// GetMinPage, GetMaxPage and GetData pick their source the same way: the search source's
        /// first category in search mode, otherwise the current category of the main source.
        /// </summary>
        private int GetMinPage()
        {
            if (enableSearchDataSource)
            {
                return searchDataSource.GetMinPage(searchDataSource.GetCategoryIndexes().First());
            }
            else
            {
                return dataSource.GetMinPage(currentCategoryIndex);
            }
        }

        private int GetMaxPage()
        {
            if (enableSearchDataSource)
            {
                return searchDataSource.GetMaxPage(searchDataSource.GetCategoryIndexes().First());
            }
            else
            {
                return dataSource.GetMaxPage(currentCategoryIndex);
            }
        }

        private object GetData()
        {
            if (enableSearchDataSource)
            {
                return searchDataSource.GetData(searchDataSource.GetCategoryIndexes().First(), currentPage);
            }
            else
            {
                return dataSource.GetData(currentCategoryIndex, currentPage);
            }
        }

        /// <summary>
        /// Previous-section jumps to the min page and previous-page steps down only while above
        /// min. Next-page steps up only while below max, and any other sender jumps to max. A click
        /// that would not move the page returns without refreshing, so no CategoryChanged is
        /// raised.
        /// </summary>
        private void SwitchPage(object sender)
        {
            int minPage = GetMinPage();
            int maxPage = GetMaxPage();

            if (sender == lvbPrevSection)
            {
                if (currentPage != minPage)
                {
                    currentPage = minPage;
                    RefreshComponent();
                    return;
                }
            }
            else if (sender == lvbPrevPage)
            {
                if (currentPage > minPage)
                {
                    currentPage--;
                    RefreshComponent();
                    return;
                }
            }
            else if (sender == lvbNextPage)
            {
                if (currentPage < maxPage)
                {
                    currentPage++;
                    RefreshComponent();
                    return;
                }
            }
            else
            {
                if (currentPage != maxPage)
                {
                    currentPage = maxPage;
                    RefreshComponent();
                    return;
                }
            }
        }

        /// <summary>
        /// Picking the active category again does nothing unless search mode is on. In that case
        /// the same pick leaves search mode and restarts that category at its min page.
        /// </summary>
        private void TspCategory_SelectedItem(object sender, ListViewToolStripEventArgs e)
        {
            List<string> categoryIndexes = dataSource.GetCategoryIndexes();
            if (categoryIndexes.IndexOf(currentCategoryIndex) != e.ItemIndex || enableSearchDataSource)
            {
                enableSearchDataSource = false;
                currentCategoryIndex = categoryIndexes[e.ItemIndex];
                currentPage = dataSource.GetMinPage(currentCategoryIndex);

                RefreshComponent();
            }
        }
    }
}
