/*
 * A borderless drop-down that sizes itself to a column of text entries and raises SelectedItem
 * with the index of the entry that was left-clicked. AddItem builds each MsListViewToolStripItem
 * with fixed style colors, then stretches every entry to the largest width and height so the
 * column is uniform. Entries live in a private list and are copied into the ToolStrip Items
 * collection only when ShowToolStrip runs. ShowToolStrip also marks one index as selected and
 * opens the drop-down at PositionRelatedParent relative to ParentControl. Mouse moves toggle
 * per-entry hover flags, and OnPaint draws the frame and then asks each entry to draw itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    [ToolboxItem(false)]
    internal class MsListViewToolStrip : ToolStripDropDown
    {
        private Color edgeColor;
        private float edgeSize;
        private int innerTextMargin;
        /// <summary>
        /// Holds the entries in display order; the base Items collection is refilled from this list
        /// only by ShowToolStrip, and ClearItems and Dispose dispose entries through it.
        /// </summary>
        private List<MsListViewToolStripItem> toolStripItems;
        private Control parentControl;
        private Point positionRelatedParent;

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

        public MsListViewToolStrip(Control parentControl, Point positionRelatedParent)
            : base()
        {
            this.DropShadowEnabled = false;
            this.ShowItemToolTips = false;
            // The base class does not compute the size; AddItem sets it explicitly from the entry
            // cells.
            this.AutoSize = false;
            this.ResizeRedraw = true;
            this.ForeColor = Color.White;
            this.BackColor = Color.White;
            edgeColor = Color.Black;
            edgeSize = 1f;
            innerTextMargin = 3;
            toolStripItems = new List<MsListViewToolStripItem>();
            this.parentControl = parentControl;
            this.positionRelatedParent = positionRelatedParent;
            SelectedItem = null;
        }

        public void AddItem(string itemText, Size textSize)
        {
            MsListViewToolStripItem item = new MsListViewToolStripItem(itemText);
            item.TextColor = Color.Black;
            item.ForeColor = Color.Transparent;
            item.EdgeColor = Color.Transparent;
            item.EdgeSize = 1f;
            item.SelectForeColor = Color.FromArgb(50, 218, 218, 218);
            item.SelectEdgeColor = Color.FromArgb(218, 218, 218);
            item.SelectEdgeSize = 1;
            item.HoverForeColor = Color.FromArgb(50, 112, 192, 231);
            item.HoverEdgeColor = Color.FromArgb(112, 192, 231);
            item.HoverEdgeSize = 1f;
            item.SelectHoverForeColor = Color.FromArgb(50, 38, 160, 218);
            item.SelectHoverEdgeColor = Color.FromArgb(38, 160, 218);
            item.SelectHoverEdgeSize = 1f;
            item.TextColor = Color.FromArgb(90,90,90); 
            item.InnerTextMargin = innerTextMargin;
            item.Font = MsFonts.Font95;
            item.AutoSize = false;
            // Each cell is the measured text size plus the margin on every side, e.g. text 60x14
            // with margin 3 gives a 66x20 cell.
            item.Size = new Size(textSize.Width + innerTextMargin * 2, textSize.Height + innerTextMargin * 2);
            item.Margin = new Padding(0);
            toolStripItems.Add(item);
            // All entries share the largest width and height seen so far, so earlier cells grow
            // when a larger one is added: cells 66x20 and 90x20 both become 90x20, and the
            // drop-down becomes 90x40.
            int maxWidth = toolStripItems.Max(tsi => tsi.Size.Width);
            int maxHeight = toolStripItems.Max(tsi => tsi.Size.Height);
            foreach (MsListViewToolStripItem __item in toolStripItems)
            {
                __item.Size = new Size(maxWidth, maxHeight);
            }
            this.Size = new Size(maxWidth, maxHeight * toolStripItems.Count);
        }

        public void ClearItems()
        {
            foreach (MsListViewToolStripItem item in toolStripItems)
            {
                item.Dispose();
            }
            toolStripItems.Clear();
            this.Items.Clear();
            // With no entries left, the drop-down is collapsed to zero size.
            this.Size = new Size(0, 0);
        }

        public void ShowToolStrip(int selectedItemIndex)
        {
            // The index must be a valid position in the entry list; otherwise the list indexer
            // throws before anything is shown.
            toolStripItems[selectedItemIndex].UseSelectStyle = true;
            // Clearing first keeps repeated calls from adding the same entries twice.
            this.Items.Clear();
            foreach (MsListViewToolStripItem item in toolStripItems)
            {
                this.Items.Add(item);
            }
            this.Show(parentControl, positionRelatedParent);
        }

        protected virtual void OnSelectedItem(int itemIndex)
        {
            if (SelectedItem != null)
            { SelectedItem(this, new ListViewToolStripEventArgs(itemIndex)); }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (MsListViewToolStripItem item in toolStripItems)
                { item.Dispose(); }
            }
            base.Dispose(disposing);
        }

        protected override void OnMouseMove(MouseEventArgs mea)
        {
            base.OnMouseMove(mea);
            bool refreshFlag = false;

            foreach (MsListViewToolStripItem item in toolStripItems)
            {
                // Hover flags change only when the pointer crosses an entry edge, and the
                // drop-down repaints once, and only if some flag changed, rather than on every
                // move.
                if (item.Bounds.Contains(mea.Location) && !item.UseHoverStyle)
                {
                    refreshFlag = true;
                    item.UseHoverStyle = true;
                }
                else if (!item.Bounds.Contains(mea.Location) && item.UseHoverStyle)
                {
                    refreshFlag = true;
                    item.UseHoverStyle = false;
                }
            }
            if (refreshFlag)
            { this.Refresh(); }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            bool refreshFlag = false;
            foreach (MsListViewToolStripItem item in toolStripItems)
            {
                // Leaving the drop-down removes hover from every entry so none stays highlighted.
                if (item.UseHoverStyle)
                {
                    refreshFlag = true;
                    item.UseHoverStyle = false;
                }
            }
            if (refreshFlag)
            { this.Refresh(); }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);

            int selectedIndex = -1;

            // Only a left click counts; if several entry bounds contain the point, the highest
            // index wins because the loop keeps overwriting selectedIndex.
            for (int i = 0; i < toolStripItems.Count; i++)
            {
                if (e.Button == MouseButtons.Left)
                {
                    if (toolStripItems[i].Bounds.Contains(e.Location))
                    { selectedIndex = i; }
                }
            }

            if (selectedIndex >= 0)
            {
                // The drop-down is hidden before SelectedItem fires, so handlers see it closed; a
                // click outside every entry leaves it open and raises nothing.
                this.Hide();
                OnSelectedItem(selectedIndex);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Brush backGroundFillBrush = new SolidBrush(this.BackColor);
            Brush foreGroundFillBrush = new SolidBrush(this.ForeColor);
            Pen edgeDrawPen = new Pen(edgeColor, edgeSize);

            // The border rectangle is inset by half the pen width so the stroke stays inside the
            // client area: with edgeSize 1 and a 90x40 drop-down it starts at (0.5, 0.5) with size
            // 89x39.
            float mapLeft = edgeSize * 0.5f;
            float mapTop = edgeSize * 0.5f;
            float mapWidth = Convert.ToSingle(this.Size.Width) - edgeSize;
            float mapHeight = Convert.ToSingle(this.Size.Height) - edgeSize;

            RectangleF fillaRectangle = new RectangleF(mapLeft, mapTop, mapWidth, mapHeight);
            // On non-Windows platforms the rectangle is shifted a further half pixel up and left.
            if (!GlobalSettings.Instance.IsWindows)
            {
                fillaRectangle = new RectangleF(mapLeft - 0.5f, mapTop - 0.5f, mapWidth, mapHeight);
            }

            System.Drawing.Drawing2D.GraphicsPath drawPath = new System.Drawing.Drawing2D.GraphicsPath();
            drawPath.AddRectangle(fillaRectangle);
            e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            e.Graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
            // The whole client area is filled with BackColor, the inset path with ForeColor, and
            // then the border is stroked on top.
            e.Graphics.FillRectangle(backGroundFillBrush, 0, 0, this.Size.Width, this.Size.Height);
            e.Graphics.FillPath(foreGroundFillBrush, drawPath);
            e.Graphics.DrawPath(edgeDrawPen, drawPath);

            backGroundFillBrush.Dispose();
            edgeDrawPen.Dispose();
            foreGroundFillBrush.Dispose();
            drawPath.Dispose();

            // Entries are drawn after the frame so their boxes and text sit above it.
            foreach (MsListViewToolStripItem item in toolStripItems)
            {
                item.RedrawItem(e.Graphics);
            }
        }
    }
}
