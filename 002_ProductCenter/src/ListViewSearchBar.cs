/*
 * Search bar made of a prefix label, a text box and a search icon drawn over the right end of the
 * text box. Pressing Enter in the text box raises Searching with the trimmed text. Setting
 * SearchPrefix changes the label and shifts the text box and icon to follow its width.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class ListViewSearchBar : UserControl
    {
        #region Private Fields

        private string searchPrefix;
        private int horizontalMargin;
        private int verticalMargin;
        private int textBoxWidth;
        private int textBoxHeight;
        private int innerTextMargin;
        private Label lblSearchPrefix;
        private PictureBox pcbImage;
        private MsTextBox txtSearch;

        #endregion Private Fields

        #region Public Events

        public event EventHandler<ListViewSearchBarEventArgs> Searching;

        #endregion Public Events

        #region Public Constructors

        public ListViewSearchBar()
        {
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.CacheText, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;

            searchPrefix = string.Empty;
            horizontalMargin = 1;
            verticalMargin = 15;
            textBoxWidth = 200;
            textBoxHeight = 21;
            innerTextMargin = 3;

            // Clears the event; subscribers are added after construction.
            Searching = null;
            InitializeComponent();
        }

        #endregion Public Constructors

        public string SearchPrefix
        {
            get { return searchPrefix; }
            // Repositions only when the value changes; a null value is stored but the layout is
            // left unchanged by RefreshComponent.
            set
            {
                if (searchPrefix != value)
                {
                    searchPrefix = value;
                    RefreshComponent();
                }
            }
        }

        #region Protected Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                txtSearch.Dispose();
                pcbImage.Dispose();
                lblSearchPrefix.Dispose();
            }
            base.Dispose(disposing);
        }

        protected virtual void OnSearching()
        {
            // Passes the text with leading and trailing whitespace trimmed; nothing is raised
            // without subscribers.
            Searching?.Invoke(this, new ListViewSearchBarEventArgs(txtSearch.TextBox.Text.Trim()));
        }

        #endregion Protected Methods

        #region Private Methods

        private void InitializeComponent()
        {
            lblSearchPrefix = new Label();
            lblSearchPrefix.Name = "lblSearchPrefix";
            lblSearchPrefix.BackColor = Color.Transparent;
            lblSearchPrefix.ForeColor = Color.FromArgb(142, 142, 142);
            lblSearchPrefix.Font = Fonts.Font95;
            lblSearchPrefix.AutoSize = true;
            lblSearchPrefix.Text = string.Empty;
            lblSearchPrefix.Location = new Point(horizontalMargin, verticalMargin);
            lblSearchPrefix.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            this.Controls.Add(lblSearchPrefix);

            pcbImage = new PictureBox();
            pcbImage.Name = "pcbImage";
            pcbImage.BackColor = Color.FromArgb(255, 255, 255);
            pcbImage.Image = InternalHelper.GetImageFromCache("icon_search.png");
            pcbImage.Size = pcbImage.Image.Size;
            pcbImage.Location = new Point(lblSearchPrefix.Location.X + lblSearchPrefix.Width + horizontalMargin + textBoxWidth - pcbImage.Size.Width - innerTextMargin, lblSearchPrefix.Location.Y);
            pcbImage.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            this.Controls.Add(pcbImage);

            txtSearch = new MsTextBox();
            txtSearch.Name = "txtSearch";
            txtSearch.TextBox.BackColor = Color.FromArgb(255, 255, 255);
            txtSearch.TextBox.ForeColor = Color.FromArgb(90, 90, 90);
            txtSearch.TextBox.Font = Fonts.Font95;
            txtSearch.Location = new Point(lblSearchPrefix.Location.X + lblSearchPrefix.Width + horizontalMargin, lblSearchPrefix.Location.Y - innerTextMargin);
            txtSearch.Width = textBoxWidth;
            txtSearch.Height = textBoxHeight;
            txtSearch.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            txtSearch.TextBox.KeyDown += TxtSearch_KeyDown;
            this.Controls.Add(txtSearch);
        }

        /// <summary>
        /// The icon's X puts its right edge innerTextMargin inside the text box: label at X 1 and
        /// 40 wide, icon 16 wide gives 1 + 40 + 1 + 200 − 16 − 3 = 223, ending at 239 inside a box
        /// spanning 42 to 242.
        /// </summary>
        private void RefreshComponent()
        {
            if (searchPrefix == null)
            {
                return;
            }

            lblSearchPrefix.Text = searchPrefix;
            pcbImage.Location = new Point(lblSearchPrefix.Location.X + lblSearchPrefix.Width + horizontalMargin + textBoxWidth - pcbImage.Size.Width - innerTextMargin, lblSearchPrefix.Location.Y);
            txtSearch.Location = new Point(lblSearchPrefix.Location.X + lblSearchPrefix.Width + horizontalMargin, lblSearchPrefix.Location.Y - innerTextMargin);
        }

        private void TxtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            // Only a bare Enter raises Searching; combinations with modifier keys do not match
            // KeyData.
            if (e.KeyData == Keys.Return)
            {
                OnSearching();
            }
        }
        #endregion Private Methods
    }
}
