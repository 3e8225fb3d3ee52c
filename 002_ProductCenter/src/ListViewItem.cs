using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    /// <summary>
    /// Owner-drawn control that hosts ListViewElement children and forwards paint, resize, mouse
    /// and enabled changes to them. It implements IButtonControl so it can take part in a form's
    /// default-button handling.
    /// </summary>
    internal class ListViewItem : Control, IButtonControl
    {
        Rectangle prevBounds;                       //Size information before updated.
        List<ListViewElement> elements;             //Display element list.

        /// <summary>
        /// Constructor.
        /// </summary>
        public ListViewItem()
        {
            // All painting goes through OnPaint into an off-screen buffer, which avoids flicker.
            // The whole surface is redrawn on resize because the elements rescale with the
            // control.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.CacheText, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.Opaque, false);

            // Seeded here so the first OnSizeChanged has a real old size to scale the elements
            // from.
            this.prevBounds = this.Bounds;
            this.elements = new List<ListViewElement>();
            this.dialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Add element.
        /// </summary>
        /// <param name="element">New element.</param>
        public void AddElement(ListViewElement element)
        {
            this.elements.Add(element);
            // The element keeps this parent so it can later invalidate just its own area. Only
            // that area is invalidated here.
            element.Parent = this;
            this.Invalidate(element.Bounds);
        }

        /// <summary>
        /// Search elements by specific name.
        /// </summary>
        /// <param name="name"></param>
        public List<ListViewElement> GetElements(string name)
        {
            // Returns a new list, which is empty when nothing matches. Names may repeat, so
            // several elements can come back.
            return this.elements.Where(em => em.Name == name).ToList();
        }

        /// <summary>
        /// Size changed event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSizeChanged(EventArgs e)
        {
            //Update size of each element.
            foreach (ListViewElement element in this.elements)
            {
                // Each element rescales from the old bounds to the new ones. prevBounds must be
                // updated only after the loop, or the elements would scale from the wrong size.
                element.UpdateBounds(this.prevBounds, this.Bounds);
            }
            this.prevBounds = this.Bounds;

            //Base.
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Paint event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            //Graphics settings.
            e.Graphics.CompositingQuality = CompositingQuality.HighQuality;
            e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            e.Graphics.PixelOffsetMode = PixelOffsetMode.Half;

            //Sort by rendering order.
            this.elements.Sort((a, b) => a.ZIndex - b.ZIndex);

            //Draw each element.
            foreach (ListViewElement element in this.elements)
            {
                element.Draw(e.Graphics);
            }
        }

        /// <summary>
        /// Mouse hover event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseHover(EventArgs e)
        {
            //Get all the elements of button class.
            foreach (ListViewButton element in this.elements.Where(em => em is ListViewButton))
            {
                //Perform the state of display change.
                if (element.Bounds.Contains(this.PointToClient(Cursor.Position)))
                {
                    // The hover event carries no coordinates, so the cursor's screen position is
                    // converted to client space before the hit test.
                    element.PerformHovering();
                }
                else
                {
                    element.PerformHovered();
                }
            }
            base.OnMouseHover(e);
        }

        /// <summary>
        /// Mouse move event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            //Get all the elements of button class.
            foreach (ListViewButton element in this.elements.Where(em => em is ListViewButton))
            {
                //Perform the state of display change.
                if (element.Bounds.Contains(e.Location))
                {
                    // Every button is re-evaluated on each move, so the one the pointer just left
                    // falls back to its normal state.
                    element.PerformHovering();
                }
                else
                {
                    element.PerformHovered();
                }
            }
            base.OnMouseMove(e);
        }

        /// <summary>
        /// Mouse leave event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeave(EventArgs e)
        {
            //Get all the elements of button class.
            foreach (ListViewButton element in this.elements.Where(em => em is ListViewButton))
            {
                //Perform the state of display change.
                element.PerformHovered();
            }
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Mouse click event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            //Get all the elements of button class.
            foreach (ListViewButton element in this.elements.Where(em => em is ListViewButton))
            {
                //Perform the state of display change.
                if (element.Bounds.Contains(e.Location))
                {
                    // Every button containing the point is clicked, not only the topmost one.
                    element.PerformClick();
                }
            }
            base.OnMouseClick(e);
        }

        /// <summary>
        /// Enabled or disabled changed event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnEnabledChanged(EventArgs e)
        {
            //Get all the elements of element class.
            foreach (ListViewText element in this.elements.Where(em => em is ListViewText))
            {
                //Perform the state of display change.
                if (this.Enabled)
                {
                    // Only ListViewText elements follow the control's enabled state.
                    element.PerformEnabled();
                }
                else
                {
                    element.PerformDisabled();
                }
            }
            base.OnEnabledChanged(e);
        }

        public void NotifyDefault(bool value)
        {

        }

        public void PerformClick()
        {
            // Raises Click the same way a mouse click would, for keyboard or default-button
            // activation.
            this.OnClick(new EventArgs());
        }

        private DialogResult dialogResult;
        public DialogResult DialogResult
        {
            get { return this.dialogResult; }
            set { this.dialogResult = value; }
        }
    }
}
