using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class ListViewImage : ListViewElement
    {
        Image image;                        //Image to render.
        Color spokeColor;                   //Spoke color for loading animation.
        int spokeCount;                     //Spoke count for loading animation.
        int spokeWidth;                     //Spoke width for loading animation.
        int innerRadius;                    //Inner radius for loading animation.
        int outerRadius;                    //Outer radius for loading animation.
        List<Color> shadeColors;            //Color list for loading animation.
        Timer loadingTimer;                 //Timer to update for loading animation.

        /// <summary>
        /// Constructor.
        /// </summary>
        public ListViewImage()
        {
            this.image = null;
            this.spokeColor = Color.Empty;
            this.spokeCount = 5;
            this.spokeWidth = 1;
            this.innerRadius = 1;
            this.outerRadius = 2;
            this.shadeColors = new List<Color>();
            this.loadingTimer = new Timer();
            this.loadingTimer.Interval = 100;
            // The Tick handler runs on the UI thread. Each tick rotates the shades and repaints
            // only this element's bounds.
            this.loadingTimer.Tick += (sender, e) =>
            {
                this.shadeColors = UpdateShadeColors(shadeColors);
                if (this.Parent != null)
                {
                    this.Parent.Invalidate(this.Bounds);
                }
            };
        }

        /// <summary>
        /// Image to render.
        /// </summary>
        public Image Image
        {
            get { return this.image; }
            set { this.image = value; }
        }

        /// <summary>
        /// Spoke color for loading animation.
        /// </summary>
        public Color SpokeColor
        {
            get { return this.spokeColor; }
            set { this.spokeColor = value; }
        }

        /// <summary>
        /// Spoke count for loading animation.
        /// </summary>
        public int SpokeCount
        {
            get { return this.spokeCount; }
            set { this.spokeCount = value; }
        }

        /// <summary>
        /// Spoke width for loading animation.
        /// </summary>
        public int SpokeWidth
        {
            get { return this.spokeWidth; }
            set { this.spokeWidth = value; }
        }

        /// <summary>
        /// Inner radius length for loading animation.
        /// </summary>
        public int InnerRadius
        {
            get { return this.innerRadius; }
            set { this.innerRadius = value; }
        }

        /// <summary>
        /// Outer radius length for loading animation.
        /// </summary>
        public int OuterRadius
        {
            get { return this.outerRadius; }
            set { this.outerRadius = value; }
        }

        /// <summary>
        /// Timer interval of loading animation.
        /// </summary>
        public int LoadingInteraval
        {
            get { return this.loadingTimer.Interval; }
            set { this.loadingTimer.Interval = value; }
        }

        /// <summary>
        /// Whether to render loading animation.
        /// </summary>
        public bool RenderLoading
        {
            get { return this.loadingTimer.Enabled; }
            set
            {
                if (value == true)
                {
                    // The shades are rebuilt from the current SpokeColor and SpokeCount, so
                    // changes to those take effect on the next start.
                    this.shadeColors = GetShadeColors(this.spokeColor, this.spokeCount);
                    if (this.Parent != null)
                    {
                        this.Parent.Invalidate(this.Bounds);
                    }
                    this.loadingTimer.Start();
                }
                else
                {
                    this.loadingTimer.Stop();
                    if (this.Parent != null)
                    {
                        this.Parent.Invalidate(this.Bounds);
                    }
                }
            }
        }

        /// <summary>
        /// Load image.
        /// </summary>
        /// <param name="url">URL to request for image.</param>
        /// <param name="callback">Callback method for downloading completed.</param>
        public void BeginLoadImage(string url, Action<bool> callback)
        {
            // Without a parent nothing is started, and the callback is never called.
            if (this.Parent == null)
            {
                return;
            }

            this.shadeColors = GetShadeColors(this.spokeColor, this.spokeCount);
            this.Parent.Invalidate(this.Bounds);
            this.loadingTimer.Start();

            Task.Factory.StartNew(() =>
            {
                WebClient webClient = null;
                var result = false;
                try
                {
                    webClient = new WebClient();
                    image = Image.FromStream(new System.IO.MemoryStream(webClient.DownloadData(url)));
                    result = true;
                }
                catch
                {
                    // On any failure the cached fallback image replaces the old one, and the
                    // callback receives false.
                    image = InternalHelper.GetImageFromCache("FailedDownload.png");
                }
                finally
                {
                    if (webClient != null)
                    {
                        webClient.Dispose();
                    }
                }

                // The callback runs on the worker thread before the spinner stops, so any UI work
                // inside it must be marshalled by the caller.
                callback(result);
                // The timer and the control are touched through Invoke, which runs that code on
                // the UI thread.
                this.Parent.Invoke(new Action(() =>
                {
                    this.loadingTimer.Stop();
                    this.Parent.Invalidate(this.Bounds);
                }));
            });
        }

        /// <summary>
        /// Draw.
        /// </summary>
        /// <param name="g"></param>
        public override void DrawCore(Graphics g)
        {
            // The timer's Enabled state alone decides between drawing the spinner and drawing the
            // image.
            if (this.loadingTimer.Enabled == true)
            {
                DrawLoadingCircle(g, this.innerRadius, this.outerRadius, this.shadeColors, this.spokeWidth);
            }
            else
            {
                DrawImage(g, this.image);
            }
        }

        /// <summary>
        /// Get spoke color list.
        /// </summary>
        /// <param name="spokeColor">Spoke color.</param>
        /// <param name="spokeCount">Spoke count.</param>
        /// <returns></returns>
        private List<Color> GetShadeColors(Color spokeColor, int spokeCount)
        {
            var result = new List<Color>();
            // SpokeCount must be at least 1, because 255 / 0 throws. Since step times spokeCount
            // is at most 255, alpha never overflows the byte. For example, 5 spokes give alphas
            // 51, 102, 153, 204 and 255.
            byte step = Convert.ToByte(255 / spokeCount);
            byte alpha = 0;
            for (int i = 0; i < spokeCount; i++)
            {
                alpha += step;
                result.Add(Color.FromArgb(alpha, spokeColor));
            }
            return result;
        }

        /// <summary>
        /// Update spoke color list for next drawing.
        /// </summary>
        /// <param name="shadeColors">Spoke color list of current.</param>
        /// <returns></returns>
        private List<Color> UpdateShadeColors(List<Color> shadeColors)
        {
            var result = new List<Color>();
            if (shadeColors.Count < 2)
            {
                // A list of fewer than two colours is returned as the same instance, unchanged.
                result = shadeColors;
                return result;
            }
            // This rotates the list right by one, so [a, b, c] becomes [c, a, b]. On each tick the
            // brightest colour moves one spoke clockwise.
            result.Add(shadeColors.Last());
            for (int i = 0; i < shadeColors.Count - 1; i++)
            {
                result.Add(shadeColors[i]);
            }
            return result;
        }
    }
}
