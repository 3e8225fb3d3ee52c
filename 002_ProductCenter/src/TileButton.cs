/*
 * Draws a selectable product tile: a grey panel with a small prefix line, the button's Text
 * word-wrapped beneath it, and a coloured banner holding an optional icon and note at the bottom.
 * OnPaint fills the background, calls SetButtonBorder to choose the border colour and inset from
 * the hover, focus and selection state, then delegates to the overridable drawing methods. OnClick
 * keeps at most one TileButton selected among its siblings, and the selected tile shows the
 * selected border on its next paint. Fonts, colours and spacing can be replaced through properties
 * before the control paints.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class TileButton : Button
    {
        private IconNote bottomIconNote;
        private Title title;
        private Color buttonBackColor;
        /// <summary>
        /// Set by OnClick and read by SetButtonBorder to choose the border colour.
        /// </summary>
        private bool isSelected;

        private Font prefixFont;
        private Font productTitleFont;
        private Font iconNoteFont;

        /// <summary>
        /// Used as the vertical gap between lines (at half its value) and as the horizontal spacing
        /// unit around the bottom note.
        /// </summary>
        private float linePadding;
        /// <summary>
        /// Inset of the background fill and banner from the control edge; SetButtonBorder sets it
        /// to 5 while the tile is hovered, focused or selected and to 1 otherwise.
        /// </summary>
        private int boardPadding;

        private Color defaultBorderColor;
        private Color mouseHoverBorderColor;
        private Color focusedColor;
        private Color selectedColor;

        private int borderSize;

        public TileButton()
        {
            bottomIconNote = new IconNote();
            title = new Title();
            ButtonBackColor = (Color)new ColorConverter().ConvertFromString("#a9a9a9");

            prefixFont = Fonts.Font85;
            productTitleFont = Fonts.Font11;
            iconNoteFont = Fonts.Font85;

            linePadding = 8;
            borderSize = 1;
            boardPadding = 1;

            // UserPaint makes OnPaint responsible for the face, ResizeRedraw repaints on every
            // size change, and the double-buffering flags prevent flicker.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.CacheText | ControlStyles.OptimizedDoubleBuffer, true);

            isSelected = false;
            Cursor = Cursors.Hand;
            FlatStyle = FlatStyle.Flat;
            defaultBorderColor = (Color)new ColorConverter().ConvertFromString("#a9a9a9");
            mouseHoverBorderColor = (Color)new ColorConverter().ConvertFromString("#00a5cd");
            focusedColor = (Color)new ColorConverter().ConvertFromString("#dbdbdb");
            selectedColor = (Color)new ColorConverter().ConvertFromString("#26a0da");
        }

        public IconNote BottomIconNote
        {
            get { return bottomIconNote; }
            set { bottomIconNote = value; }
        }

        public Title Title
        {
            get { return title; }
            set { title = value; }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set { isSelected = value; }
        }

        public Font ProductTitleFont
        {
            get { return productTitleFont; }
            set { productTitleFont = value; }
        }

        public float LinePadding
        {
            get { return linePadding; }
            set { linePadding = value; }
        }

        public Font PrefixFont
        {
            get { return prefixFont; }
            set { prefixFont = value; }
        }

        /// <summary>
        /// Reads and writes the same field as ProductTitleFont.
        /// </summary>
        public Font ProductTitleFont1
        {
            get { return productTitleFont; }
            set { productTitleFont = value; }
        }

        public Font IconNoteFont
        {
            get { return iconNoteFont; }
            set { iconNoteFont = value; }
        }

        public Color MouseHoverBorderColor
        {
            get { return mouseHoverBorderColor; }
            set { mouseHoverBorderColor = value; }
        }

        public int BorderSize
        {
            get { return borderSize; }
            // SetButtonBorder sets FlatAppearance.BorderSize back to 1 on every paint, so the
            // value written here lasts only until the next repaint.
            set { borderSize = value; this.FlatAppearance.BorderSize = borderSize; }

        }

        public Color FocusedColor
        {
            get { return focusedColor; }
            set { focusedColor = value; }
        }

        public Color SelectedColor
        {
            get { return selectedColor; }
            set { selectedColor = value; }
        }

        public Color ButtonBackColor
        {
            get { return buttonBackColor; }
            set { buttonBackColor = value; }
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            // The base flat button is drawn first; the fill below then covers its interior.
            base.OnPaint(pevent);
            if (title != null)
            {
                Brush backColorBrush = new SolidBrush(ButtonBackColor);
                // The inset uses the boardPadding from the previous paint, because SetButtonBorder
                // updates it only after the fill is drawn.
                Rectangle backgroundRect = new Rectangle(boardPadding, boardPadding, Width - boardPadding * 2, Height - boardPadding * 2);
                pevent.Graphics.FillRectangle(backColorBrush, backgroundRect);
                backColorBrush.Dispose();
                // The prefix and title text always start 10 pixels from the top-left corner,
                // whatever the inset.
                PointF startDrawingPoint = new PointF(10, 10);
                SetButtonBorder();
                using (Brush prefixBrush = new SolidBrush(title.PrefixForecolor))
                {
                    pevent.Graphics.DrawString(title.Prefix, prefixFont, prefixBrush, startDrawingPoint);
                }
                DrawProductName(pevent, startDrawingPoint);
            }
            // The banner and note are drawn even when there is no title.
            if (bottomIconNote != null)
            {
                DrawBottomBannar(pevent);
                DrawBottomNote(pevent);
            }
        }

        protected void SetButtonBorder()
        {
            // MousePosition is in screen coordinates, so the client area is converted to screen
            // coordinates before the hit test.
            Rectangle rect = RectangleToScreen(ClientRectangle);
            if (rect.Contains(MousePosition) || Focused || IsSelected)
            {
                boardPadding = 5;
                FlatAppearance.BorderSize = 1;

                // Priority is hover, then focus, then selection; a hovered, selected tile shows
                // the hover colour.
                if (rect.Contains(MousePosition))
                {
                    FlatAppearance.BorderColor = mouseHoverBorderColor;
                }
                else if (Focused)
                {
                    FlatAppearance.BorderColor = FocusedColor;
                }
                else
                {
                    FlatAppearance.BorderColor = SelectedColor;
                }
            }
            else
            {
                boardPadding = 1;
                FlatAppearance.BorderSize = 1;
                FlatAppearance.BorderColor = defaultBorderColor;
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // Requires a parent control. Every sibling TileButton, including this one, is
            // deselected and invalidated so that its border is repainted.
            foreach (Control control in Parent.Controls)
            {
                if (control is TileButton)
                {
                    ((TileButton)control).IsSelected = false;
                    ((TileButton)control).Invalidate();
                }
            }
            IsSelected = true;
        }

        public override void NotifyDefault(bool value)
        {
            // Always passes false, so the button never takes on the default-button look, even when
            // a form assigns it as its accept button.
            base.NotifyDefault(false);
        }

        /// <summary>
        /// Wraps Text at single spaces by adding up measured word widths. For example, with Width
        /// 200 the available width is 190; words 80, 70 and 60 wide are drawn at x 10 and x 90, and
        /// the third pushes the running total to 210, so it moves to a new line at x 10.
        /// </summary>
        protected virtual void DrawProductName(PaintEventArgs pevent, PointF startDrawingPoint)
        {
            SizeF titlePrefixSize = TextRenderer.MeasureText(title.Prefix, prefixFont);
            // Only this rectangle's width, the control width minus the left start, is used to
            // decide when to wrap.
            RectangleF myRectangle = new RectangleF(startDrawingPoint.X, startDrawingPoint.Y + titlePrefixSize.Height + linePadding * 0.5f, Width - startDrawingPoint.X, Height - startDrawingPoint.Y - titlePrefixSize.Height);

            string[] strAry = Text.Split(' ');

            float thisLineWidth = 0;
            float currentDrawingX = startDrawingPoint.X;
            float currentDrawingY = startDrawingPoint.Y + titlePrefixSize.Height + linePadding * 0.5f;
            for (int i = 0; i < strAry.Length; i++)
            {
                string str = strAry[i];
                SizeF titleucctNameSize = pevent.Graphics.MeasureString(str.Trim(), productTitleFont);
                // Outside Windows each word gets 4 extra pixels of spacing, both in the running
                // width and in the next x position.
                if (GlobalSettings.Instance.IsWindows)
                {
                    thisLineWidth += titleucctNameSize.Width;
                }
                else
                {
                    thisLineWidth += titleucctNameSize.Width + 4;
                }

                if (thisLineWidth < myRectangle.Width)
                {
                    using (Brush titleBrush = new SolidBrush(title.Forecolor))
                    {
                        pevent.Graphics.DrawString(str, productTitleFont, titleBrush, new PointF(currentDrawingX, currentDrawingY));
                    }
                    if (GlobalSettings.Instance.IsWindows)
                    {
                        currentDrawingX += titleucctNameSize.Width;
                    }
                    else
                    {
                        currentDrawingX += titleucctNameSize.Width + 4;
                    }

                }
                else
                {
                    // The wrapped word begins the new line, so its own width seeds the running
                    // total, without the 4-pixel extra used elsewhere.
                    thisLineWidth = titleucctNameSize.Width;
                    // The line advances by the wrapped word's measured height plus half of
                    // linePadding.
                    currentDrawingY += titleucctNameSize.Height + linePadding * 0.5f;
                    currentDrawingX = startDrawingPoint.X + titleucctNameSize.Width;
                    using (Brush titleBrush = new SolidBrush(title.Forecolor))
                    {
                        pevent.Graphics.DrawString(str.Trim(), productTitleFont, titleBrush, new PointF(startDrawingPoint.X, currentDrawingY));
                    }
                }
            }
        }

        /// <summary>
        /// Right-aligns the note text near the bottom edge. For example, with Width 200,
        /// linePadding 8 and a 50-pixel-wide note, startX is 200 − 32 − 50 = 118; with an icon, the
        /// icon sits at x 126 and the text at 130 plus the icon width; without an icon, the text
        /// starts at 134 + 12 = 146.
        /// </summary>
        protected virtual void DrawBottomNote(PaintEventArgs pevent)
        {
            if (!string.IsNullOrEmpty(bottomIconNote.Notes))
            {
                SizeF bottomNoteSize = TextRenderer.MeasureText(bottomIconNote.Notes, iconNoteFont);
                float iconWidth = 0;
                // iconWidth is still 0 here, so the icon's width does not shift startX; it only
                // pushes the text further right below.
                float startX = Width - linePadding * 4 - bottomNoteSize.Width - iconWidth;
                float startY = Height - LinePadding * 0.5f - bottomNoteSize.Height;

                if (bottomIconNote.Icon != null)
                {
                    iconWidth = bottomIconNote.Icon.Width;
                    float iconHeight = bottomIconNote.Icon.Height;
                    // The icon is placed one linePadding right of startX and 2 pixels below the
                    // text top.
                    PointF iconStartPoint = new PointF(startX + linePadding, startY + 2);
                    pevent.Graphics.DrawImage(bottomIconNote.Icon, iconStartPoint);
                }
                else
                {
                    startX += linePadding * 2;
                }

                float textStartX = startX + iconWidth + linePadding * 1.5f;
                using (Brush noteBrush = new SolidBrush(bottomIconNote.Forecolor))
                {
                    pevent.Graphics.DrawString(bottomIconNote.Notes, iconNoteFont, noteBrush, new PointF(textStartX, startY));
                }
            }
        }

        /// <summary>
        /// Fills a strip as tall as linePadding plus the note's text height, spanning the width
        /// inside boardPadding, so that its bottom edge sits exactly boardPadding above the
        /// control's bottom.
        /// </summary>
        protected virtual void DrawBottomBannar(PaintEventArgs pevent)
        {
            SizeF bottomNoteSize = TextRenderer.MeasureText(bottomIconNote.Notes, iconNoteFont);

            int lineStartX = boardPadding;
            // The cast truncates, so the top edge is rounded toward zero.
            int lineStartY = (int)(Height - LinePadding - bottomNoteSize.Height - boardPadding);

            float lineWidth = Width - boardPadding * 2;
            float lineHeight = LinePadding + bottomNoteSize.Height;

            using (Brush bannerBrush = new SolidBrush(BottomIconNote.Backcolor))
            {
                pevent.Graphics.FillRectangle(bannerBrush, lineStartX, lineStartY, lineWidth, lineHeight);
            }
        }
    }
}
