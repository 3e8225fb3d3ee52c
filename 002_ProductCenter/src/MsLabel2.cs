/*
 * Text label made of one ListViewText. By default the text element fills the whole item and
 * follows its size. TextAutoFill is the inverse of the element's AutoSize. When auto-sizing is on,
 * each text change resizes the item to the measured text size. The other properties forward to the
 * element and repaint at once with Invalidate and Update.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class MsLabel2 : ListViewItem
    {
        /// <summary>
        /// This holds the MsFont value. The element receives the font converted by
        /// MsFonts.ConvertToMsFont.
        /// </summary>
        private MsFont labelFont;
        private ListViewText elementText;

        public MsLabel2()
        {
            this.BackColor = Color.Transparent;
            this.labelFont = MsFont.Font9;

            this.elementText = new ListViewText();
            this.elementText.Location = new Point(0, 0);
            this.elementText.Size = this.Size;
            this.elementText.Text = this.Text;
            this.elementText.Font = MsFonts.Font9;
            this.elementText.Color = Color.Black;
            this.elementText.DisableColor = Color.LightGray;
            this.elementText.RenderDisable = false;
            // AutoSize is false, so the text fills the item and TextAutoFill reads true by
            // default.
            this.elementText.AutoSize = false;
            this.elementText.LineSpacing = 0;
            this.AddElement(elementText);
        }

        protected override void OnSizeChanged(System.EventArgs e)
        {
            // The text area is kept equal to the item's size.
            this.elementText.Size = this.Size;

            base.OnSizeChanged(e);

            this.Invalidate();
            this.Update();
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            this.elementText.Text = this.Text;

            base.OnTextChanged(e);

            this.Invalidate();
            this.Update();

            // The resize happens only on text changes. Toggling TextAutoFill or changing the font
            // does not resize the item. Setting Size runs OnSizeChanged, which sets the text
            // element back to the new item size.
            if (elementText.AutoSize)
            {
                this.Size = GetTextSize();
            }
        }

        public MsFont LabelFont
        {
            get { return this.labelFont; }
            set
            {
                this.labelFont = value;
                // The MsFont value is stored for the getter, and the converted font goes to the
                // element.
                this.elementText.Font = MsFonts.ConvertToMsFont(value);

                this.Invalidate();
                this.Update();
            }
        }

        public Color TextColor
        {
            get { return this.elementText.Color; }
            set
            {
                this.elementText.Color = value;

                this.Invalidate();
                this.Update();
            }
        }

        public Color TextDisabledColor
        {
            get { return this.elementText.DisableColor; }
            set
            {
                this.elementText.DisableColor = value;

                this.Invalidate();
                this.Update();
            }
        }

        public bool TextAutoFill
        {
            // The meaning is inverted. TextAutoFill true means the element's AutoSize is false, so
            // the text fills the item.
            get { return !this.elementText.AutoSize; }
            set
            {
                this.elementText.AutoSize = !value;

                this.Invalidate();
                this.Update();
            }
        }

        public int TextLineSpacing
        {
            get { return this.elementText.LineSpacing; }
            set
            {
                this.elementText.LineSpacing = value;

                this.Invalidate();
                this.Update();
            }
        }

        public ListViewTextWrapType TextWrapType
        {
            get { return elementText.WrapType; }
            set
            {
                this.elementText.WrapType = value;

                this.Invalidate();
                this.Update();
            }
        }

        protected override void OnEnabledChanged(System.EventArgs e)
        {
            // The text's disabled colour is shown whenever the label is disabled.
            this.elementText.RenderDisable = !this.Enabled;

            base.OnEnabledChanged(e);

            this.Invalidate();
            this.Update();
        }

        /// <summary>
        /// Measurement is delegated to the text element, using its current font, text and settings.
        /// </summary>
        public Size GetTextSize()
        {
            return elementText.GetTextSize();
        }
    }
}
