using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    /// <summary>
    /// Base for items drawn inside a ListViewItem. Subclasses draw through DrawCore using bounds,
    /// which the Location, Size and UpdateBounds members keep in step with location and size.
    /// </summary>
    internal abstract class ListViewElement
    {
        ListViewItem parent;        //Parent container.
        Point location;             //Location.
        Size size;                  //Size.
        Rectangle bounds;           //Size information.
        AnchorStyles anchor;        //Docking information.
        int zIndex;                 //Rendering order.
        bool display;               //Whether to draw or not.
        string name;                //Name.
        Dictionary<string, object> info;    //Other information.
        bool disposed;              //Whether it has been disposed of.

        private readonly int textWidthOffsetInLinux = 6;

        /// <summary>
        /// Constructor.
        /// </summary> 
        public ListViewElement()
        {
            this.parent = null;
            this.location = Point.Empty;
            this.size = Size.Empty;
            this.bounds = new Rectangle(this.location, this.size);
            this.anchor = AnchorStyles.None;
            this.display = true;
            this.name = string.Empty;
            this.info = new Dictionary<string, object>();
            this.disposed = false;
            this.zIndex = 0;
        }

        /// <summary>
        /// Finalizer.
        /// </summary>
        ~ListViewElement()
        {
            Dispose(false);
        }

        /// <summary>
        /// Parent container.
        /// </summary>
        public virtual ListViewItem Parent
        {
            get { return this.parent; }
            set { this.parent = value; }
        }

        /// <summary>
        /// Location.
        /// </summary>
        public virtual Point Location
        {
            get { return this.location; }
            set
            {
                this.location = value;
                this.bounds.Location = this.location;
            }
        }

        /// <summary>
        /// Size.
        /// </summary>
        public virtual Size Size
        {
            get { return this.size; }
            set
            {
                this.size = value;
                this.bounds.Size = this.size;
            }
        }

        /// <summary>
        /// Size information.
        /// </summary>
        public virtual Rectangle Bounds
        {
            get { return this.bounds; }
        }

        /// <summary>
        /// Fixed.
        /// </summary>
        public virtual AnchorStyles Anchor
        {
            get { return this.anchor; }
            set { this.anchor = value; }
        }

        /// <summary>
        /// Rendering order. Elements with smaller numbers are drawn first.
        /// </summary>
        public virtual int ZIndex
        {
            get { return this.zIndex; }
            set { this.zIndex = value; }
        }

        /// <summary>
        /// Whether to draw or not.
        /// </summary>
        public virtual bool Display
        {
            get { return this.display; }
            set
            {
                this.display = value;
                // Only the current bounds are invalidated, so the area is repainted both when the
                // element hides and when it shows.
                if (this.parent != null)
                {
                    this.parent.Invalidate(this.bounds);
                }
            }
        }

        /// <summary>
        /// Name.
        /// </summary>
        public virtual string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// Other information.
        /// </summary>
        public virtual Dictionary<string, object> Info
        {
            get { return this.info; }
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Disposal is complete, so the finalizer does not need to run.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Update size.
        /// </summary>
        public virtual void UpdateBounds(Rectangle prevParentBounds, Rectangle nextParentBounds)
        {
            // Right with Left stretches the width by the parent's change, while Right alone shifts
            // X by it. For example, a parent growing from 300 to 350 wide adds 50 to Width or to
            // X. The Bottom/Top pair works the same way for the height. Any other anchor leaves
            // location and size unchanged.
            if ((this.anchor & AnchorStyles.Right) == AnchorStyles.Right)
            {
                if ((this.anchor & AnchorStyles.Left) == AnchorStyles.Left)
                {
                    this.size.Width += nextParentBounds.Width - prevParentBounds.Width;
                }
                else
                {
                    this.location.X += nextParentBounds.Width - prevParentBounds.Width;
                }
            }
            if ((this.anchor & AnchorStyles.Bottom) == AnchorStyles.Bottom)
            {
                if ((this.anchor & AnchorStyles.Top) == AnchorStyles.Top)
                {
                    this.size.Height += nextParentBounds.Height - prevParentBounds.Height;
                }
                else
                {
                    this.location.Y += nextParentBounds.Height - prevParentBounds.Height;
                }
            }

            // The fields were changed directly, bypassing the Location and Size setters, so bounds
            // must be resynced here. Overrides of those setters are not called by this method.
            this.bounds.Location = this.location;
            this.bounds.Size = this.size;
        }

        /// <summary>
        /// Draw.
        /// </summary>
        /// <param name="g"></param>
        public void Draw(Graphics g)
        {
            // Hidden elements skip DrawCore entirely, so subclasses never draw while Display is
            // false.
            if (this.display == false)
            {
                return;
            }

            DrawCore(g);
        }

        /// <summary>
        /// Draw the element itself.
        /// </summary>
        /// <param name="g">Graphics object.</param>
        public abstract void DrawCore(Graphics g);

        /// <summary>
        /// Draw a rectangle.
        /// </summary>
        /// <param name="g">Graphics object.</param>
        /// <param name="backColor">Background color.</param>
        /// <param name="borderColor">Border color.</param>
        /// <param name="borderSize">Border size. No border drawing if 0.</param>
        /// <param name="roundRadius">Rounded corner size. No rounded corners if 0.</param>
        public void DrawRectangle(Graphics g, Color backColor, Color borderColor, int borderSize, int roundRadius)
        {
            DrawRectangle(g, backColor, borderColor, borderSize, roundRadius, this.bounds);
        }

        /// <summary>
        /// Draw a rectangle.
        /// </summary>
        /// <param name="g">Graphics object.</param>
        /// <param name="backColor">Background color.</param>
        /// <param name="borderColor">Border color.</param>
        /// <param name="borderSize">Border size. No border drawing if 0.</param>
        /// <param name="roundRadius">Rounded corner size. No rounded corners if 0.</param>
        /// <param name="bounds">The size information of the rectangle.</param>
        public void DrawRectangle(Graphics g, Color backColor, Color borderColor, int borderSize, int roundRadius, Rectangle bounds)
        {
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }

            //Create path.
            var borderWidthHF = Convert.ToSingle(borderSize);
            // The pen is centred on the path, so the rectangle is inset by half the border on each
            // side to keep the stroke inside bounds. For example, bounds at X 10, width 100 and
            // border 2 give X 11 and width 98, so the stroke covers 10 to 110.
            var xMin = Convert.ToSingle(bounds.X) + borderWidthHF * 0.5f;
            var yMin = Convert.ToSingle(bounds.Y) + borderWidthHF * 0.5f;
            float width = Convert.ToSingle(bounds.Width) - borderWidthHF;
            float height = Convert.ToSingle(bounds.Height) - borderWidthHF;
            var rect = new RectangleF(xMin, yMin, width, height);
            //linux rectangle bug
            if (!GlobalSettings.Instance.IsWindows)
            {
                // On non-Windows platforms the path is shifted up and left by half a pixel to line
                // up with the Windows output. Width and height stay the same.
                rect = new RectangleF(xMin - 0.5f, yMin - 0.5f, width, height);
            }
            // AddArc takes a bounding box, so the box is the diameter. The four arcs run clockwise
            // from the top-left corner, and CloseFigure joins the last arc back to the first.
            var cornerSize = roundRadius * 2;
            var cornerRect = new RectangleF(rect.Location, new Size(cornerSize, cornerSize));

            GraphicsPath path = new GraphicsPath();
            if (roundRadius <= 0)
            {
                path.AddRectangle(rect);
            }
            else
            {
                //TopLeft.
                path.AddArc(cornerRect, 180, 90);
                //TopRight.
                cornerRect.X = rect.Right - cornerSize;
                path.AddArc(cornerRect, 270, 90);
                //BottomRight.
                cornerRect.Y = rect.Bottom - cornerSize;
                path.AddArc(cornerRect, 0, 90);
                //BottomLeft.
                cornerRect.X = rect.Left;
                path.AddArc(cornerRect, 90, 90);

                path.CloseFigure();
            }

            //Draw background and border.
            Brush backBruash = new SolidBrush(backColor);
            g.FillPath(backBruash, path);
            backBruash.Dispose();
            if (borderSize > 0)
            {
                Pen borderPen = new Pen(borderColor, borderSize);
                g.DrawPath(borderPen, path);
                borderPen.Dispose();
            }
            path.Dispose();
        }

        /// <summary>
        /// Draw the texts by fixed size.
        /// </summary>
        /// <param name="g">Graphics object.</param>
        /// <param name="text">Text string to draw.</param>
        /// <param name="font">Font object.</param>
        /// <param name="textColor">Font color.</param>
        /// <param name="lineSpacing">Line spacing.</param>
        /// <param name="wrapType">Text-wrap type.</param>
        public void DrawTextWithFixedSize(Graphics g, string text, Font font, Color textColor, int lineSpacing, ListViewTextWrapType wrapType)
        {
            if (this.Size.Width <= 0 || this.Size.Height <= 0)
            {
                return;
            }

            //Get word list.
            text = text.TrimStart('\n').TrimStart().TrimEnd().TrimEnd('\n');
            var words = new List<string>();
            // Any other wrap type leaves the list empty, so only the empty first line is drawn.
            if (wrapType == ListViewTextWrapType.SplitByWord)
            {
                words = text.Split(' ').Select(w => w.Trim()).ToList();
            }
            else if (wrapType == ListViewTextWrapType.SplitByLetter)
            {
                words = text.Select(c => new string(c, 1)).ToList();
            }

            //Calculate text size.
            var lineToString = new Dictionary<float, StringBuilder>();
            var maxSize = new SizeF(this.size.Width, this.size.Height);
            // Every line gets the same height: the height of the whole trimmed text plus
            // lineSpacing.
            var wordHeight = g.MeasureString(text, font).Height + lineSpacing;
            var totalWidth = 0F;
            var totalHeight = wordHeight;

            //The first row.
            lineToString.Add(0, new StringBuilder());
            // Words that no longer fit are dropped, and nothing marks the cut. If the first line's
            // height already exceeds the element, or a word is wider than an empty line, the loop
            // stops before anything is appended.
            foreach (var word in words)
            {
                var wordSize = g.MeasureString(word, font);
                if(!GlobalSettings.Instance.IsWindows)
                {
                    //drawstring bug in linux need to add extra space
                    wordSize.Width += textWidthOffsetInLinux;
                }
                if (totalWidth + wordSize.Width <= maxSize.Width && totalHeight <= maxSize.Height)
                {
                    //Within the scope of the line.
                    lineToString.Values.Last().Append(word);
                    if (wrapType == ListViewTextWrapType.SplitByWord)
                    {
                        lineToString.Values.Last().Append(" ");
                    }
                    totalWidth += wordSize.Width;
                }
                else if (totalWidth + wordSize.Width > maxSize.Width && totalHeight + wordHeight <= maxSize.Height)
                {
                    //Exceeds the line.
                    if (lineToString.Last().Value.Length <= 0)
                    {
                        break;
                    }
                    lineToString.Add(totalHeight, new StringBuilder());
                    totalWidth = 0;
                    totalHeight += wordHeight;
                    lineToString.Values.Last().Append(word);
                    if (wrapType == ListViewTextWrapType.SplitByWord)
                    {
                        lineToString.Values.Last().Append(" ");
                    }
                    totalWidth += wordSize.Width;
                }
                else
                {
                    //Draw only the part.
                    break;
                }
            }

            //Draw.
            var brush = new SolidBrush(textColor);
            foreach (var item in lineToString)
            {
                // The trailing space added after each word in SplitByWord mode is trimmed before
                // drawing.
                g.DrawString(item.Value.ToString().Trim(), font, brush, new PointF(this.location.X, this.location.Y + item.Key));
            }
            brush.Dispose();
        }

        /// <summary>
        /// Draw the texts with automatic resize feature.
        /// </summary>
        /// <param name="g">Graphics object.</param>
        /// <param name="text">Text string to draw.</param>
        /// <param name="font">Font object.</param>
        /// <param name="textColor">Font color.</param>
        public void DrawTextWithAutoSize(Graphics g, string text, Font font, Color textColor)
        {
            var brush = new SolidBrush(textColor);
            g.DrawString(text, font, brush, this.location.X, this.location.Y);
            brush.Dispose();
        }

        /// <summary>
        /// Measures the text.
        /// </summary>
        /// <param name="text">Text string to draw.</param>
        /// <param name="font">Font object.</param>
        /// <returns></returns>
        public Size MeasureText(string text, Font font)
        {
            if(this.parent==null)
            {
                return Size.Empty;
            }

            Graphics g = this.parent.CreateGraphics();
            SizeF sizef = g.MeasureString(text, font);
            // Sizes are rounded up, so 12.2 by 15.01 becomes 13 by 16. Without a parent there is
            // no Graphics to measure with, and Size.Empty is returned.
            Size size = new Size(Convert.ToInt32(Math.Ceiling(sizef.Width)), Convert.ToInt32(Math.Ceiling(sizef.Height)));
            if (!GlobalSettings.Instance.IsWindows)
            {
                //drawstring bug in linux need to add extra space
                size.Width += textWidthOffsetInLinux;
            }
            g.Dispose();
            return size;
        }

        /// <summary>
        /// Draw the image.
        /// </summary>
        /// <param name="g">Graphics object.</param>
        /// <param name="image">Image object to draw. The image handle will be disposed automatically when the dispose process.</param>
        public void DrawImage(Graphics g, Image image)
        {
            if (this.Size.Width <= 0 || this.Size.Height <= 0 || image == null)
            {
                return;
            }

            // The image is stretched to fill bounds, whatever its own size.
            g.DrawImage(image, this.bounds);
        }

        /// <summary>
        /// Draw loading animation.
        /// </summary>
        /// <param name="g">Graphics object.</param>
        /// <param name="spokeColors">The list of colors for spoke line.</param>
        /// <param name="spokeWidth">Width for spoke line.</param>
        public void DrawLoadingCircle(Graphics g, int innerRadius, int outerRadius, List<Color> spokeColors, int spokeWidth)
        {
            //Check status.
            if (this.Size.Width <= 0 || this.Size.Height <= 0)
            {
                return;
            }

            //Draw.
            //Converted to float because Graphics.DrawLine can not get the right result when feed with integer.
            var spokeInnerPoints = GetSpokePointsF(innerRadius, spokeColors.Count);
            var spokeOuterPoints = GetSpokePointsF(outerRadius, spokeColors.Count);
            for (int i = 0; i < spokeColors.Count; i++)
            {
                Pen pen = new Pen(spokeColors[i], spokeWidth);
                pen.StartCap = LineCap.Round;
                pen.EndCap = LineCap.Round;
                g.DrawLine(pen, spokeInnerPoints[i], spokeOuterPoints[i]);
                pen.Dispose();
            }
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        /// <param name="disposing">Whether to discard of managed resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls are no-ops. This class holds no resources of its own, so the only
            // work is setting the flag.
            if (this.disposed == true)
            {
                return;
            }
            this.disposed = true;
        }

        /// <summary>
        /// Get coordinate points of the spoke in loading circle.
        /// </summary>
        /// <param name="radius">Loading animation radius.</param>
        /// <param name="spokeCount">Number of spoke.</param>
        /// <returns></returns>
        private List<PointF> GetSpokePointsF(int radius, int spokeCount)
        {
            var result = new List<PointF>();
            // The centre is the middle of bounds. Angle 0 points right, and because GDI+ Y grows
            // downward, increasing angles run clockwise. For example, 4 spokes of radius 10 around
            // (50,50) give (60,50), (50,60), (40,50) and (50,40).
            var center = new PointF(Convert.ToSingle(this.bounds.Left + this.bounds.Right) * 0.5f, Convert.ToSingle(this.bounds.Top + this.bounds.Bottom) * 0.5f);
            var step = 2 * Math.PI / Convert.ToDouble(spokeCount);
            var startAngle = 0D;
            for (int i = 0; i < spokeCount; i++)
            {
                var x = radius * Convert.ToSingle(Math.Cos(startAngle));
                var y = radius * Convert.ToSingle(Math.Sin(startAngle));
                result.Add(new PointF(center.X + x, center.Y + y));
                startAngle += step;
            }
            return result;
        }
    }
}
