/*
 * A rounded, bordered image box that can download its picture from a URL and shows a spinning
 * spoke indicator while loading. The spinner is a list of shades of one color, one per spoke,
 * which a timer rotates by one position on every tick before repainting. OnDrawCanvas draws the
 * spinner while that timer runs and the image otherwise. BeginLoadImage fetches the bytes on a
 * background task, then returns to the UI thread to stop the spinner and report the outcome.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class MsImage3 : MsBaseControl
    {
        private int imageBorderSize;
        private int imageRoundRadius;
        private Color imageBackColor;
        private Color imageBorderColor;
        private Image imageContent;

        private Color spokeColor;
        private int spokeCount;
        private int spokeWidth;
        private int innerRadius;
        private int outerRadius;
        /// <summary>
        /// One color per spoke, with alphas rising in equal steps; rotating this list is what makes
        /// the spinner appear to turn.
        /// </summary>
        private List<Color> shadeColors;
        private Timer loadingTimer;

        public int ImageBorderSize
        {
            get { return imageBorderSize; }
            set { imageBorderSize = value; }
        }

        public int ImageRoundRadius
        {
            get { return imageRoundRadius; }
            set { imageRoundRadius = value; }
        }

        public Color ImageBackColor
        {
            get { return imageBackColor; }
            set { imageBackColor = value; }
        }

        public Color ImageBorderColor
        {
            get { return imageBorderColor; }
            set { imageBorderColor = value; }
        }

        public Image ImageContent
        {
            get { return imageContent; }
            set { imageContent = value; }
        }

        public Color SpokeColor
        {
            get { return spokeColor; }
            set { spokeColor = value; }
        }

        public int SpokeCount
        {
            get { return spokeCount; }
            set { spokeCount = value; }
        }

        public int SpokeWidth
        {
            get { return spokeWidth; }
            set { spokeWidth = value; }
        }

        public int InnerRadius
        {
            get { return innerRadius; }
            set { innerRadius = value; }
        }

        public int OuterRadius
        {
            get { return outerRadius; }
            set { outerRadius = value; }
        }

        /// <summary>
        /// Milliseconds between spinner rotations; defaults to 100.
        /// </summary>
        public int LoadingInteraval
        {
            get { return loadingTimer.Interval; }
            set { loadingTimer.Interval = value; }
        }

        public bool RenderLoading
        {
            get { return loadingTimer.Enabled; }
            // Turning loading on rebuilds the shades from the current SpokeColor and SpokeCount,
            // so changes to those take effect only at the next start.
            set { if (value) { shadeColors = GetShadeColors(spokeColor, spokeCount); this.Invalidate(); loadingTimer.Start(); } else { loadingTimer.Stop(); this.Invalidate(); } }
        }

        public MsImage3()
        {
        }

        public void BeginLoadImage(string url, Action<MsImage3, string, bool> callback)
        {
            // The spinner starts on the calling thread before the download begins, so it is
            // visible for the whole fetch.
            shadeColors = GetShadeColors(spokeColor, spokeCount);
            this.Invalidate();
            loadingTimer.Start();

            Task.Factory.StartNew(() =>
            {
                bool loadSucceed = false;
                WebClient webClient = null;

                try
                {
                    webClient = new WebClient();
                    // The whole response is read into memory and decoded; any download or decode
                    // error lands in the catch.
                    imageContent = Image.FromStream(new System.IO.MemoryStream(webClient.DownloadData(url)));
                    loadSucceed = true;
                }
                catch
                {
                    // On failure a cached placeholder image is shown instead, and the callback
                    // receives false.
                    imageContent = InternalHelper.GetImageFromCache("FailedDownload.png");
                }
                finally
                {
                    if (webClient != null)
                    {
                        webClient.Dispose();
                    }
                }

                // Invoke returns to the control's UI thread, where the timer stop and repaint run
                // and where the callback gets the control, the URL and the success flag.
                this.Invoke(new Action(() =>
                {
                    loadingTimer.Stop();
                    this.Invalidate();
                    callback(this, url, loadSucceed);
                }));
            });
        }

        protected override void Initialization()
        {
            base.Initialization();

            imageBorderSize = 0;
            imageRoundRadius = 0;
            imageBackColor = Color.Transparent;
            imageBorderColor = Color.Transparent;
            imageContent = null;

            spokeColor = ColorTranslator.FromHtml("#04AEDA");
            spokeCount = 8;
            spokeWidth = 2;
            innerRadius = 4;
            outerRadius = 7;
            shadeColors = new List<Color>();

            loadingTimer = new Timer();
            loadingTimer.Interval = 100;
            // Each tick shifts the shades by one spoke and repaints.
            loadingTimer.Tick += (sender, e) =>
            {
                shadeColors = UpdateShadeColors(shadeColors);
                this.Invalidate();
            };
        }

        protected override void OnDrawCanvas(Graphics gCanvas)
        {
            MsBaseControlHelper.DrawRectangle(gCanvas, imageBackColor, imageBorderColor, imageBorderSize, imageRoundRadius, new Rectangle(0, 0, FixedBounds.Width, FixedBounds.Height));
            // While loading, the spinner replaces the image; with the timer off and a null image,
            // only the background rectangle is drawn.
            if (loadingTimer.Enabled)
            {
                MsBaseControlHelper.DrawLoadingCircle(gCanvas, innerRadius, outerRadius, shadeColors, spokeWidth, new Rectangle(0, 0, FixedBounds.Width, FixedBounds.Height));
            }
            else
            {
                if (imageContent != null)
                {
                    MsBaseControlHelper.DrawImage(gCanvas, imageContent, new Rectangle(0, 0, FixedBounds.Width, FixedBounds.Height));
                }
            }
            base.OnDrawCanvas(gCanvas);
        }

        private List<Color> GetShadeColors(Color spokeColor, int spokeCount)
        {
            List<Color> colors = new List<Color>();

            // Equal alpha steps: for 8 spokes the gap is 255 / 8 = 31, giving alphas 31, 62, ...
            // 248, so the last spoke is the most opaque.
            byte gap = Convert.ToByte(255 / spokeCount);
            byte alpha = 0;
            for (int i = 0; i < spokeCount; i++)
            {
                alpha += gap;
                colors.Add(Color.FromArgb(alpha, spokeColor));
            }
            return colors;
        }

        private List<Color> UpdateShadeColors(List<Color> shadeColors)
        {
            List<Color> newShadeColors = new List<Color>();
            // Rotating fewer than two colors changes nothing, so the list is returned as is.
            if (shadeColors.Count < 2)
            {
                return shadeColors;
            }

            // Rotates right by one: [a, b, c] becomes [c, a, b], so the opaque spoke moves one
            // step per tick.
            newShadeColors.Add(shadeColors.Last());
            for (int i = 0; i < shadeColors.Count - 1; i++)
            {
                newShadeColors.Add(shadeColors[i]);
            }

            return newShadeColors;
        }

    }
}
