/*
 * Owner-drawn tab header that centers its text in dark gray. When IsSelected is true it uses the
 * accent color instead and adds a 3-pixel accent bar along the bottom. The control paints
 * everything itself with double buffering, so state and text changes must invalidate to show.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class MsTabButton : Control
    {
        private static readonly Color selectedColor = Color.FromArgb(0, 165, 205);
        private static readonly Color textColor = Color.FromArgb(64, 64, 64);
        private bool isSelected;

        public MsTabButton()
        {
            this.Font = MsFonts.Font10;
            this.Cursor = Cursors.Hand;
            this.BackColor = Color.White;
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        }

        public bool IsSelected
        {
            get { return this.isSelected; }
            set
            {
                this.isSelected = value;
                this.Invalidate();
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Text is drawn only by OnPaint, so a new value appears only after this repaint.
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, this.Text, this.Font, this.ClientRectangle, this.isSelected ? selectedColor : textColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            if (this.isSelected)
            {
                using (var brush = new SolidBrush(selectedColor))
                {
                    // The bar covers the bottom 3 pixel rows across the full width and is drawn
                    // after the text, so it sits on top.
                    e.Graphics.FillRectangle(brush, 0, this.Height - 3, this.Width, 3);
                }
            }
        }
    }
}
