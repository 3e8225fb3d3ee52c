/*
 * Drives a navigation panel that pairs a category drop-down with first, previous, next and last
 * paging over ListViewNavigationDataSource, where each page is one stored item. It holds two
 * sources: the assigned dataSource, whose categories fill the drop-down, and a built-in
 * searchDataSource with one fixed category. enableSearchDataSource picks which of the two the
 * paging and data lookups read. Each state change (new source, category pick, page button, mode
 * switch, prefix change) updates currentCategoryIndex or currentPage and then calls
 * RefreshComponent. RefreshComponent redraws the labels, rebuilds the drop-down items and raises
 * CategoryChanged with the item for the current page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace DalreNia.MapSuite.ProductCenter
{
    /// <summary>
    /// 封装左侧product navigation
    /// </summary>
    internal class MsListViewNavigation2 : MsBaseControl
    {
        /// <summary>
        /// Assigned through DataSource and null until then; RefreshComponent does nothing while it
        /// is null.
        /// </summary>
        private ListViewNavigationDataSource dataSource;
        /// <summary>
        /// Built in Initialization with the single key "search"; callers fill it through the
        /// SearchDataSource getter, which hands out this same instance.
        /// </summary>
        private ListViewNavigationDataSource searchDataSource;
        /// <summary>
        /// When true, GetMinPage, GetMaxPage and GetData read searchDataSource instead of
        /// dataSource, while the category label still reads dataSource.
        /// </summary>
        private bool enableSearchDataSource;
        /// <summary>
        /// A key into dataSource. Its position in GetCategoryIndexes is the toolstrip item index
        /// used to mark and select it.
        /// </summary>
        private string currentCategoryIndex;
        /// <summary>
        /// 1-based page, which the data source maps to the item at page - 1 of the active category.
        /// </summary>
        private int currentPage;
        /// <summary>
        /// Shown in lblCategoryPrefix. RefreshComponent returns early while this is null or empty,
        /// so nothing is drawn or raised until it is set.
        /// </summary>
        private string categoryPrefix;

        /// <summary>
        /// label控件
        /// </summary>
        private MsLabel3 lblCategoryPrefix;
        /// <summary>
        /// label控件
        /// </summary>
        private MsLabel3 lblCategory;
        /// <summary>
        /// image控件
        /// </summary>
        private MsImage3 imgCategory;
        /// <summary>
        /// button控件
        /// </summary>
        private MsButton3 btnCategory;
        /// <summary>
        /// toolstrip控件
        /// </summary>
        private MsListViewToolStrip tspCategory;
        /// <summary>
        /// button控件
        /// </summary>
        private MsButton3 btnPrevSection;
        /// <summary>
        /// button控件
        /// </summary>
        private MsButton3 btnPrevPage;
        /// <summary>
        /// button控件
        /// </summary>
        private MsButton3 btnNextPage;
        /// <summary>
        /// button控件
        /// </summary>
        private MsButton3 btnNextSection;
        /// <summary>
        /// label控件
        /// </summary>
        private MsLabel3 lblCurrentPage;

        /// <summary>
        /// 获取或设置变量dataSource
        /// </summary>
        public ListViewNavigationDataSource DataSource
        {
            get
            {
                return dataSource;
            }
            set
            {
                dataSource = value;

                // A null assignment only stores null; the labels and current category are left as
                // they were.
                if (dataSource != null)
                {
                    enableSearchDataSource = false;
                    // Resets to the first key. First throws InvalidOperationException when the
                    // source has no categories, so the source needs at least one.
                    currentCategoryIndex = dataSource.GetCategoryIndexes().First();
                    // GetMinPage returns 1 in every case, so a new source opens on page 1 of its
                    // first category in normal mode.
                    currentPage = dataSource.GetMinPage(currentCategoryIndex);
                    RefreshComponent();
                }
            }
        }

        /// <summary>
        /// 获取变量searchDataSource
        /// </summary>
        public ListViewNavigationDataSource SearchDataSource
        {
            get
            {
                return searchDataSource;
            }
        }

        /// <summary>
        /// 获取或设置一个值指示是否包含搜索数据源
        /// </summary>
        public bool EnableSearchDataSource
        {
            get
            {
                return enableSearchDataSource;
            }
            set
            {
                enableSearchDataSource = value;

                // Entering search mode restarts at page 1 of the single search category, and
                // leaving it restarts at page 1 of the current category. currentCategoryIndex is
                // untouched, so leaving search returns to the category shown before. The refresh
                // runs even when the flag keeps its value.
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

        /// <summary>
        /// 获取变量currentCategoryIndex
        /// </summary>
        public string CurrentCategoryIndex
        {
            get
            {
                return currentCategoryIndex;
            }
        }

        /// <summary>
        /// 获取变量currentPage
        /// </summary>
        public int CurrentPage
        {
            get
            {
                return currentPage;
            }
        }

        /// <summary>
        /// 获取或设置变量categoryPrefix
        /// </summary>
        public string CategoryPrefix
        {
            get
            {
                return categoryPrefix;
            }
            set
            {
                // Equal values skip the redraw. An empty value is stored, but RefreshComponent
                // then returns without drawing.
                if (categoryPrefix != value)
                {
                    categoryPrefix = value;
                    this.RefreshComponent();
                }
            }
        }

        /// <summary>
        /// 当分类改变时触发
        /// </summary>
        public event EventHandler<ListViewNavigationEventArgs> CategoryChanged;

        /// <summary>
        /// 强制刷新
        /// </summary>
        public void RefreshForce()
        {
            // Re-applies the stored fixed bounds of each child control; the category toolstrip is
            // not part of this list.
            this.lblCategoryPrefix.SetBoundsToFixed();
            this.lblCategory.SetBoundsToFixed();
            this.imgCategory.SetBoundsToFixed();
            this.btnCategory.SetBoundsToFixed();
            this.btnPrevSection.SetBoundsToFixed();
            this.btnPrevPage.SetBoundsToFixed();
            this.btnNextPage.SetBoundsToFixed();
            this.btnNextSection.SetBoundsToFixed();
            this.lblCurrentPage.SetBoundsToFixed();
        }

        /// <summary>
        /// Sets the default state, then builds the child controls in layout order. Several bounds
        /// are computed from controls created earlier: btnCategory from lblCategoryPrefix and
        /// lblCategory, and btnNextPage from lblCurrentPage.
        /// </summary>
        protected override void Initialization()
        {
            base.Initialization();

            dataSource = null;
            // The search source has one category keyed "search" with an empty name, so every
            // search-mode lookup reads its first key.
            searchDataSource = new ListViewNavigationDataSource(new Dictionary<string, string>() { { "search", String.Empty } });
            enableSearchDataSource = false;
            currentCategoryIndex = String.Empty;
            currentPage = 1;
            categoryPrefix = String.Empty;

            #region category prefix label
            lblCategoryPrefix = new MsLabel3();
            lblCategoryPrefix.TextColor = Color.FromArgb(142, 142, 142);
            lblCategoryPrefix.TextFont = MsFont.Font95;
            lblCategoryPrefix.TextLineSpacing = 0;
            lblCategoryPrefix.TextWrapType = LabelTextWrapType.SplitByWord;
            lblCategoryPrefix.TextContent = "N:";
            lblCategoryPrefix.BoundsFixedType = MsBoundsFixedType.FixedLocationAndSize;
            // The placeholder text is measured only to size the first layout; RefreshComponent
            // replaces it with categoryPrefix and measures again.
            lblCategoryPrefix.FixedBounds = new Rectangle(new Point(1, 13), lblCategoryPrefix.GetTextSize());
            this.Controls.Add(lblCategoryPrefix);
            #endregion

            //显示category的toolstrip，lblCategory、imgCategory和btnCategory的事件
            Action showToolstrip = new Action(() =>
                {
                    // Shared by the label, the arrow image and the frame button, so a click
                    // anywhere on the category box opens the list with the current category
                    // marked.
                    List<string> categoryIndexes = dataSource.GetCategoryIndexes();
                    // IndexOf gives -1 when currentCategoryIndex is not among the keys, as with
                    // the initial empty string.
                    tspCategory.ShowToolStrip(categoryIndexes.IndexOf(currentCategoryIndex));
                });

            #region category窗口
            lblCategory = new MsLabel3();
            lblCategory.TextColor = Color.FromArgb(90, 90, 90);
            lblCategory.TextFont = MsFont.Font95;
            lblCategory.TextLineSpacing = 0;
            lblCategory.TextWrapType = LabelTextWrapType.SplitByWord;
            lblCategory.TextContent = "N";
            lblCategory.BoundsFixedType = MsBoundsFixedType.FixedLocationAndSize;
            lblCategory.FixedBounds = new Rectangle(new Point(2, 2), lblCategory.GetTextSize());
            lblCategory.Click += (sender, e) => { showToolstrip.Invoke(); };

            imgCategory = new MsImage3();
            imgCategory.ImageBackColor = Color.Transparent;
            imgCategory.ImageBorderColor = Color.Transparent;
            imgCategory.ImageBorderSize = 0;
            imgCategory.ImageRoundRadius = 0;
            imgCategory.ImageContent = InternalHelper.GetImageFromCache("Down.png");
            imgCategory.BoundsFixedType = MsBoundsFixedType.FixedLocationAndSize;
            // The arrow starts at the label's right edge, so it must move whenever the category
            // name changes width.
            imgCategory.FixedBounds = new Rectangle(lblCategory.Right, 3, 16, 16);
            imgCategory.Click += (sender, e) => { showToolstrip.Invoke(); };

            btnCategory = new MsButton3();
            btnCategory.ButtonColor = Color.Transparent;
            btnCategory.ButtonBorderColor = Color.FromArgb(128, 128, 128);
            btnCategory.ButtonBorderSize = 1;
            btnCategory.ButtonRoundRadius = 0;
            btnCategory.BoundsFixedType = MsBoundsFixedType.FixedLocationAndSize;
            // Example: a 40 px label gives a frame 40 + 16 (image) + 3 = 59 px wide.
            // RefreshComponent recomputes this after each name change.
            btnCategory.FixedBounds = new Rectangle(lblCategoryPrefix.Right + 1, 10, lblCategory.Width + imgCategory.Width + 3, 23);
            btnCategory.Click += (sender, e) => { showToolstrip.Invoke(); };
            // The label and image are children of the button, so their bounds are relative to the
            // button, not to this control.
            btnCategory.Controls.Add(lblCategory);
            btnCategory.Controls.Add(imgCategory);
            this.Controls.Add(btnCategory);
            #endregion

            // The list opens 10 px below the category button; RefreshComponent moves this anchor
            // again after the button is resized.
            this.tspCategory = new MsListViewToolStrip(this, new Point(btnCategory.Left, btnCategory.Bottom + 10));
            this.tspCategory.SelectedItem += this.TspCategory_SelectedItem;//toolstrip的item点击后的事件

            #region page 导航区域
            btnPrevSection = new MsButton3();
            btnPrevSection.ButtonColor = Color.Transparent;
            btnPrevSection.ButtonBorderColor = Color.Transparent;
            btnPrevSection.ButtonBorderSize = 1;
            btnPrevSection.ButtonRoundRadius = 0;
            btnPrevSection.TextColor = Color.FromArgb(90, 90, 90);
            btnPrevSection.TextFont = MsFont.Font8;
            btnPrevSection.TextContent = "<<";
            btnPrevSection.BoundsFixedType = MsBoundsFixedType.FixedLocationAndSize;
            btnPrevSection.FixedBounds = new Rectangle(1, 43, 18, 15);
            btnPrevSection.Cursor = Cursors.Hand;
            // Hovering tints the transparent button light blue and leaving restores transparency.
            // The same pattern repeats on each paging button.
            btnPrevSection.Hovering += (sender, e) => { btnPrevSection.ButtonColor = Color.FromArgb(173, 216, 230);
                                 btnPrevSection.ButtonBorderColor = Color.FromArgb(173, 216, 230); };
            btnPrevSection.Hovered += (sender, e) => { btnPrevSection.ButtonColor = Color.Transparent;
                                                   btnPrevSection.ButtonBorderColor = Color.Transparent; };
            // All four paging buttons route to SwitchPage, which tells them apart by comparing
            // sender with the button fields.
            btnPrevSection.Click += (sender, e) =>
                {
                    this.SwitchPage(sender);
                };
            this.Controls.Add(btnPrevSection);

            btnPrevPage = new MsButton3();
            btnPrevPage.ButtonColor = Color.Transparent;
            btnPrevPage.ButtonBorderColor = Color.Transparent;
            btnPrevPage.ButtonBorderSize = 1;
            btnPrevPage.ButtonRoundRadius = 0;
            btnPrevPage.TextColor = Color.FromArgb(90, 90, 90);
            btnPrevPage.TextFont = MsFont.Font8;
            btnPrevPage.TextContent = "<";
            btnPrevPage.BoundsFixedType = MsBoundsFixedType.FixedLocationAndSize;
            btnPrevPage.FixedBounds = new Rectangle(22, 43, 18, 15);
            btnPrevPage.Cursor = Cursors.Hand;
            btnPrevPage.Hovering += (sender, e) => { btnPrevPage.ButtonColor = Color.FromArgb(173, 216, 230); btnPrevPage.ButtonBorderColor = Color.FromArgb(173, 216, 230); };
            btnPrevPage.Hovered += (sender, e) => { btnPrevPage.ButtonColor = Color.Transparent; btnPrevPage.ButtonBorderColor = Color.Transparent; };
            btnPrevPage.Click += (sender, e) =>
            {
                this.SwitchPage(sender);
            };
            this.Controls.Add(btnPrevPage);

            lblCurrentPage = new MsLabel3();
            lblCurrentPage.TextColor = Color.FromArgb(90, 90, 90);
            lblCurrentPage.TextFont = MsFont.Font95;
            lblCurrentPage.TextLineSpacing = 0;
            lblCurrentPage.TextWrapType = LabelTextWrapType.SplitByWord;
            // Placeholder sized for the first layout; RefreshComponent writes "current/max" and
            // measures it again.
            lblCurrentPage.TextContent = "0/0";
            lblCurrentPage.BoundsFixedType = MsBoundsFixedType.FixedLocationAndSize;
            lblCurrentPage.FixedBounds = new Rectangle(new Point(44, 43), lblCurrentPage.GetTextSize());
            this.Controls.Add(lblCurrentPage);

            btnNextPage = new MsButton3();
            btnNextPage.ButtonColor = Color.Transparent;
            btnNextPage.ButtonBorderColor = Color.Transparent;
            btnNextPage.ButtonBorderSize = 1;
            btnNextPage.ButtonRoundRadius = 0;
            btnNextPage.TextColor = Color.FromArgb(90, 90, 90);
            btnNextPage.TextFont = MsFont.Font8;
            btnNextPage.TextContent = ">";
            btnNextPage.BoundsFixedType = MsBoundsFixedType.FixedLocationAndSize;
            // Placed 3 px after the page label, so it has to follow the label whenever the label's
            // width changes.
            btnNextPage.FixedBounds = new Rectangle(lblCurrentPage.Right + 3, 43, 18, 15);
            btnNextPage.Cursor = Cursors.Hand;
            btnNextPage.Hovering += (sender, e) => { btnNextPage.ButtonColor = Color.FromArgb(173, 216, 230); btnNextPage.ButtonBorderColor = Color.FromArgb(173, 216, 230); };
            btnNextPage.Hovered += (sender, e) => { btnNextPage.ButtonColor = Color.Transparent; btnNextPage.ButtonBorderColor = Color.Transparent; };
            btnNextPage.Click += (sender, e) =>
            {
                this.SwitchPage(sender);
            };
            this.Controls.Add(btnNextPage);

            btnNextSection = new MsButton3();
            btnNextSection.ButtonColor = Color.Transparent;
            btnNextSection.ButtonBorderColor = Color.Transparent;
            btnNextSection.ButtonBorderSize = 1;
            btnNextSection.ButtonRoundRadius = 0;
            btnNextSection.TextColor = Color.FromArgb(90, 90, 90);
            btnNextSection.TextFont = MsFont.Font8;
            btnNextSection.TextContent = ">>";
            btnNextSection.BoundsFixedType = MsBoundsFixedType.FixedLocationAndSize;
            btnNextSection.FixedBounds = new Rectangle(btnNextPage.Right + 5, 43, 18, 15);
            btnNextSection.Cursor = Cursors.Hand;
            btnNextSection.Hovering += (sender, e) => { btnNextSection.ButtonColor = Color.FromArgb(173, 216, 230); btnNextSection.ButtonBorderColor = Color.FromArgb(173, 216, 230); };
            btnNextSection.Hovered += (sender, e) => { btnNextSection.ButtonColor = Color.Transparent; btnNextSection.ButtonBorderColor = Color.Transparent; };
            btnNextSection.Click += (sender, e) =>
            {
                this.SwitchPage(sender);
            };
            this.Controls.Add(btnNextSection);
            #endregion
        }

        /// <summary>
        /// 触发CategoryChanged事件
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnCategoryChanged(ListViewNavigationEventArgs e)
        {
            if (CategoryChanged != null)
            {
                CategoryChanged(this, e);
            }
        }

        /// <summary>
        /// 刷新组件
        /// </summary>
        private void RefreshComponent()
        {
            // Both a data source and a non-empty prefix are required. Until both exist, state
            // changes update fields but nothing is redrawn and CategoryChanged is not raised.
            if (dataSource == null || string.IsNullOrEmpty(categoryPrefix))
            {
                return;
            }

            this.lblCategoryPrefix.TextContent = this.categoryPrefix;
            this.lblCategoryPrefix.FixedSize = this.lblCategoryPrefix.GetTextSize();
            // The name always comes from dataSource, even in search mode, so the box keeps showing
            // the last normal category.
            this.lblCategory.TextContent = dataSource.GetCategoryName(this.currentCategoryIndex);
            this.lblCategory.FixedSize = this.lblCategory.GetTextSize();
            this.imgCategory.FixedLocation = new Point(this.lblCategory.Right, 3);
            this.btnCategory.FixedBounds = new Rectangle(this.lblCategoryPrefix.Right + 1, 10, lblCategory.Width + imgCategory.Width + 3, 23);
            // The list is rebuilt on every refresh, page turns included. Items are added in
            // GetCategoryIndexes order, so an item's index equals its key position, which
            // TspCategory_SelectedItem relies on.
            this.tspCategory.ClearItems();
            foreach (string categoryIndex in dataSource.GetCategoryIndexes())
            {
                string categoryName = dataSource.GetCategoryName(categoryIndex);
                // Each item is sized by measuring its name in lblCategory's font, with the height
                // computed at that measured width.
                int toolStripItemWidth = MsBaseControlHelper.GetTextWidth(lblCategory, categoryName, lblCategory.TextFont);
                int toolStripItemHeight = MsBaseControlHelper.GetTextHeight(lblCategory, categoryName, lblCategory.TextFont, lblCategory.TextLineSpacing, lblCategory.TextWrapType, toolStripItemWidth);
                this.tspCategory.AddItem(categoryName, new Size(toolStripItemWidth, toolStripItemHeight));
            }
            this.tspCategory.PositionRelatedParent = new Point(btnCategory.Left, btnCategory.Bottom + 10);
            // Example: on page 2 of a category with 3 items this reads "2/3"; an empty category
            // reads "1/1", because GetMaxPage returns 1 when there are no items.
            this.lblCurrentPage.TextContent = string.Format("{0}/{1}", currentPage, GetMaxPage());
            this.lblCurrentPage.FixedSize = lblCurrentPage.GetTextSize();
            // The next buttons follow the label's new right edge, since "10/12" is wider than
            // "1/3".
            this.btnNextPage.FixedLocation = new Point(lblCurrentPage.Right + 3, 43);
            this.btnNextSection.FixedLocation = new Point(btnNextPage.Right + 5, 43);

            // Invalidate marks the control for repaint, and Update paints it at once instead of
            // waiting for the message loop.
            this.Invalidate();
            this.Update();

            // Raised on every refresh that gets past the guard, including page turns and prefix
            // changes, not only category changes. The data is the item for currentPage, or null.
            OnCategoryChanged(new ListViewNavigationEventArgs(currentCategoryIndex, currentPage, GetData()));
        }

        /// <summary>
        /// 获取最小分页数
        /// </summary>
        /// <returns></returns>
        private int GetMinPage()
        {
            // The three helpers pick the source by enableSearchDataSource; in search mode they
            // always use the search source's only key.
            if (enableSearchDataSource)
            {
                return searchDataSource.GetMinPage(searchDataSource.GetCategoryIndexes().First());
            }
            else
            {
                return dataSource.GetMinPage(currentCategoryIndex);
            }
        }

        /// <summary>
        /// 获取最大分页数
        /// </summary>
        /// <returns></returns>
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

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <returns></returns>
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
        /// 切换分页
        /// </summary>
        /// <param name="sender"></param>
        private void SwitchPage(object sender)
        {
            // Bounds are read once per click from the active source. Example with min 1, max 3 and
            // currentPage 3: next does nothing, previous goes to 2, and first goes to 1. Only a
            // click that changes the page calls RefreshComponent.
            int minPage = GetMinPage();
            int maxPage = GetMaxPage();

            //首页
            if (sender == btnPrevSection && currentPage != minPage)
            {
                currentPage = minPage;
                RefreshComponent();
            }
            //上一页
            else if (sender == btnPrevPage && currentPage > minPage)
            {
                currentPage--;
                RefreshComponent();
            }
            //下一页
            else if (sender == btnNextPage && currentPage < maxPage)
            {
                // The currentPage < maxPage test keeps the page within the item count, so paging
                // forward never asks GetData for a page past the end.
                currentPage++;
                RefreshComponent();
            }
            //尾页
            else if (sender == btnNextSection && currentPage != maxPage)
            {
                currentPage = maxPage;
                RefreshComponent();
            }
        }

        /// <summary>
        /// 显示出category的toolstrip后，选中其中一项出发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TspCategory_SelectedItem(object sender, ListViewToolStripEventArgs e)
        {
            List<string> categoryIndexes = dataSource.GetCategoryIndexes();
            // Picking the shown category again is ignored in normal mode. In search mode any pick,
            // even the same category, leaves search and shows that category.
            if (categoryIndexes.IndexOf(currentCategoryIndex) != e.ItemIndex || enableSearchDataSource)
            {
                enableSearchDataSource = false;
                // e.ItemIndex maps back to a key because RefreshComponent added the items in the
                // same key order.
                currentCategoryIndex = categoryIndexes[e.ItemIndex];
                // The page resets to 1 on every category switch.
                currentPage = dataSource.GetMinPage(currentCategoryIndex);
                RefreshComponent();
            }
        }
    }
}
