/*
 * A base UserControl that holds one ProductRelatedSubPart together with the fonts, colors and
 * paddings that derived views use to lay it out. Both constructors turn on double-buffered user
 * painting with a transparent background. Only the data constructor also stores the sub part and
 * width and sets the default style values. NextSubPartView lets views be chained.
 * ResetLocationAndHeight is a virtual hook that returns 0 unless a derived class overrides it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    /// <summary>
    /// Style and data holder. It draws nothing itself.
    /// </summary>
    class ProductRelatedSubPartView : UserControl
    {
        #region Fields

        /// <summary>
        /// The model this view shows. Derived views test its runtime type before they read it.
        /// </summary>
        private ProductRelatedSubPart subPart;
        /// <summary>
        /// Link to another view. No code here sets or follows it.
        /// </summary>
        private ProductRelatedSubPartView nextSubPartView;

        /// <summary>
        /// Set only by the data constructor, so they stay null when the parameterless constructor
        /// is used.
        /// </summary>
        private Font titleFont;
        private Font subTitleFont;
        private Font regularFont;
        private Font errorFont;
        private Font hyperlinkFont;
        private Font buttonFont;
       
        /// <summary>
        /// HTML hex colors parsed once, in the data constructor.
        /// </summary>
        private Color titleColor;
        private Color subTitleColor;
        private Color regularColor;
        private Color errorColor;
        private Color hyperLinkColor;
        private Color buttonColor;

        /// <summary>
        /// Spacing in pixels. HelpsSubPartView lowers the vertical value to 5.
        /// </summary>
        private float horizentalPadding;
        private float verticalPadding;

        /// <summary>
        /// Created only in InitializeComponent, which neither constructor calls, so Dispose finds
        /// it null unless that method is run.
        /// </summary>
        private IContainer components;

        #endregion

        #region Constructors

        /// <summary>
        /// Designer form. It has no sub part, and its fonts, colors and paddings keep their default
        /// values.
        /// </summary>
        public ProductRelatedSubPartView()
        {
            // UserPaint with AllPaintingInWmPaint and OptimizedDoubleBuffer paints into a buffer
            // off screen, which reduces flicker. ResizeRedraw repaints after every resize.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.CacheText, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.Opaque, false);

            // WinForms accepts Color.Transparent as a BackColor only after
            // SupportsTransparentBackColor has been turned on, so this must come after the
            // SetStyle calls.
            this.BackColor = Color.Transparent;
        }

        public ProductRelatedSubPartView(ProductRelatedSubPart subPart, int width)
        {
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.CacheText, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.Opaque, false);

            this.BackColor = Color.Transparent;
            SubPart = subPart;
            // The width comes from the caller. Derived views size their height from their content,
            // as HelpsSubPartView does.
            Width = width;

            // Fonts come from the Fonts class and are not disposed by this class.
            titleFont = Fonts.Font14;
            subTitleFont = Fonts.Font12Bold;
            regularFont = Fonts.Font10;
            errorFont = Fonts.Font8;
            HyperlinkFont = Fonts.Font10;
            buttonFont = Fonts.Font10;

            // Title, subtitle and error text use the same dark gray. Regular text is lighter.
            titleColor = ColorTranslator.FromHtml("#333333");
            subTitleColor = ColorTranslator.FromHtml("#333333");
            regularColor = ColorTranslator.FromHtml("#888888");
            errorColor = ColorTranslator.FromHtml("#333333");
            hyperLinkColor = ColorTranslator.FromHtml("#2b7abf");
            buttonColor = Color.White;

            // Both paddings default to 10 pixels.
            horizentalPadding = 10;
            verticalPadding = 10;
        }

        #endregion

        #region Properties

        public ProductRelatedSubPart SubPart
        {
            get { return subPart; }
            set { subPart = value; }
        }

        public Font TitleFont
        {
            get { return titleFont; }
            set { titleFont = value; }
        }

        public Font RegularFont
        {
            get { return regularFont; }
            set { regularFont = value; }
        }

        public Font ErrorFont
        {
            get { return errorFont; }
            set { errorFont = value; }
        }

        public Font SubTitleFont
        {
            get { return subTitleFont; }
            set { subTitleFont = value; }
        }

        public Font ButtonFont
        {
            get { return buttonFont; }
            set { buttonFont = value; }
        }

        public Color TitleColor
        {
            get { return titleColor; }
            set { titleColor = value; }
        }

        public Color SubTitleColor
        {
            get { return subTitleColor; }
            set { subTitleColor = value; }
        }

        public Color RegularColor
        {
            get { return regularColor; }
            set { regularColor = value; }
        }

        public Color ErrorColor
        {
            get { return errorColor; }
            set { errorColor = value; }
        }

        public Color HyperLinkColor
        {
            get { return hyperLinkColor; }
            set { hyperLinkColor = value; }
        }

        public Color ButtonColor
        {
            get { return buttonColor; }
            set { buttonColor = value; }
        }

        public float HorizentalPadding
        {
            get { return horizentalPadding; }
            set { horizentalPadding = value; }
        }

        public float VerticalPadding
        {
            get { return verticalPadding; }
            set { verticalPadding = value; }
        }

        public Font HyperlinkFont
        {
            get { return hyperlinkFont; }
            set { hyperlinkFont = value; }
        }

        public ProductRelatedSubPartView NextSubPartView
        {
            get { return nextSubPartView; }
            set { nextSubPartView = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Default does no layout and reports 0. Derived classes may override it to place
        /// themselves at startX and startY and return a size.
        /// </summary>
        public virtual int ResetLocationAndHeight(int startX, int startY, float verticalPadding)
        {
            return 0;
        }
        #endregion

        #region Inherited Methods

        /// <summary>
        /// Releases only the components container. The fonts are left to their owners.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        protected void InitializeComponent()
        {
            this.components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }

        #endregion
    }
}
