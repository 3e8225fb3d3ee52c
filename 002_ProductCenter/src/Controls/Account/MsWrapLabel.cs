/*
 * Label that paints its own word-wrapped text with extra line spacing and a first-line indent.
 * OnPaint clears to the back color, then adds words to the current line until the next candidate
 * would pass the control width. At that point it draws the line and starts the next one at x 0.
 * Setting either property invalidates so the next paint uses it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class MsWrapLabel : Label
    {
        private int lineSpacing;
        private int textIndent;

        public int LineSpacing
        {
            get { return this.lineSpacing; }
            set
            {
                this.lineSpacing = value;
                this.Invalidate();
            }
        }

        public int TextIndent
        {
            get { return this.textIndent; }
            set
            {
                this.textIndent = value;
                this.Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (var brush = new SolidBrush(this.BackColor))
            {
                e.Graphics.FillRectangle(brush, this.ClientRectangle);
            }

            // Disabled labels draw in the system gray text color.
            var color = this.Enabled ? this.ForeColor : SystemColors.GrayText;
            // One line's height is the measured height of a single character plus the extra
            // spacing, which may be negative.
            var lineHeight = TextRenderer.MeasureText("A", this.Font).Height + this.lineSpacing;
            var line = string.Empty;
            var x = this.textIndent;
            var y = 0;
            // Splitting only on spaces collapses runs of spaces; other whitespace stays inside
            // words.
            foreach (var word in this.Text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var candidate = line.Length == 0 ? word : line + " " + word;
                // The width test uses the current x, so the first line's indent counts against it.
                // Requiring a non-empty line means a single word wider than the control is still
                // placed on its own line.
                if (line.Length > 0 && x + TextRenderer.MeasureText(candidate, this.Font).Width > this.Width)
                {
                    TextRenderer.DrawText(e.Graphics, line, this.Font, new Point(x, y), color);
                    y += lineHeight;
                    x = 0;
                    candidate = word;
                }

                line = candidate;
            }

            // Draws the last pending line; with empty text this draws an empty string.
            TextRenderer.DrawText(e.Graphics, line, this.Font, new Point(x, y), color);
        }
    }
}
