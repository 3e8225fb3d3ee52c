/*
 * Builds a list item that shows a text label on top of a flat filled rectangle acting as the
 * button face. The text and the rectangle are exposed as child elements so that their styles can
 * be edited directly. When the item's enabled state changes, the label switches to its disabled
 * colour.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class ElementButton : ListViewItem
    {
        private ListViewText buttonText;
        private ListViewButton button;

        public ElementButton()
        {
            // The label is auto-sized at the top-left corner. Its ZIndex of 2 is above the
            // rectangle's 1.
            this.buttonText = new ListViewText();
            this.buttonText.Name = "buttonText";
            this.buttonText.Color = Color.White;
            this.buttonText.DisableColor = Color.LightGray;
            this.buttonText.Font = Fonts.Font10Bold;
            this.buttonText.Text = "";
            this.buttonText.Location = new Point(0, 0);
            this.buttonText.AutoSize = true;
            this.buttonText.ZIndex = 2;

            this.button = new ListViewButton();
            this.button.Name = "button";
            // Fill and border share one colour, and the border size is 0, so the face looks
            // borderless.
            this.button.DefaultColor = Color.FromArgb(0, 165, 205);
            this.button.DefaultBorderColor = Color.FromArgb(0, 165, 205);
            this.button.DefaultBorderSize = 0;
            this.button.DefaultRoundRadius = 0;
            this.button.Location = new Point(1, 1);
            // The face is inset one pixel on every side, matching Location (1,1). For example, a
            // 100x30 item gives a 98x28 face. The size is taken from the item at construction, and
            // Anchor covers all four sides.
            this.button.Size = new Size(this.Width - 2, this.Height - 2);
            this.button.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.button.ZIndex = 1;

            this.AddElement(this.buttonText);
            this.AddElement(this.button);
        }

        /// <summary>
        /// ExpandableObjectConverter lets a property grid expand the child element and edit its own
        /// properties in place.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public ListViewText ButtonText
        {
            get { return buttonText; }
        }

        [TypeConverter(typeof(ExpandableObjectConverter))]
        public ListViewButton Button
        {
            get { return button; }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            // Only the label reacts to enabled changes; the rectangle keeps its colours.
            this.buttonText.RenderDisable = !this.Enabled;
            base.OnEnabledChanged(e);
        }
    }
}
