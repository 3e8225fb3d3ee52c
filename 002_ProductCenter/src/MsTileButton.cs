using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;


namespace DalreNia.MapSuite.ProductCenter
{
    internal class MsTileButton : MsBaseButton
    {
        #region Private Fields

        private TileIconNote bottomIconNote;

        private TileTitle title;

        private Color buttonBackColor;

        private bool isSelected;

        private Font prefixFont;

        private Font productTitleFont;

        private Font iconNoteFont;

        private float linePadding;

        private int boardPadding;

        private Color defaultBorderColor;

        private Color mouseHoverBorderColor;

        private Color focusedColor;

        private Color selectedColor;

        private int borderSize;

        #endregion


        #region Public Properties

        /// <summary>
        /// Gets or sets the metro buttom icon notes.
        /// </summary>
        public TileIconNote BottomIconNote
        {
            get { return bottomIconNote; }
            set { bottomIconNote = value; }
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        public TileTitle Title
        {
            get { return title; }
            set { title = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelected
        {
            // The setter does not repaint. Callers must Invalidate, as OnClick does for the
            // siblings.
            get { return isSelected; }
            set { isSelected = value; }
        }

        /// <summary>
        /// Gets or sets the font of the product title.
        /// </summary>
        /// <value>
        /// The font of the product title.
        /// </value>
        public Font ProductTitleFont
        {
            get { return productTitleFont; }
            set { productTitleFont = value; }
        }

        /// <summary>
        /// Gets or sets the line padding of the product title.
        /// </summary>
        /// <value>
        /// The line padding of the product title.
        /// </value>
        public float LinePadding
        {
            get { return linePadding; }
            set { linePadding = value; }
        }

        /// <summary>
        /// Gets or sets the prefix font of the product title.
        /// </summary>
        /// <value>
        /// The prefix font of the product title.
        /// </value>
        public Font PrefixFont
        {
            get { return prefixFont; }
            set { prefixFont = value; }
        }

        /// <summary>
        /// Gets or sets the product title font.
        /// </summary>
        public Font ProductTitleFont1
        {
            // Shares the productTitleFont field with ProductTitleFont, so setting either one
            // changes both.
            get { return productTitleFont; }
            set { productTitleFont = value; }
        }

        /// <summary>
        /// Gets or sets the icon note font.
        /// </summary>
        public Font IconNoteFont
        {
            get { return iconNoteFont; }
            set { iconNoteFont = value; }
        }

        /// <summary>
        /// Gets or sets the color of the mouse hover border.
        /// </summary>
        /// <value>
        /// The color of the mouse hover border.
        /// </value>
        public Color MouseHoverBorderColor
        {
            get { return mouseHoverBorderColor; }
            set { mouseHoverBorderColor = value; }
        }

        /// <summary>
        /// Gets or sets the size of the border.
        /// </summary>
        /// <value>
        /// The size of the border.
        /// </value>
        public int BorderSize
        {
            get { return borderSize; }
            set 
            {
                borderSize = value;
                // Pushes the new size to FlatAppearance at once, without waiting for the next
                // paint.
                this.FlatAppearance.BorderSize = borderSize;
            }
        }

        /// <summary>
        /// Gets or sets the color of the focused.
        /// </summary>
        /// <value>
        /// The focused color.
        /// </value>
        public Color FocusedColor
        {
            get { return focusedColor; }
            set { focusedColor = value; }
        }

        /// <summary>
        /// Gets or sets the color of the selected.
        /// </summary>
        /// <value>
        /// The color of the selected.
        /// </value>
        public Color SelectedColor
        {
            get { return selectedColor; }
            set { selectedColor = value; }
        }

        /// <summary>
        /// Gets or sets the color of the button back.
        /// </summary>
        /// <value>
        /// The color of the button back.
        /// </value>
        public Color ButtonBackColor
        {
            get { return buttonBackColor; }
            set { buttonBackColor = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// All defaults are set in Initialization. The constructor sets nothing.
        /// </summary>
        public MsTileButton()
        { 
        }

        #endregion

        #region Protected Methods

        protected override void Initialization()
        {
            base.Initialization();
            bottomIconNote = new TileIconNote();
            title = new TileTitle();
            // Default background color. It matches defaultBorderColor.
            buttonBackColor = (Color)new ColorConverter().ConvertFromString("#a9a9a9");

            prefixFont = MsFonts.Font85;
            productTitleFont = MsFonts.Font11;
            iconNoteFont = MsFonts.Font85;
            linePadding = 8.0f;
            // Assigned to the field, not the property, so FlatAppearance is not touched here.
            // SetButtonBorder applies the value on every paint.
            borderSize = 1;
            boardPadding = 1;
            isSelected = false;
            
            this.Cursor = Cursors.Hand;
            this.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.UseVisualStyleBackColor = true;

            defaultBorderColor = (Color)new ColorConverter().ConvertFromString("#a9a9a9");
            mouseHoverBorderColor = (Color)new ColorConverter().ConvertFromString("#00a5cd");
            focusedColor = (Color)new ColorConverter().ConvertFromString("#dbdbdb");
            selectedColor = (Color)new ColorConverter().ConvertFromString("#26a0da");

        }

        /// <summary>
        /// Draw button canvas.
        /// </summary>
        /// <param name="g">Graphics of canvas.</param>
        protected override void OnDrawCanvas(Graphics g)
        {
            if (title != null)
            {
                // Must run before the background fill, because it sets boardPadding, which this
                // fill and DrawBottomBannar both use for the current paint.
                SetButtonBorder();

                Brush bkBrush = new SolidBrush(ButtonBackColor);
                Rectangle bkRectangle = new Rectangle(boardPadding, boardPadding,FixedBounds.Width - boardPadding*2, FixedBounds.Height - boardPadding*2);
                g.FillRectangle(bkBrush, bkRectangle);
                bkBrush.Dispose();

                // Fixed 10-pixel inset for the prefix. The title position is derived from it.
                PointF startDrawingPoint = new PointF(10, 10);

                using (Brush prefixBrush = new SolidBrush(title.PrefixForecolor))
                {
                    g.DrawString(title.Prefix, prefixFont, prefixBrush, startDrawingPoint);
                }

                DrawProductName(g, startDrawingPoint);
            }

            if (bottomIconNote != null)
            {
                // The banner is drawn before the note so the note text sits on top of it.
                DrawBottomBannar(g);

                DrawBottomNote(g);
            }

            // Called last, so whatever the base draws lands over the tile content.
            base.OnDrawCanvas(g);
        }

        protected void SetButtonBorder()
        {
            Rectangle drawingRectangle = this.RectangleToScreen(this.ClientRectangle);
            // Hover wins over focus, and focus wins over selection. The window rectangle is
            // converted to screen coordinates because Control.MousePosition is in screen
            // coordinates. Any highlight widens boardPadding from 1 to 5, so the background and
            // banner shrink and show a wider margin.
            if (drawingRectangle.Contains(Control.MousePosition) || this.Focused || IsSelected)
            {
                boardPadding = 5;
                FlatAppearance.BorderSize = borderSize;

                if (drawingRectangle.Contains(Control.MousePosition)) 
                {
                    FlatAppearance.BorderColor = this.mouseHoverBorderColor;
                }
                else if (this.Focused)
                {
                    FlatAppearance.BorderColor = this.FocusedColor; ;
                }
                else
                {
                    FlatAppearance.BorderColor = this.SelectedColor;
                }
            }
            else
            {
                boardPadding = 1;
                FlatAppearance.BorderSize = borderSize;
                FlatAppearance.BorderColor = this.defaultBorderColor;
            }
        }

        protected override void OnClick(EventArgs e)
        {
            // Clears every sibling tile, including this one, and queues a repaint for each. The
            // repaint runs after IsSelected is set below, so at most one tile in the parent is
            // shown as selected. This assumes Parent is not null.
            foreach (Control ctl in Parent.Controls)
            {
                if (ctl is MsTileButton)
                {
                    (ctl as MsTileButton).IsSelected = false;
                    (ctl as MsTileButton).Invalidate();
                }
            }

            IsSelected = true;

            base.OnClick(e);
        }

        public override void NotifyDefault(bool value)
        {
            // Always passes false, whatever value is given.
            base.NotifyDefault(false);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Draw product title.
        /// </summary>
        /// <param name="g">Graphics of canvas which drawing.</param>
        /// <param name="startDrawingPoint">The start point of drawing product title.</param>
        protected virtual void DrawProductName(Graphics g, PointF startDrawingPoint)
        {
            SizeF stringSize = TextRenderer.MeasureText(title.Prefix, prefixFont);
            RectangleF productDrawingRectangle = new RectangleF(startDrawingPoint.X, startDrawingPoint.Y + stringSize.Height + linePadding * 0.5f, FixedBounds.Width - startDrawingPoint.X, FixedBounds.Height - startDrawingPoint.Y - stringSize.Height);
            string[] contentArray = Text.Split(' ');
            
            float wordWidth = 0;
            float tempStartDrawingPointX = startDrawingPoint.X;
            // The first title line sits below the prefix. With the default linePadding of 8, it
            // starts at 10 + prefix height + 4.
            float tempStartDrawingPointY = startDrawingPoint.Y + stringSize.Height + linePadding * 0.5f;
            // Wraps the title word by word. wordWidth is the width used on the current line. A
            // word that would reach the area width starts a new line, and wordWidth restarts at
            // that word's width. For example, with an area 190 wide and words 80, 70 and 60 wide,
            // the running totals are 80 and 150, then 210, so the third word moves to the next
            // line.
            foreach (string word in contentArray)
            {
                SizeF realSize = g.MeasureString(word.Trim(), productTitleFont);
                if (GlobalSettings.Instance.IsWindows)
                {
                    wordWidth += realSize.Width;
                }
                else
                {
                    // Off Windows, each word is given 4 extra pixels of spacing, both here and
                    // when advancing X.
                    wordWidth += realSize.Width + 4;
                }
                if (wordWidth < productDrawingRectangle.Width)
                {
                    using (Brush titleBrush = new SolidBrush(title.Forecolor))
                    {
                        g.DrawString(word, productTitleFont, titleBrush, new PointF(tempStartDrawingPointX, tempStartDrawingPointY));
                    }
                    if (GlobalSettings.Instance.IsWindows)
                    {
                        tempStartDrawingPointX += realSize.Width;
                    }
                    else
                    {
                        tempStartDrawingPointX += realSize.Width + 4;
                    }
                }
                else
                {
                    wordWidth = realSize.Width;
                    tempStartDrawingPointY += realSize.Height + linePadding * 0.5f;
                    tempStartDrawingPointX = startDrawingPoint.X + realSize.Width;
                    using (Brush titleBrush = new SolidBrush(title.Forecolor))
                    {
                        g.DrawString(word.Trim(), productTitleFont, titleBrush, new PointF(startDrawingPoint.X, tempStartDrawingPointY));
                    }
                }
            }
        }

        /// <summary>
        /// Draw bottom note.
        /// </summary>
        /// <param name="g">Graphics of canvas.</param>
        protected virtual void DrawBottomNote(Graphics g)
        {
            // Draws nothing when there is no note text.
            if (!string.IsNullOrEmpty(bottomIconNote.Notes))
            {
                SizeF stringSize = TextRenderer.MeasureText(bottomIconNote.Notes, iconNoteFont);

                float iconWidth = 0;

                // The note is right-aligned with 4 × linePadding of margin. With the defaults,
                // width 200 and a note 50 wide, referenceX is 200 - 32 - 50 = 118. Without an icon
                // the text starts at 118 + 16 + 12 = 146. With a 16-pixel icon, the icon sits at
                // 126 and the text still starts at 118 + 16 + 12 = 146.
                float referenceX = FixedBounds.Width - linePadding * 4 - stringSize.Width - iconWidth;
                float referenceY = FixedBounds.Height - LinePadding * 0.5f - stringSize.Height;

                if (bottomIconNote.Icon != null)
                {
                    iconWidth = bottomIconNote.Icon.Width;
                    var drawImagePoint = new PointF(referenceX + linePadding, referenceY + 2.0f);
                    g.DrawImage(bottomIconNote.Icon, drawImagePoint);
                }
                else
                {
                    referenceX += linePadding * 2.0f;
                }

                var drawStringX = referenceX + iconWidth + linePadding * 1.5f;
                using (Brush noteBrush = new SolidBrush(bottomIconNote.Forecolor))
                {
                    g.DrawString(bottomIconNote.Notes, iconNoteFont, noteBrush, new PointF(drawStringX, referenceY));
                }
            }
        }

        /// <summary>
        /// Draw bottom banner.
        /// </summary>
        /// <param name="g">Graphics of canvas.</param>
        protected virtual void DrawBottomBannar(Graphics g)
        {
            SizeF stringSize = TextRenderer.MeasureText(bottomIconNote.Notes, iconNoteFont);
            var backgroundbottomRectX = boardPadding;
            // The banner is bottom-aligned inside boardPadding, and its height is LinePadding plus
            // the note text height. With height 120, text height 15 and padding 1, it spans Y 96
            // to 119.
            var backgroundbottomRectY = (int)(this.FixedBounds.Height - LinePadding - stringSize.Height - boardPadding);
            var backgroundbottomRectWidth = FixedBounds.Width - boardPadding * 2;
            var backgroundbottomRectHeight = LinePadding + stringSize.Height;
            using (Brush bannerBrush = new SolidBrush(BottomIconNote.Backcolor))
            {
                g.FillRectangle(bannerBrush, backgroundbottomRectX, backgroundbottomRectY, backgroundbottomRectWidth, backgroundbottomRectHeight);
            }
        }

        #endregion
    }
}
