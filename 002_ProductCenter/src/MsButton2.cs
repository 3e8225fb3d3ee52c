/*
 * Composite button made of a text element over a ListViewButton. It keeps its own normal, hover
 * and focus text colours and its enabled and disabled button colours, and pushes whichever one
 * applies into the child elements. Hover comes from the inner button's Hovering and Hovered
 * events. Focus maps to the button's select styles, and Enabled swaps only its default fill and
 * border colours. Every setter and handler ends with Invalidate followed by Update, so each change
 * is repainted immediately.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class MsButton2 : ListViewItem
    {
        /// <summary>
        /// This holds the MsFont value. The actual font object is produced from it by
        /// MsFonts.ConvertToMsFont when TextFont is set.
        /// </summary>
        private MsFont textFont;
        /// <summary>
        /// These three text colours are copied into elementText on state changes: hover, focus
        /// gained or lost, and end of hover.
        /// </summary>
        private Color textColor;
        private Color textHoverColor;
        private Color textFocusColor;
        /// <summary>
        /// These colours are stored here because the inner button has no disabled state. Its
        /// DefaultColor and DefaultBorderColor hold whichever of each pair matches Enabled.
        /// </summary>
        private Color buttonColor;
        private Color buttonDisableColor;
        private Color buttonBorderColor;
        private Color buttonDisableBorderColor;
        private ListViewText elementText;
        private ListViewButton elementButton;

        public MsButton2()
        {
            // The initial field values are mirrored by hand into the elements below, not applied
            // through the properties. The two must be kept in step.
            this.textFont = MsFont.Font9;
            this.textColor = Color.Black;
            this.textHoverColor = Color.Black;
            this.textFocusColor = Color.Black;
            this.buttonColor = Color.SkyBlue;
            this.buttonDisableColor = Color.SkyBlue;
            this.buttonBorderColor = Color.DeepSkyBlue;
            this.buttonDisableBorderColor = Color.DeepSkyBlue;

            elementText = new ListViewText();
            elementText.Location = new Point(0, 0);
            // The text keeps the size it had at construction. Only the button follows later size
            // changes, and the text auto-sizes.
            elementText.Size = this.Size;
            elementText.Text = this.Text;
            elementText.Font = MsFonts.Font9;
            elementText.Color = Color.Black;
            elementText.DisableColor = Color.LightGray;
            elementText.RenderDisable = false;
            elementText.AutoSize = true;
            elementText.LineSpacing = 0;
            // The text's ZIndex of 1 is above the button's 0.
            elementText.ZIndex = 1;
            this.AddElement(elementText);

            elementButton = new ListViewButton();
            elementButton.Location = new Point(0, 0);
            elementButton.Size = this.Size;
            elementButton.DefaultColor = Color.SkyBlue;
            elementButton.HoverColor = Color.SkyBlue;
            elementButton.SelectColor = Color.SkyBlue;
            elementButton.SelectHoverColor = Color.SkyBlue;
            elementButton.DefaultBorderColor = Color.DeepSkyBlue;
            elementButton.HoverBorderColor = Color.DeepSkyBlue;
            elementButton.SelectBorderColor = Color.DeepSkyBlue;
            elementButton.SelectHoverBorderColor = Color.DeepSkyBlue;
            elementButton.DefaultBorderSize = 1;
            elementButton.HoverBorderSize = 1;
            elementButton.SelectBorderSize = 1;
            elementButton.SelectHoverBorderSize = 1;
            elementButton.DefaultRoundRadius = 1;
            elementButton.HoverRoundRadius = 1;
            elementButton.SelectRoundRadius = 1;
            elementButton.SelectHoverRoundRadius = 1;
            elementButton.ZIndex = 0;
            // These subscriptions turn the inner button's hover latch into colour changes on this
            // control.
            elementButton.Hovering += new EventHandler<EventArgs>(this.ElementButton_Hovering);
            elementButton.Hovered += new EventHandler<EventArgs>(this.ElementButton_Hovered);
            this.AddElement(elementButton);
        }

        private void ElementButton_Hovered(object sender, EventArgs e)
        {
            // Setting RenderHover to false also clears the inner button's hover latch.
            this.elementButton.RenderHover = false;
            // The text returns to the focus colour if the control still has focus, and otherwise
            // to the normal colour.
            this.elementText.Color = this.Focused ? this.textFocusColor : this.textColor;

            this.Invalidate();
            this.Update();
        }

        private void ElementButton_Hovering(object sender, EventArgs e)
        {
            // PerformHovering has already set the latch, so this setter only changes the flag and
            // repaints.
            this.elementButton.RenderHover = true;
            this.elementText.Color = this.textHoverColor;

            this.Invalidate();
            this.Update();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // Only the button face is resized.
            elementButton.Size = this.Size;

            base.OnSizeChanged(e);

            this.Invalidate();
            this.Update();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            this.elementText.Text = this.Text;

            base.OnTextChanged(e);

            this.Invalidate();
            this.Update();
        }

        public Point TextLocation
        {
            get { return elementText.Location; }
            set
            {
                this.elementText.Location = value;
                
                this.Invalidate();
                this.Update();
            }
        }

        public MsFont TextFont
        {
            get { return textFont; }
            set
            {
                // The MsFont value is kept for the getter, and the converted font goes to the
                // element.
                this.textFont = value;
                this.elementText.Font = MsFonts.ConvertToMsFont(value);

                this.Invalidate();
                this.Update();
            }
        }

        public Color TextColor
        {
            get { return textColor; }
            set
            {
                this.textColor = value;
                // The colour is applied immediately, even while hovered or focused. It replaces
                // the state colour until the next hover or focus change.
                this.elementText.Color = textColor;

                this.Invalidate();
                this.Update();
            }
        }

        public Color TextHoverColor
        {
            get { return textHoverColor; }
            set
            {
                // The value is only stored here. It shows on the next Hovering.
                this.textHoverColor = value;

                this.Invalidate();
                this.Update();
            }
        }

        public Color TextFocusColor
        {
            get { return textFocusColor; }
            set
            {
                // The value is only stored here. It shows on the next focus gain, or when hover
                // ends while focused.
                this.textFocusColor = value;

                this.Invalidate();
                this.Update();
            }
        }

        public Color TextDisabledColor
        {
            get { return elementText.DisableColor; }
            set
            {
                this.elementText.DisableColor = value;

                this.Invalidate();
                this.Update();
            }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            this.elementText.RenderDisable = !this.Enabled;
            // Only the default fill and border colours change with Enabled; the hover and select
            // sets stay the same. For example, when Enabled becomes false, DefaultColor becomes
            // buttonDisableColor.
            this.elementButton.DefaultColor = this.Enabled ? buttonColor : buttonDisableColor;
            this.elementButton.DefaultBorderColor = this.Enabled ? buttonBorderColor : buttonDisableBorderColor;

            base.OnEnabledChanged(e);

            this.Invalidate();
            this.Update();
        }

        public Color ButtonColor
        {
            get { return this.buttonColor; }
            set
            {
                this.buttonColor = value;
                // The Enabled check is repeated here, so a new colour set while disabled is not
                // shown until the control is enabled.
                this.elementButton.DefaultColor = this.Enabled ? buttonColor : buttonDisableColor;

                this.Invalidate();
                this.Update();
            }
        }

        public Color ButtonHoverColor
        {
            get { return this.elementButton.HoverColor; }
            set
            {
                // The same colour goes to the hover and select-hover sets, so a focused button
                // looks the same as an unfocused one while hovered.
                this.elementButton.HoverColor = value;
                this.elementButton.SelectHoverColor = value;

                this.Invalidate();
                this.Update();
            }
        }

        public Color ButtonFocusColor
        {
            get { return elementButton.SelectColor; }
            set
            {
                // The focus colour maps to SelectColor only. Hovering over a focused button uses
                // the hover colour instead.
                this.elementButton.SelectColor = value;

                this.Invalidate();
                this.Update();
            }
        }

        public Color ButtonDisableColor
        {
            get { return buttonDisableColor; }
            set
            {
                this.buttonDisableColor = value;
                // The disabled colour is shown at once only if the control is currently disabled.
                this.elementButton.DefaultColor = this.Enabled ? buttonColor : buttonDisableColor;

                this.Invalidate();
                this.Update();
            }
        }

        public Color ButtonBorderColor
        {
            get { return buttonBorderColor; }
            set
            {
                this.buttonBorderColor = value;
                // The Enabled check picks between the two stored border colours.
                this.elementButton.DefaultBorderColor = this.Enabled ? buttonBorderColor : buttonDisableBorderColor;

                this.Invalidate();
                this.Update();
            }
        }

        public Color ButtonBorderHoverColor
        {
            get { return elementButton.HoverBorderColor; }
            set
            {
                this.elementButton.HoverBorderColor = value;
                this.elementButton.SelectHoverBorderColor = value;

                this.Invalidate();
                this.Update();
            }
        }

        public Color ButtonBorderFocusColor
        {
            get { return elementButton.SelectBorderColor; }
            set
            {
                this.elementButton.SelectBorderColor = value;

                this.Invalidate();
                this.Update();
            }
        }

        public Color ButtonDisableBorderColor
        {
            get { return buttonDisableBorderColor; }
            set
            {
                // The value is only stored here. It reaches the button at the next Enabled change
                // or the next ButtonBorderColor set.
                this.buttonDisableBorderColor = value;

                this.Invalidate();
                this.Update();
            }
        }

        public int ButtonBorderSize
        {
            get { return elementButton.DefaultBorderSize; }
            set
            {
                // One value is copied into all four state sets. The getter reports the default
                // one.
                this.elementButton.DefaultBorderSize = value;
                this.elementButton.SelectBorderSize = value;
                this.elementButton.HoverBorderSize = value;
                this.elementButton.SelectHoverBorderSize = value;

                this.Invalidate();
                this.Update();
            }
        }

        public int ButtonRoundRadius
        {
            get { return elementButton.DefaultRoundRadius; }
            set
            {
                // One radius is copied into all four state sets. The getter reports the default
                // one.
                this.elementButton.DefaultRoundRadius = value;
                this.elementButton.SelectRoundRadius = value;
                this.elementButton.HoverRoundRadius = value;
                this.elementButton.SelectHoverRoundRadius = value;

                this.Invalidate();
                this.Update();
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            this.elementText.Color = textFocusColor;
            // Focus is shown with the button's select styles.
            this.elementButton.RenderSelect = true;

            base.OnGotFocus(e);

            this.Invalidate();
            this.Update();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            // Losing focus restores the normal text colour even if the pointer is still over the
            // button.
            this.elementText.Color = textColor;
            this.elementButton.RenderSelect = false;

            base.OnLostFocus(e);

            this.Invalidate();
            this.Update();
        }
    }
}
