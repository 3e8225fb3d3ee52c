/*
 * Draws a progress bar inside a list view item, optionally with a "description N%" line above it,
 * and can drive that bar from an asynchronous file download. DownLoadFileAsync turns rendering on,
 * feeds download progress into the bar value and asks the parent item to repaint. The parent's
 * paint then reaches DrawCore through Draw. DrawCore draws nothing while rendering is off;
 * otherwise it fills a full-width background rectangle and then a front rectangle sized from the
 * bar value. In marquee style the front rectangle's start moves forward on each DrawCore call, so
 * the animation only advances when something repaints the element.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class ListViewProgressBar : ListViewElement
    {
        string description;                         //Description.
        Color textColor;                            //Text color.
        Font font;                                  //Font.
        bool showText;                              //whether show text

        /// <summary>
        /// Bar height in pixels, set apart from the element's Size height; the bar rectangles are
        /// built with this height alone.
        /// </summary>
        int barHeight;                              //Bar height.
        Color barBackColor;                         //Bar background color.
        Color barColor;                             //Bar color.
        Color barBorderColor;                       //Bar border color.
        int barBorderSize;                          //Bar border size.
        int barRoundRadius;                         //Bar rounded corner size.
        /// <summary>
        /// While false, DrawCore returns before drawing anything, so the element stays blank; the
        /// download method switches it on and off.
        /// </summary>
        bool renderProgress;                        //Whether to draw progress or not.
        /// <summary>
        /// Percentage from 0 to 100: in continuous style it is the filled share, and in marquee
        /// style it is the width of the moving segment.
        /// </summary>
        int barValue;                               //Progress value.
        /// <summary>
        /// Percentage points the marquee segment moves forward on each DrawCore call.
        /// </summary>
        int barMarqueenStep;                        //Marquee step.
        ProgressBarStyle barStyle;                  //Bar style.
        /// <summary>
        /// Left edge of the marquee segment as a percentage of the width; it goes negative after
        /// wrapping, so the segment slides in from the left.
        /// </summary>
        int barMarqueenStartValue;                  //Marquee start value.

        /// <summary>
        /// Constructor.
        /// </summary>
        public ListViewProgressBar()
        {
            this.description = string.Empty;
            this.textColor = Color.Empty;
            this.font = Fonts.Font95;
            this.showText = false;

            this.barHeight = 5;
            this.barBackColor = Color.Empty;
            this.barColor = Color.Empty;
            this.barBorderColor = Color.Empty;
            this.barBorderSize = 0;
            this.barRoundRadius = 0;
            this.renderProgress = false;
            this.barValue = 0;
            this.barMarqueenStep = 1;
            this.barStyle = ProgressBarStyle.Continuous;
            this.barMarqueenStartValue = 0;
        }

        /// <summary>
        /// Description.
        /// </summary>
        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        /// <summary>
        /// Text color.
        /// </summary>
        public Color TextColor
        {
            get { return this.textColor; }
            set { this.textColor = value; }
        }

        /// <summary>
        /// Font.
        /// </summary>
        public Font Font
        {
            get { return this.font; }
            set { this.font = value; }
        }

        /// <summary>
        /// whether show text.
        /// </summary>
        public bool ShowText
        {
            get { return this.showText; }
            set { this.showText = value; }
        }

        /// <summary>
        /// Bar height.
        /// </summary>
        public int BarHeight
        {
            get { return this.barHeight; }
            set { this.barHeight = value; }
        }

        /// <summary>
        /// Bar background color.
        /// </summary>
        public Color BarBackColor
        {
            get { return this.barBackColor; }
            set { this.barBackColor = value; }
        }

        /// <summary>
        /// Bar color.
        /// </summary>
        public Color BarColor
        {
            get { return this.barColor; }
            set { this.barColor = value; }
        }

        /// <summary>
        /// Bar border color.
        /// </summary>
        public Color BarBorderColor
        {
            get { return this.barBorderColor; }
            set { this.barBorderColor = value; }
        }

        /// <summary>
        /// Bar border size.
        /// </summary>
        public int BarBorderSize
        {
            get { return this.barBorderSize; }
            set { this.barBorderSize = value; }
        }

        /// <summary>
        /// Bar rounded corner size.
        /// </summary>
        public int BarRoundRadius
        {
            get { return this.barRoundRadius; }
            set { this.barRoundRadius = value; }
        }

        /// <summary>
        /// Progress value.
        /// </summary>
        public int BarValue
        {
            get { return this.barValue; }
            set
            {
                // Out-of-range values are clamped, so 150 becomes 100 and -3 becomes 0.
                this.barValue = value;
                //Min value.
                if (this.barValue < 0)
                {
                    this.barValue = 0;
                }
                //Max value.
                if (this.barValue > 100)
                {
                    this.barValue = 100;
                }
            }
        }

        /// <summary>
        /// Marquee step.
        /// </summary>
        public int BarMarqueenStep
        {
            get { return this.barMarqueenStep; }
            set
            {
                // Clamped to 0..100; a step of 0 leaves the marquee segment standing still.
                this.barMarqueenStep = value;
                //Min value.
                if (this.barMarqueenStep < 0)
                {
                    this.barMarqueenStep = 0;
                }
                //Max value.
                if (this.barMarqueenStep > 100)
                {
                    this.barMarqueenStep = 100;
                }
            }
        }

        /// <summary>
        /// Whether to draw progress or not.
        /// </summary>
        public bool RenderProgress
        {
            get { return this.renderProgress; }
            set { this.renderProgress = value; }
        }

        /// <summary>
        /// Bar style.
        /// </summary>
        public ProgressBarStyle BarStyle
        {
            get { return this.barStyle; }
            set
            {
                this.barStyle = value;
                // Restarts the marquee from the left edge whenever the style is set.
                this.barMarqueenStartValue = 0;
            }
        }

        /// <summary>
        /// Download file.
        /// </summary>
        /// <param name="url">Uri of file.</param>
        /// <param name="localPath">Local path to save file.</param>
        public void DownLoadFileAsync(string url, string localPath, Action<bool> callback)
        {
            // A parent is needed to request repaints, so without one nothing is downloaded and the
            // callback is not called.
            if (this.Parent == null)
            {
                return;
            }

            using (WebClient webClient = new WebClient())
            {
                this.renderProgress = true;
                this.barValue = 0;
                this.Parent.Invalidate(this.Bounds);

                //Register events.
                webClient.DownloadProgressChanged += (object sender, DownloadProgressChangedEventArgs e) =>
                {
                    // Assigns the field directly, so the BarValue clamp is not applied to the
                    // reported percentage.
                    this.barValue = e.ProgressPercentage;
                    this.Parent.Invalidate(this.Bounds);
                };
                webClient.DownloadFileCompleted += (object sender, System.ComponentModel.AsyncCompletedEventArgs e) =>
                {
                    // Completion hides the bar and reports success only when the download finished
                    // without an error.
                    this.renderProgress = false;
                    this.barValue = 100;
                    this.Parent.Invalidate(this.Bounds);
                    callback(e.Error == null);
                };

                try
                {
                    //Delete the existing file.
                    if (File.Exists(localPath))
                    {
                        // Clearing the attributes first lets a read-only file be deleted before
                        // the new download writes to the same path.
                        File.SetAttributes(localPath, FileAttributes.Normal);
                        File.Delete(localPath);
                    }

                    //Download file.
                    webClient.DownloadFileAsync(new Uri(url), localPath);
                }
                catch
                {
                    // A failure to delete the old file or to start the download is reported like a
                    // failed download: the bar is hidden and the callback gets false.
                    this.renderProgress = false;
                    this.barValue = 100;
                    this.Parent.Invalidate(this.Bounds);
                    callback(false);
                }
            }
        }

        /// <summary>
        /// Draw.
        /// </summary>
        /// <param name="g"></param>
        public override void DrawCore(Graphics g)
        {
            //Check parameters.
            if (this.Size.Width <= 0 || this.Size.Height <= 0 || this.renderProgress == false)
            {
                return;
            }

            //Get location.
            Point location = new Point(this.Location.X, this.Location.Y);

            //Draw description.
            if (this.showText)
            {
                string text = string.Format("{0} {1}%", this.description, this.barValue);
                DrawTextWithAutoSize(g, text, this.font, this.textColor);
                // Moves the bar down by the measured text height so it sits under the description
                // line.
                location.Y = location.Y + MeasureText(text, this.font).Height;
            }

            //Draw progress bar.
            Rectangle barBackBounds = new Rectangle(location, new Size(this.Bounds.Width, this.barHeight));
            DrawRectangle(g, this.barBackColor, this.barBorderColor, this.barBorderSize, this.barRoundRadius, barBackBounds);
            if (this.barStyle == ProgressBarStyle.Continuous)
            {
                // Example: width 200 and value 45 give a front rectangle 90 pixels wide; value 0
                // gives width 0, which DrawRectangle skips.
                Rectangle barFrontBounds = new Rectangle(location, new Size(this.Bounds.Width * this.barValue / 100, this.barHeight));
                DrawRectangle(g, this.barColor, this.barBorderColor, this.barBorderSize, this.barRoundRadius, barFrontBounds);
            }
            else if (this.barStyle == ProgressBarStyle.Marquee)
            {
                //Get actual display area according to start position.
                int actualLeft = location.X;
                // Example with width 200, value 30 and step 5: start 0 draws a 60-pixel segment at
                // the left edge, and start 80 draws it 160 pixels in.
                if (barMarqueenStartValue > 0)
                {
                    actualLeft = location.X + this.Bounds.Width * barMarqueenStartValue / 100;
                }
                int actualWidth = this.Bounds.Width * barValue / 100;
                if (barMarqueenStartValue < 0)
                {
                    // After wrapping, the start is negative, so only the part past the left edge
                    // is drawn: start -30 gives width 0, and start -25 gives 10 pixels.
                    actualWidth = this.Bounds.Width * (barValue + barMarqueenStartValue) / 100;
                }
                if (barMarqueenStartValue + barValue > 100)
                {
                    // Near the right end the segment is cut at the edge: start 80 with value 30
                    // gives 200 * 20 / 100 = 40 pixels.
                    actualWidth = this.Bounds.Width * (100 - barMarqueenStartValue) / 100;
                }
                // The position advances as a side effect of drawing, ready for the next paint.
                this.barMarqueenStartValue += this.barMarqueenStep;
                if (this.barMarqueenStartValue >= 100)
                {
                    // Wrapping to minus the value makes the segment re-enter from the left,
                    // growing from zero width.
                    barMarqueenStartValue = -barValue;
                }

                Rectangle barFrontBounds = new Rectangle(actualLeft, location.Y, actualWidth, this.barHeight);
                DrawRectangle(g, this.barColor, this.barBorderColor, this.barBorderSize, this.barRoundRadius, barFrontBounds);
            }
        }
    }
}
