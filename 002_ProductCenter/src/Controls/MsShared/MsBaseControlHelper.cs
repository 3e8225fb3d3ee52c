/*
 * Static layout and drawing routines shared by the owner-painted controls. They clip a control's
 * FixedBounds to its parent, measure text and wrap it greedily, and draw rounded rectangles,
 * wrapped text, spoked loading circles and aspect-fitted images on a given Graphics.
 * GetAllLineText is the common wrapper: it returns each line keyed by the y offset of its top, and
 * both GetTextHeight and DrawText build on it. Fonts, pens, brushes and paths created here are
 * disposed before each method returns, while a Graphics passed in stays with the caller.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal static class MsBaseControlHelper
    {
        public static Rectangle GetValidBounds(IMsBaseBounds control, MsBoundsFixedType fixedType)
        {
            // Expects a Control that implements IMsBaseBounds. Without a parent there is nothing
            // to clip against, so the current bounds come back unchanged.
            Control controlAsControl = control as Control;
            if (controlAsControl.Parent == null)
            {
                return controlAsControl.Bounds;
            }
            else
            {
                return GetValidBounds(control.FixedBounds, controlAsControl.Parent.ClientRectangle, fixedType);
            }
        }

        /// <summary>
        /// Clamps only the sides whose flag is set in fixedType, and only where they stick out of
        /// parentClient. Example: fixed (-20, 10, 100, 30) and client (0, 0, 60, 200) with
        /// Left|Right give left 0 and right 60, so the result is (0, 10, 60, 30).
        /// </summary>
        public static Rectangle GetValidBounds(Rectangle controlFixedBounds, Rectangle parentClient, MsBoundsFixedType fixedType)
        {
            int left = controlFixedBounds.Left;
            int right = controlFixedBounds.Right;
            int top = controlFixedBounds.Top;
            int bottom = controlFixedBounds.Bottom;

            if ((fixedType & MsBoundsFixedType.Left) == MsBoundsFixedType.Left && left < parentClient.Left)
            {
                left = parentClient.Left;
            }
            if ((fixedType & MsBoundsFixedType.Right) == MsBoundsFixedType.Right && right > parentClient.Right)
            {
                right = parentClient.Right;
            }
            if ((fixedType & MsBoundsFixedType.Top) == MsBoundsFixedType.Top && top < parentClient.Top)
            {
                top = parentClient.Top;
            }
            if ((fixedType & MsBoundsFixedType.Bottom) == MsBoundsFixedType.Bottom && bottom > parentClient.Bottom)
            {
                bottom = parentClient.Bottom;
            }
            // Clamping can push a side past its opposite, as when a control lies wholly left of
            // the client area; then no area remains and Empty is returned, which the paint code
            // treats as nothing to draw.
            if (left >= right || top >= bottom)
            {
                return Rectangle.Empty;
            }
            else
            {
                return new Rectangle(left, top, right - left, bottom - top);
            }
        }

        public static int GetTextWidth(Control control, string text, MsFont msFont)
        {
            Font font = MsFonts.ConvertToMsFont(msFont);
            Graphics g = control.CreateGraphics();
            float width = g.MeasureString(text, font).Width;
            g.Dispose();
            font.Dispose();

            // Rounds up so the text fits: a measured 42.3 becomes 43.
            return Convert.ToInt32(Math.Ceiling(width));
        }

        public static int GetTextHeight(Control control, string text, MsFont msFont, int lineSpacing, LabelTextWrapType wrapType, int fixedWidth)
        {
            using (Font font = MsFonts.ConvertToMsFont(msFont))
            using (Graphics g = control.CreateGraphics())
            {
                if (string.IsNullOrEmpty(text)) { return 0; }

                Dictionary<float, StringBuilder> wrappedLines = GetAllLineText(g, text, msFont, lineSpacing, wrapType, fixedWidth);
                if (wrappedLines.Count <= 0)
                {
                    return 0;
                }
                else
                {
                    return Convert.ToInt32(Math.Ceiling(wrappedLines.Last().Key + g.MeasureString(wrappedLines.Last().Value.ToString(), font).Height));
                }
            }
        }
        /// <summary>
        /// Greedily packs words or letters into lines no wider than fixedWidth and returns them
        /// keyed by each line's top y offset (0, h, 2h, ...), where h is the measured text height
        /// plus lineSpacing.
        /// </summary>
        private static Dictionary<float, StringBuilder> GetAllLineText(Graphics g, string text, MsFont msFont, int lineSpacing, LabelTextWrapType wrapType, int fixedWidth)
        {
            List<string> words = new List<string>();
            // Leading and trailing newlines and whitespace are stripped so they do not become
            // empty lines or add to the measured height.
            text = text.TrimStart('\n').TrimStart().TrimEnd().TrimEnd('\n');
            if (wrapType == LabelTextWrapType.SplitByWord)
            {
                // Each word gets one trailing space so widths include the gap to the next word;
                // DrawText trims it off before drawing. Wrap types other than these two leave
                // words empty, and the result then has no lines.
                words = text.Split(' ').Select(w => w.Trim() + " ").ToList();
            }
            else if (wrapType == LabelTextWrapType.SplitByLetter)
            {
                words = text.Select(c => new string(c, 1)).ToList();
            }

            Dictionary<float, StringBuilder> wrappedLines = new Dictionary<float, StringBuilder>();
            Font font = MsFonts.ConvertToMsFont(msFont);
            float lineHeight = g.MeasureString(text, font).Height + lineSpacing;

            // The first line starts empty at y 0; if nothing ends up in the last line, it is
            // removed below.
            wrappedLines.Add(0, new StringBuilder());

            foreach (var word in words)
            {
                if (g.MeasureString(wrappedLines.Values.Last().ToString() + word, font).Width <= fixedWidth)
                {
                    wrappedLines.Values.Last().Append(word);
                }
                else
                {
                    // A word that alone is wider than fixedWidth fits on no line, so wrapping
                    // stops here and the rest of the text is left out.
                    if (wrappedLines.Last().Value.Length <= 0)
                    {
                        break;
                    }

                    wrappedLines.Add(wrappedLines.Last().Key + lineHeight, new StringBuilder());
                    wrappedLines.Values.Last().Append(word);
                }
            }

            if (wrappedLines.Last().Value.Length <= 0)
            {
                wrappedLines.Remove(wrappedLines.Last().Key);
            }

            font.Dispose();
            return wrappedLines;
        }

        public static void DrawRectangle(Graphics g, Color backColor, Color borderColor, int borderSize, int roundRadius, Rectangle bounds)
        {
            // halfBorderSize holds the full border width; half of it insets X and Y and all of it
            // comes off width and height, so a pen of that width centered on the path stays inside
            // bounds. Example: border 2 on (0, 0, 100, 40) gives the path rectangle (1, 1, 98,
            // 38).
            float halfBorderSize = Convert.ToSingle(borderSize);
            float areaOfBorderX = Convert.ToSingle(bounds.X) + halfBorderSize * 0.5f;
            float areaOfBorderY = Convert.ToSingle(bounds.Y) + halfBorderSize * 0.5f;
            float areaOfBorderW = Convert.ToSingle(bounds.Width) - halfBorderSize;
            float areaOfBorderH = Convert.ToSingle(bounds.Height) - halfBorderSize;

            RectangleF rectOfBorder = new RectangleF(areaOfBorderX, areaOfBorderY, areaOfBorderW, areaOfBorderH);
            // When IsWindows is false, the border path moves half a pixel up and left.
            if (!GlobalSettings.Instance.IsWindows)
            {
                rectOfBorder = new RectangleF(areaOfBorderX - 0.5f, areaOfBorderY - 0.5f, areaOfBorderW, areaOfBorderH);
            }
            // The fill lies inside the border: border 2 on (0, 0, 100, 40) fills (2, 2, 96, 36).
            RectangleF rectOfBackColor = new RectangleF(bounds.X + borderSize, bounds.Y + borderSize, bounds.Width - borderSize * 2, bounds.Height - borderSize * 2);
            if (!GlobalSettings.Instance.IsWindows)
            {
                rectOfBackColor = new RectangleF(rectOfBackColor.X, rectOfBackColor.Y, rectOfBackColor.Width - 0.5f, rectOfBackColor.Height - 0.5f);
            }

            int size = roundRadius * 2;
            RectangleF startArc = new RectangleF(rectOfBorder.Location, new Size(size, size));
            RectangleF backRectArc = new RectangleF(rectOfBackColor.Location, new Size(size, size));

            GraphicsPath gpOfBorder = new GraphicsPath();
            GraphicsPath gpOfBackColor = new GraphicsPath();
            if (roundRadius <= 0)
            {
                gpOfBorder.AddRectangle(rectOfBorder);
                gpOfBorder.CloseFigure();

                gpOfBackColor.AddRectangle(rectOfBackColor);
                gpOfBackColor.CloseFigure();
            }
            else
            {
                // Corners run clockwise from top-left (180°) through top-right (270°) and
                // bottom-right (0°) to bottom-left (90°), each in a square of side twice the
                // radius. startArc is moved in place, so the X, Y, X order of updates matters, and
                // CloseFigure joins the arcs with straight edges.
                gpOfBorder.AddArc(startArc, 180, 90);
                startArc.X = rectOfBorder.Right - size;
                gpOfBorder.AddArc(startArc, 270, 90);
                startArc.Y = rectOfBorder.Bottom - size;
                gpOfBorder.AddArc(startArc, 0, 90);
                startArc.X = rectOfBorder.Left;
                gpOfBorder.AddArc(startArc, 90, 90);
                gpOfBorder.CloseFigure();

                gpOfBackColor.AddArc(backRectArc, 180, 90);
                backRectArc.X = rectOfBackColor.Right - size;
                gpOfBackColor.AddArc(backRectArc, 270, 90);
                backRectArc.Y = rectOfBackColor.Bottom - size;
                gpOfBackColor.AddArc(backRectArc, 0, 90);
                backRectArc.X = rectOfBackColor.Left;
                gpOfBackColor.AddArc(backRectArc, 90, 90);
                gpOfBackColor.CloseFigure();
            }

            #region draw border
            // A zero border draws no stroke, and the fill then covers the whole bounds.
            if (borderSize > 0)
            {
                Pen penOfBorder = new Pen(borderColor, borderSize);
                g.DrawPath(penOfBorder, gpOfBorder);
                penOfBorder.Dispose();
            }
            #endregion

            #region fill
            Brush brushOfFilling = new SolidBrush(backColor);
            g.FillPath(brushOfFilling, gpOfBackColor);
            brushOfFilling.Dispose();
            #endregion

            gpOfBorder.Dispose();
            gpOfBackColor.Dispose();
        }

        public static void DrawText(Graphics g, string text, MsFont msFont, Color textColor, int lineSpacing, LabelTextWrapType wrapType, Point location, Size fixedSize, Point offsetInControl)
        {
            if (string.IsNullOrEmpty(text)) { return; }
            Dictionary<float, StringBuilder> wrappedLines = GetAllLineText(g, text, msFont, lineSpacing, wrapType, fixedSize.Width);
            if (wrappedLines.Count <= 0)
            {
                return;
            }

            Font font = MsFonts.ConvertToMsFont(msFont);
            // The height of one line without lineSpacing, used only to test whether a line fits
            // vertically.
            float lineHeight = g.MeasureString(wrappedLines.Last().Value.ToString(), font).Height;

            Brush brushOfText = new SolidBrush(textColor);
            foreach (KeyValuePair<float, StringBuilder> wrappedLine in wrappedLines)
            {
                RectangleF textDrawingRect = new RectangleF(location.X + offsetInControl.X, location.Y + offsetInControl.Y + wrappedLine.Key, fixedSize.Width, lineHeight);
                // A line is drawn only if it lies wholly between 0 and fixedSize.Height; a partly
                // visible line is skipped rather than clipped.
                if (textDrawingRect.Top >= 0 && textDrawingRect.Bottom <= fixedSize.Height)
                {
                    g.DrawString(wrappedLine.Value.ToString().Trim(), font, brushOfText, textDrawingRect.Location);
                }
            }

            font.Dispose();
            brushOfText.Dispose();
        }

        public static void DrawLoadingCircle(Graphics g, int innerRadius, int outerRadius, List<Color> spokeColors, int spokeWidth, Rectangle fixedBounds)
        {
            Rectangle drawingBounds = new Rectangle(fixedBounds.X, fixedBounds.Y, fixedBounds.Width, fixedBounds.Height);

            // The spoke count equals the number of colors, so an empty list draws nothing. Inner
            // and outer points share the same angles, so spoke i runs straight out from
            // innerRadius to outerRadius in spokeColors[i].
            List<PointF> spokePointFsOfInner = GetSpokePointsF(innerRadius, spokeColors.Count, drawingBounds);
            List<PointF> spokePointFsOfOuter = GetSpokePointsF(outerRadius, spokeColors.Count, drawingBounds);

            for (int i = 0; i < spokeColors.Count; i++)
            {
                Pen penOfSpoke = new Pen(spokeColors[i], spokeWidth);
                penOfSpoke.StartCap = LineCap.Round;
                penOfSpoke.EndCap = LineCap.Round;
                g.DrawLine(penOfSpoke, new PointF(spokePointFsOfInner[i].X, spokePointFsOfInner[i].Y), new PointF(spokePointFsOfOuter[i].X, spokePointFsOfOuter[i].Y));
                penOfSpoke.Dispose();
            }
        }

        public static void DrawImage(Graphics g, Image image, Rectangle fixedBounds)
        {
            // Scales the image to fit inside fixedBounds with its aspect ratio kept, then centers
            // it. Example: a 200x100 image in a 100x100 box is relatively wider, so it becomes
            // 100x50 at a y offset of 25.
            double imageRatio = Convert.ToDouble(image.Width) / Convert.ToDouble(image.Height);
            double fixedRatio = Convert.ToDouble(fixedBounds.Width) / Convert.ToDouble(fixedBounds.Height);
            Size drawingSize = new Size(image.Width, image.Height);
            if (imageRatio >= fixedRatio)
            {
                drawingSize.Height = Convert.ToInt32(Convert.ToDouble(drawingSize.Height) / Convert.ToDouble(drawingSize.Width) * Convert.ToDouble(fixedBounds.Width));
                drawingSize.Width = fixedBounds.Width;
            }
            else
            {
                drawingSize.Width = Convert.ToInt32(Convert.ToDouble(drawingSize.Width) / Convert.ToDouble(drawingSize.Height) * Convert.ToDouble(fixedBounds.Height));
                drawingSize.Height = fixedBounds.Height;
            }

            Point drawingLocation = new Point(fixedBounds.Location.X + (fixedBounds.Width - drawingSize.Width) / 2, fixedBounds.Location.Y + (fixedBounds.Height - drawingSize.Height) / 2);
            Rectangle drawingRect = new Rectangle(drawingLocation, drawingSize);
            g.DrawImage(image, drawingRect);
        }

        private static List<PointF> GetSpokePointsF(int radius, int spokeCount, Rectangle drawingBounds)
        {
            List<PointF> points = new List<PointF>();
            PointF centerPointF = new PointF(Convert.ToSingle(drawingBounds.Left + drawingBounds.Right) * 0.5f, Convert.ToSingle(drawingBounds.Top + drawingBounds.Bottom) * 0.5f);

            // Angles step evenly from 0 radians, which points right; because y grows downward,
            // increasing angles go clockwise. Eight spokes step by 45°.
            double sigma = 2 * Math.PI / Convert.ToDouble(spokeCount);
            double spokeRadians = 0;

            for (int i = 0; i < spokeCount; i++)
            {
                float offsetX = radius * Convert.ToSingle(Math.Cos(spokeRadians));
                float offsetY = radius * Convert.ToSingle(Math.Sin(spokeRadians));
                points.Add(new PointF(centerPointF.X + offsetX, centerPointF.Y + offsetY));

                spokeRadians += sigma;
            }

            return points;
        }
    }
}
