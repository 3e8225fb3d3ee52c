/*
 * Wraps one ListViewImage, set up as a small spinning loading indicator, in a list item. The
 * spinner runs only while the item is enabled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class ElementLoadingCircle : ListViewItem
    {
        private ListViewImage lviLoadingCircleStyle;

        public ElementLoadingCircle()
        {
            this.lviLoadingCircleStyle = new ListViewImage();
            this.lviLoadingCircleStyle.Name = "lviLoadingCircleStyle";
            // The spokes run from radius 4 to 7, with 8 spokes 2 wide, stepping every 100 units of
            // LoadingInteraval.
            this.lviLoadingCircleStyle.InnerRadius = 4;
            this.lviLoadingCircleStyle.OuterRadius = 7;
            this.lviLoadingCircleStyle.SpokeCount = 8;
            this.lviLoadingCircleStyle.SpokeWidth = 2;
            this.lviLoadingCircleStyle.LoadingInteraval = 100;
            this.lviLoadingCircleStyle.SpokeColor = Color.FromArgb(4, 174, 218);
            this.lviLoadingCircleStyle.Location = new Point(0, 0);
            // The spinner takes the item's size at construction and is anchored on all four sides.
            this.lviLoadingCircleStyle.Size = this.Size;
            this.lviLoadingCircleStyle.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.AddElement(this.lviLoadingCircleStyle);
        }

        [TypeConverter(typeof(ExpandableObjectConverter))]
        public ListViewImage LoadingCircleStyle
        {
            get { return lviLoadingCircleStyle; }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            // RenderLoading is changed only here, when Enabled changes, so it follows the item's
            // enabled state.
            this.lviLoadingCircleStyle.RenderLoading = this.Enabled;
            base.OnEnabledChanged(e);
        }
    }
}
