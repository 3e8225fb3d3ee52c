/*
 * Shows a labelled search box and raises Searching with the trimmed text when Enter is pressed in
 * it. Initialization builds the prefix label, the text box and a search icon placed inside the
 * box. Setting SearchPrefix relabels the prefix and shifts the box to follow the new label width.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class MsListViewSearchBar : MsBaseControl
    {
        #region Public Properties

        /// <summary>
        /// Refreshes only when the value changes. An empty prefix leaves the starting layout in
        /// place.
        /// </summary>
        public string SearchPrefix
        {
            set
            {
                if (searchPrefix != value)
                {
                    searchPrefix = value;
                    RefreshComponent();
                }
            }
            get
            {
                return searchPrefix;
            }
        }

        #endregion

        #region 搜索事件
        /// <summary>
        /// 搜索事件
        /// </summary>
        public event EventHandler<ListViewSearchBarEventArgs> Searching;
        #endregion

        #region 构造函数
        /// <summary>
        /// 列表搜索构造方法
        /// </summary>
        public MsListViewSearchBar() { }
        #endregion

        #region 强制刷新方法
        /// <summary>
        /// 强制刷新方法。
        /// </summary>
        public void RefreshForce()
        {
            // Applies the fixed bounds again to the three children. The icon's bounds are relative
            // to the text box that contains it.
            lblSearchPrefix.SetBoundsToFixed();
            imgIcon.SetBoundsToFixed();
            txtSearch.SetBoundsToFixed();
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

            searchPrefix = string.Empty;
            // Clears any handlers already attached to Searching.
            Searching = null;

            #endregion

            #region 添加搜索前缀标签

            lblSearchPrefix = new MsLabel();
            lblSearchPrefix.TextColor = Color.FromArgb(142, 142, 142);
            lblSearchPrefix.TextFont = MsFont.Font95;
            lblSearchPrefix.TextLineSpacing = 0;
            lblSearchPrefix.TextWrapType = LabelTextWrapType.SplitByWord;
            lblSearchPrefix.TextContent = "S:";
            lblSearchPrefix.BoundsFixedType = MsBoundsFixedType.FlatAndAbsolute;
            // Sized from its starting text. RefreshComponent resizes it to fit the real prefix.
            lblSearchPrefix.FixedBounds = new Rectangle(new Point(1, 15), lblSearchPrefix.GetTextSize());
            this.Controls.Add(lblSearchPrefix);
            #endregion

            #region 添加搜索图像

            imgIcon = new MsImage();
            imgIcon.ImageBackColor = Color.Transparent;
            imgIcon.ImageBorderColor = Color.Transparent;
            imgIcon.ImageBorderSize = 0;
            imgIcon.ImageRoundRadius = 0;
            imgIcon.ImageContent = InternalHelper.GetImageFromCache("icon_search.png");
            imgIcon.BoundsFixedType = MsBoundsFixedType.FlatAndAbsolute;
            // At x 176 with a width of 16, the icon ends at 192, inside the 200-pixel text box it
            // is added to.
            imgIcon.FixedBounds = new Rectangle(176, 3, 16, 16);
            #endregion

            #region 添加搜索文本框

            txtSearch = new MsTextBox();
            txtSearch.BoxBackColor = Color.FromArgb(255, 255, 255);
            txtSearch.BoxBorderColor = Color.FromArgb(171, 173, 179);
            txtSearch.BoxBorderSize = 1;
            txtSearch.BoxRoundRadius = 0;
            txtSearch.TextColor = System.Drawing.ColorTranslator.FromHtml("#333333");
            txtSearch.TextFont = MsFont.Font95;
            txtSearch.BoundsFixedType = MsBoundsFixedType.FlatAndAbsolute;
            // The box starts 1 pixel to the right of the prefix label. RefreshComponent keeps that
            // gap after relabelling.
            txtSearch.FixedBounds = new Rectangle(lblSearchPrefix.Right + 1, 12, 200, 21);
            txtSearch.KeyDown += TxtSearch_KeyDown;
            txtSearch.Controls.Add(imgIcon);
            this.Controls.Add(txtSearch);
            #endregion
        }
        #endregion

        #region 属性成员
        private string searchPrefix;

        private MsLabel lblSearchPrefix;
        private MsImage imgIcon;
        private MsTextBox txtSearch;
        #endregion

        #region 触发事件
        /// <summary>
        /// <para><see cref="Searching"/>事件被触发时触发</para>
        /// </summary>
        /// <param name="e">事件参数</param>
        protected virtual void OnSearching(ListViewSearchBarEventArgs e)
        {
            if (Searching != null)
            {
                Searching(this, e);
            }
        }
        #endregion

        #region 私有方法

        #region 回车触发Keydown方法
        /// <summary>
        /// 回车触发Keydown方法
        /// </summary>
        /// <param name="sender">调用者</param>
        /// <param name="e">事件参数</param>
        private void TxtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyData includes the modifier keys, so Shift+Enter or Ctrl+Enter do not match and
            // only plain Enter searches. The text is trimmed, so a box holding only spaces raises
            // Searching with an empty string.
            if (e.KeyData == Keys.Enter)
            {
                this.OnSearching(new ListViewSearchBarEventArgs(this.txtSearch.TextContent.Trim()));
            }
        }
        #endregion

        #region 刷新组件方法
        /// <summary>
        /// 刷新组件方法
        /// </summary>
        private void RefreshComponent()
        {
            // Nothing is laid out again while the prefix is empty.
            if (string.IsNullOrEmpty(searchPrefix))
            {
                return;
            }

            #region 刷新搜索前缀标签

            lblSearchPrefix.TextContent = this.searchPrefix;
            lblSearchPrefix.FixedSize = this.lblSearchPrefix.GetTextSize();
            #endregion

            #region 刷新搜索文本框

            // Only the box's location moves and its 200-pixel width stays the same, so a wider
            // prefix pushes the whole box to the right.
            txtSearch.FixedLocation = new Point(lblSearchPrefix.Right + 1, 12);
            #endregion

            #region 刷新搜索
            // Repaints at once instead of waiting for the next paint cycle.
            this.Invalidate();
            this.Update();
            #endregion
        }
        #endregion

        #endregion
    }
}
