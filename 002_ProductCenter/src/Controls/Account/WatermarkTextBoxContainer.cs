/*
 * Bordered wrapper around a borderless WatermarkTextBox that shows gray hint text while empty and
 * unfocused. The container keeps the box 6 pixels in from each side and redraws its 1-pixel border
 * on each focus change. While the box is focused it uses SelectBorderColor. The inner box tracks
 * whether the hint is showing with isWatermark. ShowWatermarkIfEmpty swaps in the hint text and
 * gray color with masking off, and HideWatermark clears the hint and restores the real color and
 * password mask.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class WatermarkTextBoxContainer : UserControl
    {
        private readonly WatermarkTextBox textBox;
        private Color borderColor;
        private Color selectBorderColor;

        public WatermarkTextBoxContainer()
        {
            this.textBox = new WatermarkTextBox();
            this.textBox.BorderStyle = BorderStyle.None;
            this.textBox.Font = MsFonts.Font10;
            this.textBox.Location = new Point(6, 5);
            this.textBox.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            // The border color depends on the inner box's focus, so focus changes must repaint the
            // container.
            this.textBox.GotFocus += (sender, e) => this.Invalidate();
            this.textBox.LostFocus += (sender, e) => this.Invalidate();
            this.Controls.Add(this.textBox);
        }

        public WatermarkTextBox TextBox
        {
            get { return this.textBox; }
        }

        public string ActualText
        {
            get { return this.textBox.ActualText; }
            set { this.textBox.ActualText = value; }
        }

        public string WatermakerText
        {
            get { return this.textBox.Watermark; }
            set { this.textBox.Watermark = value; }
        }

        public Color BorderColor
        {
            get { return this.borderColor; }
            set
            {
                this.borderColor = value;
                this.Invalidate();
            }
        }

        public Color SelectBorderColor
        {
            get { return this.selectBorderColor; }
            set
            {
                this.selectBorderColor = value;
                this.Invalidate();
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // 12 is 6 pixels of inset on each side, matching the box's x of 6.
            this.textBox.Width = this.Width - 12;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var pen = new Pen(this.textBox.Focused ? this.selectBorderColor : this.borderColor))
            {
                // Width - 1 and Height - 1 keep the right and bottom edges inside the client area.
                e.Graphics.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
            }
        }

        internal class WatermarkTextBox : TextBox
        {
            private static readonly Color watermarkColor = Color.Gray;
            private string watermark = string.Empty;
            private char actualPasswordChar;
            private bool isWatermark;
            private Color textColor;

            public WatermarkTextBox()
            {
                // HideWatermark restores this captured color, so it is the color real text returns
                // to after the hint.
                this.textColor = this.ForeColor;
            }

            public string Watermark
            {
                get { return this.watermark; }
                set
                {
                    // Null becomes empty. If the hint is already showing, ShowWatermarkIfEmpty
                    // re-applies it so the new hint replaces the old one on screen.
                    this.watermark = value ?? string.Empty;
                    this.ShowWatermarkIfEmpty();
                }
            }

            public char ActualPasswordChar
            {
                get { return this.actualPasswordChar; }
                set
                {
                    this.actualPasswordChar = value;
                    // While the hint shows, masking stays off so the hint is readable;
                    // HideWatermark applies the stored mask later.
                    if (!this.isWatermark)
                    {
                        this.PasswordChar = value;
                    }
                }
            }

            public string ActualText
            {
                // Reads as empty while the hint shows, so hint text is never taken as user input.
                get { return this.isWatermark ? string.Empty : this.Text; }
                set
                {
                    // Clearing the hint flag first is required: with isWatermark still true,
                    // ShowWatermarkIfEmpty would overwrite the new value with the hint.
                    this.HideWatermark();
                    this.Text = value;
                    // An empty value on an unfocused box brings the hint back.
                    this.ShowWatermarkIfEmpty();
                }
            }

            protected override void OnGotFocus(EventArgs e)
            {
                // Clears the hint before the base focus handling, so the user types into an empty
                // box.
                this.HideWatermark();
                base.OnGotFocus(e);
            }

            protected override void OnLostFocus(EventArgs e)
            {
                this.ShowWatermarkIfEmpty();
                base.OnLostFocus(e);
            }

            private void HideWatermark()
            {
                if (this.isWatermark)
                {
                    this.isWatermark = false;
                    this.Text = string.Empty;
                    this.ForeColor = this.textColor;
                    this.PasswordChar = this.actualPasswordChar;
                }
            }

            private void ShowWatermarkIfEmpty()
            {
                // Runs when the hint is already up, to refresh it, or when the text is empty and
                // the box is unfocused. An empty focused box stays blank.
                if (this.isWatermark || (string.IsNullOrEmpty(this.Text) && !this.Focused))
                {
                    this.isWatermark = true;
                    // '\0' turns password masking off.
                    this.PasswordChar = '\0';
                    this.ForeColor = watermarkColor;
                    // Flags, mask and color are set before the text, so the hint appears already
                    // gray and unmasked.
                    this.Text = this.watermark;
                }
            }
        }
    }
}
