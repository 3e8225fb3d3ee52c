/*
 * A transparent, owner-painted scrollable control base that keeps an unclipped layout rectangle,
 * FixedBounds, and paints in two layers. OnDrawCanvas draws into an offscreen bitmap the size of
 * FixedBounds, and OnDrawControl then draws directly on the control with an offset. When
 * BoundsFixedType names sides, each paint clips the real bounds to the parent's client area on
 * those sides, so subclasses keep laying out in full FixedBounds coordinates while only the
 * visible part shows. The Fixed* setters move the real control and call OnFixedBoundsChanged, and
 * the mouse overrides turn entering and leaving into single Hovering and Hovered events with an
 * immediate repaint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    [ToolboxItem(false)]
    internal class MsBaseControl : ScrollableControl, IMsBaseBounds
    {
        private bool initialized;
        private MsBoundsFixedType boundsFixedType;
        private Rectangle fixedBounds;
        /// <summary>
        /// True from the first mouse move or hover inside the control until the next leave; it
        /// keeps Hovering and Hovered from firing on every mouse move.
        /// </summary>
        private bool isHovering;

        public MsBoundsFixedType BoundsFixedType
        {
            get { return boundsFixedType; }
            set { boundsFixedType = value; }
        }

        public Rectangle FixedBounds
        {
            get { return fixedBounds; }
            // Moves and resizes the real control to the full rectangle, undoing any earlier
            // clipping, then lets subclasses drop layout they cached.
            set
            {
                fixedBounds = value;
                Location = new Point(fixedBounds.X, fixedBounds.Y);
                Size = new Size(fixedBounds.Width, fixedBounds.Height);
                OnFixedBoundsChanged();
            }
        }

        /// <summary>
        /// Each partial setter changes one part of the real bounds and the same part of
        /// fixedBounds, keeps the rest and calls OnFixedBoundsChanged.
        /// </summary>
        public Point FixedLocation
        {
            get { return fixedBounds.Location; }
            set
            {
                Location = new Point(value.X, value.Y);
                fixedBounds = new Rectangle(value.X, value.Y, fixedBounds.Width, fixedBounds.Height);
                OnFixedBoundsChanged();
            }
        }

        public Size FixedSize
        {
            get { return fixedBounds.Size; }
            set
            {
                Size = new Size(value.Width, value.Height);
                fixedBounds = new Rectangle(fixedBounds.X, fixedBounds.Y, value.Width, value.Height);
                OnFixedBoundsChanged();
            }
        }

        public int FixedWidth
        {
            get { return fixedBounds.Width; }
            set
            {
                Width = value;
                fixedBounds = new Rectangle(fixedBounds.X, fixedBounds.Y, value, fixedBounds.Height);
                OnFixedBoundsChanged();
            }
        }

        public int FixedHeight
        {
            get { return fixedBounds.Height; }
            set
            {
                Height = value;
                fixedBounds = new Rectangle(fixedBounds.X, fixedBounds.Y, fixedBounds.Width, value);
                OnFixedBoundsChanged();
            }
        }

        public event EventHandler<EventArgs> Hovering;
        public event EventHandler<EventArgs> Hovered;

        public MsBaseControl()
        {
            initialized = false;
            Initialization();
        }

        public MsBaseControl(object arg)
        {
            initialized = false;
            Initialization(arg);
        }

        /// <summary>
        /// Restores the real bounds to the unclipped rectangle without calling
        /// OnFixedBoundsChanged; the next paint clips again if BoundsFixedType asks for it.
        /// </summary>
        public void SetBoundsToFixed()
        {
            Location = new Point(fixedBounds.X, fixedBounds.Y);
            Size = new Size(fixedBounds.Width, fixedBounds.Height);
        }

        protected virtual void Initialization()
        {
            if (initialized) { return; }
            initialized = true;

            boundsFixedType = MsBoundsFixedType.None;
            fixedBounds = new Rectangle(Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height);

            isHovering = false;
            Hovering = null;
            Hovered = null;

            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.CacheText, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            BackColor = Color.Transparent;
            ForeColor = Color.Transparent;
        }

        /// <summary>
        /// The base ignores arg and runs the parameterless setup; a subclass can override this to
        /// use a construction argument.
        /// </summary>
        protected virtual void Initialization(object arg)
        {
            Initialization();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Shift from the control's origin to the FixedBounds origin, added by OnDrawControl to
            // positions laid out in FixedBounds space; it stays zero when nothing is clipped.
            Point offsetInControl = new Point(0, 0);
            if (boundsFixedType == MsBoundsFixedType.None)
            {
                base.OnPaint(e);
                OnDrawCanvas(e.Graphics);
                OnDrawControl(e.Graphics, offsetInControl);
            }
            else
            {
                Rectangle valiedBounds = MsBaseControlHelper.GetValidBounds(this, boundsFixedType);
                if (valiedBounds != Bounds)
                {
                    Bounds = valiedBounds;
                }
                // Checked before base.OnPaint, so a fully clipped control paints no background
                // either.
                if (Bounds == Rectangle.Empty)
                {
                    return;
                }

                // Example: FixedBounds at (-20, 5) and clipped Bounds at (0, 5) give an offset of
                // (-20, 0).
                offsetInControl = new Point(fixedBounds.X - Bounds.X, fixedBounds.Y - Bounds.Y);

                base.OnPaint(e);

                e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                if (fixedBounds.Width > 0 && fixedBounds.Height > 0)
                {
                    Bitmap transparentBitmap = new Bitmap(fixedBounds.Width, fixedBounds.Height);
                    Graphics g = Graphics.FromImage(transparentBitmap);
                    g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;

                    OnDrawCanvas(g);

                    g.Dispose();
                    e.Graphics.DrawImageUnscaled(transparentBitmap, fixedBounds.Left - Bounds.Left, fixedBounds.Top - Bounds.Top);
                    transparentBitmap.Dispose();
                    // The control layer is drawn after the canvas bitmap so it lies on top of it.
                    OnDrawControl(e.Graphics, offsetInControl);
                }
                else
                {
                    // With zero width or height no bitmap can be made, so the canvas layer is
                    // skipped but the control layer still draws.
                    OnDrawControl(e.Graphics, offsetInControl);
                }
            }
        }

        protected virtual void OnFixedBoundsChanged() { }

        protected virtual void OnDrawCanvas(Graphics gCanvas) { }

        protected virtual void OnDrawControl(Graphics gControl, Point offsetInControl) { }

        protected virtual void OnHovering(EventArgs e)
        {
            if (!(Hovering is null))
            {
                Hovering(this, e);
            }
        }

        protected virtual void OnHovered(EventArgs e)
        {
            if (!(Hovered is null))
            {
                Hovered(this, e);
            }
        }

        /// <summary>
        /// MouseHover fires only after the pointer rests, so OnMouseMove also starts hovering;
        /// whichever comes first raises Hovering once.
        /// </summary>
        protected override void OnMouseHover(EventArgs e)
        {
            if (!isHovering)
            {
                isHovering = true;
                OnHovering(e);
                Invalidate();
                // Update forces the invalidated area to repaint now rather than when the message
                // queue is idle, so the hover look changes at once.
                Update();
            }

            base.OnMouseHover(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (!isHovering)
            {
                isHovering = true;
                OnHovering(e);
                Invalidate();
                Update();
            }

            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // Ends the hover state and raises Hovered once per entry.
            if (isHovering)
            {
                isHovering = false;
                OnHovered(e);
                Invalidate();
                Update();
            }

            base.OnMouseLeave(e);
        }
    }
}
