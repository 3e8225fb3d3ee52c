/*
 * Builds a borderless drop-down list of text entries that it draws by hand, with a hover highlight
 * and one preselected entry, and reports which entry was left-clicked. The strip keeps its own
 * list of ListViewToolStripItem objects. AddItem creates and sizes them, ShowToolStrip copies them
 * into the base Items collection and opens the strip at a point relative to the parent control,
 * and OnPaint draws the frame before asking each item to paint itself through RedrawItem. Mouse
 * moves toggle the items' hover flags, and a left click hides the strip and raises SelectedItem
 * with the entry's index.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using DalreNia.MapSuite.ProductCenter.Properties;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class ListViewToolStrip : ToolStripDropDown
    {
        private Color edgeColor;
        private float edgeSize;
        /// <summary>
        /// Padding in pixels added on each side of an item's text. AddItem copies it to each item
        /// and adds twice its value to the measured text width and height.
        /// </summary>
        private int innerTextMargin;

        /// <summary>
        /// Entries owned by this strip, in the order they were added; their indexes are the ones
        /// reported through SelectedItem. They enter the base Items collection only in
        /// ShowToolStrip.
        /// </summary>
        private List<ListViewToolStripItem> toolStripItems;
        private Control parentControl;
        /// <summary>
        /// Point in the parent control's client coordinates where ShowToolStrip opens the strip.
        /// </summary>
        private Point positionRelatedParent;


        /// <summary>
        /// Raised after a left click on an entry, carrying that entry's index in toolStripItems.
        /// </summary>
        public event EventHandler<ListViewToolStripEventArgs> SelectedItem;

        public Control ParentControl
        {
            get { return parentControl; }
            set { parentControl = value; }
        }

        public Point PositionRelatedParent
        {
            get { return positionRelatedParent; }
            set { positionRelatedParent = value; }
        }

        public ListViewToolStrip(Control parentControl, Point positionRelatedParent)
        {
            this.DropShadowEnabled = false;
            this.ShowItemToolTips = false;
            // AutoSize is off so the Size set by hand in AddItem and ClearItems holds, and
            // ResizeRedraw repaints the hand-drawn frame whenever that size changes.
            this.AutoSize = false;
            this.ResizeRedraw = true;
            this.ForeColor = Color.White;
            this.BackColor = Color.White;
            this.edgeColor = Color.Black;
            this.edgeSize = 1;
            this.innerTextMargin = 3;
            this.toolStripItems = new List<ListViewToolStripItem>();
            this.parentControl = parentControl;
            this.positionRelatedParent = positionRelatedParent;
            this.SelectedItem = null;
        }

        /// <summary>
        /// Adds an entry whose text size the caller has already measured, then makes every entry as
        /// large as the largest one and sizes the strip to a single column of them. With margin 3,
        /// texts of 40x12 and 60x14 give items of 46x18 and 66x20; both become 66x20 and the strip
        /// becomes 66x40.
        /// </summary>
        public void AddItem(string itemText, Size textSize)
        {
            ListViewToolStripItem item = new ListViewToolStripItem(itemText);
            item.TextColor = Color.Black;

            item.ForeColor = Color.Transparent;
            item.EdgeColor = Color.Transparent;
            item.EdgeSize = 1;

            // Each state pairs a fill with alpha 50, so the white background shows through, with
            // an opaque edge of the same RGB; RedrawItem picks one pair from the hover and select
            // flags.
            item.SelectForeColor = Color.FromArgb(50, 218, 218, 218);
            item.SelectEdgeColor = Color.FromArgb(218, 218, 218);
            item.SelectEdgeSize = 1;

            item.HoverForeColor = Color.FromArgb(50, 112, 192, 231);
            item.HoverEdgeColor = Color.FromArgb(112, 192, 231);
            item.HoverEdgeSize = 1;

            item.SelectHoverForeColor = Color.FromArgb(50, 38, 160, 218);
            item.SelectHoverEdgeColor = Color.FromArgb(38, 160, 218);
            item.SelectHoverEdgeSize = 1;

            item.TextColor = Color.FromArgb(90, 90, 90);
            item.InnerTextMargin = innerTextMargin;

            item.Font = Fonts.Font95;
            item.AutoSize = false;
            item.Size = new Size(textSize.Width + innerTextMargin * 2, textSize.Height + innerTextMargin * 2);
            item.Margin = new Padding(0);
            this.toolStripItems.Add(item);

            // Max runs over a list that already holds the new entry, so it is never empty here.
            int maxWidth = toolStripItems.Max(tsi => tsi.Size.Width);
            int maxHeight = toolStripItems.Max(tsi => tsi.Size.Height);

            foreach (ListViewToolStripItem tsi in toolStripItems)
            {
                tsi.Size = new Size(maxWidth, maxHeight);
            }

            this.Size = new Size(maxWidth, maxHeight * toolStripItems.Count);
        }

        /// <summary>
        /// Disposes and forgets every entry and collapses the strip to zero size. The base Items
        /// collection is emptied too, so it keeps no disposed items.
        /// </summary>
        public void ClearItems()
        {
            foreach (ListViewToolStripItem tsi in this.toolStripItems)
                tsi.Dispose();
            this.toolStripItems.Clear();
            this.Items.Clear();
            this.Size = new Size(0, 0);
        }

        /// <summary>
        /// selectedItemIndex must lie within toolStripItems, or the list indexer throws
        /// ArgumentOutOfRangeException. Items is rebuilt from toolStripItems on each call, so
        /// entries added since the last show appear.
        /// </summary>
        public void ShowToolStrip(int selectedItemIndex)
        {
            // Makes RedrawItem draw this entry with the select or select-hover colors.
            this.toolStripItems[selectedItemIndex].UseSelectStyle = true;
            this.Items.Clear();
            foreach (ListViewToolStripItem tsi in this.toolStripItems)
                this.Items.Add(tsi);

            this.Show(this.parentControl, this.positionRelatedParent);
        }

        /// <summary>
        /// Raises SelectedItem if anything subscribes; with no handler, a click still closes the
        /// strip.
        /// </summary>
        protected virtual void OnSelectedItem(int itemIndex)
        {
            if (this.SelectedItem != null)
                this.SelectedItem(this, new ListViewToolStripEventArgs(itemIndex));
            return;
        }

        /// <summary>
        /// Disposes the entries held in toolStripItems, which keeps them even when they are not in
        /// the base Items collection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                foreach (ListViewToolStripItem tsi in this.toolStripItems)
                    tsi.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the hover flag on each entry whose bounds contain the pointer and clears it on the
        /// rest. The strip repaints once, and only if a flag changed, so moving within one entry
        /// does not redraw.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs mea)
        {
            base.OnMouseMove(mea);
            bool needInvalidate = false;
            foreach (ListViewToolStripItem tsi in this.toolStripItems)
            {
                if (tsi.Bounds.Contains(mea.Location) && !tsi.UseHoverStyle)
                {
                    needInvalidate = true;
                    tsi.UseHoverStyle = true;
                }
                else if (!tsi.Bounds.Contains(mea.Location) && tsi.UseHoverStyle)
                {
                    needInvalidate = true;
                    tsi.UseHoverStyle = false;
                }
            }
            if (needInvalidate)
                this.Refresh();
        }

        /// <summary>
        /// Clears any hover highlight when the pointer leaves the strip, repainting only if some
        /// flag was set.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            bool needInvalidate = false;
            foreach (ListViewToolStripItem tsi in this.toolStripItems)
            {
                if (tsi.UseHoverStyle)
                {
                    needInvalidate = true;
                    tsi.UseHoverStyle = false;
                }
            }
            if (needInvalidate)
                this.Refresh();
        }

        /// <summary>
        /// Only left clicks select. If bounds overlap, the last matching entry in the list wins.
        /// The strip hides before the event is raised, so a handler sees it closed.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            int selectedIndex = -1;
            for (int i = 0; i < toolStripItems.Count; i++)
            {
                switch (e.Button)
                {
                    case MouseButtons.Left:
                        {
                            if (toolStripItems[i].Bounds.Contains(e.Location))
                            {
                                selectedIndex = i;
                            }
                            break;
                        }
                }
            }
            // A click outside every entry, or with another button, leaves selectedIndex at -1 and
            // the strip open.
            if (selectedIndex >= 0)
            {
                this.Hide();
                this.OnSelectedItem(selectedIndex);
            }
        }

        /// <summary>
        /// Paints the full background, then an outline inset by half the pen width so the whole
        /// stroke lies inside the control, then every entry on top. With edgeSize 1 the rectangle
        /// starts at 0.5,0.5 and measures Width-1 by Height-1.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Brush backBrush = new SolidBrush(BackColor);
            Brush foreBrush = new SolidBrush(ForeColor);
            Pen forePen = new Pen(edgeColor, edgeSize);

            float pos = edgeSize * 0.5F;
            float pos1 = edgeSize * 0.5F;
            float pos2 = Convert.ToSingle(Size.Width) - edgeSize;
            float pos3 = Convert.ToSingle(Size.Height) - edgeSize;

            RectangleF rect = new RectangleF(pos, pos1, pos2, pos3);
            // Off Windows the outline is shifted half a pixel up and left.
            if (!GlobalSettings.Instance.IsWindows)
            {
                rect = new RectangleF(pos - 0.5F, pos1 - 0.5F, pos2, pos3);
            }
            GraphicsPath path = new GraphicsPath();
            path.AddRectangle(rect);

            e.Graphics.CompositingQuality = CompositingQuality.HighQuality;
            e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            e.Graphics.PixelOffsetMode = PixelOffsetMode.Half;

            e.Graphics.FillRectangle(backBrush, 0, 0, this.Size.Width, this.Size.Height);
            e.Graphics.FillPath(foreBrush, path);
            e.Graphics.DrawPath(forePen, path);

            backBrush.Dispose();
            forePen.Dispose();
            foreBrush.Dispose();
            path.Dispose();

            // The strip draws the entries itself through RedrawItem on its own Graphics, so they
            // show only as part of this paint pass.
            foreach (ListViewToolStripItem tsi in toolStripItems)
            {
                tsi.RedrawItem(e.Graphics);
            }
        }
    }

    /// <summary>
    /// Entry of ListViewToolStrip holding four sets of fill color, edge color and edge width
    /// (normal, hover, select and select-hover), plus the two flags that choose among them.
    /// </summary>
    internal class ListViewToolStripItem : ToolStripItem
    {
        private Color textColor;
        private Color edgeColor;
        private float edgeSize;

        private Color selectForeColor;
        private Color selectEdgeColor;
        private float selectEdgeSize;

        private Color hoverForeColor;
        private Color hoverEdgeColor;
        private float hoverEdgeSize;

        private Color selectHoverForeColor;
        private Color selectHoverEdgeColor;
        private float selectHoverEdgeSize;

        private int innerTextMargin;
        /// <summary>
        /// Set and cleared by ListViewToolStrip's mouse handlers.
        /// </summary>
        private bool useHoverStyle;
        /// <summary>
        /// Set by ListViewToolStrip.ShowToolStrip for the preselected entry.
        /// </summary>
        private bool useSelectStyle;

        public Color TextColor
        {
            get { return textColor; }
            set { textColor = value; }
        }

        public Color EdgeColor
        {
            get { return edgeColor; }
            set { edgeColor = value; }
        }

        public float EdgeSize
        {
            get { return edgeSize; }
            set { edgeSize = value; }
        }

        public Color SelectForeColor
        {
            get { return selectForeColor; }
            set { selectForeColor = value; }
        }

        public Color SelectEdgeColor
        {
            get { return selectEdgeColor; }
            set { selectEdgeColor = value; }
        }

        public float SelectEdgeSize
        {
            get { return selectEdgeSize; }
            set { selectEdgeSize = value; }
        }

        public Color HoverForeColor
        {
            get { return hoverForeColor; }
            set { hoverForeColor = value; }
        }

        public Color HoverEdgeColor
        {
            get { return hoverEdgeColor; }
            set { hoverEdgeColor = value; }
        }

        public float HoverEdgeSize
        {
            get { return hoverEdgeSize; }
            set { hoverEdgeSize = value; }
        }

        public Color SelectHoverForeColor
        {
            get { return selectHoverForeColor; }
            set { selectHoverForeColor = value; }
        }

        public Color SelectHoverEdgeColor
        {
            get { return selectHoverEdgeColor; }
            set { selectHoverEdgeColor = value; }
        }

        public float SelectHoverEdgeSize
        {
            get { return selectHoverEdgeSize; }
            set { selectHoverEdgeSize = value; }
        }

        public bool UseHoverStyle
        {
            get { return useHoverStyle; }
            set { useHoverStyle = value; }
        }

        public bool UseSelectStyle
        {
            get { return useSelectStyle; }
            set { useSelectStyle = value; }
        }

        public int InnerTextMargin
        {
            get { return innerTextMargin; }
            set { innerTextMargin = value; }
        }

        public ListViewToolStripItem(string text) : this(text, null, null) { }

        /// <summary>
        /// Draws the entry into the given Graphics and does nothing when the entry has no area.
        /// With neither flag set it uses ForeColor, EdgeColor and EdgeSize. Hover alone uses the
        /// hover set, select alone uses the select set, and both together use the select-hover set.
        /// </summary>
        public void RedrawItem(Graphics g)
        {
            if (this.Size.Width <= 0 || this.Size.Height <= 0)
                return;

            Color foreColor = this.ForeColor;
            Color edgeColor = this.edgeColor;
            float edgeSize = this.edgeSize;

            if (this.useHoverStyle && !this.useSelectStyle)
            {
                foreColor = this.hoverForeColor;
                edgeColor = this.hoverEdgeColor;
                edgeSize = this.hoverEdgeSize;
            }
            else if (this.useHoverStyle && this.useSelectStyle)
            {
                foreColor = this.selectHoverForeColor;
                edgeColor = this.selectHoverEdgeColor;
                edgeSize = this.selectHoverEdgeSize;
            }
            else if (!this.useHoverStyle && this.useSelectStyle)
            {
                foreColor = this.selectForeColor;
                edgeColor = this.selectEdgeColor;
                edgeSize = this.selectEdgeSize;
            }

            Brush itemBrush = new SolidBrush(foreColor);
            Pen itemPen = new Pen(edgeColor, edgeSize);
            Brush itemTextBrush = new SolidBrush(this.textColor);

            // The rectangle is moved 1 left and 2 up from Bounds and inset by half the edge width.
            // With edge width 1 and Bounds at 0,20 sized 66x20, it starts at -0.5,18.5 and is
            // 65x19.
            float itemX = this.Bounds.Left - 1 + edgeSize * 0.5F;
            float itemY = this.Bounds.Top - 2 + edgeSize * 0.5F;
            float itemW = Convert.ToSingle(this.Bounds.Width) - edgeSize;
            float itemH = Convert.ToSingle(this.Bounds.Height) - edgeSize;
            RectangleF rect = new RectangleF(itemX, itemY, itemW, itemH);

            // Off Windows the rectangle moves half a pixel up and left and grows one pixel wider.
            if (!GlobalSettings.Instance.IsWindows)
            {
                rect = new RectangleF(itemX - 0.5F, itemY - 0.5F, itemW + 1, itemH);
            }
            GraphicsPath path = new GraphicsPath();
            path.AddRectangle(rect);

            g.FillPath(itemBrush, path);
            g.DrawPath(itemPen, path);
            // Text starts at the same shifted corner plus innerTextMargin, matching the margin
            // that AddItem added to the size.
            g.DrawString(Text, Font, itemTextBrush, new Point(this.Bounds.Left - 1 + this.innerTextMargin, this.Bounds.Top - 2 + this.innerTextMargin));

            itemTextBrush.Dispose();
            itemPen.Dispose();
            itemBrush.Dispose();
            path.Dispose();
        }

        /// <summary>
        /// Every color starts as the inherited ForeColor and every edge width as 0;
        /// ListViewToolStrip.AddItem assigns all of them afterwards.
        /// </summary>
        protected ListViewToolStripItem(string text, Image image, EventHandler onClick) : base(text, image, onClick)
        {
            this.BackColor = Color.Transparent;

            this.textColor = this.ForeColor;
            this.edgeColor = this.ForeColor;
            this.edgeSize = 0;

            this.selectForeColor = this.ForeColor;
            this.selectEdgeColor = this.ForeColor;
            this.selectEdgeSize = 0;

            this.hoverForeColor = this.ForeColor;
            this.hoverEdgeColor = this.ForeColor;
            this.hoverEdgeSize = 0;

            this.selectHoverForeColor = this.ForeColor;
            this.selectHoverEdgeColor = this.ForeColor;
            this.selectHoverEdgeSize = 0;

            this.innerTextMargin = 3;
            this.useHoverStyle = false;
            this.useSelectStyle = false;
        }
    }
}
