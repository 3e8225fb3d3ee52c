/*
 * A list row for one product-related item that shows a picture on the left, a title, a row of
 * action buttons built from the item's hyperlinks, and a description below them. Initialization
 * takes the item, a file cache and two names, and lays out the button rectangles once. It then
 * reads the picture from the cache, or downloads it in the background while a loading circle
 * turns. Clicking a "Launch Sample" or "Launch Template" button moves that button from "button" to
 * "check", then to "download" when no matching local zip exists, then back to "button" once the
 * sample is launched or the request fails; other links go to GlobalSettings.Instance.OpenLink.
 * Hover, selection and click only change the colors that OnDrawCanvas paints behind everything
 * else.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Net;
using System.IO;
using System.IO.Compression;
using System.Diagnostics;

namespace DalreNia.MapSuite.ProductCenter
{
    /// <summary>
    /// Shapes such as the background, picture frame and button bodies are painted in OnDrawCanvas,
    /// and text is painted in OnDrawControl; each ends with the base call.
    /// </summary>
    internal class MsListViewItem2 : MsBaseControl
    {
        /// <summary>
        /// Row background and border style; the two colors are rewritten by ItemSelected,
        /// OnHovering, OnHovered and OnClick and are read only in OnDrawCanvas.
        /// </summary>
        private Color itemBackColor;
        private int itemBorderSize;
        private Color itemBorderColor;
        private int itemRoundRadius;

        /// <summary>
        /// Set from the cache, or from the background task in BeginLoadImage, and read by DrawImage
        /// once the loading timer has stopped.
        /// </summary>
        private Image imageContent;
        /// <summary>
        /// Spoke colors for the picture's loading circle; each timer tick rotates them by one place
        /// so the circle appears to spin.
        /// </summary>
        private List<Color> imageShadeColors;
        private Timer imageLoadingTimer;

        /// <summary>
        /// Three parallel lists with one entry per hyperlink, in the same order as
        /// renderInfo.HyperLinks: text position, clickable rectangle, and state string ("button",
        /// "check" or "download").
        /// </summary>
        private List<Point> actionTextLocations;
        private List<Rectangle> actionBounds;
        private List<string> actionStatus;
        private SampleLaunchManager slmDownload;

        /// <summary>
        /// Spinner colors for a button in the "check" state. The timer and the single
        /// downloadBarValue (a percentage, 0 to 100) are shared by all buttons.
        /// </summary>
        private List<Color> checkShadeColors;
        private Timer checkLoadingTimer;
        private int downloadBarValue;

        private string description;
        private Point descriptionLocation;

        /// <summary>
        /// Filled from the object[] passed to the constructor; see Initialization for the order.
        /// </summary>
        private ProductRelatedListItem renderInfo;
        private FileDataCache fileCache;
        private string productName;
        private string relatedName;

        private bool selected;
        public bool ItemSelected
        {
            get { return selected; }
            // Besides storing the flag, the setter switches between a light gray look and a
            // transparent look, then calls Invalidate and Update so the row repaints at once
            // instead of on the next paint cycle.
            set
            {
                selected = value;
                if (selected)
                {
                    itemBackColor = Color.FromArgb(50, 218, 218, 218);
                    itemBorderColor = Color.FromArgb(218, 218, 218);
                }
                else
                {
                    itemBackColor = Color.Transparent;
                    itemBorderColor = Color.Transparent;
                }

                Invalidate();
                Update();
            }
        }

        /// <summary>
        /// The argument goes unchanged to MsBaseControl; Initialization below reads it as an
        /// object[] of four entries.
        /// </summary>
        public MsListViewItem2(object obj)
            : base(obj)
        {
        }

        protected override void Initialization(object obj)
        {
            itemBackColor = Color.Transparent;
            itemBorderSize = 1;
            itemBorderColor = Color.Transparent;
            itemRoundRadius = 0;

            imageContent = null;
            imageShadeColors = new List<Color>();
            imageLoadingTimer = new Timer();
            // A 100 ms tick with the 10 spokes created in BeginLoadImage makes the pattern take
            // one full turn per second.
            imageLoadingTimer.Interval = 100;
            imageLoadingTimer.Tick += (sender, e) =>
            {
                imageShadeColors = UpdateShadeColors(imageShadeColors);
                Invalidate();
            };

            actionTextLocations = new List<Point>();
            actionBounds = new List<Rectangle>();
            actionStatus = new List<string>();
            slmDownload = new SampleLaunchManager();
            checkShadeColors = new List<Color>();
            checkLoadingTimer = new Timer();
            checkLoadingTimer.Interval = 100;
            checkLoadingTimer.Tick += (sender, e) =>
            {
                checkShadeColors = UpdateShadeColors(checkShadeColors);
                Invalidate();
            };
            downloadBarValue = 0;

            selected = false;

            // Expected order: [0] ProductRelatedListItem, [1] FileDataCache, [2] product name, [3]
            // related name; entries 2 and 3 are turned into strings with ToString.
            object[] args = obj as object[];
            renderInfo = args[0] as ProductRelatedListItem;
            fileCache = args[1] as FileDataCache;
            productName = args[2].ToString();
            relatedName = args[3].ToString();

            base.Initialization();

            // The cache key is the product name, the related name and the title plus ".png". The
            // picture is downloaded from AwasomePicture.Original only on a cache miss, and the
            // callback writes it back only when the download succeeded, so the FailedDownload.png
            // placeholder is not saved to the cache.
            fileCache.TryGetImage(productName, relatedName, renderInfo.Title + ".png", out imageContent);
            if (imageContent == null)
            {
                BeginLoadImage(renderInfo.AwasomePicture.Original, renderInfo.Title + ".png", (fileName, res) =>
                {
                    if (res)
                    {
                        fileCache.SaveImageIfNeeded(productName, relatedName, fileName, imageContent);
                    }
                });
            }

            // The title is measured in Font14 and wrapped at its own full width, giving its height
            // as one block. The button row starts at x 196, the title's x, and at y 20 plus that
            // height.
            int maxWidth = MsBaseControlHelper.GetTextWidth(this, renderInfo.Title, MsFont.Font14);
            int titleHeigt = MsBaseControlHelper.GetTextHeight(this, renderInfo.Title, MsFont.Font14, 0, LabelTextWrapType.SplitByWord, maxWidth);
            Point preActionTextLocation = new Point(196, 20 + titleHeigt);
            int preHeight = 0;
            // Each button rectangle pads its text by 15 px on each side and 6 px top and bottom,
            // and the next button starts 40 px after the text width, leaving a 10 px gap. Example:
            // texts 80 and 60 px wide starting at x 196 give rectangles 110 px wide at 196 and 90
            // px wide at 316.
            foreach (HyperLink hyperLink in renderInfo.HyperLinks)
            {
                maxWidth = MsBaseControlHelper.GetTextWidth(this, hyperLink.Text, MsFont.Font95);
                int height = MsBaseControlHelper.GetTextHeight(this, hyperLink.Text, MsFont.Font95, 0, LabelTextWrapType.SplitByWord, maxWidth);

                actionTextLocations.Add(new Point(preActionTextLocation.X + 15, preActionTextLocation.Y + 6));
                actionBounds.Add(new Rectangle(preActionTextLocation.X, preActionTextLocation.Y, maxWidth + 30, height + 12));
                actionStatus.Add("button");

                preActionTextLocation.X += maxWidth + 40;
                // Only the last button's height is kept, and the description's y is based on it.
                preHeight = height + 12;
            }

            // Line breaks are removed so the description wraps only on words when drawn; it starts
            // 10 px below the button row, or 10 px below the row's top when there are no links and
            // preHeight stays 0.
            description = renderInfo.Description.Replace("\n", string.Empty).Replace("\r", string.Empty).Trim();
            descriptionLocation = new Point(196, preActionTextLocation.Y + preHeight + 10);
        }

        protected override void OnDrawControl(Graphics gControl, Point offsetInControl)
        {
            DrawTitle(gControl, offsetInControl);
            DrawActionsText(gControl, offsetInControl);
            DrawDescription(gControl, offsetInControl);

            base.OnDrawControl(gControl, offsetInControl);
        }

        protected override void OnDrawCanvas(Graphics gCanvas)
        {
            // The full-size background is painted first so the picture and buttons appear on top
            // of it.
            MsBaseControlHelper.DrawRectangle(gCanvas, itemBackColor, itemBorderColor, itemBorderSize, itemRoundRadius,
                new Rectangle(0, 0, FixedBounds.Width, FixedBounds.Height));
            DrawImage(gCanvas);
            DrawActions(gCanvas);

            base.OnDrawCanvas(gCanvas);
        }

        /// <summary>
        /// Rotates the list one step to the right by moving the last color to the front, so a list
        /// of two or more colors keeps its length. Example: [a, b, c] becomes [c, a, b]. The timers
        /// replace their list with the result on every tick.
        /// </summary>
        private List<Color> UpdateShadeColors(List<Color> shadeColors)
        {
            List<Color> updatedShadeColors = new List<Color>();
            if (shadeColors.Count < 2)
            {
                updatedShadeColors = shadeColors;
            }

            updatedShadeColors.Add(shadeColors.Last());
            for (int colorIndex = 0; colorIndex < shadeColors.Count - 1; colorIndex++)
            {
                updatedShadeColors.Add(shadeColors[colorIndex]);
            }

            return updatedShadeColors;
        }

        /// <summary>
        /// Builds an alpha ramp of one color, from most transparent to most opaque. Example: 10
        /// spokes give step 255 / 10 = 25 and alphas 25, 50, ..., 250.
        /// </summary>
        private List<Color> GetShadeColors(Color spokeColor, int spokeCount)
        {
            List<Color> shadeColors = new List<Color>();
            byte step = (byte)(255 / spokeCount);
            byte currentAlpha = 0;
            for (int i = 0; i < spokeCount; i++)
            {
                currentAlpha += step;
                shadeColors.Add(Color.FromArgb(currentAlpha, spokeColor));
            }

            return shadeColors;
        }

        /// <summary>
        /// Starts the spinner on the calling thread, then downloads on a thread-pool task. Any
        /// exception during download or decoding puts FailedDownload.png in place of the picture
        /// and reports failure. The callback runs on the worker thread. Stopping the timer is sent
        /// back to the UI thread with Invoke, and since DrawImage checks the timer's Enabled flag,
        /// the picture replaces the spinner only after that stop.
        /// </summary>
        public void BeginLoadImage(string url, string fileName, Action<string, bool> callback)
        {
            imageShadeColors = GetShadeColors(ColorTranslator.FromHtml("#04AEDA"), 10);
            Invalidate();
            imageLoadingTimer.Start();

            Task.Factory.StartNew(() =>
            {
                bool successful = false;
                WebClient client = null;
                try
                {
                    client = new WebClient();
                    imageContent = Image.FromStream(new MemoryStream(client.DownloadData(url)));
                    successful = true;
                }
                catch
                {
                    imageContent = InternalHelper.GetImageFromCache("FailedDownload.png");
                }
                finally
                {
                    if (client != null)
                    {
                        client.Dispose();
                    }
                }

                callback(fileName, successful);

                Invoke(new Action(() =>
                {
                    imageLoadingTimer.Stop();
                    Invalidate();
                }));
            });
        }

        /// <summary>
        /// Draws a frame at (6, 10) of 170 by 145. The spinner or picture goes into the area (7,
        /// 20) of 168 by 125 inside it.
        /// </summary>
        private void DrawImage(Graphics gCanvas)
        {
            MsBaseControlHelper.DrawRectangle(gCanvas, Color.Transparent, Color.FromArgb(218, 218, 218), 1, 0,
                new Rectangle(6, 10, 170, 145));

            if (imageLoadingTimer.Enabled)
            {
                MsBaseControlHelper.DrawLoadingCircle(gCanvas, 8, 16, imageShadeColors, 3, new Rectangle(7, 20, 168, 125));
            }
            else
            {
                if (imageContent != null)
                {
                    MsBaseControlHelper.DrawImage(gCanvas, imageContent, new Rectangle(7, 20, 168, 125));
                }
            }
        }

        private void DrawTitle(Graphics gControl, Point offsetInControl)
        {
            // The title is drawn at the same x of 196 that Initialization used for the buttons and
            // description, so all three align.
            MsBaseControlHelper.DrawText(gControl, renderInfo.Title, MsFont.Font14, Color.FromArgb(90, 90, 90), 0, LabelTextWrapType.SplitByWord,
                    new Point(196, 10), new Size(FixedBounds.Width, FixedBounds.Height), offsetInControl);
        }

        /// <summary>
        /// The text drawn depends on each link's state: white link text inside a "button", a status
        /// line at the button's left edge for "check", and a percentage label at the button's top
        /// for "download".
        /// </summary>
        private void DrawActionsText(Graphics gControl, Point offsetInControl)
        {
            for (int linkIndex = 0; linkIndex < renderInfo.HyperLinks.Count; linkIndex++)
            {
                if (actionStatus[linkIndex] == "button")
                {
                    MsBaseControlHelper.DrawText(gControl, renderInfo.HyperLinks[linkIndex].Text, MsFont.Font95, Color.White, 0,
                        LabelTextWrapType.SplitByWord, actionTextLocations[linkIndex], new Size(
                        FixedBounds.Width, FixedBounds.Height), offsetInControl);
                }
                else if (actionStatus[linkIndex] == "check")
                {
                    MsBaseControlHelper.DrawText(gControl, "Checking for updates", MsFont.Font75, Color.FromArgb(90, 90, 90), 0,
                        LabelTextWrapType.SplitByWord, new Point(actionBounds[linkIndex].X, actionTextLocations[linkIndex].Y + 2),
                        new Size(FixedBounds.Width, FixedBounds.Height), offsetInControl);
                }
                else if (actionStatus[linkIndex] == "download")
                {
                    MsBaseControlHelper.DrawText(gControl, string.Format("Doanloading: {0}%", downloadBarValue), MsFont.Font75,
                       Color.FromArgb(90, 90, 90), 0, LabelTextWrapType.SplitByWord,
                       new Point(actionBounds[linkIndex].X, actionBounds[linkIndex].Y),
                       new Size(FixedBounds.Width, FixedBounds.Height), offsetInControl);
                }

            }
        }

        /// <summary>
        /// In the "check" state the spinner is a square with sides equal to the button height,
        /// flush with the button's right edge. In "download", a bar fills the lower half of the
        /// rectangle.
        /// </summary>
        private void DrawActions(Graphics gCanvas)
        {
            for (int linkIndex = 0; linkIndex < renderInfo.HyperLinks.Count; linkIndex++)
            {
                if (actionStatus[linkIndex] == "button")
                {
                    MsBaseControlHelper.DrawRectangle(gCanvas, Color.FromArgb(116, 181, 72), Color.FromArgb(89, 140, 57), 1, 0,
                        actionBounds[linkIndex]);
                }
                else if (actionStatus[linkIndex] == "check")
                {
                    MsBaseControlHelper.DrawLoadingCircle(gCanvas, 5, 8, checkShadeColors, 2, new Rectangle(
                        actionBounds[linkIndex].Right - actionBounds[linkIndex].Height, actionBounds[linkIndex].Y, actionBounds[linkIndex].Height,
                        actionBounds[linkIndex].Height));

                }
                else if (actionStatus[linkIndex] == "download")
                {
                    Point barLocation = new Point(actionBounds[linkIndex].X, actionBounds[linkIndex].Y + actionBounds[linkIndex].Height / 2);
                    MsBaseControlHelper.DrawRectangle(gCanvas, Color.Transparent, Color.FromArgb(89, 140, 57), 1, 0,
                             new Rectangle(barLocation, new Size(actionBounds[linkIndex].Width,
                        actionBounds[linkIndex].Height / 2)));
                    // The fill width uses integer math. Example: a 110 px button at 65% gives 110
                    // * 65 / 100 = 71 px.
                    MsBaseControlHelper.DrawRectangle(gCanvas, Color.FromArgb(116, 181, 72), Color.FromArgb(89, 140, 57), 1, 0,
                             new Rectangle(barLocation, new Size(actionBounds[linkIndex].Width * downloadBarValue / 100, actionBounds[linkIndex].Height / 2)));
                }

            }
        }

        private void DrawDescription(Graphics gControl, Point offsetInControl)
        {
            // The wrap width runs from the description's x to the row's right edge, so the text
            // stays to the right of the picture.
            MsBaseControlHelper.DrawText(gControl, description, MsFont.Font95, Color.FromArgb(90, 90, 90), 3, LabelTextWrapType.SplitByWord,
                descriptionLocation, new Size(FixedBounds.Width - descriptionLocation.X, FixedBounds.Height), offsetInControl);
        }

        /// <summary>
        /// Blue hover colors, with a stronger shade when the row is selected.
        /// </summary>
        protected override void OnHovering(EventArgs e)
        {
            if (selected)
            {
                itemBackColor = Color.FromArgb(50, 38, 160, 218);
                itemBorderColor = Color.FromArgb(38, 160, 218);
            }
            else
            {
                itemBackColor = Color.FromArgb(50, 112, 192, 231);
                itemBorderColor = Color.FromArgb(112, 192, 231);
            }

            base.OnHovering(e);
        }

        /// <summary>
        /// Restores the resting colors for the current selection, matching the ones the
        /// ItemSelected setter uses.
        /// </summary>
        protected override void OnHovered(EventArgs e)
        {
            if (selected)
            {
                itemBackColor = Color.FromArgb(50, 218, 218, 218);
                itemBorderColor = Color.FromArgb(218, 218, 218);
            }
            else
            {
                itemBackColor = Color.Transparent;
                itemBorderColor = Color.Transparent;
            }
            base.OnHovered(e);
        }

        protected override void OnClick(EventArgs e)
        {
            // Sets the field directly rather than the ItemSelected property, so the setter's
            // immediate Invalidate and Update are not called here.
            selected = true;
            itemBackColor = Color.FromArgb(50, 218, 218, 218);
            itemBorderColor = Color.FromArgb(218, 218, 218);

            MouseEventArgs mouseArgs = e as MouseEventArgs;
            // Every action rectangle that contains the click point gets ClickLink. Given the 10 px
            // gaps between rectangles, at most one matches.
            for (int linkIndex = 0; linkIndex < actionBounds.Count; linkIndex++)
            {
                if (actionBounds[linkIndex].Contains(mouseArgs.Location))
                {
                    ClickLink(linkIndex);
                }
            }

            base.OnClick(e);
        }

        /// <summary>
        /// Shows the hand cursor only over buttons in the "button" state. Busy buttons in "check"
        /// or "download" keep the default cursor.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            bool buttonMouseEnter = false;
            for (int linkIndex = 0; linkIndex < actionBounds.Count; linkIndex++)
            {
                if (actionStatus[linkIndex] == "button")
                {
                    if (actionBounds[linkIndex].Contains(e.Location))
                    {
                        buttonMouseEnter = true;
                        break;
                    }
                }
            }

            if (buttonMouseEnter)
            {
                Cursor = Cursors.Hand;
            }
            else
            {
                Cursor = Cursors.Default;
            }

            base.OnMouseMove(e);
        }

        /// <summary>
        /// Ignores clicks on a button that is already checking or downloading. Link texts other
        /// than the two launch captions are opened through GlobalSettings.
        /// </summary>
        private void ClickLink(int linkIndex)
        {
            if (actionStatus[linkIndex] != "button")
            {
                return;
            }

            HyperLink hyperLink = renderInfo.HyperLinks[linkIndex];
            if (hyperLink.Text == "Launch Sample" || hyperLink.Text == "Launch Template")
            {
                Cursor = Cursors.Default;

                string dir = slmDownload.GetOrCreateSampleDirectory(renderInfo.Title);
                List<string> localZips = slmDownload.GetLocalZipFilesPath(dir);
                SampleLaunchType launchType = slmDownload.GetSampleLaunchType(hyperLink.Herf);
                // Layout read back by RequestZipVersionCallback: [0] link index, [1] sample
                // directory, [2] local zip paths, [3] launch type, [4] whether any local zip
                // exists.
                object[] arg = new object[] { linkIndex, dir, localZips, launchType, false };

                if (localZips.Count > 0)
                {
                    arg[4] = true;
                }

                SetActionStatus(linkIndex, "check");

                if (launchType == SampleLaunchType.Wiki)
                {
                    // Both lookups report back through RequestZipVersionCallback with the same arg
                    // array and a timeout argument of 60000.
                    slmDownload.BeginRequestLatestVersionDownloadUrlFromWiki(hyperLink.Herf, 60000, arg, RequestZipVersionCallback);
                }
                else if (launchType == SampleLaunchType.Github)
                {
                    slmDownload.BeginRequestLatestVersionSHAFromGithub(hyperLink.Herf, 60000, arg, RequestZipVersionCallback);
                }
            }
            else
            {
                GlobalSettings.Instance.OpenLink(hyperLink.Herf);
            }
        }

        /// <summary>
        /// Gets the remote version info for a launch button, then either launches an existing local
        /// zip or starts a download. For Wiki, downloadInfo is itself the download URL. For Github,
        /// downloadInfo only decides the local file name, and the download uses the hyperlink
        /// address.
        /// </summary>
        private void RequestZipVersionCallback(object arg, string downloadInfo, Exception error)
        {
            object[] args = arg as object[];
            int linkIndex = (int)args[0];
            string dir = args[1].ToString();
            List<string> localZips = args[2] as List<string>;
            SampleLaunchType launchType = (SampleLaunchType)args[3];
            bool hasDownload = (bool)args[4];

            HyperLink hyperLink = renderInfo.HyperLinks[linkIndex];

            if (error != null)
            {
                RequestFail(linkIndex, hyperLink.Herf, error);
                return;
            }

            string saveFilePath = string.Empty;
            string downloadUrl = string.Empty;
            if (launchType == SampleLaunchType.Wiki)
            {
                saveFilePath = slmDownload.GetSampleFilePathFromWiki(downloadInfo, dir);
                downloadUrl = downloadInfo;
            }
            else if (launchType == SampleLaunchType.Github)
            {
                saveFilePath = slmDownload.GetSampleFilePathFromGithub(downloadInfo, dir);
                downloadUrl = hyperLink.Herf;
            }

            if (hasDownload)
            {
                // Zips are matched on file name only. Example: local "C:\s\a.zip" and "C:\s\b.zip"
                // match a save path ending in "b.zip", so the existing file is launched without
                // extracting it again.
                if (localZips.Select(f => Path.GetFileName(f)).Contains(Path.GetFileName(saveFilePath)))
                {
                    LaunchZip(linkIndex, saveFilePath, dir, false);
                    return;
                }
            }

            SetActionStatus(linkIndex, "download");
            // The download is started through Invoke, so the WebClient is created on the UI
            // thread.
            Invoke(new Action(() =>
            {
                object[] downloadArg = new object[3] { linkIndex, dir, saveFilePath };
                DownloadZip(downloadUrl, saveFilePath, downloadArg, (arg1, successful) =>
                {
                    DownloadCompleteCallback(arg1, successful);
                });
            }));
        }

        /// <summary>
        /// Timeouts are not logged, but every failure is shown to the user in a warning box, and
        /// the button returns to the "button" state afterwards.
        /// </summary>
        private void RequestFail(int linkIndex, string herf, Exception ex)
        {
            string failMessage = string.Format("Check online template or sample version Error. Download url is{0}\r\n{1}", herf, ex.Message);
            if (!(ex is WebException) || (ex as WebException).Status != WebExceptionStatus.Timeout)
            {
                Logger.Error(failMessage);
            }

            Action setFailMessage = () =>
              {
                  MsMessageBox bx = new MsMessageBox();
                  bx.Show(failMessage, "Warning", MsMessageBoxButtons.OK, MsMessageBoxIcons.Warning, GlobalSettings.Instance.MainForm);
              };

            if (InvokeRequired)
            {
                Invoke(setFailMessage);
            }
            else
            {
                setFailMessage();
            }

            SetActionStatus(linkIndex, "button");
        }

        /// <summary>
        /// reExtract is true after a fresh download and false when a matching local zip is reused.
        /// The error callback logs the error and shows its message box on the UI thread. The button
        /// is reset to "button" right after LaunchCodeSample returns.
        /// </summary>
        private void LaunchZip(int linkIndex, string saveFilePath, string dir, bool reExtract)
        {
            slmDownload.LaunchCodeSample(saveFilePath, dir, reExtract, (error) =>
            {
                Logger.Error(error.ToString());

                Action setExtractErrorMessage = () =>
                {
                    MsMessageBox bx = new MsMessageBox();
                    bx.Show("Downloaded zip file cannot be extract.", GlobalSettings.Instance.MainForm);
                };

                if (InvokeRequired)
                {
                    Invoke(setExtractErrorMessage);
                }
                else
                {
                    setExtractErrorMessage();
                }
            });
            SetActionStatus(linkIndex, "button");
        }

        /// <summary>
        /// Runs on the UI thread, using Invoke when called from another thread, because it changes
        /// timers and fields the painting code reads. "check" creates fresh spinner colors and
        /// starts the shared timer; "download" stops the timer and resets the bar to 0; "button"
        /// stops the timer.
        /// </summary>
        private void SetActionStatus(int linkIndex, string status)
        {
            Action moveButton = () =>
            {
                if (status == "button")
                {
                    checkLoadingTimer.Stop();
                    actionStatus[linkIndex] = "button";
                }
                else if (status == "check")
                {
                    checkShadeColors = GetShadeColors(ColorTranslator.FromHtml("#04AEDA"), 10);
                    actionStatus[linkIndex] = "check";
                    checkLoadingTimer.Start();
                }
                else if (status == "download")
                {
                    checkLoadingTimer.Stop();
                    downloadBarValue = 0;
                    actionStatus[linkIndex] = "download";
                }

                Invalidate();
            };

            if (InvokeRequired)
            {
                Invoke(moveButton);
            }
            else
            {
                moveButton();
            }
        }

        /// <summary>
        /// Returns without starting a download or calling the callback when the control has no
        /// parent. Otherwise, progress events update the shared bar value, and completion sets it
        /// to 100 before reporting whether e.Error was null.
        /// </summary>
        private void DownloadZip(string url, string saveFilePath, object args, Action<object, bool> callback)
        {
            if (Parent == null)
            {
                return;
            }

            downloadBarValue = 0;
            Invalidate();
            using (WebClient client = new WebClient())
            {
                client.DownloadProgressChanged += (sender, e) =>
                {
                    downloadBarValue = e.ProgressPercentage;
                    Invalidate();
                };
                client.DownloadFileCompleted += (sender, e) =>
                {
                    downloadBarValue = 100;
                    Invalidate();
                    callback(args, e.Error == null);
                };

                try
                {
                    // A file already at the target path has its attributes cleared before it is
                    // deleted, so a read-only copy does not block the delete.
                    if (File.Exists(saveFilePath))
                    {
                        File.SetAttributes(saveFilePath, FileAttributes.Normal);
                        File.Delete(saveFilePath);
                    }

                    client.DownloadFileAsync(new Uri(url), saveFilePath);
                }
                catch
                {
                    // A failure before the download starts goes through the same callback as a
                    // failed download, with the bar set to 100.
                    downloadBarValue = 100;
                    Invalidate();
                    callback(args, false);
                }
            }
        }

        /// <summary>
        /// The args are [link index, directory, save path] as built in RequestZipVersionCallback.
        /// On success the fresh zip is launched with re-extraction. On failure a warning names the
        /// link address and the button is restored.
        /// </summary>
        private void DownloadCompleteCallback(object arg, bool successful)
        {
            object[] args = arg as object[];
            int linkIndex = (int)args[0];
            string dir = args[1].ToString();
            string saveFilePath = args[2].ToString();

            if (successful)
            {
                LaunchZip(linkIndex, saveFilePath, dir, true);
            }
            else
            {
                MsMessageBox bx = new MsMessageBox();
                bx.Show(string.Format("Download sample error. Download url is{0}", renderInfo.HyperLinks[linkIndex].Herf),
                    "Warning", MsMessageBoxButtons.OK, MsMessageBoxIcons.Warning, GlobalSettings.Instance.MainForm);
                SetActionStatus(linkIndex, "button");
            }
        }
    }
}
