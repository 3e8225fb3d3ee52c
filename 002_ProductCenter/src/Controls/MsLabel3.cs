/*
 * A label drawn on the base control's surface, not as a native label. It renders TextContent with
 * the chosen font, color, line spacing and wrap mode inside the client area. GetTextSize measures
 * the text so callers can size the control before it is drawn.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class MsLabel3 : MsBaseControl
    {
        private string textContent;
        private MsFont textFont;
        private Color textColor;
        private int textLineSpacing;
        private LabelTextWrapType textWrapType;

        public string TextContent
        {
            get { return textContent; }
            set { textContent = value; }
        }

        public MsFont TextFont
        {
            get { return textFont; }
            set { textFont = value; }
        }

        public Color TextColor
        {
            get { return textColor; }
            set { textColor = value; }
        }

        public int TextLineSpacing
        {
            get { return textLineSpacing; }
            set { textLineSpacing = value; }
        }

        public LabelTextWrapType TextWrapType
        {
            get { return textWrapType; }
            set { textWrapType = value; }
        }


        public MsLabel3()
        {
        }

        /// <summary>
        /// Measures the unwrapped width first, then the height when wrapped at that width, which
        /// gives the text's natural size.
        /// </summary>
        public Size GetTextSize()
        {
            int width = MsBaseControlHelper.GetTextWidth(this, textContent, textFont);
            int height = MsBaseControlHelper.GetTextHeight(this, textContent, textFont, textLineSpacing, textWrapType, width);

            return new Size(width, height);
        }

        /// <summary>
        /// Wraps at the caller's width, so a narrower fixedWidth yields more lines and a greater
        /// height; the returned width is fixedWidth unchanged.
        /// </summary>
        public Size GetTextSize(int fixedWidth)
        {
            int height = MsBaseControlHelper.GetTextHeight(this, textContent, textFont, textLineSpacing, textWrapType, fixedWidth);

            return new Size(fixedWidth, height);
        }

        protected override void Initialization()
        {
            base.Initialization();

            textContent = string.Empty;
            textFont = MsFont.Font10;
            textColor = Color.FromArgb(88, 89, 91);

            textLineSpacing = 0;
            textWrapType = LabelTextWrapType.SplitByWord;
        }

        protected override void OnDrawControl(Graphics gControl, Point offsetInControl)
        {
            // Text is laid out from the top-left corner and wrapped to the full client rectangle;
            // offsetInControl is passed to the helper unchanged.
            MsBaseControlHelper.DrawText(gControl, textContent, textFont, textColor, textLineSpacing, textWrapType, new Point(0, 0), new Size(this.ClientRectangle.Width, this.ClientRectangle.Height), offsetInControl);

            base.OnDrawControl(gControl, offsetInControl);
        }
    }
}
