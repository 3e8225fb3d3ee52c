/*
 * A custom progress bar that draws an optional caption of the form "description NN%" above a bar,
 * and can download a file while showing its progress. Only the base drawing happens unless
 * RenderProgress is true. In continuous style the filled width follows BarValue. In marquee style
 * a timer repaints periodically, and each canvas paint advances a segment that is BarValue percent
 * of the bar long. OnDrawControl measures the caption and caches its size in textSize, which
 * OnDrawCanvas reads to push the bar below the caption. Every property setter invalidates and
 * calls Update, so a change is painted immediately.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class MsProgressBar3 : MsBaseControl
    {
        private string description;
        private Color textColor;
        private MsFont textFont;
        private bool showText;

        private int barHeight;
        private Color barBackColor;
        private Color barColor;
        private Color barBorderColor;
        private int barBorderSize;
        private int barRoundRadius;

        public string Description
        {
            get { return description; }
            set
            {
                description = value;
                this.Invalidate();
                this.Update();
            }
        }

        public Color TextColor
        {
            get { return textColor; }
            set
            {
                textColor = value;
                this.Invalidate();
                this.Update();
            }
        }

        public MsFont TextFont
        {
            get { return textFont; }
            set
            {
                textFont = value;
                this.Invalidate();
                this.Update();
            }
        }

        public bool ShowText
        {
            get { return showText; }
            set
            {
                showText = value;
                this.Invalidate();
                this.Update();
            }
        }

        public int BarHeight
        {
            get { return barHeight; }
            set
            {
                barHeight = value;
                this.Invalidate();
                this.Update();
            }
        }

        public Color BarBackColor
        {
            get { return barBackColor; }
            set
            {
                barBackColor = value;
                this.Invalidate();
                this.Update();
            }
        }

        public Color BarColor
        {
            get { return barColor; }
            set
            {
                barColor = value;
                this.Invalidate();
                this.Update();
            }
        }

        public Color BarBorderColor
        {
            get { return barBorderColor; }
            set
            {
                barBorderColor = value;
                this.Invalidate();
                this.Update();
            }
        }

        public int BarBorderSize
        {
            get { return barBorderSize; }
            set
            {
                barBorderSize = value;
                this.Invalidate();
                this.Update();
            }
        }

        public int BarRoundRadius
        {
            get { return barRoundRadius; }
            set
            {
                barRoundRadius = value;
                this.Invalidate();
                this.Update();
            }
        }

        private bool renderProgress;
        public bool RenderProgress
        {
            get { return renderProgress; }
            set
            {
                renderProgress = value;
                this.Invalidate();
                this.Update();
            }
        }

        private int barValue;
        public int BarValue
        {
            get { return barValue; }
            set
            {
                barValue = value;
                // Clamped to 0..100 because it is a percentage of the bar width; 150 becomes 100
                // and -5 becomes 0.
                if (barValue < 0)
                {
                    barValue = 0;
                }
                if (barValue > 100)
                {
                    barValue = 100;
                }
                this.Invalidate();
                this.Update();
            }
        }

        private int barMarqueenStep;
        /// <summary>
        /// Percentage points the marquee segment moves on each canvas paint, clamped to 0..100.
        /// </summary>
        public int BarMarqueenStep
        {
            get { return barMarqueenStep; }
            set
            {
                barMarqueenStep = value;
                if (barMarqueenStep < 0)
                {
                    barMarqueenStep = 0;
                }
                if (barMarqueenStep > 100)
                {
                    barMarqueenStep = 100;
                }
                this.Invalidate();
                this.Update();
            }
        }

        public int BarMarqueenUpdateInterval
        {
            get { return marqueenTimer.Interval; }
            set
            {
                marqueenTimer.Interval = value;
                this.Invalidate();
                this.Update();
            }
        }

        private ProgressBarStyle barStyle;
        public ProgressBarStyle BarStyle
        {
            get { return barStyle; }
            set
            {
                barStyle = value;
                // Switching style restarts the marquee from the left edge; only marquee style
                // keeps the repaint timer running.
                barMarqueenStartValue = 0;
                if (barStyle == ProgressBarStyle.Marquee)
                {
                    marqueenTimer.Start();
                }
                else
                {
                    marqueenTimer.Stop();
                }
                this.Invalidate();
                this.Update();
            }
        }

        /// <summary>
        /// Current left edge of the marquee segment, in percent of the bar width. It goes negative
        /// after wrapping, so the segment slides back in from the left.
        /// </summary>
        private int barMarqueenStartValue;
        private Timer marqueenTimer;

        /// <summary>
        /// Cached caption size; Size.Empty means not yet measured.
        /// </summary>
        private Size textSize;

        public MsProgressBar3()
        {
        }

        public void DownLoadFileAsync(string url, string localPath, Action<bool> callback)
        {
            // Without a parent the method returns without starting anything, and the callback is
            // never called.
            if (this.Parent == null)
            {
                return;
            }

            // Fields are written directly, skipping the setters' repaint, and the control is
            // repainted once below.
            renderProgress = true;
            barValue = 0;
            this.Invalidate();
            this.Update();

            using (WebClient webClient = new WebClient())
            {
                webClient.DownloadProgressChanged += (sender, e) =>
                {
                    // ProgressPercentage is the WebClient's 0..100 value, so it fits the bar range
                    // without clamping.
                    barValue = e.ProgressPercentage;
                    this.Invalidate();
                    this.Update();
                };

                webClient.DownloadFileCompleted += (sender, e) =>
                {
                    renderProgress = false;
                    barValue = 100;
                    this.Invalidate();
                    // Success is reported only when the completed download's Error is null.
                    callback(e.Error == null ? true : false);
                };

                try
                {
                    // An existing file at localPath is made writable and deleted before the
                    // download; clearing its attributes first lets a read-only file be removed.
                    if (File.Exists(localPath))
                    {
                        File.SetAttributes(localPath, FileAttributes.Normal);
                        File.Delete(localPath);
                    }
                    webClient.DownloadFileAsync(new Uri(url), localPath);
                }
                catch
                {
                    // A failure to delete the file or to start the download, such as an invalid
                    // URL, hides the bar and is reported through the same callback with false.
                    renderProgress = false;
                    barValue = 100;
                    this.Invalidate();
                    callback(false);
                }
            }
        }

        protected override void Initialization()
        {
            base.Initialization();

            description = string.Empty;
            textColor = Color.Empty;
            textFont = MsFont.Font95;
            showText = false;
            barHeight = 5;
            barBackColor = Color.Empty;
            barColor = Color.Empty;
            barBorderColor = Color.Empty;
            barBorderSize = 0;
            barRoundRadius = 0;
            renderProgress = false;
            barValue = 0;
            barMarqueenStep = 1;
            barStyle = ProgressBarStyle.Continuous;
            barMarqueenStartValue = 0;

            textSize = Size.Empty;

            marqueenTimer = new Timer() { Interval = 100 };
            // The timer only repaints; the marquee position itself advances in OnDrawCanvas.
            marqueenTimer.Tick += (sender, e) =>
            {
                this.Invalidate();
                this.Update();
            };
        }

        protected override void OnDrawControl(Graphics gControl, Point offsetInControl)
        {
            if (!renderProgress)
            {
                base.OnDrawControl(gControl, offsetInControl);
                return;
            }

            if (showText)
            {
                string text = string.Format("{0} {1}%", description, barValue);
                // Measured only once, from the first caption drawn; later changes to description
                // or value reuse the cached size.
                if (textSize == Size.Empty)
                {
                    int width = MsBaseControlHelper.GetTextWidth(this, text, textFont);
                    int height = MsBaseControlHelper.GetTextHeight(this, text, textFont, 0, LabelTextWrapType.SplitByWord, width);
                    textSize = new Size(width, height);
                }

                MsBaseControlHelper.DrawText(gControl, text, textFont, textColor, 0,
                    LabelTextWrapType.SplitByWord, new Point(0, 0), new Size(this.ClientRectangle.Width, this.ClientRectangle.Height), offsetInControl);
            }
            else
            {
                // Size(0, 0) equals Size.Empty, so the caption is measured again the next time
                // ShowText is turned on, and until then the bar sits at the top.
                textSize = new Size(0, 0);
            }

            base.OnDrawControl(gControl, offsetInControl);
        }

        protected override void OnDrawCanvas(Graphics gCanvas)
        {
            if (!renderProgress)
            {
                base.OnDrawCanvas(gCanvas);
                return;
            }

            Point drawOrigin = new Point(0, 0);
            if (showText)
            {
                // The bar starts just below the caption's measured height.
                drawOrigin.Y += textSize.Height;
            }

            MsBaseControlHelper.DrawRectangle(gCanvas, barBackColor, barBorderColor, barBorderSize, barRoundRadius, new Rectangle(drawOrigin, new Size(FixedBounds.Width, barHeight)));

            float value = Convert.ToSingle(barValue);

            if (barStyle == ProgressBarStyle.Continuous)
            {
                // The fill is proportional: at BarValue 45 on a 200-pixel bar it is 90 pixels
                // wide.
                MsBaseControlHelper.DrawRectangle(gCanvas, barColor, barBorderColor, barBorderSize, barRoundRadius, new Rectangle(drawOrigin, new Size(Convert.ToInt32(FixedBounds.Width * value / 100), barHeight)));
            }
            else if (barStyle == ProgressBarStyle.Marquee)
            {
                int originX = drawOrigin.X;
                // Trace for width 200 and BarValue 30: start 80 gives originX 160, and since 80 +
                // 30 > 100 the width becomes 200 * 20 / 100 = 40, clipping the segment at the
                // right end.
                if (barMarqueenStartValue > 0)
                {
                    originX = drawOrigin.X + FixedBounds.Width * barMarqueenStartValue / 100;
                }

                int drawWidth = Convert.ToInt32(FixedBounds.Width * value / 100);
                // After wrapping, start is -30 for BarValue 30, so the segment is drawn at the
                // left edge with width 0, then 2, 4 ... pixels as start climbs back toward 0.
                if (barMarqueenStartValue < 0)
                {
                    drawWidth = Convert.ToInt32(FixedBounds.Width * (value + barMarqueenStartValue) / 100);
                }
                if (barMarqueenStartValue + value > 100)
                {
                    drawWidth = (FixedBounds.Width * (100 - barMarqueenStartValue)) / 100;
                }

                // The position advances after this frame's rectangle is computed, so the step
                // shows on the next paint; reaching 100 wraps to minus the segment length.
                barMarqueenStartValue += barMarqueenStep;
                if (barMarqueenStartValue >= 100)
                {
                    barMarqueenStartValue = -Convert.ToInt32(value);
                }

                MsBaseControlHelper.DrawRectangle(gCanvas, barColor, barBorderColor, barBorderSize, barRoundRadius, new Rectangle(originX, drawOrigin.Y, drawWidth, barHeight));
            }

            base.OnDrawCanvas(gCanvas);
        }
    }
}
