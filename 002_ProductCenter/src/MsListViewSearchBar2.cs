/*
 * Draws a labelled search box and reports its text when the user presses Enter. Initialization
 * builds the prefix label and a text box that carries the search icon as a child. A KeyDown
 * handler turns Enter into the Searching event with the trimmed text. Setting SearchPrefix changes
 * the label text, measures it again, and moves the text box to follow the label's right edge.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace DalreNia.MapSuite.ProductCenter
{
    /// <summary>
    /// 显示searchbar
    /// </summary>
    internal class MsListViewSearchBar2 : MsBaseControl
    {
        /// <summary>
        /// Starts empty in Initialization; the label then shows the placeholder "S:" until a prefix
        /// is set.
        /// </summary>
        private string searchPrefix;

        /// <summary>
        /// label控件
        /// </summary>
        private MsLabel3 lblSearchPrefix;
        /// <summary>
        /// image控件
        /// </summary>
        private MsImage3 imgIcon;
        /// <summary>
        /// text box控件
        /// </summary>
        private MsTextBox3 txtSearch;

        /// <summary>
        /// 获取或设置变量searchPrefix
        /// </summary>
        public string SearchPrefix
        {
            get
            {
                return searchPrefix;
            }
            set
            {
                // Equal values skip the redraw; null is stored but leaves the label showing its
                // previous text.
                if (searchPrefix != value)
                {
                    searchPrefix = value;
                    this.RefreshComponent();
                }
            }
        }

        /// <summary>
        /// 当搜索时触发
        /// </summary>
        public event EventHandler<ListViewSearchBarEventArgs> Searching;

        /// <summary>
        /// 强制刷新
        /// </summary>
        public void RefreshForce()
        {
            this.lblSearchPrefix.SetBoundsToFixed();
            this.imgIcon.SetBoundsToFixed();
            this.txtSearch.SetBoundsToFixed();
        }

        protected override void Initialization()
        {
            base.Initialization();

            this.searchPrefix = String.Empty;
            // Setting the event field to null removes any handlers attached before this line runs.
            this.Searching = null;

            #region search prefix label
            lblSearchPrefix = new MsLabel3();
            lblSearchPrefix.TextColor = Color.FromArgb(142, 142, 142);
            lblSearchPrefix.TextFont = MsFont.Font95;
            lblSearchPrefix.TextLineSpacing = 0;
            lblSearchPrefix.TextWrapType = LabelTextWrapType.SplitByWord;
            lblSearchPrefix.TextContent = "S:";
            lblSearchPrefix.BoundsFixedType = MsBoundsFixedType.FixedLocationAndSize;
            // The placeholder's measured size fixes the label bounds until RefreshComponent
            // measures the real prefix.
            lblSearchPrefix.FixedBounds = new Rectangle(new Point(1, 15), lblSearchPrefix.GetTextSize());
            this.Controls.Add(lblSearchPrefix);
            #endregion

            #region search image和text box
            imgIcon = new MsImage3();
            imgIcon.ImageBackColor = Color.Transparent;
            imgIcon.ImageBorderColor = Color.Transparent;
            imgIcon.ImageBorderSize = 0;
            imgIcon.ImageRoundRadius = 0;
            imgIcon.ImageContent = InternalHelper.GetImageFromCache("icon_search.png");
            imgIcon.BoundsFixedType = MsBoundsFixedType.FixedLocationAndSize;
            // An x of 176 places the 16 px icon near the right end of the 200 px box it is added
            // to, so its bounds are relative to the box.
            imgIcon.FixedBounds = new Rectangle(176, 3, 16, 16);

            txtSearch = new MsTextBox3();
            txtSearch.BoxBackColor = Color.FromArgb(255, 255, 255);
            txtSearch.BoxBorderColor = Color.FromArgb(171, 173, 179);
            txtSearch.BoxBorderSize = 1;
            txtSearch.BoxRoundRadius = 0;
            txtSearch.TextColor = System.Drawing.ColorTranslator.FromHtml("#333333");
            txtSearch.TextFont = MsFont.Font95;
            txtSearch.BoundsFixedType = MsBoundsFixedType.FixedLocationAndSize;
            // The box starts 1 px after the prefix label and keeps a fixed width of 200 px.
            txtSearch.FixedBounds = new Rectangle(lblSearchPrefix.Right + 1, 12, 200, 21);
            txtSearch.KeyDown += this.TxtSearch_KeyDown;
            txtSearch.Controls.Add(imgIcon);
            this.Controls.Add(txtSearch);
            #endregion
        }
        /// <summary>
        /// 触发Searching事件
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnSearching(ListViewSearchBarEventArgs e)
        {
            if (Searching != null)
            {
                Searching(this, e);
            }
        }

        /// <summary>
        /// 当按下指定键时触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyData includes modifier flags, so only Enter pressed with no Shift, Ctrl or Alt
            // matches.
            if (e.KeyData == Keys.Enter)
            {
                // The trimmed text is passed on as it is, so an empty or blank box still raises
                // Searching with an empty string.
                this.OnSearching(new ListViewSearchBarEventArgs(this.txtSearch.TextContent.Trim()));
            }
        }

        /// <summary>
        /// 刷新组件
        /// </summary>
        private void RefreshComponent()
        {
            // Only null stops the refresh; an empty prefix is drawn as an empty label, unlike the
            // navigation control, which needs a non-empty prefix.
            if (this.searchPrefix == null)
            {
                return;
            }

            this.lblSearchPrefix.TextContent = this.searchPrefix;
            this.lblSearchPrefix.FixedSize = this.lblSearchPrefix.GetTextSize();
            // Only the location changes: the box keeps y 12 and its size, and moves to start 1 px
            // after the re-measured label.
            this.txtSearch.FixedLocation = new Point(lblSearchPrefix.Right + 1, 12);

            this.Invalidate();
            this.Update();
        }
    }
}
