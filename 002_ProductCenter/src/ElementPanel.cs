/*
 * Draws a one-pixel bordered, lightly tinted rectangle over a list item, for use as a panel
 * background.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class ElementPanel : ListViewItem
    {
        private ListViewShape lvsPanelStyle;

        public ElementPanel()
        {
            this.lvsPanelStyle = new ListViewShape();
            this.lvsPanelStyle.Name = "lvsPanelStyle";
            // The fill uses alpha 50 over the same grey as the fully opaque border, so the content
            // behind shows through.
            this.lvsPanelStyle.Color = Color.FromArgb(50, 218, 218, 218);
            this.lvsPanelStyle.BorderColor = Color.FromArgb(218, 218, 218);
            this.lvsPanelStyle.BorderSize = 1;
            this.lvsPanelStyle.RoundRadius = 0;

            this.lvsPanelStyle.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lvsPanelStyle.Location = new Point(1, 1);
            // The shape is inset one pixel per side to match Location (1,1). For example, a 200x80
            // item gives a 198x78 shape.
            lvsPanelStyle.Size = new Size(Width - 2, Height - 2);

            this.AddElement(this.lvsPanelStyle);
        }

        [TypeConverter(typeof(ExpandableObjectConverter))]
        public ListViewShape PanelStyle
        {
            get { return lvsPanelStyle; }
        }
    }
}
