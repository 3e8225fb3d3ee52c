/*
 * Scrolls child controls vertically inside an inner content area, using a gray bar drawn on the
 * right that responds to the mouse wheel, track clicks and bar drags. Each child added through
 * Controls has its unscrolled position recorded. Each scroll puts children back at that position
 * minus an offset derived from where the bar sits. RefreshForce re-sizes the content area, sizes
 * the bar in proportion to the content and returns everything to the top; it runs on every resize.
 * Before any new location and size is applied, ResetingChildControl handlers see it.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class MsScrollablePanel : MsBaseControl
    {
        /// <summary>
        /// Width of the bar in pixels; the content area gives up this much on the right.
        /// </summary>
        private int barWidth;
        /// <summary>
        /// Margin in pixels around the content area; it also sets the top limit of the bar's travel
        /// and the gap below its bottom limit.
        /// </summary>
        private int spacing;
        /// <summary>
        /// Base step in pixels of bar movement: a track click moves twice this, and each 40 units
        /// of wheel delta move this much.
        /// </summary>
        private int scrollDelta;

        /// <summary>
        /// Unscrolled location of each IMsBaseBounds child, captured when it was added; scrolls
        /// always offset from these, so offsets are absolute rather than cumulative.
        /// </summary>
        private Dictionary<IMsBaseBounds, Point> originalContentLocations;
        /// <summary>
        /// Largest FixedBounds.Bottom among IMsBaseBounds children; it is int.MinValue after an add
        /// when no child implements IMsBaseBounds, and any value of zero or below makes
        /// RefreshForce leave the bar alone.
        /// </summary>
        private int entireContentHeight;

        /// <summary>
        /// Last screen position of the mouse seen over the bar; it is updated on every move, so a
        /// drag step is the change since the previous move event.
        /// </summary>
        private Point newMousePosition;
        private MsBaseControl bcBar;
        private MsBaseControl bcContent;

        /// <summary>
        /// Raised once per recorded child each time children are placed again; the location and
        /// size in the args after handlers run are what get applied.
        /// </summary>
        public event EventHandler<ChildControlResetEventArgs> ResetingChildControl;

        #region Properties

        /// <summary>
        /// Hides the base collection so callers add children to the inner content area, while the
        /// panel keeps the bar and content area in base.Controls.
        /// </summary>
        public new ControlCollection Controls
        {
            get
            {
                return bcContent.Controls;
            }
        }

        public int Spacing
        {
            get
            {
                return spacing;
            }
        }

        #endregion Properties

        #region Methods

        protected override void Initialization()
        {
            barWidth = 7;
            spacing = 7;
            scrollDelta = 10;

            originalContentLocations = new Dictionary<IMsBaseBounds, Point>();
            entireContentHeight = 0;

            newMousePosition = Point.Empty;

            ResetingChildControl = null;

            base.Initialization();
            //bcBar---------------------------------------------
            bcBar = new MsBaseControl();
            bcBar.BackColor = ColorTranslator.FromHtml("#CDCDCD");
            bcBar.Location = new Point(this.Width - barWidth, spacing);
            bcBar.Size = new Size(barWidth, this.Height - spacing * 2);
            // With Anchor set to None, the bar and content area are positioned only by
            // RefreshForce on resize.
            bcBar.Anchor = AnchorStyles.None;
            bcBar.MouseMove += new MouseEventHandler(bcBar_MouseMove);
            bcBar.MouseWheel += new MouseEventHandler(control_MouseWheel);
            base.Controls.Add(bcBar);
            //bcContent-----------------------------------------
            bcContent = new MsBaseControl();
            bcContent.Location = new Point(spacing, spacing);
            bcContent.Size = new Size(this.Width - barWidth - spacing * 2, this.Height - spacing * 2);
            bcContent.Anchor = AnchorStyles.None;
            bcContent.MouseWheel += new MouseEventHandler(control_MouseWheel);
            // These handlers keep originalContentLocations and entireContentHeight in step with
            // the content area's children.
            bcContent.ControlAdded += new ControlEventHandler(bcContent_ControlAdded);
            bcContent.ControlRemoved += new ControlEventHandler(bcContent_ControlRemoved);
            base.Controls.Add(bcContent);
        }

        public void RefreshForce()
        {
            // A panel with no area would give the content area a negative size, so layout waits.
            if (this.Width <= 0 || this.Height <= 0)
                return;
            //bcContent------------------------------
            bcContent.Location = new Point(spacing, spacing);
            bcContent.Size = new Size(this.Width - barWidth - spacing * 2, this.Height - spacing * 2);
            //bcBar------------------------------
            if (entireContentHeight <= 0) return;
            // Puts every child back at its recorded position, matching the bar being placed at the
            // top below.
            ResetContentLocations(0);

            double vh_h = Convert.ToDouble(bcContent.Height);
            // The bar's height is the visible fraction of the content applied to the track: a
            // 200-pixel content area with 400 pixels of content gives 200 × 200 / 400 = 100.
            int barHeight = Convert.ToInt32((vh_h * vh_h / Convert.ToDouble(entireContentHeight)));

            // A hidden bar also turns off wheel and track-click scrolling.
            bcBar.Visible = (entireContentHeight > bcContent.Height);
            bcBar.Location = new Point(bcContent.Right, spacing);
            bcBar.Size = new Size(barWidth, barHeight);
        }

        public void ClearAllControls()
        {
            // Children are first returned to their unscrolled positions; the Clear after that
            // raises ControlRemoved per child, where removing already-cleared keys just returns
            // false.
            RefreshForce();

            originalContentLocations.Clear();
            entireContentHeight = 0;
            bcContent.Controls.Clear();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            RefreshForce();
            base.OnSizeChanged(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Clicks that land on the bar itself go to bcBar, so this handler only sees the track
            // above or below it.
            Rectangle barTrack = new Rectangle(bcBar.Location.X, spacing, barWidth, this.Height - spacing * 2);
            if (bcBar.Visible && barTrack.Contains(e.Location))
            {
                int offsetY = scrollDelta * 2;
                if (e.Location.Y <= bcBar.Top) offsetY = 0 - offsetY;
                Scrolling(offsetY);
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            control_MouseWheel(this, e);
            base.OnMouseWheel(e);
        }

        protected virtual void OnResetingChildControl(ChildControlResetEventArgs e)
        {
            if (ResetingChildControl != null)
            {
                ResetingChildControl(this, e);
            }
        }

        #endregion Methods

        #region Events

        private void control_MouseWheel(object sender, MouseEventArgs e)
        {
            if (bcBar.Visible)
            {
                // Integer division truncates: a 120 notch gives -120 / 40 × 10 = -30, moving the
                // bar up 30 pixels, while deltas under 40 in size give zero and do nothing.
                int offsetY = -e.Delta / 40 * scrollDelta;
                Scrolling(offsetY);
            }
        }

        private void bcBar_MouseMove(object sender, MouseEventArgs e)
        {
            Point oldPoint = new Point(newMousePosition.X, newMousePosition.Y);
            newMousePosition = Control.MousePosition;
            int offSet = newMousePosition.Y - oldPoint.Y;

            // Only left-button drags scroll, moving the bar by the screen-pixel change before
            // clamping.
            if (e.Button == MouseButtons.Left && offSet != 0)
            {
                Scrolling(offSet);
            }
        }

        private void bcContent_ControlRemoved(object sender, ControlEventArgs e)
        {
            if (e.Control is IMsBaseBounds)
            {
                originalContentLocations.Remove(e.Control as IMsBaseBounds);
            }
        }

        private void bcContent_ControlAdded(object sender, ControlEventArgs e)
        {
            if (e.Control is IMsBaseBounds)
            {
                IMsBaseBounds baseBoundsControl = e.Control as IMsBaseBounds;
                baseBoundsControl.FixedBounds = new Rectangle(e.Control.Location.X, e.Control.Location.Y, e.Control.Width, e.Control.Height);
                baseBoundsControl.BoundsFixedType = MsBoundsFixedType.XPositionYPosition;
                // Dictionary.Add throws if this control is already recorded.
                originalContentLocations.Add(baseBoundsControl, new Point(e.Control.Location.X, e.Control.Location.Y));

                e.Control.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            }

            //Get the height of the entire content
            int height = int.MinValue;
            // All children are rescanned on each add, so the height is the lowest bottom edge
            // regardless of the order children arrive in.
            foreach (object childControl in bcContent.Controls)
            {
                if (childControl is IMsBaseBounds)
                {
                    IMsBaseBounds control = childControl as IMsBaseBounds;
                    if (height < control.FixedBounds.Bottom) height = control.FixedBounds.Bottom;
                }
            }

            entireContentHeight = height;
        }

        #endregion Events

        #region Helpers

        private void ResetContentLocations(int offsetY)
        {
            foreach (KeyValuePair<IMsBaseBounds, Point> kv in originalContentLocations)
            {
                // Every key came from ControlAdded, so each is a Control.
                Control control = kv.Key as Control;

                // The proposed location is the recorded original shifted by offsetY; the size is
                // the child's current FixedBounds size.
                ChildControlResetEventArgs chargeContent = new ChildControlResetEventArgs(control, new Point(kv.Value.X, kv.Value.Y + offsetY), kv.Key.FixedBounds.Size);
                OnResetingChildControl(chargeContent);
                // The args' final location and size go to FixedBounds first, then to the control
                // itself.
                kv.Key.FixedBounds = new Rectangle(chargeContent.ResetLocation.X, chargeContent.ResetLocation.Y, chargeContent.ResetSize.Width, chargeContent.ResetSize.Height);
                control.Location = new Point(chargeContent.ResetLocation.X, chargeContent.ResetLocation.Y);
                control.Size = new Size(chargeContent.ResetSize.Width, chargeContent.ResetSize.Height);
            }
        }

        private void Scrolling(int offsetY)
        {
            // If the bar cannot move because it is at a limit or the offset is zero, the content
            // is left untouched.
            if (UpdateBar(offsetY) == 0) return;

            //Map the bar position to the content position
            double vContentMaxValue = entireContentHeight - bcContent.Height;
            double vBarMaxValue = bcContent.Height - bcBar.Height;

            int contentValue;
            // Maps bar travel onto content travel: with a 200-pixel area, 400 pixels of content
            // and a 100-pixel bar, the content can move 200 and the bar 100, so a bar 50 below the
            // content top gives 50 × 200 / 100 = 100.
            contentValue = Convert.ToInt32((bcBar.Top - bcContent.Top) * vContentMaxValue / vBarMaxValue);

            // Negated because moving the bar down moves children up.
            ResetContentLocations(0 - contentValue);
        }

        /// <summary>
        /// Moves the bar by offsetY, clamped between spacing and spacing above the client bottom,
        /// and returns the distance actually moved; a bar top at 10 with offset -20 returns -3 and
        /// lands at 7.
        /// </summary>
        private int UpdateBar(int offsetY)
        {
            int vTop = spacing;
            int vBottom = this.ClientRectangle.Bottom - spacing;

            int barValue = 0;
            if (bcBar.Top + offsetY < vTop)
            {
                barValue = vTop - bcBar.Top;
                bcBar.Location = new Point(bcContent.Right, vTop);
            }
            else if (bcBar.Bottom + offsetY > vBottom)
            {
                barValue = vBottom - bcBar.Bottom;
                bcBar.Location = new Point(bcContent.Right, vBottom - bcBar.Height);
            }
            else
            {
                barValue = offsetY;
                bcBar.Location = new Point(bcContent.Right, bcBar.Location.Y + offsetY);
            }

            return barValue;
        }

        #endregion Helpers
    }
}

#pragma warning restore 1591
