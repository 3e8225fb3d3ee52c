/*
 * Draws a rectangle whose fill, border colour, border size and corner radius come from one of four
 * style sets. The renderHover and renderSelect flags pick the set on each DrawCore call. Changing
 * either flag through its property repaints only this element's bounds on the parent. Hover
 * notifications come from PerformHovering and PerformHovered, which a latch pairs so that each
 * Hovering is matched by at most one Hovered. Click is raised only through PerformClick. All
 * colours start as Color.Empty, and all sizes and radii start at 0.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class ListViewButton : ListViewElement
    {
        private Color defaultColor;
        private Color hoverColor;
        private Color selectColor;
        private Color selectHoverColor;
        private Color defaultBorderColor;
        private Color hoverBorderColor;
        private Color selectBorderColor;
        private Color selectHoverBorderColor;
        private int defaultBorderSize;
        private int hoverBorderSize;
        private int selectBorderSize;
        private int selectHoverBorderSize;
        private int defaultRoundRadius;
        private int hoverRoundRadius;
        private int selectRoundRadius;
        private int selectHoverRoundRadius;
        /// <summary>
        /// Together with renderSelect, this chooses which style set DrawCore uses.
        /// </summary>
        private bool renderHover;
        private bool renderSelect;
        /// <summary>
        /// This latch records whether Hovering has been raised without a matching Hovered. It keeps
        /// repeated PerformHovering calls from firing the event again.
        /// </summary>
        private bool isPerformedHovering;

        public ListViewButton()
        {
            this.defaultColor = Color.Empty;
            this.hoverColor = Color.Empty;
            this.selectColor = Color.Empty;
            this.selectHoverColor = Color.Empty;
            this.defaultBorderColor = Color.Empty;
            this.hoverBorderColor = Color.Empty;
            this.selectBorderColor = Color.Empty;
            this.selectHoverBorderColor = Color.Empty;
            this.defaultBorderSize = 0;
            this.hoverBorderSize = 0;
            this.selectBorderSize = 0;
            this.selectHoverBorderSize = 0;
            this.defaultRoundRadius = 0;
            this.hoverRoundRadius = 0;
            this.selectRoundRadius = 0;
            this.selectHoverRoundRadius = 0;
            this.renderHover = false;
            this.renderSelect = false;
            this.isPerformedHovering = false;

            this.Click = null;
            this.Hovering = null;
            this.Hovered = null;
        }

        public Color DefaultColor
        {
            get { return defaultColor; }
            set { defaultColor = value; }
        }

        public Color HoverColor
        {
            get { return hoverColor; }
            set { hoverColor = value; }
        }

        public Color SelectColor
        {
            get { return selectColor; }
            set { selectColor = value; }
        }

        public Color SelectHoverColor
        {
            get { return selectHoverColor; }
            set { selectHoverColor = value; }
        }

        public Color DefaultBorderColor
        {
            get { return defaultBorderColor; }
            set { defaultBorderColor = value; }
        }

        public Color HoverBorderColor
        {
            get { return hoverBorderColor; }
            set { hoverBorderColor = value; }
        }

        public Color SelectBorderColor
        {
            get { return selectBorderColor; }
            set { selectBorderColor = value; }
        }

        public Color SelectHoverBorderColor
        {
            get { return selectHoverBorderColor; }
            set { selectHoverBorderColor = value; }
        }

        public int DefaultBorderSize
        {
            get { return defaultBorderSize; }
            set { defaultBorderSize = value; }
        }

        public int HoverBorderSize
        {
            get { return hoverBorderSize; }
            set { hoverBorderSize = value; }
        }

        public int SelectBorderSize
        {
            get { return selectBorderSize; }
            set { selectBorderSize = value; }
        }

        public int SelectHoverBorderSize
        {
            get { return this.selectHoverBorderSize; }
            set { this.selectHoverBorderSize = value; }
        }

        public int DefaultRoundRadius
        {
            get { return this.defaultRoundRadius; }
            set { this.defaultRoundRadius = value; }
        }

        public int HoverRoundRadius
        {
            get { return this.hoverRoundRadius; }
            set { this.hoverRoundRadius = value; }
        }

        public int SelectRoundRadius
        {
            get { return selectRoundRadius; }
            set { selectRoundRadius = value; }
        }

        public int SelectHoverRoundRadius
        {
            get { return selectHoverRoundRadius; }
            set { selectHoverRoundRadius = value; }
        }

        public bool RenderHover
        {
            get { return renderHover; }
            set
            {
                // The repaint happens only on a real change, so setting the same value again costs
                // nothing.
                if (this.renderHover != value)
                {
                    this.renderHover = value;
                    if (this.Parent != null)
                    {
                        // Only this element's rectangle on the parent is repainted, not the whole
                        // parent.
                        this.Parent.Invalidate(this.Bounds);
                    }
                }
                // The latch is synced even when the flag did not change. Setting RenderHover to
                // true makes a later PerformHovering silent, and setting it to false makes a later
                // PerformHovered silent.
                this.isPerformedHovering = this.renderHover;
            }
        }

        public bool RenderSelect
        {
            get { return renderSelect; }
            set
            {
                if (this.renderSelect != value)
                {
                    this.renderSelect = value;
                    if (this.Parent != null)
                    {
                        this.Parent.Invalidate(this.Bounds);
                    }
                }
            }
        }

        public event EventHandler<EventArgs> Click;

        public event EventHandler<EventArgs> Hovering;

        public event EventHandler<EventArgs> Hovered;


        public override void DrawCore(Graphics g)
        {
            // Hover together with select takes priority, then hover alone, then select alone, then
            // default. For example, with renderHover true and renderSelect false, the hover set is
            // drawn.
            if (this.renderHover && this.renderSelect)
            {
                this.DrawRectangle(g, this.selectHoverColor, this.selectHoverBorderColor, this.selectHoverBorderSize, this.selectHoverRoundRadius);
            }
            else if (this.renderHover)
            {
                this.DrawRectangle(g, this.hoverColor, this.hoverBorderColor, this.hoverBorderSize, this.hoverRoundRadius);
            }
            else if (this.renderSelect)
            {
                this.DrawRectangle(g, this.selectColor, this.selectBorderColor, this.selectBorderSize, this.selectRoundRadius);
            }
            else
            {
                this.DrawRectangle(g, this.defaultColor, this.defaultBorderColor, this.defaultBorderSize, this.defaultRoundRadius);
            }
        }

        /// <summary>
        /// Raises Click with no check of the hover or select state. If no handler is attached,
        /// nothing happens.
        /// </summary>
        public void PerformClick()
        {
            if (this.Click != null)
            {
                this.Click(this, new EventArgs());
            }
        }

        /// <summary>
        /// Raises Hovering only on the first call after the latch is cleared. Further calls do
        /// nothing until PerformHovered, or a RenderHover of false, clears it.
        /// </summary>
        public void PerformHovering()
        {
            if (!this.isPerformedHovering)
            {
                this.isPerformedHovering = true;

                if (this.Hovering != null)
                {
                    this.Hovering(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// This is the counterpart of PerformHovering. Hovered is raised only if Hovering was
        /// raised and not yet matched.
        /// </summary>
        public void PerformHovered()
        {
            if (this.isPerformedHovering)
            {
                this.isPerformedHovering = false;

                if (this.Hovered != null)
                {
                    this.Hovered(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Writes the field directly instead of using the RenderSelect setter. Every target
        /// therefore gets its bounds repainted even if it was already unselected. The hover latch
        /// is left untouched. A null list, or a null entry in it, throws.
        /// </summary>
        public static void DisableRenderSelect(List<ListViewButton> targets)
        {
            foreach (var item in targets)
            {
                item.renderSelect = false;
                if (item.Parent != null)
                {
                    item.Parent.Invalidate(item.Bounds);
                }
            }
        }
    }
}
