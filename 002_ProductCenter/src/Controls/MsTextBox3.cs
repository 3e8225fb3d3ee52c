/*
 * A text box with a drawn border and rounded corners that wraps a borderless native TextBox and
 * can show a greyed watermark while empty. The control is either in watermark mode, where the
 * inner box shows Watermark in the watermark font and color with no password masking, or in text
 * mode, where it shows TextContent. Entering the inner box switches to text mode. Leaving it
 * switches back only when a watermark exists and no text was typed. Setters store their value but
 * apply it to the inner box only when it belongs to the current mode, so values set in the other
 * mode take effect at the next switch.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class MsTextBox3 : MsBaseControl
    {
        private TextBox txtContent;

        /// <summary>
        /// True while the inner box shows the watermark; the real text then lives only in
        /// textContent, not in the inner box.
        /// </summary>
        private bool isWatermark;

        private string textContent;
        private MsFont textFont;
        private Color textColor;

        private string watermark;
        private MsFont watermarkFont;
        private Color watermarkColor;

        private Color boxBorderColor;
        private int boxBorderSize;
        private int boxRoundRadius;

        private char passwordChar;

        public string TextContent
        {
            get { return textContent; }
            set
            {
                textContent = value;
                // Setting non-empty text while the watermark shows leaves watermark mode by
                // running the Enter handler, which loads the new text; empty text keeps the
                // watermark.
                if (isWatermark)
                {
                    if (!string.IsNullOrEmpty(textContent))
                    {
                        TxtContent_Enter(txtContent, EventArgs.Empty);
                    }

                    return;
                }

                txtContent.Text = textContent;
                this.Invalidate();
                this.Update();
            }
        }

        public MsFont TextFont
        {
            get { return textFont; }
            set
            {
                textFont = value;
                if (isWatermark)
                {
                    return;
                }

                txtContent.Font = MsFonts.ConvertToMsFont(textFont);
                this.Invalidate();
                this.Update();
            }
        }

        public Color TextColor
        {
            get { return textColor; }
            set
            {
                textColor = value;
                if (isWatermark)
                {
                    return;
                }

                txtContent.ForeColor = textColor;
                this.Invalidate();
                this.Update();
            }
        }

        public string Watermark
        {
            get { return watermark; }
            set
            {
                watermark = value;
                if (!isWatermark)
                {
                    return;
                }

                txtContent.Text = watermark;
                this.Invalidate();
                this.Update();
            }
        }

        public MsFont WatermarkFont
        {
            get { return watermarkFont; }
            set
            {
                watermarkFont = value;
                if (!isWatermark)
                {
                    return;
                }

                txtContent.Font = MsFonts.ConvertToMsFont(watermarkFont);
                this.Invalidate();
                this.Update();
            }
        }

        public Color WatermarkColor
        {
            get { return watermarkColor; }
            set
            {
                watermarkColor = value;
                if (!isWatermark)
                {
                    return;
                }

                txtContent.ForeColor = watermarkColor;
                this.Invalidate();
                this.Update();
            }
        }

        public Color BoxBackColor
        {
            get { return txtContent.BackColor; }
            set
            {
                // Color.Transparent is ignored and the previous color kept, since a standard
                // TextBox does not accept a transparent BackColor.
                if (value == Color.Transparent)
                { return; }

                this.BackColor = value;
                txtContent.BackColor = value;
                this.Invalidate();
                this.Update();
            }
        }

        public Color BoxBorderColor
        {
            get { return boxBorderColor; }
            set
            {
                boxBorderColor = value;
                this.Invalidate();
                this.Update();
            }
        }

        public int BoxBorderSize
        {
            get { return boxBorderSize; }
            set
            {
                boxBorderSize = value;
                // For BoxBorderSize 1 the padding becomes (2, 4, 2, 2): one extra pixel beside the
                // border on the sides and bottom, and three above it.
                this.Padding = new Padding(boxBorderSize + 1, boxBorderSize + 3, boxBorderSize + 1, boxBorderSize + 1);
                this.Invalidate();
                this.Update();
            }
        }

        public int BoxRoundRadius
        {
            get { return boxRoundRadius; }
            set
            {
                boxRoundRadius = value;
                this.Invalidate();
                this.Update();
            }
        }

        public char PasswordChar
        {
            get { return passwordChar; }
            set
            {
                passwordChar = value;
                if (isWatermark)
                {
                    return;
                }

                txtContent.PasswordChar = value;
                this.Invalidate();
                this.Update();
            }
        }

        /// <summary>
        /// Hides the base collection: children added through Controls go into the inner TextBox,
        /// while the TextBox itself is added via base.Controls.
        /// </summary>
        public new Control.ControlCollection Controls { get { return txtContent.Controls; } }

        public MsTextBox3()
        {
        }

        /// <summary>
        /// Forces watermark mode even when text is present; textContent is kept and comes back when
        /// the box is entered.
        /// </summary>
        public void ShowWatermark()
        {
            isWatermark = true;
            txtContent.Font = MsFonts.ConvertToMsFont(watermarkFont);
            txtContent.ForeColor = watermarkColor;
            txtContent.Text = watermark;
            txtContent.PasswordChar = '\0';
        }

        protected override void Initialization()
        {
            base.Initialization();

            isWatermark = false;

            textContent = string.Empty;
            textFont = MsFont.Font9;
            textColor = ColorTranslator.FromHtml("#333333");

            watermark = string.Empty;
            watermarkFont = MsFont.Font9;
            watermarkColor = ColorTranslator.FromHtml("#A0A0A0");

            boxBorderColor = Color.FromArgb(8, 157, 229);
            boxBorderSize = 1;
            boxRoundRadius = 0;

            passwordChar = '\0';

            this.DoubleBuffered = true;
            this.BackColor = Color.White;

            txtContent = new TextBox();
            txtContent.BackColor = Color.White;
            // The inner box starts in watermark styling while isWatermark is false; with the
            // default empty watermark it is simply empty, and anything typed into it is kept in
            // textContent.
            txtContent.ForeColor = watermarkColor;
            txtContent.BorderStyle = BorderStyle.None;
            txtContent.Font = MsFonts.ConvertToMsFont(watermarkFont);
            txtContent.AutoSize = false;
            txtContent.PasswordChar = '\0';
            txtContent.Text = watermark;
            txtContent.Enter += TxtContent_Enter;
            txtContent.Leave += TxtContent_Leave;
            txtContent.TextChanged += TxtContent_TextChanged;
            // Focus and key events of the inner box are re-raised on this control, so handlers
            // attached to the control see them.
            txtContent.LostFocus += (sender, e) => { this.OnLostFocus(e); };
            txtContent.GotFocus += (sender, e) => { this.OnGotFocus(e); };
            txtContent.KeyDown += TxtContent_KeyDown;
            base.Controls.Add(txtContent);
        }

        protected override void OnFixedBoundsChanged()
        {
            // The inner box is inset 2 pixels on every side: a 120 x 30 control gives a box at (2,
            // 2) sized 116 x 26.
            txtContent.Bounds = new Rectangle(2, 2, FixedBounds.Width - 4, FixedBounds.Height - 4);
            base.OnFixedBoundsChanged();
        }

        private void TxtContent_KeyDown(object sender, KeyEventArgs e)
        {
            this.OnKeyDown(e);
        }

        private void TxtContent_TextChanged(object sender, EventArgs e)
        {
            // Ignoring changes in watermark mode keeps the watermark text out of textContent.
            if (isWatermark)
            {
                return;
            }
            textContent = txtContent.Text;
        }

        private void TxtContent_Leave(object sender, EventArgs e)
        {
            // With no watermark, or with text already typed, the box stays in text mode.
            if (string.IsNullOrEmpty(watermark))
            {
                return;
            }

            if (!string.IsNullOrEmpty(textContent))
            {
                return;
            }

            isWatermark = true;
            txtContent.Font = MsFonts.ConvertToMsFont(watermarkFont);
            txtContent.ForeColor = watermarkColor;
            txtContent.Text = watermark;
            txtContent.PasswordChar = '\0';
        }

        private void TxtContent_Enter(object sender, EventArgs e)
        {
            // The flag is cleared before Text is assigned, so TxtContent_TextChanged accepts the
            // restored text.
            isWatermark = false;
            txtContent.Font = MsFonts.ConvertToMsFont(textFont);
            txtContent.ForeColor = textColor;
            txtContent.Text = textContent;
            txtContent.PasswordChar = passwordChar;
            this.Invalidate();
            this.Update();
        }

        protected override void OnDrawCanvas(Graphics gCanvas)
        {
            // Both the clear and the rectangle fill use the inner box's back color, so the canvas
            // and the inner box match.
            gCanvas.Clear(BoxBackColor);
            MsBaseControlHelper.DrawRectangle(gCanvas, BoxBackColor, boxBorderColor, boxBorderSize, boxRoundRadius, new Rectangle(0, 0, FixedBounds.Width, FixedBounds.Height));
            base.OnDrawCanvas(gCanvas);
        }
    }
}
