/*
 * A text element for a custom list view. Each style setter stores its value and calls Refresh,
 * which resizes the element to its measured text when AutoSize is on and repaints the parent.
 * DrawCore picks the disabled or normal color and draws either auto-sized or with a fixed size,
 * line spacing and wrap type.
 */
using System.Drawing;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class ListViewText : ListViewElement
    {
        private string text;
        private Font font;
        private Color color;
        private Color disableColor;
        private bool renderDisable;
        private bool autoSize;
        private int lineSpacing;
        private ListViewTextWrapType wrapType;

        /// <summary>
        /// The defaults are empty text, Font9, black, light gray when disabled and word wrapping.
        /// AutoSize is off and LineSpacing is 0.
        /// </summary>
        public ListViewText()
        {
            this.text = string.Empty;
            this.font = MsFonts.Font9;
            this.color = Color.Black;
            this.disableColor = Color.LightGray;
            this.wrapType = ListViewTextWrapType.SplitByWord;
        }

        public string Text
        {
            get { return this.text; }
            set
            {
                // Null is stored as an empty string, so measuring and drawing never see null.
                this.text = value ?? string.Empty;
                this.Refresh();
            }
        }

        public Font Font
        {
            get { return this.font; }
            set
            {
                this.font = value;
                this.Refresh();
            }
        }

        public Color Color
        {
            get { return this.color; }
            set
            {
                this.color = value;
                this.Refresh();
            }
        }

        public Color DisableColor
        {
            get { return this.disableColor; }
            set
            {
                this.disableColor = value;
                this.Refresh();
            }
        }

        public bool RenderDisable
        {
            get { return this.renderDisable; }
            set
            {
                this.renderDisable = value;
                this.Refresh();
            }
        }

        public bool AutoSize
        {
            get { return this.autoSize; }
            set
            {
                this.autoSize = value;
                this.Refresh();
            }
        }

        public int LineSpacing
        {
            get { return this.lineSpacing; }
            set
            {
                this.lineSpacing = value;
                this.Refresh();
            }
        }

        public ListViewTextWrapType WrapType
        {
            get { return this.wrapType; }
            set
            {
                this.wrapType = value;
                this.Refresh();
            }
        }

        public void PerformEnabled()
        {
            // Goes through the property rather than the field, so the change triggers a repaint.
            this.RenderDisable = false;
        }

        public void PerformDisabled()
        {
            this.RenderDisable = true;
        }

        public Size GetTextSize()
        {
            return this.MeasureText(this.text, this.font);
        }

        public override void DrawCore(Graphics g)
        {
            // The disabled color applies only while RenderDisable is set, whichever drawing path
            // follows.
            var textColor = this.renderDisable ? this.disableColor : this.color;
            if (this.autoSize)
            {
                this.DrawTextWithAutoSize(g, this.text, this.font, textColor);
            }
            else
            {
                this.DrawTextWithFixedSize(g, this.text, this.font, textColor, this.lineSpacing, this.wrapType);
            }
        }

        private void Refresh()
        {
            // Nothing happens before the element has a Parent. An auto size is only recalculated
            // by a setter call made after the element is attached.
            if (this.autoSize && this.Parent != null)
            {
                // With AutoSize on, the element's Size follows the measured text each time a
                // property changes.
                this.Size = this.GetTextSize();
            }

            if (this.Parent != null)
            {
                this.Parent.Invalidate();
            }
        }
    }
}
