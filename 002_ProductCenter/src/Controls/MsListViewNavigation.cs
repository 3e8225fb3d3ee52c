/*
 * Shows a category picker and a page navigator for a list, and reports each change of category or
 * page through CategoryChanged. Initialization builds the child controls once. Changes arrive
 * through the DataSource and EnableSearchDataSource setters, the category menu's SelectedItem
 * handler and SwitchPage. Each of these updates currentCategoryIndex and currentPage and then
 * calls RefreshComponent, which relabels and lays out the children again, rebuilds the menu and
 * raises CategoryChanged with data from GetData. Nothing is refreshed or raised until both a data
 * source and a non-empty CategoryPrefix are set, in either order. While search mode is on, the
 * page range and the data come from the first category of searchDataSource instead of the current
 * category.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class MsListViewNavigation : MsBaseControl
    {
        #region Public Properties

        /// <summary>
        /// Setting a non-null source leaves search mode, selects the first category index and its
        /// minimum page, and then refreshes. LINQ First throws if the source returns no category
        /// indexes. Setting null only clears the field, and the children keep showing the last
        /// state.
        /// </summary>
        public ListViewNavigationDataSource DataSource
        {
            set
            {
                dataSource = value;
                if (dataSource != null)
                {
                    enableSearchDataSource = false;
                    currentCategoryIndex = dataSource.GetCategoryIndexes().First();
                    currentPage = dataSource.GetMinPage(currentCategoryIndex);
                    RefreshComponent();
                }
            }
            get
            {
                return dataSource;
            }
        }

        /// <summary>
        /// Exposes the instance created in Initialization, which holds a single category keyed
        /// "search". The control offers no setter for it.
        /// </summary>
        public ListViewNavigationDataSource SearchDataSource
        {
            get
            {
                return searchDataSource;
            }
        }

        /// <summary>
        /// Switching on moves to the minimum page of the search source's first category. Switching
        /// off returns to the minimum page of the current category. The refresh runs on every set,
        /// even when the value is unchanged, so CategoryChanged is raised each time
        /// RefreshComponent gets past its guard.
        /// </summary>
        public bool EnableSearchDataSource
        {
            set
            {
                enableSearchDataSource = value;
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
            get
            {
                return enableSearchDataSource;
            }
        }

        /// <summary>
        /// Key of the selected category in dataSource. Turning search mode on or off leaves it
        /// unchanged.
        /// </summary>
        public string CurrentCategoryIndex
        {
            get
            {
                return currentCategoryIndex;
            }
        }

        public int CurrentPage
        {
            get
            {
                return currentPage;
            }
        }

        /// <summary>
        /// An equal value returns early, so assigning the same prefix again neither refreshes nor
        /// raises CategoryChanged. While the prefix is empty, RefreshComponent does nothing at all.
        /// </summary>
        public string CategoryPrefix
        {
            set
            {
                if (categoryPrefix == value)
                {
                    return;
                }

                categoryPrefix = value;
                RefreshComponent();
            }
            get
            {
                return categoryPrefix;
            }
        }

        #endregion

        #region 类别切换事件

        /// <summary>
        /// <para>类别切换事件</para>
        /// </summary>
        public event EventHandler<ListViewNavigationEventArgs> CategoryChanged;
        #endregion

        #region 构造函数
        /// <summary>
        /// 列表导航条构造方法
        /// </summary>
        public MsListViewNavigation() { }
        #endregion

        #region 强制刷新方法
        /// <summary>
        /// 强制刷新方法。
        /// </summary>
        public void RefreshForce()
        {
            // Applies the fixed bounds again to every child control built in Initialization. The
            // category menu tspCategory is not included.
            lblCategoryPrefix.SetBoundsToFixed();

            lblCategory.SetBoundsToFixed();
            imgCategory.SetBoundsToFixed();
            btnCategory.SetBoundsToFixed();

            btnPrevSection.SetBoundsToFixed();
            btnPrevPage.SetBoundsToFixed();

            btnNextPage.SetBoundsToFixed();
            btnNextSection.SetBoundsToFixed();

            lblCurrentPage.SetBoundsToFixed();
        }
        #endregion

        #region 重写方法
        /// <summary>
        /// 构造控件方法
        /// </summary>
        protected override void Initialization()
        {
            #region 基础属性设置

            base.Initialization();

            dataSource = null;
            // The search source starts with one category, the key "search" mapped to an empty
            // name. Every search-mode branch reads its first category.
            searchDataSource = new ListViewNavigationDataSource(new Dictionary<string, string>() { { "search", string.Empty } });
            enableSearchDataSource = false;
            currentCategoryIndex = string.Empty;
            // Page 1 is only the starting value. Real page numbers come from the data source's
            // GetMinPage once a source is set.
            currentPage = 1;

            categoryPrefix = string.Empty;

            #endregion

            #region 添加类别前缀标签

            lblCategoryPrefix = new MsLabel();
            lblCategoryPrefix.TextColor = Color.FromArgb(142, 142, 142);
            lblCategoryPrefix.TextFont = MsFont.Font95;
            lblCategoryPrefix.TextLineSpacing = 0;
            lblCategoryPrefix.TextWrapType = LabelTextWrapType.SplitByWord;
            lblCategoryPrefix.TextContent = "N:";
            lblCategoryPrefix.BoundsFixedType = MsBoundsFixedType.FlatAndAbsolute;
            // The first bounds are sized from the starting text. RefreshComponent resizes the
            // label to fit the real prefix.
            lblCategoryPrefix.FixedBounds = new Rectangle(new Point(1, 13), lblCategoryPrefix.GetTextSize());
            this.Controls.Add(lblCategoryPrefix);
            #endregion

            // Opens the category menu, passing the position of currentCategoryIndex in
            // dataSource's index list (IndexOf gives -1 if the key is absent). It reads
            // dataSource, so a data source must be set before the label, the arrow or the button
            // is clicked.
            Action showToolstrip = new Action(() =>
                {
                    var list = dataSource.GetCategoryIndexes();
                    this.tspCategory.ShowToolStrip(list.IndexOf(currentCategoryIndex));
                });

            #region 添加类别标签

            lblCategory = new MsLabel();
            lblCategory.TextColor = Color.FromArgb(90, 90, 90);
            lblCategory.TextFont = MsFont.Font95;
            lblCategory.TextLineSpacing = 0;
            lblCategory.TextWrapType = LabelTextWrapType.SplitByWord;
            lblCategory.TextContent = "N";
            lblCategory.BoundsFixedType = MsBoundsFixedType.FlatAndAbsolute;
            lblCategory.FixedBounds = new Rectangle(new Point(2, 2), lblCategory.GetTextSize());
            // The label, the arrow and the button all open the same menu. The label and arrow are
            // child controls of the button, and a click on a child goes to the child, not to the
            // button.
            lblCategory.Click += (sender, e) =>
                 {
                     showToolstrip();
                 };
            #endregion

            #region 添加正方形图像

            imgCategory = new MsImage();
            imgCategory.ImageBackColor = Color.Transparent;
            imgCategory.ImageBorderColor = Color.Transparent;
            imgCategory.ImageBorderSize = 0;
            imgCategory.ImageRoundRadius = 0;
            imgCategory.ImageContent = InternalHelper.GetImageFromCache("Down.png");
            imgCategory.BoundsFixedType = MsBoundsFixedType.FlatAndAbsolute;
            // The arrow starts at the label's right edge, so it must move whenever the label's
            // width changes.
            imgCategory.FixedBounds = new Rectangle(lblCategory.Right, 3, 16, 16);
            imgCategory.Click += (sender, e) =>
            {
                showToolstrip();
            };
            #endregion

            #region 添加类别按钮

            btnCategory = new MsButton();
            btnCategory.ButtonColor = Color.Transparent;
            btnCategory.ButtonBorderColor = Color.FromArgb(128, 128, 128);
            btnCategory.ButtonBorderSize = 1;
            btnCategory.ButtonRoundRadius = 0;
            btnCategory.BoundsFixedType = MsBoundsFixedType.FlatAndAbsolute;
            // The width covers the label, the 16-pixel arrow and 3 more pixels. For example, a
            // 40-pixel label gives 40 + 16 + 3 = 59.
            btnCategory.FixedBounds = new Rectangle(lblCategoryPrefix.Right + 1, 10, lblCategory.Width + imgCategory.Width + 3, 23);

            btnCategory.Click += (sender, e) =>
            {
                showToolstrip();
            };
            // Because the label and arrow are children of the button, their bounds are relative to
            // the button.
            btnCategory.Controls.Add(lblCategory);
            btnCategory.Controls.Add(imgCategory);
            this.Controls.Add(btnCategory);
            #endregion

            #region 添加类别菜单

            // The menu opens 10 pixels below the button. RefreshComponent moves this point again
            // each time the button is laid out anew.
            tspCategory = new MsListViewToolStrip(this, new Point(btnCategory.Left, btnCategory.Bottom + 10));
            tspCategory.SelectedItem += TspCategory_SelectedItem;
            #endregion

            #region 添加向左第一页按钮

            btnPrevSection = new MsButton();
            btnPrevSection.ButtonColor = Color.Transparent;
            btnPrevSection.ButtonBorderColor = Color.Transparent;
            btnPrevSection.ButtonBorderSize = 1;
            btnPrevSection.ButtonRoundRadius = 0;
            btnPrevSection.TextColor = Color.FromArgb(90, 90, 90);
            btnPrevSection.TextFont = MsFont.Font8;
            btnPrevSection.TextContent = "<<";
            btnPrevSection.BoundsFixedType = MsBoundsFixedType.FlatAndAbsolute;
            btnPrevSection.FixedBounds = new Rectangle(1, 43, 18, 15);
            btnPrevSection.Cursor = Cursors.Hand;
            // Hovering paints the button light blue and Hovered sets it back to transparent. The
            // same pair is wired to all four page buttons.
            btnPrevSection.Hovering += (sender, e) =>
                {
                    btnPrevSection.ButtonColor = Color.FromArgb(173, 216, 230);
                    btnPrevSection.ButtonBorderColor = Color.FromArgb(173, 216, 230);
                };
            btnPrevSection.Hovered += (sender, e) =>
                {
                    btnPrevSection.ButtonColor = Color.Transparent;
                    btnPrevSection.ButtonBorderColor = Color.Transparent;
                };
            // All four page buttons share SwitchPage, which tells them apart by the sender.
            btnPrevSection.Click += (sender, e) =>
                {
                    this.SwitchPage(sender);
                };
            this.Controls.Add(btnPrevSection);
            #endregion

            #region 添加向左一页按钮

            btnPrevPage = new MsButton();
            btnPrevPage.ButtonColor = Color.Transparent;
            btnPrevPage.ButtonBorderColor = Color.Transparent;
            btnPrevPage.ButtonBorderSize = 1;
            btnPrevPage.ButtonRoundRadius = 0;
            btnPrevPage.TextColor = Color.FromArgb(90, 90, 90);
            btnPrevPage.TextFont = MsFont.Font8;
            btnPrevPage.TextContent = "<";
            btnPrevPage.BoundsFixedType = MsBoundsFixedType.FlatAndAbsolute;
            btnPrevPage.FixedBounds = new Rectangle(22, 43, 18, 15);
            btnPrevPage.Cursor = Cursors.Hand;
            btnPrevPage.Hovering += (sender, e) =>
            {
                btnPrevPage.ButtonColor = Color.FromArgb(173, 216, 230);
                btnPrevPage.ButtonBorderColor = Color.FromArgb(173, 216, 230);
            };
            btnPrevPage.Hovered += (sender, e) =>
            {
                btnPrevPage.ButtonColor = Color.Transparent;
                btnPrevPage.ButtonBorderColor = Color.Transparent;
            };
            btnPrevPage.Click += (sender, e) =>
            {
                this.SwitchPage(sender);
            };
            this.Controls.Add(btnPrevPage);

            #endregion

            #region 添加当前页数标签

            lblCurrentPage = new MsLabel();
            lblCurrentPage.TextColor = Color.FromArgb(90, 90, 90);
            lblCurrentPage.TextFont = MsFont.Font95;
            lblCurrentPage.TextLineSpacing = 0;
            lblCurrentPage.TextWrapType = LabelTextWrapType.SplitByWord;
            lblCurrentPage.TextContent = "0/0";
            lblCurrentPage.BoundsFixedType = MsBoundsFixedType.FlatAndAbsolute;
            // The next-page and last-page buttons are placed in a chain that starts from this
            // label's right edge.
            lblCurrentPage.FixedBounds = new Rectangle(new Point(44, 43), lblCurrentPage.GetTextSize());
            this.Controls.Add(lblCurrentPage);

            #endregion

            #region 添加向右一页按钮

            btnNextPage = new MsButton();
            btnNextPage.ButtonColor = Color.Transparent;
            btnNextPage.ButtonBorderColor = Color.Transparent;
            btnNextPage.ButtonBorderSize = 1;
            btnNextPage.ButtonRoundRadius = 0;
            btnNextPage.TextColor = Color.FromArgb(90, 90, 90);
            btnNextPage.TextFont = MsFont.Font8;
            btnNextPage.TextContent = ">";
            btnNextPage.BoundsFixedType = MsBoundsFixedType.FlatAndAbsolute;
            btnNextPage.FixedBounds = new Rectangle(lblCurrentPage.Right + 3, 43, 18, 15);
            btnNextPage.Cursor = Cursors.Hand;
            btnNextPage.Hovering += (sender, e) =>
            {
                btnNextPage.ButtonColor = Color.FromArgb(173, 216, 230);
                btnNextPage.ButtonBorderColor = Color.FromArgb(173, 216, 230);
            };
            btnNextPage.Hovered += (sender, e) =>
            {
                btnNextPage.ButtonColor = Color.Transparent;
                btnNextPage.ButtonBorderColor = Color.Transparent;
            };
            btnNextPage.Click += (sender, e) =>
            {
                this.SwitchPage(sender);
            };
            this.Controls.Add(btnNextPage);

            #endregion

            #region 添加向右最后一页按钮
            btnNextSection = new MsButton();
            btnNextSection.ButtonColor = Color.Transparent;
            btnNextSection.ButtonBorderColor = Color.Transparent;
            btnNextSection.ButtonBorderSize = 1;
            btnNextSection.ButtonRoundRadius = 0;
            btnNextSection.TextColor = Color.FromArgb(90, 90, 90);
            btnNextSection.TextFont = MsFont.Font8;
            btnNextSection.TextContent = ">>";
            btnNextSection.BoundsFixedType = MsBoundsFixedType.FlatAndAbsolute;
            btnNextSection.FixedBounds = new Rectangle(btnNextPage.Right + 5, 43, 18, 15);
            btnNextSection.Cursor = Cursors.Hand;
            btnNextSection.Hovering += (sender, e) =>
            {
                btnNextSection.ButtonColor = Color.FromArgb(173, 216, 230);
                btnNextSection.ButtonBorderColor = Color.FromArgb(173, 216, 230);
            };
            btnNextSection.Hovered += (sender, e) =>
            {
                btnNextSection.ButtonColor = Color.Transparent;
                btnNextSection.ButtonBorderColor = Color.Transparent;
            };
            btnNextSection.Click += (sender, e) =>
                {
                    this.SwitchPage(sender);
                };
            this.Controls.Add(btnNextSection);
            #endregion
        }
        #endregion

        #region 属性成员
        /// <summary>
        /// The normal category source. It is null until DataSource is set, and while it is null
        /// RefreshComponent does nothing.
        /// </summary>
        private ListViewNavigationDataSource dataSource;
        private ListViewNavigationDataSource searchDataSource;
        /// <summary>
        /// When true, the page range and the data come from searchDataSource instead of dataSource.
        /// </summary>
        private bool enableSearchDataSource;
        private string currentCategoryIndex;
        /// <summary>
        /// SwitchPage keeps this value between GetMinPage and GetMaxPage.
        /// </summary>
        private int currentPage;

        private string categoryPrefix;

        private MsLabel lblCategoryPrefix;

        private MsLabel lblCategory;
        private MsImage imgCategory;
        private MsButton btnCategory;
        private MsListViewToolStrip tspCategory;

        private MsButton btnPrevSection;
        private MsButton btnPrevPage;
        private MsButton btnNextPage;
        private MsButton btnNextSection;
        private MsLabel lblCurrentPage;
        #endregion

        #region 触发事件
        /// <summary>
        /// <para><see cref="CategoryChanged"/>事件被触发时触发</para>
        /// </summary>
        /// <param name="e">事件参数</param>
        protected virtual void OnCategoryChanged(ListViewNavigationEventArgs e)
        {
            // Raises the event only when a handler is attached, with this control as the sender.
            if (CategoryChanged != null)
            {
                CategoryChanged(this, e);
            }
        }
        #endregion

        #region 私有方法

        #region 刷新组件方法
        /// <summary>
        /// 刷新组件方法
        /// </summary>
        private void RefreshComponent()
        {
            // Both a data source and a non-empty prefix are needed. Until both are set, nothing is
            // laid out and CategoryChanged is not raised, so the first refresh that gets through
            // happens when the second of the two is set.
            if (dataSource == null || string.IsNullOrEmpty(categoryPrefix))
            {
                return;
            }

            #region 刷新类别前缀标签

            lblCategoryPrefix.TextContent = categoryPrefix;
            lblCategoryPrefix.FixedSize = lblCategoryPrefix.GetTextSize();
            #endregion

            #region 刷新类别标签
            // The category label always shows dataSource's name for currentCategoryIndex, even in
            // search mode.
            lblCategory.TextContent = dataSource.GetCategoryName(currentCategoryIndex);
            lblCategory.FixedSize = lblCategory.GetTextSize();
            #endregion

            #region 刷新正方形图像
            // Lays out the chain again: the arrow goes after the label, then the button width is
            // label + arrow + 3. A longer category name therefore widens the button.
            imgCategory.FixedLocation = new Point(lblCategory.Right, 3);
            #endregion

            #region 刷新类别按钮

            btnCategory.FixedBounds = new Rectangle(lblCategoryPrefix.Right + 1, 10, lblCategory.Width + imgCategory.Width + 3, 23);
            #endregion

            #region 刷新类别菜单

            // The menu is rebuilt from scratch on every refresh, with one item per category. Each
            // item is sized by measuring its name in the category label's font, line spacing and
            // wrap type.
            this.tspCategory.ClearItems();
            var list = dataSource.GetCategoryIndexes();
            foreach (var item in list)
            {
                string text = dataSource.GetCategoryName(item);
                int width = MsBaseControlHelper.GetTextWidth(lblCategory, text, lblCategory.TextFont);
                int height = MsBaseControlHelper.GetTextHeight(lblCategory, text, lblCategory.TextFont, lblCategory.TextLineSpacing, lblCategory.TextWrapType, width);
                this.tspCategory.AddItem(text, new Size(width, height));
            }
            this.tspCategory.PositionRelatedParent = new Point(btnCategory.Left, btnCategory.Bottom + 10);
            #endregion

            #region 刷新当前页数标签

            // Shows current/max, for example "3/12". The maximum follows search mode through
            // GetMaxPage.
            lblCurrentPage.TextContent = string.Format("{0}/{1}", currentPage, GetMaxPage());
            lblCurrentPage.FixedSize = lblCurrentPage.GetTextSize();
            #endregion

            #region 刷新向右一页按钮

            // Next-page sits 3 pixels after the page label, and last-page 5 pixels after
            // next-page. If the label ends at x 70, next-page starts at 73, and since it is 18
            // wide, last-page starts at 96.
            btnNextPage.FixedLocation = new Point(lblCurrentPage.Right + 3, 43);
            #endregion

            #region 刷新向右最后一页按钮
            btnNextSection.FixedLocation = new Point(btnNextPage.Right + 5, 43);
            #endregion

            #region 刷新控件
            // Invalidate marks the control for repainting and Update paints it at once, before the
            // event handlers run.
            this.Invalidate();
            this.Update();
            #endregion

            #region 触发类别切换事件

            // Raised on every refresh, including page changes, not only category changes. GetData
            // is called here each time.
            OnCategoryChanged(new ListViewNavigationEventArgs(currentCategoryIndex, currentPage, GetData()));
            #endregion
        }
        #endregion

        #region 获取最小页码
        /// <summary>
        /// 获取最小页码
        /// </summary>
        /// <returns>最小页码</returns>
        private int GetMinPage()
        {
            // Search mode ignores currentCategoryIndex and uses the first category of the search
            // source.
            if (enableSearchDataSource)
            {
                return searchDataSource.GetMinPage(searchDataSource.GetCategoryIndexes().First());
            }

            return dataSource.GetMinPage(currentCategoryIndex);
        }
        #endregion

        #region 获取最大页码
        /// <summary>
        /// 获取最大页码
        /// </summary>
        /// <returns>最大页码</returns>
        private int GetMaxPage()
        {
            // Follows the same rule as GetMinPage, so the page label and the navigation bounds
            // always read the same source.
            if (enableSearchDataSource)
            {
                return searchDataSource.GetMaxPage(searchDataSource.GetCategoryIndexes().First());
            }

            return dataSource.GetMaxPage(currentCategoryIndex);
        }
        #endregion

        #region 获取数据方法
        /// <summary>
        /// 获取数据方法
        /// </summary>
        /// <returns>数据</returns>
        private object GetData()
        {
            // Reads data for the current page, from the search source's first category in search
            // mode or from the current category otherwise.
            if (enableSearchDataSource)
            {
                return searchDataSource.GetData(searchDataSource.GetCategoryIndexes().First(), currentPage);
            }

            return dataSource.GetData(currentCategoryIndex, currentPage);
        }
        #endregion

        #region 切换页面方法
        /// <summary>
        /// 切换页面方法
        /// </summary>
        /// <param name="sender">调用者</param>
        private void SwitchPage(object sender)
        {
            // The bounds are read once, up front. Each branch refreshes only when the page
            // actually changes, so clicks at an edge do nothing. With min 1, max 5 and page 5, ">"
            // and ">>" are ignored, while "<" goes to 4 and "<<" goes to 1.
            int minPage = GetMinPage();
            int maxPage = GetMaxPage();

            if (sender == btnPrevSection && currentPage != minPage)
            {
                currentPage = minPage;
                RefreshComponent();
                return;
            }

            if (sender == btnPrevPage && currentPage > minPage)
            {
                currentPage--;
                RefreshComponent();
                return;
            }

            if (sender == btnNextPage && currentPage < maxPage)
            {
                currentPage++;
                RefreshComponent();
                return;
            }

            if (sender == btnNextSection && currentPage != maxPage)
            {
                currentPage = maxPage;
                RefreshComponent();
                return;
            }
        }
        #endregion

        #region 切换类别方法
        /// <summary>
        /// 切换类别方法
        /// </summary>
        /// <param name="sender">调用者</param>
        /// <param name="e">事件参数</param>
        private void TspCategory_SelectedItem(object sender, ListViewToolStripEventArgs e)
        {
            var list = dataSource.GetCategoryIndexes();
            // Picking the category that is already current is ignored, unless search mode is on.
            // In that case the same pick still leaves search and returns to that category's
            // minimum page. For indexes [a, b] with a current, choosing item 0 does nothing
            // normally but resets the view when searching.
            if (list.IndexOf(currentCategoryIndex) != e.ItemIndex || enableSearchDataSource)
            {
                enableSearchDataSource = false;
                // e.ItemIndex is used directly as a position in the same index list the menu was
                // built from in RefreshComponent.
                currentCategoryIndex = list[e.ItemIndex];
                currentPage = dataSource.GetMinPage(currentCategoryIndex);
                RefreshComponent();
            }
        }
        #endregion

        #endregion
    }
}
