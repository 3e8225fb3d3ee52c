/*
 * A clickable button built on MsBaseControl. The canvas layer fills a bordered rectangle,
 * optionally rounded, over the full FixedBounds, and the control layer draws TextContent centered
 * on top. The centered text position is computed lazily on first paint and cached in textLocation,
 * which changes to text, font or fixed bounds reset to Point.Empty. It implements IButtonControl:
 * PerformClick raises Click, DialogResult always reads OK and ignores sets, and NotifyDefault does
 * nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class MsButton3 : MsBaseControl, IButtonControl
    {
        #region fields
        private string textContent;
        private MsFont textFont;
        private Color textColor;

        private int buttonBorderSize;
        private int buttonRoundRadius;
        private Color buttonColor;
        private Color buttonBorderColor;

        /// <summary>
        /// Point.Empty doubles as "not yet computed", so a centered position of exactly (0, 0) is
        /// recomputed on every paint.
        /// </summary>
        private Point textLocation;
        #endregion

        #region properties
        public string TextContent
        {
            get { return textContent; }
            set
            {
                textContent = value;
                textLocation = Point.Empty;
            }
        }

        public MsFont TextFont
        {
            get { return textFont; }
            set
            {
                textFont = value;
                textLocation = Point.Empty;
            }
        }

        public Color TextColor
        {
            get { return textColor; }
            set { textColor = value; }
        }

        public int ButtonBorderSize
        {
            get { return buttonBorderSize; }
            set { buttonBorderSize = value; }
        }

        public int ButtonRoundRadius
        {
            get { return buttonRoundRadius; }
            set { buttonRoundRadius = value; }
        }

        public Color ButtonColor
        {
            get { return buttonColor; }
            set { buttonColor = value; }
        }

        public Color ButtonBorderColor
        {
            get { return buttonBorderColor; }
            set { buttonBorderColor = value; }
        }

        public DialogResult DialogResult
        {
            get { return DialogResult.OK; }
            set { }
        }
        #endregion

        #region entrance
        public MsButton3() { }
        #endregion

        #region public methods
        public void NotifyDefault(bool value) { }

        public void PerformClick()
        {
            OnClick(new EventArgs());
        }
        #endregion

        #region private methods
        /// <summary>
        /// Runs from the base constructor, so these defaults are set before MsButton3's own
        /// constructor body: white text, a black fill with a 1-pixel black border, and square
        /// corners.
        /// </summary>
        protected override void Initialization()
        {
            base.Initialization();

            textContent = string.Empty;
            textFont = MsFont.Font10;
            textColor = Color.FromArgb(255, 255, 255);

            buttonBorderSize = 1;
            buttonRoundRadius = 0;
            buttonColor = Color.FromArgb(0, 0, 0);
            buttonBorderColor = Color.FromArgb(0, 0, 0);

            textLocation = Point.Empty;
        }

        protected override void OnFixedBoundsChanged()
        {
            textLocation = Point.Empty;
            base.OnFixedBoundsChanged();
        }

        protected override void OnDrawCanvas(Graphics gCanvas)
        {
            // Drawn at the canvas origin at full FixedBounds size, because the canvas bitmap
            // covers exactly FixedBounds.
            MsBaseControlHelper.DrawRectangle(gCanvas, buttonColor, buttonBorderColor, buttonBorderSize, buttonRoundRadius, new Rectangle(0, 0, FixedBounds.Width, FixedBounds.Height));

            base.OnDrawCanvas(gCanvas);
        }

        protected override void OnDrawControl(Graphics gControl, Point offsetInControl)
        {
            if (textLocation == Point.Empty)
            {
                int width = MsBaseControlHelper.GetTextWidth(this, textContent, textFont);
                int height = MsBaseControlHelper.GetTextHeight(this, textContent, textFont, 0, LabelTextWrapType.SplitByWord, width);
                // Example: FixedBounds of 120x40 and text of 60x15 give (30, 12).
                textLocation = new Point((FixedBounds.Width - width) / 2, (FixedBounds.Height - height) / 2);
            }
            // The text area runs from textLocation to the client's right edge, and offsetInControl
            // shifts it when the control is clipped.
            MsBaseControlHelper.DrawText(gControl, textContent, textFont, textColor, 0, LabelTextWrapType.SplitByWord, textLocation, new Size(ClientRectangle.Width - textLocation.X, ClientRectangle.Height), offsetInControl);

            base.OnDrawControl(gControl, offsetInControl);
        }
        #endregion
    }
}
