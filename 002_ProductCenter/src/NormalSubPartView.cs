/*
 * A user control that shows one product sub-part as a vertical stack of four transparent panels: a
 * title row with an optional link, a description with an optional image, a wrapping grid of
 * picture buttons, and an RSS view. Filling and measuring happen in two passes. The Draw methods,
 * run from ReloadElements on Load, fill each panel from the sub-part data and show or hide it.
 * ResetLocationAndHeight then places the visible panels top to bottom and sums their heights. When
 * the link's operation type is "Launch application", a click downloads a zip into the temp cache
 * folder, extracts it and opens the first executable it finds.
 */
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class NormalSubPartView : ProductRelatedSubPartView
    {
        #region Fields

        /// <summary>
        /// Size given to the description image and to each picture button; the picture grid also
        /// steps across by this width.
        /// </summary>
        private int asyncPictureBoxWidth;
        private int asyncPictureBoxHeight;
        private AsyncPictureBox asyncPictureBox;
        private AsyncProgressBar downloadProgressbar;
        /// <summary>
        /// Set to true only after the sub-part is a ProductRelatedNormalSubPart and all four Draw
        /// methods have run; the Load handler skips drawing once it is true.
        /// </summary>
        private bool reloaded;
        /// <summary>
        /// Passed to every picture control this view creates.
        /// </summary>
        private FileDataCache fileCache;
        private string productName;
        private MsAutoHeightPanel mspnTitle;
        private Label lbTitle;
        private MsLinkLabel msllbMoreDetail;
        private MsAutoHeightPanel mspnDescription;
        private MsWrapLabel descriptionLabel;
        private MsAutoHeightPanel mspnAwasomePictures;
        private MsAutoHeightPanel mspnRss;
        /// <summary>
        /// Combined with productName to form the subfolder of the temp cache folder where downloads
        /// and extracted files go.
        /// </summary>
        private string relatedPartName;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Sets paint styles only and creates no child panels, so the draw and layout methods need
        /// the other constructor.
        /// </summary>
        public NormalSubPartView()
        {
            // User painting with double buffering and a transparent back color lets the parent's
            // background show through the view.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.CacheText, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.Opaque, false);
            this.BackColor = Color.Transparent;
        }

        public NormalSubPartView(string productName, string relatedPartName, FileDataCache fileCache, ProductRelatedNormalSubPart subPart, int width)
            : base(subPart, width)
        {
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.CacheText, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.Opaque, false);
            this.BackColor = Color.Transparent;

            // Default picture size of 140 by 112, read later by the Draw methods.
            AsyncPictureBoxWidth = 140;
            AsyncPictureBoxHeight = 112;

            InitializeComponent();

            // The Draw methods read these values, and they run from Load after construction.
            this.fileCache = fileCache;
            this.productName = productName;
            this.relatedPartName = relatedPartName;
        }

        #endregion Constructors

        #region Properties

        public int AsyncPictureBoxWidth
        {
            get { return asyncPictureBoxWidth; }
            set { asyncPictureBoxWidth = value; }
        }

        public int AsyncPictureBoxHeight
        {
            get { return asyncPictureBoxHeight; }
            set { asyncPictureBoxHeight = value; }
        }

        public bool Reloaded
        {
            get { return reloaded; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Each ResetHeight step returns its panel's height, or zero when the panel is hidden, and
        /// the running Y puts the next panel directly below it. For example, a title returning 29
        /// and a description returning 112 put the picture panel at Y 141. The sum, truncated to
        /// int, becomes this control's height.
        /// </summary>
        public override int ResetLocationAndHeight(int startX, int startY, float verticalPadding)
        {
            this.Location = new Point(startX, startY);

            float drawnLocationX = 0;
            float drawnLocationY = 0;
            drawnLocationY += ResetHeightTitle(drawnLocationX, drawnLocationY);
            drawnLocationY += ResetHeightDescriptionLabel(drawnLocationX, drawnLocationY);
            drawnLocationY += ResetHeightAwasomeIcons(drawnLocationX, drawnLocationY);
            drawnLocationY += ResetHeightRss(drawnLocationX, drawnLocationY);

            return this.Height = (int)drawnLocationY;
        }

        private void NormalSubPartView_Load(object sender, System.EventArgs e)
        {
            if (!Reloaded)
            {
                ReloadElements();
            }
        }

        /// <summary>
        /// The flag is cleared first, so it stays false when the sub-part has the wrong type. Every
        /// Draw call gets origin 0,0 because the real positions are set later by
        /// ResetLocationAndHeight.
        /// </summary>
        private void ReloadElements()
        {
            reloaded = false;
            if (this.SubPart != null)
            {
                if ((this.SubPart as ProductRelatedNormalSubPart) != null)
                {
                    ProductRelatedNormalSubPart normalSubPart = this.SubPart as ProductRelatedNormalSubPart;
                    float drawingLocationX = 0;
                    float drawingLocationY = 0;
                    DrawTitle(normalSubPart, drawingLocationX, drawingLocationY);
                    DrawDescriptionLabel(normalSubPart, drawingLocationX, drawingLocationY);
                    DrawAwasomeIcons(normalSubPart, drawingLocationX, drawingLocationY);
                    DrawRss(normalSubPart, drawingLocationX, drawingLocationY);

                    reloaded = true;
                }
            }
        }

        private void NormalSubPartView_SizeChanged(object sender, System.EventArgs e)
        {
            ReloadElements();
        }

        /// <summary>
        /// The title label is shown only for non-empty title text, and the link only when
        /// MoreDetail exists. The title panel is shown when either of them is visible. The click
        /// handler is attached only for the exact operation type "Launch application".
        /// </summary>
        protected virtual void DrawTitle(ProductRelatedNormalSubPart normalSubPart, float locationX, float locationY)
        {
            if (!string.IsNullOrEmpty(normalSubPart.Title))
            {
                lbTitle.Visible = true;
                lbTitle.Text = normalSubPart.Title;
            }
            else
            {
                lbTitle.Visible = false;
            }

            if (normalSubPart.MoreDetail != null)
            {
                msllbMoreDetail.Visible = true;
                msllbMoreDetail.Text = normalSubPart.MoreDetail.Text;
                msllbMoreDetail.Herf = normalSubPart.MoreDetail.Herf;
                if (!string.IsNullOrEmpty(normalSubPart.MoreDetail.ClickOperationType) && normalSubPart.MoreDetail.ClickOperationType == "Launch application")
                {
                    this.msllbMoreDetail.ClickOperationType = normalSubPart.MoreDetail.ClickOperationType;
                    this.msllbMoreDetail.Click += MsllbMoreDetail_Click;
                }
            }
            else
            {
                msllbMoreDetail.Visible = false;
            }

            if (this.lbTitle.Visible || this.msllbMoreDetail.Visible)
            {
                mspnTitle.Visible = true;
                mspnTitle.BackColor = Color.Transparent;
            }
            else
            {
                mspnTitle.Visible = false;
            }
        }

        /// <summary>
        /// The local zip name is the last segment of the link, lowercased, with ".zip" added if it
        /// is missing. For example, ".../Tool.ZIP" becomes "tool.zip" and ".../viewer" becomes
        /// "viewer.zip". The file is stored under TempFilesCacheFolder/productName/relatedPartName.
        /// </summary>
        private void MsllbMoreDetail_Click(object sender, EventArgs e)
        {
            MsLinkLabel link = sender as MsLinkLabel;
            string relativeZipName = Path.GetFileName(link.Herf).ToLowerInvariant();
            if (!relativeZipName.EndsWith(".zip"))
            {
                relativeZipName += ".zip";
            }

            downloadProgressbar.Enabled = true;
            downloadProgressbar.Visible = true;
            downloadProgressbar.Instance.ProgressValue = 0;
            downloadProgressbar.SpeedInformationFormat = "Download: 0%";

            var localpath = Path.Combine(GlobalSettings.Instance.ProductCenterForm.TempFilesCacheFolder, productName, this.relatedPartName, relativeZipName);
            downloadProgressbar.DownloadUrl = link.Herf;
            downloadProgressbar.DownloadLocalPath = localpath;

            // Removing the handler before adding it keeps one subscription however many times the
            // link is clicked.
            downloadProgressbar.DownloadFileCompleted -= DownloadProgressbar_DownloadFileCompleted;
            downloadProgressbar.DownloadFileCompleted += DownloadProgressbar_DownloadFileCompleted;
            downloadProgressbar.StartDownloadAsync();
        }

        /// <summary>
        /// On an error or a cancel, the bar is hidden through Invoke. Only an error is reported; a
        /// cancel ends silently. On success, the zip is extracted into a sibling folder named after
        /// it without its extension, so viewer.zip goes into "viewer". The bar is hidden only if
        /// the launch succeeds, because a failed launch has already shown its own message.
        /// </summary>
        private void DownloadProgressbar_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null || e.Cancelled)
            {
                this.Invoke(new Action(() =>
                {
                    downloadProgressbar.Visible = false;
                }));
                if (e.Error != null)
                {
                    LaunchFailCallBack(e.Error);
                }

                return;
            }

            var zipFileName = Path.GetFileNameWithoutExtension(downloadProgressbar.DownloadLocalPath).ToLowerInvariant();
            var decompressedDirectory = Path.Combine(GlobalSettings.Instance.ProductCenterForm.TempFilesCacheFolder, productName, this.relatedPartName, zipFileName);

            InternalHelper.Decompress(downloadProgressbar.DownloadLocalPath, decompressedDirectory);
            if (LaunchApplication(downloadProgressbar.DownloadLocalPath, decompressedDirectory, LaunchFailCallBack))
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new Action(() =>
                    {
                        downloadProgressbar.Visible = false;
                    }));
                }
                else
                {
                    downloadProgressbar.Visible = false;
                }
            }
        }

        /// <summary>
        /// Searches the whole folder tree and takes the first .exe. If none is found, it extracts
        /// the zip again, resets the zip's attributes to Normal and searches once more. It returns
        /// true even when no executable exists. On any exception it deletes the downloaded zip, so
        /// the next click downloads it again, then reports through the callback and returns false.
        /// </summary>
        private bool LaunchApplication(string downloadLocalPath, string parentDirectory, Action<Exception> launchFailCallBack)
        {
            try
            {
                var appPaths = Directory.GetFiles(parentDirectory, "*.exe", SearchOption.AllDirectories).FirstOrDefault();
                if (appPaths == null)
                {
                    InternalHelper.Decompress(downloadLocalPath, parentDirectory);
                    File.SetAttributes(downloadLocalPath, FileAttributes.Normal);
                }
                appPaths = Directory.GetFiles(parentDirectory, "*.exe", SearchOption.AllDirectories).FirstOrDefault();

                if (appPaths != null)
                {
                    // Windows starts the executable directly; other platforms open its containing
                    // folder with xdg-open through a redirected sh process.
                    if (GlobalSettings.Instance.IsWindows)
                    {
                        Process.Start(appPaths);
                    }
                    else
                    {
                        var linuxProcess = new Process();
                        linuxProcess.StartInfo.FileName = "sh";
                        linuxProcess.StartInfo.UseShellExecute = false;
                        linuxProcess.StartInfo.RedirectStandardInput = true;
                        linuxProcess.StartInfo.RedirectStandardOutput = true;
                        linuxProcess.StartInfo.RedirectStandardError = true;
                        linuxProcess.StartInfo.CreateNoWindow = true;
                        linuxProcess.Start();
                        // The path is wrapped in single quotes, and each embedded quote becomes
                        // '\'' so sh reads it as one literal word. For example, /tmp/a'b becomes
                        // '/tmp/a'\''b'.
                        string quotedDirectory = "'" + Path.GetDirectoryName(appPaths).Replace("'", "'\\''") + "'";
                        linuxProcess.StandardInput.WriteLine(string.Format("xdg-open {0}", quotedDirectory));
                        linuxProcess.StandardInput.WriteLine("exit");
                        // Reading standard error to its end blocks until sh exits after the "exit"
                        // line.
                        Console.WriteLine(linuxProcess.StandardError.ReadToEnd());
                        linuxProcess.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                if (File.Exists(downloadLocalPath))
                {
                    File.Delete(downloadLocalPath);
                }
                launchFailCallBack(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Logs the full exception text, then shows the message box through Invoke, owned by this
        /// control, because callers may run off the UI thread.
        /// </summary>
        private void LaunchFailCallBack(Exception ex)
        {
            Logger.Error(ex.ToString());
            this.Invoke(new Action(() =>
            {
                System.Windows.Forms.MessageBox.Show(this, "TODO : show [DownloadedZipFileCannotBeExtractErrorMessage]");
            }));
        }

        /// <summary>
        /// When the title row is visible, its height is the title label's height plus
        /// VerticalPadding minus 4. For example, a label 23 high with padding 10 gives 29. That
        /// height comes from lbTitle even when only the link is visible. Hidden rows return 0.
        /// </summary>
        protected virtual float ResetHeightTitle(float locationX, float locationY)
        {
            int prenentHeight = 0;
            int prenentWidth = 0;
            if (lbTitle.Visible)
            {
                prenentHeight += lbTitle.Height;
                prenentWidth += lbTitle.Width;
            }
            if (this.msllbMoreDetail.Visible)
            {
                // Bottom-aligns the link with the title, 23 - 16 giving Y 7 for the designer
                // sizes. The progress bar sits to the right of the link on the same line.
                msllbMoreDetail.Location = new Point(prenentWidth, lbTitle.Height - msllbMoreDetail.Height);
                downloadProgressbar.Location = new Point(msllbMoreDetail.Location.X + msllbMoreDetail.Width, msllbMoreDetail.Location.Y);
            }

            if (lbTitle.Visible || msllbMoreDetail.Visible)
            {
                mspnTitle.Visible = true;
                mspnTitle.Location = new Point((int)locationX, (int)locationY);
                prenentHeight = lbTitle.Height;
                prenentHeight += (int)VerticalPadding - 4;
            }
            else
            {
                mspnTitle.Visible = false;
            }

            mspnTitle.Height = prenentHeight;

            return prenentHeight;
        }

        /// <summary>
        /// A new AsyncPictureBox loading the original image is added on every call where an image
        /// exists. An existing box is hidden only when there is no image. An empty description
        /// hides the whole panel, image included.
        /// </summary>
        protected virtual void DrawDescriptionLabel(ProductRelatedNormalSubPart normalSubPart, float locationX, float locationY)
        {
            if (!string.IsNullOrEmpty(normalSubPart.Description))
            {
                mspnDescription.Visible = true;
                mspnDescription.BackColor = Color.Transparent;

                if (normalSubPart.DescriptionImage != null)
                {
                    asyncPictureBox = new AsyncPictureBox(productName, relatedPartName, fileCache);
                    asyncPictureBox.BackColor = Color.Transparent;
                    asyncPictureBox.Size = new Size(AsyncPictureBoxWidth, AsyncPictureBoxHeight);
                    asyncPictureBox.Name = "asyncPictureButton";
                    asyncPictureBox.Visible = true;
                    asyncPictureBox.ImageUrl = normalSubPart.DescriptionImage.Original;
                    asyncPictureBox.BorderStyle = BorderStyle.None;
                    mspnDescription.Controls.Add(asyncPictureBox);
                }
                else if (asyncPictureBox != null)
                {
                    asyncPictureBox.Visible = false;
                }

                descriptionLabel.Visible = true;
                descriptionLabel.Text = normalSubPart.Description;
            }
            else
            {
                mspnDescription.Visible = false;
            }
        }

        /// <summary>
        /// The label starts after the image width plus 10. Its width is the panel width minus that
        /// offset minus VerticalPadding. The height is the larger of the image height and the
        /// height that ResetDrawnHeight returns. For example, with a 623-wide panel, a 140-wide
        /// image and padding 10, the label is at X 150 and 463 wide. A label 60 high next to a
        /// 112-high image gives 112.
        /// </summary>
        protected virtual float ResetHeightDescriptionLabel(float locationX, float locationY)
        {
            int height = 0;
            int padding = 10;
            float drawnLocationX = 0;
            float drawnLocationY = 0;
            if (this.mspnDescription.Visible)
            {
                mspnDescription.Location = new Point((int)locationX, (int)locationY);
                if (asyncPictureBox != null && asyncPictureBox.Visible)
                {
                    drawnLocationX += asyncPictureBox.Width + padding;
                    height = asyncPictureBox.Height;
                }
                if (descriptionLabel.Visible)
                {
                    descriptionLabel.Location = new Point((int)drawnLocationX, (int)drawnLocationY);
                    descriptionLabel.Size = new Size(mspnDescription.Width - (int)drawnLocationX - (int)VerticalPadding, 100);
                    var tempHeight = descriptionLabel.ResetDrawnHeight();
                    height = tempHeight > height ? tempHeight : height;
                }
            }

            mspnDescription.Height = height;
            return height;
        }

        /// <summary>
        /// Adds one button per picture, showing the thumbnail and keeping the original URL. Every
        /// button gets the full picture list.
        /// </summary>
        protected virtual void DrawAwasomeIcons(ProductRelatedNormalSubPart normalSubPart, float locationX, float locationY)
        {
            if (normalSubPart.AwasomePictures != null && normalSubPart.AwasomePictures.Count > 0)
            {
                mspnAwasomePictures.Visible = true;
                mspnAwasomePictures.BackColor = Color.Transparent;
                mspnAwasomePictures.Location = new Point((int)locationX, (int)locationY);
                for (int i = 0; i < normalSubPart.AwasomePictures.Count; i++)
                {
                    AsyncPictureButton button = new AsyncPictureButton(productName, relatedPartName, fileCache);
                    button.Width = AsyncPictureBoxWidth;
                    button.Height = AsyncPictureBoxHeight;
                    button.Original = normalSubPart.AwasomePictures[i].Original;
                    button.ImageUrl = normalSubPart.AwasomePictures[i].Thumbnail;
                    button.AwasomePictures = normalSubPart.AwasomePictures;
                    this.mspnAwasomePictures.Controls.Add(button);
                }
            }
            else
            {
                mspnAwasomePictures.Visible = false;
            }
        }

        /// <summary>
        /// A button moves to a new row when its X plus the picture width plus HorizentalPadding
        /// would exceed the panel width. The row height comes from the button's own height, and the
        /// last button closes the final row. With a width of 623 and a step of 150, the X values
        /// are 0, 150, 300 and 450. The fifth button fails the test (600 + 150 &gt; 623) and wraps.
        /// Five buttons 112 high give a height of 224.
        /// </summary>
        protected virtual float ResetHeightAwasomeIcons(float locationX, float locationY)
        {
            int height = 0;
            if (this.mspnAwasomePictures.Visible)
            {
                mspnAwasomePictures.Location = new Point((int)locationX, (int)locationY);
                float drawnLocationX = 0;
                float drawnLocationY = 0;
                for (int i = 0; i < mspnAwasomePictures.Controls.Count; i++)
                {
                    if (drawnLocationX + AsyncPictureBoxWidth + (int)HorizentalPadding > mspnAwasomePictures.Width)
                    {
                        drawnLocationX = 0;
                        drawnLocationY += mspnAwasomePictures.Controls[i].Height;
                    }

                    mspnAwasomePictures.Controls[i].Location = new Point((int)drawnLocationX, (int)drawnLocationY);
                    drawnLocationX += AsyncPictureBoxWidth + (int)HorizentalPadding;

                    if (i == mspnAwasomePictures.Controls.Count - 1)
                    {
                        drawnLocationY += mspnAwasomePictures.Controls[i].Height;
                    }
                }
                height = (int)drawnLocationY;
            }

            mspnAwasomePictures.Height = height;
            return height;
        }

        /// <summary>
        /// The RSS view is anchored to stretch with the panel and starts 83 high. The panel takes
        /// the view's height right after the async load begins.
        /// </summary>
        protected virtual void DrawRss(ProductRelatedNormalSubPart normalSubPart, float locationX, float locationY)
        {
            if (normalSubPart.Rss != null)
            {
                mspnRss.Visible = true;
                mspnRss.BackColor = Color.Transparent;
                var rssView = new RelatedPartRSSView();
                rssView.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                rssView.Location = new Point(0, 0);
                rssView.Size = new Size(this.mspnRss.Width, 83);
                rssView.SetRSSAsync(normalSubPart.Rss);
                mspnRss.Height = rssView.Height;
                mspnRss.Controls.Add(rssView);
            }
            else
            {
                mspnRss.Visible = false;
            }
        }

        /// <summary>
        /// Only places the panel; its height stays as DrawRss set it.
        /// </summary>
        protected virtual float ResetHeightRss(float locationX, float locationY)
        {
            float resultHeight = 0;
            if (mspnRss.Visible)
            {
                mspnRss.Visible = true;
                mspnRss.Location = new Point((int)locationX, (int)locationY);
                resultHeight = mspnRss.Height;
            }
            return resultHeight;
        }

        /// <summary>
        /// Creates the panels and adds them in stacking order. The designer locations and sizes
        /// here are replaced in ResetLocationAndHeight. The progress bar lives in the title panel
        /// and stays hidden until a download starts. This method wires the Load handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.mspnTitle = new MsAutoHeightPanel();
            this.lbTitle = new Label();
            this.msllbMoreDetail = new MsLinkLabel();
            this.mspnDescription = new MsAutoHeightPanel();
            this.descriptionLabel = new MsWrapLabel();
            this.mspnAwasomePictures = new MsAutoHeightPanel();
            this.mspnRss = new MsAutoHeightPanel();

            //
            // downloadProgressbar
            //
            System.Net.NetworkCredential credential1 = new System.Net.NetworkCredential();
            System.Security.SecureString secureString1 = new System.Security.SecureString();
            this.downloadProgressbar = new DalreNia.MapSuite.ProductCenter.AsyncProgressBar();

            this.mspnTitle.SuspendLayout();
            this.mspnDescription.SuspendLayout();
            this.SuspendLayout();
            //
            // mspnTitle
            //
            this.mspnTitle.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.mspnTitle.BackColor = Color.Transparent;
            this.mspnTitle.Controls.Add(this.lbTitle);
            this.mspnTitle.Controls.Add(this.msllbMoreDetail);
            this.mspnTitle.Controls.Add(this.downloadProgressbar);
            this.mspnTitle.Location = new System.Drawing.Point(0, 0);
            this.mspnTitle.Name = "mspnTitle";
            this.mspnTitle.Size = new System.Drawing.Size(623, 23);
            this.mspnTitle.TabIndex = 0;
            //
            // lbTitle
            //
            this.lbTitle.AutoSize = true;
            this.lbTitle.Font = Fonts.Font135;
            this.lbTitle.ForeColor = System.Drawing.ColorTranslator.FromHtml("#333333");
            this.lbTitle.Location = new System.Drawing.Point(0, 0);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new System.Drawing.Size(108, 23);
            this.lbTitle.TabIndex = 0;
            this.lbTitle.Text = "This is Title";
            //
            // msllbMoreDetail
            //
            this.msllbMoreDetail.AutoSize = true;
            this.msllbMoreDetail.Font = Fonts.Font9;
            this.msllbMoreDetail.ForeColor = Color.FromArgb(87, 125, 194);
            this.msllbMoreDetail.Herf = null;
            this.msllbMoreDetail.LinkColor = Color.FromArgb(87, 125, 194);
            this.msllbMoreDetail.Location = new Point(110, 7);
            this.msllbMoreDetail.Name = "msllbMoreDetail";
            this.msllbMoreDetail.Size = new System.Drawing.Size(81, 16);
            this.msllbMoreDetail.TabIndex = 2;
            this.msllbMoreDetail.Text = "More Deatils";
            //
            // downloadProgressbar
            //
            this.downloadProgressbar.BackColor = Color.Transparent;
            credential1.Domain = "";
            credential1.Password = "";
            credential1.SecurePassword = secureString1;
            credential1.UserName = "";
            this.downloadProgressbar.Credential = credential1;
            this.downloadProgressbar.DownloadLocalPath = "";
            this.downloadProgressbar.DownloadUrl = "";
            this.downloadProgressbar.ErrorMessage = "Failed to download.";
            this.downloadProgressbar.ErrorMessageColor = Color.Red;
            this.downloadProgressbar.ErrorMessageFont = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.downloadProgressbar.Name = "downloadProgressbar";
            this.downloadProgressbar.Password = null;
            this.downloadProgressbar.ShowSpeed = true;
            this.downloadProgressbar.Size = new Size(200, 27);
            this.downloadProgressbar.SpeedFont = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.downloadProgressbar.SpeedInformationColor = Color.FromArgb(51, 51, 51);
            this.downloadProgressbar.SpeedInformationFormat = "Downloading: 0%";
            this.downloadProgressbar.TabIndex = 61;
            this.downloadProgressbar.UserName = null;
            this.downloadProgressbar.Visible = false;
            //
            // mspnDescription
            //
            this.mspnDescription.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.mspnDescription.BackColor = Color.Transparent;
            this.mspnDescription.Controls.Add(this.descriptionLabel);
            this.mspnDescription.Location = new System.Drawing.Point(0, 29);
            this.mspnDescription.Name = "mspnDescription";
            this.mspnDescription.Size = new System.Drawing.Size(623, 95);
            this.mspnDescription.TabIndex = 3;
            //
            // descriptionLabel
            //
            this.descriptionLabel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                                    | AnchorStyles.Right)));
            this.descriptionLabel.Font = Fonts.Font975;
            this.descriptionLabel.LineSpacing = 5;
            this.descriptionLabel.ForeColor = ColorTranslator.FromHtml("#58595B");
            this.descriptionLabel.Location = new System.Drawing.Point(145, 0);
            this.descriptionLabel.TextIndent = 0;
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new Size(455, 13);
            this.descriptionLabel.TabIndex = 5;
            this.descriptionLabel.Text = "msWrapLabel1";
            this.descriptionLabel.TextIndent = 0;
            //
            // mspnAwasomePictures
            //
            this.mspnAwasomePictures.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                                | AnchorStyles.Right)));
            this.mspnAwasomePictures.BackColor = Color.Transparent;
            this.mspnAwasomePictures.Location = new System.Drawing.Point(0, 130);
            this.mspnAwasomePictures.Name = "mspnAwasomePictures";
            this.mspnAwasomePictures.Size = new System.Drawing.Size(623, 25);
            this.mspnAwasomePictures.TabIndex = 4;
            //
            // mspnRss
            //
            this.mspnRss.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                                | AnchorStyles.Right)));
            this.mspnRss.BackColor = Color.Transparent;
            this.mspnRss.Location = new System.Drawing.Point(0, 155);
            this.mspnRss.Name = "mspnRss";
            this.mspnRss.Size = new System.Drawing.Size(623, 25);
            this.mspnRss.TabIndex = 4;
            //
            // NormalSubPartView
            //
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.mspnTitle);
            this.Controls.Add(this.mspnDescription);
            this.Controls.Add(this.mspnAwasomePictures);
            this.Controls.Add(this.mspnRss);
            this.Margin = new Padding(0);
            this.Name = "NormalSubPartView";
            this.Size = new System.Drawing.Size(623, 354);
            this.Load += new System.EventHandler(this.NormalSubPartView_Load);
            this.mspnTitle.ResumeLayout(false);
            this.mspnTitle.PerformLayout();
            this.mspnDescription.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion Methods
    }
}
