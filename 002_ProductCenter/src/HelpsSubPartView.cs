/*
 * A user control that lays out one help section from a ProductRelatedHelpsSubPart: a title label,
 * an optional bold link to its right, then one full-width link label per hyperlink, and finally
 * sets its own height to fit them. The data constructor sets the fonts, a 5-pixel vertical padding
 * and the link color, then InitializeComponent hooks the Load event. The layout runs from that
 * Load handler. The Reloaded flag stops a later Load from adding the same labels again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    /// <summary>
    /// Help-section view. Its layout reads VerticalPadding and SubPart from the base view.
    /// </summary>
    class HelpsSubPartView : ProductRelatedSubPartView
    {
        #region Fields

        /// <summary>
        /// Font and color for the bold link beside the title. Only the data constructor sets them.
        /// </summary>
        private Font titleMoreFont;
        private Color titleMoreColor;
        /// <summary>
        /// True once RedrawElment has added the labels. While it is false, the Load handler builds
        /// the layout.
        /// </summary>
        private bool reloaded;

        #endregion

        #region Constructors

        /// <summary>
        /// Parameterless form with the same paint styles. It sets no fonts, so Dispose skips font
        /// disposal for such an instance.
        /// </summary>
        public HelpsSubPartView()
        {
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.CacheText, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.Opaque, false);
            this.BackColor = Color.Transparent;
        }

        public HelpsSubPartView(ProductRelatedHelpsSubPart subPart, int width)
            : base(subPart, width)
        {
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.CacheText, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.Opaque, false);
            this.BackColor = Color.Transparent;

            // Replaces the Font14 title font and the 10-pixel padding that the base constructor
            // set. This Font is created here, so Dispose releases it.
            TitleFont = new Font("Arial", 10, FontStyle.Bold);
            VerticalPadding = 5;
            titleMoreFont = new Font("Arial", 10, FontStyle.Regular);
            TitleMoreColor = ColorTranslator.FromHtml("#3784c2");
            // Binds to this class's own InitializeComponent, which attaches the Load handler.
            InitializeComponent();
        }

        #endregion

        #region Properties

        public Font TitleMoreFont
        {
            get { return titleMoreFont; }
            set { titleMoreFont = value; }
        }

        public Color TitleMoreColor
        {
            get { return titleMoreColor; }
            set { titleMoreColor = value; }
        }

        public bool Reloaded
        {
            get { return reloaded; }
            set { reloaded = value; }
        }

        #endregion

        #region Inherited Methods
        
        protected override Control.ControlCollection CreateControlsInstance()
        {
            return base.CreateControlsInstance();
        }

        /// <summary>
        /// Both fonts are disposed only when titleMoreFont was set, which the data constructor
        /// does.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && titleMoreFont != null)
            {
                TitleFont.Dispose();
                titleMoreFont.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the controls top to bottom while tracking a float cursor. Example with padding 5,
        /// a 20-high title and two 16-high links: the bold link sits at y 5, the rows start at y
        /// 30, the cursor goes to 51 and then 72, and Height becomes 77.
        /// </summary>
        private void RedrawElment()
        {
            // Cleared first so that the flag stays false if SubPart is some other type, and a
            // later Load then tries again.
            reloaded = false;

            if (SubPart is ProductRelatedHelpsSubPart)
            {
                ProductRelatedHelpsSubPart subPart = SubPart as ProductRelatedHelpsSubPart;
                float horizentalLocation = 0;
                float verticalLocation = 0;
                Label siwtherLabel = Elements.CreateHelpTitleLabel(subPart.Title, new Point((int)horizentalLocation, (int)verticalLocation));
                this.Controls.Add(siwtherLabel);
                // The bold link starts at the title's right edge, one padding lower than the
                // title.
                horizentalLocation += siwtherLabel.Width;
                verticalLocation += VerticalPadding;

                if (subPart.MoreDetail != null)
                {
                    MsLinkLabel boldlinkLabel = Elements.CreateBoldLinkLabel(subPart.MoreDetail.Text, subPart.MoreDetail.Herf, new Point((int)horizentalLocation, (int)verticalLocation));
                    Controls.Add(boldlinkLabel);
                }

                // Returns to the left edge below the title row.
                horizentalLocation = 0;
                verticalLocation += siwtherLabel.Height + VerticalPadding;

                if (subPart.HyperLinks != null)
                {
                    foreach (HyperLink hyperLink in subPart.HyperLinks)
                    {
                        MsLinkLabel normalLinklabel = Elements.CreatNormalLinkLabel(hyperLink.Text, hyperLink.Herf, new Point((int)horizentalLocation, (int)verticalLocation));
                        // Stretching each link to the control's width keeps a long text on one
                        // row, so the Height step stays the same for every link.
                        normalLinklabel.Width = this.Width;
                        this.Controls.Add(normalLinklabel);
                        verticalLocation += normalLinklabel.Height + VerticalPadding;
                    }
                }
                // One more padding below the last row.
                this.Height = (int)(verticalLocation + VerticalPadding);
                reloaded = true;
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // HelpsSubPartView
            // 
            this.Name = "HelpsSubPartView";
            this.Load += new System.EventHandler(this.HelpsSubPartView_Load);
            this.ResumeLayout(false);
        }

        private void HelpsSubPartView_Load(object sender, EventArgs e)
        {
            // Guards against adding duplicate labels if Load is raised again.
            if (!Reloaded)
            {
                RedrawElment();
            }
        }
        #endregion
    }
}
