/*
 * A ToolStrip entry that draws its own box and text onto a Graphics passed in through RedrawItem.
 * UseHoverStyle and UseSelectStyle choose one of four sets of fill color, edge color and edge
 * width. The owner sizes and positions the entry, sets the two flags, and calls RedrawItem from
 * its own paint handler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    [ToolboxItem(false)]
    internal class MsListViewToolStripItem : ToolStripItem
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
        /// Both flags are set from outside, and RedrawItem reads them again on every draw to
        /// resolve the current visual state.
        /// </summary>
        private bool useHoverStyle;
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

        public MsListViewToolStripItem(string text)
            : this(text, (Image)null, null)
        { }

        public void RedrawItem(Graphics g)
        {
            // An entry with no area draws nothing.
            if (Size.Width <= 0 || Size.Height <= 0)
            { return; }

            Color foreColor = this.ForeColor;
            Color edgeColorTemp = edgeColor;
            float edgeSizeTemp = edgeSize;

            // With neither flag set, the base ForeColor, edgeColor and edgeSize are used; hover
            // alone uses the hover set, both flags use the select-hover set, and select alone uses
            // the select set.
            if (useHoverStyle && !useSelectStyle)
            {
                foreColor = hoverForeColor;
                edgeColorTemp = hoverEdgeColor;
                edgeSizeTemp = hoverEdgeSize;
            }
            else if (useHoverStyle && useSelectStyle)
            {
                foreColor = selectHoverForeColor;
                edgeColorTemp = selectHoverEdgeColor;
                edgeSizeTemp = selectHoverEdgeSize;
            }
            else if (!useHoverStyle && useSelectStyle)
            {
                foreColor = selectForeColor;
                edgeColorTemp = selectEdgeColor;
                edgeSizeTemp = selectEdgeSize;
            }

            Brush fillBrush = new SolidBrush(foreColor);
            Pen drawPen = new Pen(edgeColorTemp, edgeSizeTemp);
            Brush textBurhsh = new SolidBrush(textColor);

            // The box sits 1 pixel left of and 2 pixels above Bounds and is inset by half the pen
            // width: Bounds (0, 20, 90, 20) with edge width 1 gives a rectangle at (-0.5, 18.5)
            // sized 89x19.
            float left = (float)Bounds.Left - 1f + edgeSizeTemp * 0.5f;
            float top = (float)Bounds.Top - 2f + edgeSizeTemp * 0.5f;
            float width = Convert.ToSingle(Bounds.Width) - edgeSizeTemp;
            float height = Convert.ToSingle(Bounds.Height) - edgeSizeTemp;

            RectangleF fillaRectangle = new RectangleF(left, top, width, height);
            // On non-Windows platforms the box moves a further half pixel up and left and gains
            // one pixel of width.
            if (!GlobalSettings.Instance.IsWindows)
            {
                fillaRectangle = new RectangleF(left - 0.5f, top - 0.5f, width + 1f, height);
            }

            System.Drawing.Drawing2D.GraphicsPath drawPath = new System.Drawing.Drawing2D.GraphicsPath();
            drawPath.AddRectangle(fillaRectangle);
            g.FillPath(fillBrush, drawPath);
            g.DrawPath(drawPen, drawPath);

            // The text uses the same -1/-2 offset plus the inner margin, so with margin 3 and
            // Bounds at (0, 20) it starts at (2, 21).
            g.DrawString(this.Text, this.Font, textBurhsh, new Point(Bounds.Left - 1 + innerTextMargin, Bounds.Top - 2 + innerTextMargin));
            // Every drawing object is created per call and disposed here.
            textBurhsh.Dispose();
            drawPen.Dispose();
            fillBrush.Dispose();
            drawPath.Dispose();
        }

        protected MsListViewToolStripItem(string text, Image image, EventHandler onClick)
            : base(text, image, onClick)
        {
            // Every style color starts as the inherited ForeColor and every edge width at 0, so
            // until an owner assigns styles all four states look the same.
            this.BackColor = Color.Transparent;
            textColor = this.ForeColor;
            edgeColor = this.ForeColor;
            edgeSize = 0f;
            selectForeColor = this.ForeColor;
            selectEdgeColor = this.ForeColor;
            selectEdgeSize = 0f;
            hoverForeColor = this.ForeColor;
            hoverEdgeColor = ForeColor;
            hoverEdgeSize = 0f;
            selectHoverForeColor = ForeColor;
            selectHoverEdgeColor = ForeColor;
            selectHoverEdgeSize = 0f;
            innerTextMargin = 3;
            useHoverStyle = false;
            useSelectStyle = false;
        }
    }
}
