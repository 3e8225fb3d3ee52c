/*
 * A transparent, owner-painted Button base whose subclasses draw through OnDrawCanvas. When
 * BoundsFixedType names one or more sides, each paint first shrinks the button to the part of
 * FixedBounds that lies inside the parent's client area on those sides. It then renders the full
 * FixedBounds-sized drawing offscreen and copies it shifted, so the cut-off part is hidden rather
 * than squeezed. With None, the drawing goes straight onto the button.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    [ToolboxItem(false)]
    internal class MsBaseButton : Button, IMsBaseBounds
    {
        private bool initialized;
        private MsBoundsFixedType boundsFixedType;
        /// <summary>
        /// The unclipped layout rectangle in parent coordinates; it starts as the button's bounds
        /// at construction and only its setter changes it afterwards.
        /// </summary>
        private Rectangle fixedBounds;

        public MsBoundsFixedType BoundsFixedType
        {
            get { return boundsFixedType; }
            set { boundsFixedType = value; }
        }

        public Rectangle FixedBounds
        {
            get { return fixedBounds; }
            set { fixedBounds = value; }
        }

        public MsBaseButton()
        {
            initialized = false;
            Initialization();
        }

        protected virtual void Initialization()
        {
            if (initialized) { return; }
            initialized = true;

            boundsFixedType = MsBoundsFixedType.None;
            fixedBounds = new Rectangle(Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height);

            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.CacheText, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            BackColor = Color.Transparent;
            ForeColor = Color.Transparent;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (boundsFixedType == MsBoundsFixedType.None)
            {
                base.OnPaint(e);
                OnDrawCanvas(e.Graphics);
            }
            else
            {
                // Clip against the parent; assigning Bounds resizes the real window, and with
                // ResizeRedraw set that queues another paint at the new size.
                Rectangle valiedBounds = MsBaseControlHelper.GetValidBounds(this, boundsFixedType);
                if (valiedBounds != Bounds)
                {
                    Bounds = valiedBounds;
                }

                base.OnPaint(e);
                // Empty means the clipped sides left no width or height, so none of the drawing
                // would be visible.
                if (Bounds == Rectangle.Empty)
                {
                    return;
                }

                e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                if (fixedBounds.Width > 0 && fixedBounds.Height > 0)
                {
                    Bitmap canvasBitmap = new Bitmap(fixedBounds.Width, fixedBounds.Height);
                    Graphics gCanvas = Graphics.FromImage(canvasBitmap);
                    gCanvas.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                    gCanvas.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                    gCanvas.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    gCanvas.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;

                    OnDrawCanvas(gCanvas);

                    gCanvas.Dispose();
                    // The offset is fixed origin minus actual origin: with FixedBounds.X of -20
                    // clipped to Bounds.X of 0, the bitmap lands at x -20 and its left 20 pixels
                    // fall outside the button.
                    e.Graphics.DrawImageUnscaled(canvasBitmap, fixedBounds.Left - Bounds.Left, fixedBounds.Top - Bounds.Top);
                    canvasBitmap.Dispose();
                }
                else
                {
                    // A zero-sized FixedBounds cannot back a Bitmap, so the drawing goes directly
                    // onto the button instead.
                    OnDrawCanvas(e.Graphics);
                }
            }
        }

        protected virtual void OnDrawCanvas(Graphics g) { }
    }
}
