/*
 * Builds a vertical list of product-related entries, each a fixed-height ListViewItem made of
 * drawn elements: a full-row selection button, a framed thumbnail, a title, a row of action
 * buttons and a description. AddComponent creates one entry per ProductRelatedListItem and stores
 * the thumbnail's URL and file name in the image element's Info. BeginLoadResources later reads
 * those values back, so it must run after the entries are added. Each action button keeps its
 * label, link and launch-progress elements in its own Info dictionary; the launch methods read and
 * write that dictionary as they move a row through checking, downloading and launching. Other
 * links open in the system's default handler when they are absolute http or https URLs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    /// <summary>
    /// Holds the rows as child controls; the per-row elements are reached through GetElements by
    /// name or through each action button's Info entries.
    /// </summary>
    internal class ListViewContent : UserControl
    {
        #region Private Fields

        /// <summary>
        /// Used with relatedPartName as part of the image cache key, and passed to the sample
        /// launch manager to pick the sample directory.
        /// </summary>
        private string productName;
        private string relatedPartName;
        /// <summary>
        /// Shared cache that BeginLoadResources reads thumbnails from and writes newly loaded
        /// thumbnails to.
        /// </summary>
        private FileDataCache dataCache;
        /// <summary>
        /// Created once in the constructor and used for every row's sample lookups, downloads paths
        /// and launches.
        /// </summary>
        private SampleLaunchManager sampleLaunchManager;

        #endregion Private Fields

        #region Public Methods

        /// <summary>
        /// Fills each row's thumbnail: a cache hit is applied immediately, while a miss starts an
        /// asynchronous load whose result is cached only if it succeeds.
        /// </summary>
        public void BeginLoadResources()
        {
            // Cast requires every child control to be a ListViewItem; any other child makes the
            // enumeration throw InvalidCastException.
            foreach (ListViewItem item in Controls.Cast<ListViewItem>())
            {
                // First throws if a row has no element named "lviImage"; every row built by
                // AddComponent has exactly one.
                ListViewImage lviImage = item.GetElements("lviImage").First() as ListViewImage;
                Image newImage = null;
                // Both keys are written by AddComponent; ToString on a missing or null entry would
                // throw, so rows must come from AddComponent.
                string url = lviImage.Info["imageUrl"].ToString();
                string imageFileName = lviImage.Info["imageName"].ToString();
                // The cache is looked up by product, related part and image file name, so rows
                // whose titles produce the same file name share one cached image.
                if (dataCache.TryGetImage(productName, relatedPartName, imageFileName, out newImage))
                {
                    lviImage.Image = newImage;
                }
                else
                {
                    // The completion callback receives only a success flag, and the loaded picture
                    // is read back from lviImage.Image.
                    lviImage.BeginLoadImage(url, (bool successful) =>
                    {
                        if (successful)
                        {
                            dataCache.SaveImageIfNeeded(productName, relatedPartName, imageFileName, lviImage.Image);
                        }
                    });
                }
            }
        }

        #endregion Public Methods

        #region Public Constructors

        /// <summary>
        /// Enables user painting with double buffering and a transparent background so the parent's
        /// background shows through behind the rows.
        /// </summary>
        public ListViewContent(string productName, string relatedPartName, FileDataCache dataCache)
        {
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.CacheText, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.Opaque, false);
            BackColor = Color.Transparent;

            this.productName = productName;
            this.relatedPartName = relatedPartName;
            this.dataCache = dataCache;
            sampleLaunchManager = new SampleLaunchManager();
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Add new item into list.
        /// </summary>
        public Control AddComponent(ProductRelatedListItem subPartItem)
        {
            // Every row is 165 pixels high; the description's height below is computed so that it
            // ends exactly at this bottom edge.
            ListViewItem lviItem = new ListViewItem();
            lviItem.BackColor = Color.Transparent;
            lviItem.Height = 165;
            lviItem.Dock = DockStyle.Top;
            Controls.Add(lviItem);

            // Full-row background button that draws the hover and selection highlight; it sits at
            // ZIndex 0 beneath all other elements of the row.
            ListViewButton lvbBase = new ListViewButton();
            lvbBase.Name = "lvbBase";
            lvbBase.DefaultColor = Color.Transparent;
            lvbBase.DefaultBorderColor = Color.Transparent;
            lvbBase.DefaultBorderSize = 1;
            lvbBase.DefaultRoundRadius = 0;
            lvbBase.SelectColor = Color.FromArgb(50, 218, 218, 218);
            lvbBase.SelectBorderColor = Color.FromArgb(218, 218, 218);
            lvbBase.SelectBorderSize = 1;
            lvbBase.SelectRoundRadius = 0;
            lvbBase.HoverColor = Color.FromArgb(50, 112, 192, 231);
            lvbBase.HoverBorderColor = Color.FromArgb(112, 192, 231);
            lvbBase.HoverBorderSize = 1;
            lvbBase.HoverRoundRadius = 0;
            lvbBase.SelectHoverColor = Color.FromArgb(50, 38, 160, 218);
            lvbBase.SelectHoverBorderColor = Color.FromArgb(38, 160, 218);
            lvbBase.SelectHoverBorderSize = 1;
            lvbBase.SelectHoverRoundRadius = 0;
            lvbBase.Location = new Point(0, 0);
            // Sized to the row and anchored left and right, so it stretches horizontally when the
            // row is resized.
            lvbBase.Size = new Size(lviItem.Width, lviItem.Height);
            lvbBase.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            lvbBase.ZIndex = 0;
            // Hover is exclusive across rows: this button sets its own flag and clears RenderHover
            // on the base button of every other row reached through Parent.Parent.
            lvbBase.Hovering += (sender, e) =>
            {
                (sender as ListViewButton).RenderHover = true;
                foreach (ListViewItem item in (sender as ListViewButton).Parent.Parent.Controls.Cast<Control>().Select(c => c as ListViewItem))
                {
                    ListViewButton tempLvbBase = item.GetElements("lvbBase").First() as ListViewButton;
                    if (tempLvbBase != (sender as ListViewButton))
                    {
                        tempLvbBase.RenderHover = false;
                    }
                }
            };
            lvbBase.Hovered += (sender, e) =>
            {
                (sender as ListViewButton).RenderHover = false;
            };
            // Selection works the same way as hover: clicking a row selects it and deselects the
            // base button of every other row.
            lvbBase.Click += (sender, e) =>
            {
                (sender as ListViewButton).RenderSelect = true;
                foreach (ListViewItem item in (sender as ListViewButton).Parent.Parent.Controls.Cast<Control>().Select(c => c as ListViewItem))
                {
                    ListViewButton tempLvbBase = item.GetElements("lvbBase").First() as ListViewButton;
                    if (tempLvbBase != (sender as ListViewButton))
                    {
                        tempLvbBase.RenderSelect = false;
                    }
                }
            };
            lviItem.AddElement(lvbBase);

            // Frame drawn around the thumbnail, from (6,10) to (176,155); the image below sits
            // inside it from (7,20) to (175,145), leaving a 1-pixel horizontal inset and 10-pixel
            // bands above and below.
            ListViewShape lvrsImageBorder = new ListViewShape();
            lvrsImageBorder.Name = "lvrsImageBorder";
            lvrsImageBorder.Color = Color.Transparent;
            lvrsImageBorder.BorderColor = Color.FromArgb(218, 218, 218);
            lvrsImageBorder.BorderSize = 1;
            lvrsImageBorder.RoundRadius = 0;
            lvrsImageBorder.Location = new Point(6, 10);
            lvrsImageBorder.Size = new Size(170, 145);
            lvrsImageBorder.ZIndex = 1;
            lviItem.AddElement(lvrsImageBorder);

            // The spoke, radius and interval settings configure the loading animation this element
            // shows while BeginLoadImage is in progress.
            ListViewImage lviImage = new ListViewImage();
            lviImage.Name = "lviImage";
            lviImage.SpokeColor = Color.FromArgb(4, 174, 218);
            lviImage.InnerRadius = 15;
            lviImage.OuterRadius = 16;
            lviImage.LoadingInteraval = 100;
            lviImage.SpokeCount = 10;
            lviImage.SpokeWidth = 5;
            lviImage.Location = new Point(7, 20);
            lviImage.Size = new Size(168, 125);
            lviImage.ZIndex = 2;
            lviItem.AddElement(lviImage);
            lviImage.Info["imageUrl"] = subPartItem.AwasomePicture.Original;//store the image url
            // The cached file name is the title plus ".png", so a title "Routing" is stored as
            // "Routing.png".
            lviImage.Info["imageName"] = subPartItem.Title + ".png" ;

            ListViewText lvtTitle = new ListViewText();
            lvtTitle.Name = "lvtTitle";
            lvtTitle.Color = Color.FromArgb(90, 90, 90);
            lvtTitle.Font = Fonts.Font14;
            lvtTitle.Text = subPartItem.Title;
            lvtTitle.Location = new Point(196, 10);
            lvtTitle.ZIndex = 1;
            lviItem.AddElement(lvtTitle);

            // The action row starts 10 pixels below the title text; for example a title at top 10
            // whose text is 22 pixels high puts the buttons at Y = 42.
            Point actionLocation = new Point(lvtTitle.Location.X, (int)(lvtTitle.Bounds.Top + lvtTitle.GetTextSize().Height + 10));
            // Tracks the bottom of the action row for placing the description; with no hyperlinks
            // it stays at the action row's top Y.
            int maxBottom = actionLocation.Y;
            // Each hyperlink becomes a label drawn over a green button, laid out left to right in
            // one row.
            foreach (HyperLink hyperLink in subPartItem.HyperLinks)
            {
                ListViewText lvtAction = new ListViewText();
                lvtAction.Name = "lvtAction";
                lvtAction.Color = Color.FromArgb(255, 255, 255);
                lvtAction.Font = Fonts.Font95;
                lvtAction.Text = hyperLink.Text;
                // The label is inset 18 pixels from the left and 6 from the top; the button below
                // is 30 wider and 12 taller than the text, e.g. text 80×15 gives a 110×27 button
                // with 12 pixels of margin on the right and 6 below.
                lvtAction.Location = new Point(actionLocation.X + 18, actionLocation.Y + 6);
                lvtAction.ZIndex = 2;
                lviItem.AddElement(lvtAction);

                ListViewButton lvbAction = new ListViewButton();
                lvbAction.Name = "lvbAction";
                lvbAction.DefaultColor = Color.FromArgb(116, 181, 72);
                lvbAction.DefaultBorderColor = Color.FromArgb(89, 140, 57);
                lvbAction.DefaultBorderSize = 1;
                lvbAction.DefaultRoundRadius = 0;
                lvbAction.Location = new Point(actionLocation.X, actionLocation.Y);
                lvbAction.Size = new Size(lvtAction.GetTextSize().Width + 30, lvtAction.GetTextSize().Height + 12);
                lvbAction.ZIndex = 1;
                lvbAction.Hovering += (sender, e) =>
                {
                    // The hand cursor appears only while the button is displayed;
                    // BeginLaunchSample hides it during checking and downloading.
                    if ((sender as ListViewButton).Display)
                    {
                        lviItem.Cursor = Cursors.Hand;
                    }
                };
                lvbAction.Hovered += (sender, e) =>
                {
                    lviItem.Cursor = Cursors.Default;
                };
                // The action is chosen by the label's exact text: "Launch Sample" starts a launch
                // at once, "Launch Template" first asks for confirmation, and any other label
                // opens herf.
                lvbAction.Click += (sender, e) =>
                {
                    lviItem.Cursor = Cursors.Default;
                    ListViewButton lvb = sender as ListViewButton;
                    // The Info entries read here are added at the end of the loop iteration; they
                    // are always present by the time a click can happen.
                    ListViewText tempLvtAction = lvb.Info["lvtAction"] as ListViewText;
                    string action = lvb.Info["herf"].ToString();
                    if (tempLvtAction.Text == "Launch Sample")
                    {
                        BeginLaunchSample(lvb);
                    }
                    else if (tempLvtAction.Text == "Launch Template")
                    {
                        if (ComfirmLaunchTemplate())
                        {
                            BeginLaunchSample(lvb);
                        }
                    }
                    else if (!string.IsNullOrEmpty(action))
                    {
                        Uri actionUri;
                        // Only absolute http or https URIs are opened; any other scheme or an
                        // unparseable value is ignored without a message.
                        if (Uri.TryCreate(action, UriKind.Absolute, out actionUri)
                            && (actionUri.Scheme == Uri.UriSchemeHttp || actionUri.Scheme == Uri.UriSchemeHttps))
                        {
                            System.Diagnostics.Process.Start(actionUri.AbsoluteUri);
                        }
                    }
                };
                lviItem.AddElement(lvbAction);

                // The checking label, spinner and progress bar exist only for launch links; for
                // other links these stay null and are stored as null in Info, which is safe
                // because only launch labels reach BeginLaunchSample.
                ListViewText lvtCheck = null;
                ListViewImage lviCheck = null;
                ListViewProgressBar lvpbAction = null;
                // Uses the same exact strings as the click handler, so a launch label always has
                // its progress elements.
                if (hyperLink.Text == "Launch Sample" || hyperLink.Text == "Launch Template")
                {
                    lvtCheck = new ListViewText();
                    lvtCheck.Name = "lvtCheck";
                    lvtCheck.Color = Color.FromArgb(90, 90, 90);
                    lvtCheck.Font = Fonts.ConvertFont(7.5f);
                    lvtCheck.Text = "Checking for updates";
                    // Shown in place of the hidden button while the latest version is being
                    // requested.
                    lvtCheck.Location = new Point(actionLocation.X, actionLocation.Y + 6);
                    lvtCheck.ZIndex = 1;
                    lvtCheck.Display = false;
                    lviItem.AddElement(lvtCheck);

                    lviCheck = new ListViewImage();
                    lviCheck.Name = "lviCheck";
                    lviCheck.SpokeColor = Color.FromArgb(4, 174, 218);
                    lviCheck.InnerRadius = 5;
                    lviCheck.OuterRadius = 8;
                    lviCheck.LoadingInteraval = 100;
                    lviCheck.SpokeCount = 8;
                    lviCheck.SpokeWidth = 2;
                    // Placed just right of the "Checking for updates" text and sized as a square
                    // with the button's height.
                    lviCheck.Location = new Point(lvtCheck.Location.X + lvtCheck.GetTextSize().Width, lvbAction.Bounds.Y);
                    lviCheck.Size = new Size(lvbAction.Bounds.Height, lvbAction.Bounds.Height);
                    lviCheck.ZIndex = 1;
                    lviCheck.Display = false;
                    lviItem.AddElement(lviCheck);

                    lvpbAction = new ListViewProgressBar();
                    lvpbAction.Name = "lvpbAction";
                    lvpbAction.ShowText = true;
                    lvpbAction.Description = "Downloading:";
                    lvpbAction.Font = Fonts.Font8;
                    lvpbAction.TextColor = Color.FromArgb(90, 90, 90);
                    lvpbAction.BarColor = Color.FromArgb(116, 181, 72);
                    lvpbAction.BarBorderColor = Color.FromArgb(89, 140, 57);
                    lvpbAction.BarBorderSize = 1;
                    lvpbAction.BarRoundRadius = 0;
                    // Starts 6 pixels lower and is 6 pixels shorter than the button, so its bottom
                    // edge lines up with the button's bottom.
                    lvpbAction.Location = new Point(actionLocation.X, actionLocation.Y + 6);
                    lvpbAction.Size = new Size(lvbAction.Bounds.Width, lvbAction.Bounds.Height - 6);
                    lvpbAction.ZIndex = 1;
                    lvpbAction.Display = false;
                    lviItem.AddElement(lvpbAction);
                }

                // The next button starts 10 pixels right of this one; maxBottom takes this
                // button's bottom, so the last button's height decides where the description
                // starts.
                actionLocation = new Point(lvbAction.Bounds.Right + 10, actionLocation.Y);
                maxBottom = lvbAction.Bounds.Bottom;
                // Info.Add throws on a duplicate key; each button is new, so each key is added
                // once here, while the launch methods later set saveFilePath, parentDirectory and
                // reExtractZip through the indexer.
                lvbAction.Info.Add("herf", hyperLink.Herf);
                lvbAction.Info.Add("title", subPartItem.Title);
                lvbAction.Info.Add("lvtAction", lvtAction);
                lvbAction.Info.Add("lvpbAction", lvpbAction);
                lvbAction.Info.Add("lvtCheck", lvtCheck);
                lvbAction.Info.Add("lviCheck", lviCheck);
            }

            ListViewText lvtDescription = new ListViewText();
            lvtDescription.Name = "lvtDescription";
            lvtDescription.Color = Color.FromArgb(90, 90, 90);
            lvtDescription.Font = Fonts.Font95;
            lvtDescription.AutoSize = false;
            lvtDescription.LineSpacing = 3;
            // Line breaks are removed rather than turned into spaces, so "first\nsecond" becomes
            // "firstsecond".
            lvtDescription.Text = subPartItem.Description.Replace("\n", string.Empty).Replace("\r", string.Empty).Trim();
            // Starts 10 pixels under the action row; with maxBottom = 69 the text begins at Y = 79
            // and its height 165 − 69 − 10 = 86 ends at the row's bottom.
            lvtDescription.Location = new Point(lvtTitle.Location.X, maxBottom + 10);
            // The width leaves 210 pixels for the thumbnail area and margins, and the left-right
            // anchor keeps the text tracking the row's width.
            lvtDescription.Size = new Size(lviItem.Width - 210, lviItem.Height - maxBottom - 10);
            lvtDescription.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            lviItem.AddElement(lvtDescription);

            return lviItem;
        }

        /// <summary>
        /// Disposes the rows added by AddComponent before the base control releases its own
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (var item in Controls)
                {
                    (item as Control).Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion Public Methods
        #region Private Methods
        /// <summary>
        /// Queries the installation status for the current user and the selected product's id and
        /// version; only NotInstalled asks the user, and every other status allows the launch.
        /// </summary>
        private bool ComfirmLaunchTemplate()
        {
            var result = MapSuiteFileLicenseActivator.Installer.GetProductInstallationStatus(ProductCenter.GlobalSettings.Instance.User
                , ProductCenter.GlobalSettings.Instance.SelectedProduct.Id
                , ProductCenter.GlobalSettings.Instance.SelectedProduct.Version);

            //some one not start trial version yet.
            if (result.Status == MapSuiteFileLicenseActivator.ProductInstallationStatus.NotInstalled)
            {
                MsMessageBox dlgMsg = new MsMessageBox();
                // Returns true only when the user answers Yes.
                return dlgMsg.Show("You haven't started evaluation, do you still want to continue ?", "Confirmation", MsMessageBoxButtons.YesNo, MsMessageBoxIcons.Information, ProductCenter.GlobalSettings.Instance.MainForm) == DialogResult.Yes;
            }

            return true;
        }

        /// <summary>
        /// Handles a failed version request: logs it unless it is a web timeout, then on the UI
        /// thread shows the error and returns the row from the checking state to its button.
        /// </summary>
        private void RequestFailCallBack(string herf, Exception ex, ListViewButton lvbAction)
        {
            string failMessage = string.Format("Check online template or sample version Error. Download url is{0}\r\n{1}", herf, ex.Message);
            if (!(ex is System.Net.WebException && (ex as System.Net.WebException).Status == System.Net.WebExceptionStatus.Timeout))
            {
                Logger.Error(failMessage);
            }

            // Invoke is used because the request callback can arrive off the UI thread; the
            // progress bar is not touched since it only appears after a successful request.
            this.Invoke(new Action(() =>
            {
                MsMessageBox dlgMsg = new MsMessageBox();
                dlgMsg.Show(failMessage, "Warning", MsMessageBoxButtons.OK, MsMessageBoxIcons.Warning, ProductCenter.GlobalSettings.Instance.MainForm);

                ListViewImage lviCheck = lvbAction.Info["lviCheck"] as ListViewImage;
                (lvbAction.Info["lvtCheck"] as ListViewText).Display = false;
                lviCheck.Display = false;
                lviCheck.RenderLoading = false;
                lvbAction.Display = true;
                (lvbAction.Info["lvtAction"] as ListViewText).Display = true;
            }));
        }

        /// <summary>
        /// Logs the full exception text and shows the extraction error on the UI thread through
        /// Invoke.
        /// </summary>
        private void LaunchFailCallBack(Exception ex)
        {
            Logger.Error(ex.ToString());
            this.Invoke(new Action(() =>
            {
                MsMessageBox dlgMsg = new MsMessageBox();
                dlgMsg.Show("Downloaded zip file cannot be extract.", ProductCenter.GlobalSettings.Instance.MainForm);
            }));
        }

        /// <summary>
        /// Launches the sample using the path, directory and re-extract flag that BeginLaunchSample
        /// stored in the button's Info, then hides the checking and progress elements and shows the
        /// button again.
        /// </summary>
        private void DownloadCompleteCallBack(ListViewButton lvbAction)
        {
            ListViewText tempLvtAction = lvbAction.Info["lvtAction"] as ListViewText;
            ListViewProgressBar tempLvpbAction = lvbAction.Info["lvpbAction"] as ListViewProgressBar;
            ListViewText tempCheck = lvbAction.Info["lvtCheck"] as ListViewText;
            ListViewImage tempLviCheck = lvbAction.Info["lviCheck"] as ListViewImage;
            // These entries must already be set; ToString or the bool unboxing below throws if any
            // is missing.
            string saveFilePath = lvbAction.Info["saveFilePath"].ToString();
            string parentDirectory = lvbAction.Info["parentDirectory"].ToString();
            bool reExtractZip = (bool)lvbAction.Info["reExtractZip"];
            sampleLaunchManager.LaunchCodeSample(saveFilePath, parentDirectory, reExtractZip, LaunchFailCallBack);
            tempCheck.Display = false;
            tempLviCheck.Display = false;
            tempLviCheck.RenderLoading = false;
            tempLvpbAction.Display = false;
            lvbAction.Display = true;
            tempLvtAction.Display = true;
        }
        /// <summary>
        /// Hides the button and shows the checking spinner, resolves the sample directory and local
        /// zips, then asks for the latest version from the wiki or GitHub; the callback either
        /// reuses a matching local zip or downloads the latest one with the progress bar before
        /// launching.
        /// </summary>
        private void BeginLaunchSample(ListViewButton lvbAction)
        {
            ListViewText tempLvtAction = lvbAction.Info["lvtAction"] as ListViewText;
            ListViewProgressBar lvpbAction = lvbAction.Info["lvpbAction"] as ListViewProgressBar;
            ListViewText lvtCheck = lvbAction.Info["lvtCheck"] as ListViewText;
            ListViewImage lviCheck = lvbAction.Info["lviCheck"] as ListViewImage;
            string herf = lvbAction.Info["herf"].ToString();
            string title = lvbAction.Info["title"].ToString();
            tempLvtAction.Display = false;
            lvbAction.Display = false;
            lvtCheck.Display = true;
            lviCheck.Display = true;
            lviCheck.RenderLoading = true;
            // The version request times out after 60,000 milliseconds.
            int timeOut = 60 * 1000;
            string directory = sampleLaunchManager.GetOrCreateSampleDirectory(title, productName);
            List<string> localZipFilesPath = sampleLaunchManager.GetLocalZipFilesPath(directory);
            // Stored for DownloadCompleteCallBack, which passes it to LaunchCodeSample.
            lvbAction.Info["parentDirectory"] = directory;

            // Only the Wiki and Github launch types start a request in the branches below.
            SampleLaunchType lauchType = sampleLaunchManager.GetSampleLaunchType(herf);
            //if local has zip file download for last version request
            if (localZipFilesPath.Count > 0)
            {
                // Local zips exist, so the latest version's file name is compared with them before
                // anything is downloaded.
                Action<string, Exception> requestCallBack = new Action<string, Exception>((downloadInfo, ex) =>
                {
                    if (ex != null)
                    {
                        RequestFailCallBack(herf, ex, lvbAction);
                    }
                    else
                    {
                        string saveFilePath = string.Empty;
                        string downloadUrl = string.Empty;
                        if (lauchType == SampleLaunchType.Wiki)
                        {
                            //downloadInfo is the download url.
                            saveFilePath = sampleLaunchManager.GetSampleFilePathFromWiki(downloadInfo, directory);
                            downloadUrl = downloadInfo;
                        }
                        else if (lauchType == SampleLaunchType.Github)
                        {
                            //downloadInfo is the sha.
                            saveFilePath = sampleLaunchManager.GetSampleFilePathFromGithub(downloadInfo, directory);
                            // The save path comes from the returned sha while the download itself
                            // still uses herf, so a new sha gives a new file name.
                            downloadUrl = herf;
                        }

                        lvbAction.Info["saveFilePath"] = saveFilePath;
                        // Compares file names only, e.g. a local "…\abc123.zip" matches a latest
                        // save path ending in "abc123.zip".
                        bool latestVersionIsExist = localZipFilesPath.Select(f => Path.GetFileName(f)).Contains(Path.GetFileName(saveFilePath));
                        //user zip local
                        if (latestVersionIsExist)
                        {
                            // The matching zip is launched as-is without extracting it again, and
                            // no download or progress bar is involved.
                            lvbAction.Info["reExtractZip"] = false;
                            DownloadCompleteCallBack(lvbAction);
                        }
                        else
                        {
                            lvbAction.Info["reExtractZip"] = true;
                            // The request callback may run off the UI thread, so the element
                            // switch and the download start are marshalled with Invoke.
                            this.Invoke(new Action(() =>
                            {
                                lvtCheck.Display = false;
                                lviCheck.Display = false;
                                lviCheck.RenderLoading = false;
                                lvpbAction.Display = true;
                                lvpbAction.DownLoadFileAsync(downloadUrl, saveFilePath, (bool successful) =>
                                {
                                    if (successful)
                                    {
                                        //download complete
                                        DownloadCompleteCallBack(lvbAction);
                                    }
                                    else
                                    {
                                        // On a failed download the progress bar is replaced by the
                                        // button again; the checking elements were already hidden
                                        // before the download began.
                                        lvpbAction.Display = false;
                                        lvbAction.Display = true;
                                        tempLvtAction.Display = true;
                                        MsMessageBox dlgMsg = new MsMessageBox();
                                        dlgMsg.Show("Download sample error. " + string.Format("Download url is{0}", downloadUrl), "Warning", MsMessageBoxButtons.OK, MsMessageBoxIcons.Warning, ProductCenter.GlobalSettings.Instance.MainForm);
                                    }
                                });
                            }));
                        }
                    }
                });
                if (lauchType == SampleLaunchType.Wiki)
                {
                    sampleLaunchManager.BeginRequestLatestVersionDownloadUrlFromWiki(herf, timeOut, requestCallBack);
                }
                else if (lauchType == SampleLaunchType.Github)
                {
                    sampleLaunchManager.BeginRequestLatestVersionSHAFromGithub(herf, timeOut, requestCallBack);
                }
            }
            //local has no zip file
            else
            {
                // No local zip exists, so the latest version is always downloaded and extracted.
                Action<string, Exception> requestCallBack = new Action<string, Exception>((downloadInfo, ex) =>
                 {
                     if (ex != null)
                     {
                         RequestFailCallBack(herf, ex, lvbAction);
                     }
                     else
                     {
                         string saveFilePath = string.Empty;
                         string downloadUrl = string.Empty;
                         if (lauchType == SampleLaunchType.Wiki)
                         {
                             saveFilePath = sampleLaunchManager.GetSampleFilePathFromWiki(downloadInfo, directory);
                             downloadUrl = downloadInfo;
                         }
                         else if (lauchType == SampleLaunchType.Github)
                         {
                             saveFilePath = sampleLaunchManager.GetSampleFilePathFromGithub(downloadInfo, directory);
                             downloadUrl = herf;
                         }

                         lvbAction.Info["saveFilePath"] = saveFilePath;
                         // Always true here because the zip is newly downloaded.
                         lvbAction.Info["reExtractZip"] = true;
                         this.Invoke(new Action(() =>
                         {
                             lvtCheck.Display = false;
                             lviCheck.Display = false;
                             lviCheck.RenderLoading = false;
                             lvpbAction.Display = true;
                             lvpbAction.DownLoadFileAsync(downloadUrl, saveFilePath, (bool successful) =>
                             {
                                 if (successful)
                                 {
                                     //download complete
                                     DownloadCompleteCallBack(lvbAction);
                                 }
                                 else
                                 {
                                     lvpbAction.Display = false;
                                     lvbAction.Display = true;
                                     tempLvtAction.Display = true;
                                     MsMessageBox dlgMsg = new MsMessageBox();
                                     dlgMsg.Show("Download sample error. " + string.Format("Download url is{0}", downloadUrl), "Warning", MsMessageBoxButtons.OK, MsMessageBoxIcons.Warning, ProductCenter.GlobalSettings.Instance.MainForm);
                                 }
                             });
                         }));
                     }
                 });
                if (lauchType == SampleLaunchType.Wiki)
                {
                    sampleLaunchManager.BeginRequestLatestVersionDownloadUrlFromWiki(herf, timeOut, requestCallBack);
                }
                else if (lauchType == SampleLaunchType.Github)
                {
                    sampleLaunchManager.BeginRequestLatestVersionSHAFromGithub(herf, timeOut, requestCallBack);
                }
            }
        }
        #endregion
    }
}
