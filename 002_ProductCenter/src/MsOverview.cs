/*
 * Builds a scrollable overview page for one product from a ProductOverviewPart. The page has a
 * left column of welcome text, link buttons, titles, descriptions, screenshots and a parsed news
 * list, and a right column of setup, help and redistribution sections. Initialization unpacks an
 * object[] of part, product name and file cache, creates the scrollable panel, then calls
 * SetContent and then SetRightList. Right-column controls are recorded in rightListControls with
 * an x offset, and description labels in leftFloatedLabels, so MspnContent_ResetingChildControl
 * can re-anchor or widen them whenever the panel resets a child. Thumbnails, the news list, sample
 * downloads and license creation run asynchronously and add or remove panel controls when they
 * finish.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;
using DalreNia.MapSuite.ProductCenter.Properties;
using AccountServices = DalreNia.MapSuite.ProductCenter.AccountServices;
namespace DalreNia.MapSuite.ProductCenter
{
    internal class MsOverview : MsBaseControl
    {
        #region Fields

        /// <summary>
        /// The part handed in as the first initialization argument; its Name is also the second
        /// segment of every image cache key and of the sample download folder.
        /// </summary>
        private ProductRelatedPart relatedPart;

        /// <summary>
        /// Image cache keyed by product name, part name and the last URL segment; BeginLoadImage
        /// reads it before any download and writes to it after a successful one.
        /// </summary>
        private FileDataCache fileCache;

        /// <summary>
        /// Taken from the second initialization argument via ToString; first segment of cache keys
        /// and of the download folder path.
        /// </summary>
        private string productName;

        /// <summary>
        /// Vertical gap between stacked blocks in both columns; set to 10 in Initialization.
        /// </summary>
        private int verticalPadding;

        /// <summary>
        /// Gap between controls placed side by side, such as link buttons and thumbnails.
        /// </summary>
        private int horizentalPadding;

        /// <summary>
        /// Minimum width of the left column: it is the wrap width for description text and the
        /// lower bound of the right column's x position in the reset handler.
        /// </summary>
        private int leftFixedWidth;

        /// <summary>
        /// Width reserved at the right edge for the right column, whose left edge is Width minus
        /// this value (clamped in the reset handler); also the wrap width of right-column
        /// descriptions.
        /// </summary>
        private int rightListWidth;

        /// <summary>
        /// Maps each right-column control to its x offset from the column's left edge, for example
        /// a more-detail label next to a title stores the title's width. The reset handler adds
        /// this offset to the current column edge; UpdateStatus empties and refills it.
        /// </summary>
        private Dictionary<Control, int> rightListControls;

        /// <summary>
        /// Description labels whose width the reset handler sets to the current left-column width.
        /// </summary>
        private List<MsLabel3> leftFloatedLabels;

        /// <summary>
        /// Host for every control this class creates; docked to fill, so its children scroll
        /// together.
        /// </summary>
        private MsScrollablePanel mspnContent;

        private IContainer components;

        #endregion Fields

        /// <summary>
        /// Replacing the part only changes the value used for later cache keys and download paths;
        /// no controls are rebuilt.
        /// </summary>
        public ProductRelatedPart RelatedPart { get { return relatedPart; } set { relatedPart = value; } }

        /// <summary>
        /// The argument goes to the base class unchanged; Initialization expects it to be an
        /// object[] holding the part, the product name and the file cache in that order.
        /// </summary>
        public MsOverview(object arg)
            : base(arg)
        {
        }

        /// <summary>
        /// Rebuilds just the right column for each overview part in the given product: old
        /// right-column controls are removed, the offset map is cleared, SetRightList lays out new
        /// ones, and each new control is passed through the reset handler. Because SetRightList
        /// checks login, purchase and installation status, calling this after those change shows or
        /// hides sections. The left column is not touched, and the part used is the product's, not
        /// the relatedPart field.
        /// </summary>
        public void UpdateStatus(MapSuiteProduct product, string token)
        {
            foreach (ProductRelatedPart part in product.RelatedParts)
            {
                if (part is ProductOverviewPart)
                {
                    // Only controls recorded as right-column entries are removed; left-column
                    // controls stay on the panel.
                    foreach (KeyValuePair<Control, int> item in rightListControls)
                    {
                        if (mspnContent.Controls.Contains(item.Key))
                        {
                            mspnContent.Controls.Remove(item.Key);
                        }
                    }
                    // Cleared before SetRightList so the map holds only the new controls and the
                    // loop below repositions nothing stale.
                    rightListControls.Clear();
                    SetRightList(part as ProductOverviewPart);

                    // SetRightList places controls at Width minus rightListWidth without clamping;
                    // running them through the handler applies the clamp and offsets. Example:
                    // Width 800 gives 570, below 654, so a title moves to x 654 and its
                    // more-detail label to 654 plus the title width.
                    foreach (KeyValuePair<Control, int> item in rightListControls)
                    {
                        if (item.Key is MsBaseControl)
                        {
                            MsBaseControl control = item.Key as MsBaseControl;
                            // The event args start from the control's current fixed location and
                            // size; the handler only overwrites the parts that apply to this
                            // control.
                            ChildControlResetEventArgs e = new ChildControlResetEventArgs(control, control.FixedLocation, control.FixedSize);
                            MspnContent_ResetingChildControl(this, e);
                            // Writes the adjusted position and size back so the control keeps
                            // them.
                            control.FixedBounds = new Rectangle(e.ResetLocation, e.ResetSize);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets layout constants and collections first, because content building and the reset
        /// handler both read them. arg must be an object[] of at least three elements: element 0
        /// becomes null if it is not a ProductRelatedPart, element 1 must be non-null for ToString,
        /// element 2 is cast to FileDataCache.
        /// </summary>
        protected override void Initialization(object arg)
        {
            // With these values the right column starts no further left than x 654, so it sits
            // beside the left column once the control is at least 884 wide.
            leftFixedWidth = 654;
            rightListWidth = 230;
            verticalPadding = 10;
            horizentalPadding = 10;
            // Created before the handler is attached because the handler reads both collections on
            // every call.
            rightListControls = new Dictionary<Control, int>();
            leftFloatedLabels = new List<MsLabel3>();

            object[] overviewArgs = arg as object[];
            relatedPart = overviewArgs[0] as ProductRelatedPart;
            productName = overviewArgs[1].ToString();
            fileCache = overviewArgs[2] as FileDataCache;

            base.Initialization();

            mspnContent = new MsScrollablePanel();
            mspnContent.Dock = DockStyle.Fill;
            // Subscribed before any content is added so the handler is in place for every control
            // created below.
            mspnContent.ResetingChildControl += new EventHandler<ChildControlResetEventArgs>(MspnContent_ResetingChildControl);
            Controls.Add(mspnContent);

            // Only an overview part produces content; any other part, or null, leaves the panel
            // empty.
            if (relatedPart != null && relatedPart is ProductOverviewPart)
            {
                ProductOverviewPart overviewPart = relatedPart as ProductOverviewPart;
                // Left column first, then right column; SetRightList reads the control's Width at
                // this moment for its starting x.
                SetContent(overviewPart);
                SetRightList(overviewPart);
            }
        }

        /// <summary>
        /// Computes the right column's left edge as Width minus rightListWidth, raised to
        /// leftFixedWidth if smaller. Description labels get that value as their width;
        /// right-column controls get x equal to edge plus stored offset, with Y kept. Example:
        /// Width 1000 gives edge 770, so a description is 770 wide and a label with offset 90 moves
        /// to x 860; Width 700 gives edge 654. Controls in neither collection are left unchanged.
        /// </summary>
        private void MspnContent_ResetingChildControl(object sender, ChildControlResetEventArgs e)
        {
            int width = Width - rightListWidth;
            if (width < leftFixedWidth) { width = leftFixedWidth; }

            // The LINQ Contains overload with an explicit Control type argument is needed because
            // the list holds MsLabel3 while e.Control is a Control.
            if (leftFloatedLabels.Contains<Control>(e.Control))
            {
                e.ResetSize = new Size(width, e.ResetSize.Height);
            }

            // Same clamped edge as above, now used as the right column's x origin.
            int x = Width - rightListWidth;
            if (x < leftFixedWidth) { x = leftFixedWidth; }

            // Only registered right-column controls move, and only horizontally, so the vertical
            // stacking done at build time survives.
            if (rightListControls.ContainsKey(e.Control))
            {
                e.ResetLocation = new Point(x + rightListControls[e.Control], e.ResetLocation.Y);
            }
        }

        /// <summary>
        /// Stacks the left column top-down from (0, verticalPadding). Each Set method receives the
        /// current point and returns a size; location.Y then grows by that height plus padding.
        /// Only ProductRelatedNormalSubPart entries are drawn here; the right column handles the
        /// other subpart types.
        /// </summary>
        private void SetContent(ProductOverviewPart overviewPart)
        {
            Point location = new Point(0, verticalPadding);
            // Kept across blocks so a more-detail label can be placed to the right of whatever
            // block was drawn last.
            Size size = Size.Empty;

            if (!string.IsNullOrEmpty(overviewPart.Welcome))
            {
                size = SetWelcome(overviewPart, location);
                location.Y += size.Height + verticalPadding;
            }

            // The count check matters because SetLinkButtons computes width as count times 150
            // minus 10, which would be -10 for an empty list.
            if (overviewPart.TopClickedLinks != null && overviewPart.TopClickedLinks.Count > 0)
            {
                size = SetLinkButtons(overviewPart, location);
                location.Y += size.Height + verticalPadding;
            }

            foreach (ProductRelatedSubPart subpart in overviewPart.SubParts)
            {
                if (subpart is ProductRelatedNormalSubPart)
                {
                    ProductRelatedNormalSubPart normalSubpart = subpart as ProductRelatedNormalSubPart;
                    if (!string.IsNullOrEmpty(normalSubpart.Title))
                    {
                        size = SetTitle(normalSubpart, location);
                        location.Y += size.Height + verticalPadding;
                    }

                    // Puts the link on the row of the previous block: x is that block's width and
                    // y undoes the last advance. Example: a title at y 50, 200 wide and 24 high
                    // moves location.Y to 84, so the link goes at (200, 50). With no title, size
                    // is whatever block came before. The link's own size is ignored and location
                    // does not advance.
                    if (normalSubpart.MoreDetail != null)
                    {
                        Point newLocation = new Point(location.X + size.Width, location.Y - size.Height - verticalPadding);
                        SetMoreDetial(normalSubpart, newLocation);
                    }

                    if (!string.IsNullOrEmpty(normalSubpart.Description))
                    {
                        // The returned width is the text wrap width, not the label's measured
                        // width.
                        size = SetDescription(normalSubpart, location);
                        location.Y += size.Height + verticalPadding;
                    }

                    if (normalSubpart.AwasomePictures != null && normalSubpart.AwasomePictures.Count > 0)
                    {
                        size = SetScreenshots(normalSubpart, location);
                        location.Y += size.Height + verticalPadding;
                    }

                    if (normalSubpart.Rss != null)
                    {
                        // SetRSS returns Size.Empty, so the next block moves down only by
                        // verticalPadding; the news items are added later by the asynchronous
                        // callback.
                        size = SetRSS(normalSubpart, location);
                        location.Y += size.Height + verticalPadding;
                    }
                }
            }
        }

        /// <summary>
        /// Creates the welcome label with no wrap width given, sets both FixedBounds and Location
        /// to the supplied point, and reports the label's size so SetContent can advance.
        /// </summary>
        private Size SetWelcome(ProductOverviewPart overviewPart, Point location)
        {
            MsLabel3 lblWelcome = new MsLabel3();
            lblWelcome.TextColor = Color.FromArgb(88, 89, 91);
            lblWelcome.TextFont = MsFont.Font10;
            lblWelcome.TextLineSpacing = 0;
            lblWelcome.TextWrapType = LabelTextWrapType.SplitByWord;
            lblWelcome.TextContent = overviewPart.Welcome;
            lblWelcome.FixedBounds = new Rectangle(new Point(location.X, location.Y), lblWelcome.GetTextSize());
            lblWelcome.Location = new Point(location.X, location.Y);
            mspnContent.Controls.Add(lblWelcome);

            return new Size(lblWelcome.Width, lblWelcome.Height);
        }

        /// <summary>
        /// Lays out one fixed 140x28 button per top link from left to right. Each button keeps its
        /// Herf in Tag and opens it through OpenLink when clicked. The returned width is count
        /// times (140 + 10) minus one trailing gap.
        /// </summary>
        private Size SetLinkButtons(ProductOverviewPart overviewPart, Point location)
        {
            Point newLocation = new Point(location.X, location.Y);
            Size buttonSize = new Size(140, 28);

            for (int i = 0; i < overviewPart.TopClickedLinks.Count; i++)
            {
                MsButton3 btnLink = new MsButton3();
                // The link lives on the control, so the click handler reads it from sender instead
                // of capturing the loop index.
                btnLink.Tag = overviewPart.TopClickedLinks[i].Herf;

                btnLink.ButtonColor = ColorTranslator.FromHtml("#a9a9a9");
                btnLink.ButtonBorderColor = ColorTranslator.FromHtml("#808080");
                btnLink.ButtonBorderSize = 1;
                btnLink.ButtonRoundRadius = 0;
                btnLink.TextColor = Color.FromArgb(255, 255, 255);
                btnLink.TextFont = MsFont.Font10;
                btnLink.TextContent = overviewPart.TopClickedLinks[i].Text;
                btnLink.FixedBounds = new Rectangle(newLocation.X, newLocation.Y, buttonSize.Width, buttonSize.Height);
                btnLink.Cursor = Cursors.Hand;

                // Hover swaps the fill and border colors; the Hovered handler below swaps them
                // back.
                btnLink.Hovering += (sender, e) => { (sender as MsButton3).ButtonColor = ColorTranslator.FromHtml("#808080"); (sender as MsButton3).ButtonBorderColor = ColorTranslator.FromHtml("#a9a9a9"); };
                btnLink.Hovered += (sender, e) => { (sender as MsButton3).ButtonColor = ColorTranslator.FromHtml("#a9a9a9"); (sender as MsButton3).ButtonBorderColor = ColorTranslator.FromHtml("#808080"); };
                btnLink.Click += (sender, e) =>
                {
                    MsButton3 senderBtnLink = sender as MsButton3;
                    // A button whose link is null does nothing when clicked.
                    if (senderBtnLink.Tag == null) { return; }

                    GlobalSettings.Instance.OpenLink(senderBtnLink.Tag.ToString());
                };

                mspnContent.Controls.Add(btnLink);
                newLocation.X += btnLink.Width + horizentalPadding;
            }

            // Example: three buttons give (140 + 10) * 3 - 10 = 440 wide by 28 high.
            return new Size((buttonSize.Width + horizentalPadding) * overviewPart.TopClickedLinks.Count - horizentalPadding, buttonSize.Height);
        }

        /// <summary>
        /// Same construction as the welcome label with a larger font; SetContent uses the returned
        /// width to place a following more-detail label beside the title.
        /// </summary>
        private Size SetTitle(ProductRelatedNormalSubPart normalSubpart, Point location)
        {
            MsLabel3 lblTitle = new MsLabel3();
            lblTitle.TextColor = ColorTranslator.FromHtml("#333333");
            lblTitle.TextFont = MsFont.Font135;
            lblTitle.TextLineSpacing = 0;
            lblTitle.TextWrapType = LabelTextWrapType.SplitByWord;
            lblTitle.TextContent = normalSubpart.Title;
            lblTitle.FixedBounds = new Rectangle(new Point(location.X, location.Y), lblTitle.GetTextSize());
            lblTitle.Location = new Point(location.X, location.Y);
            mspnContent.Controls.Add(lblTitle);

            return new Size(lblTitle.Width, lblTitle.Height);
        }

        /// <summary>
        /// Creates a link label offset 2 right and 6 down from the given point. Its Tag is a
        /// dictionary holding the link and the operation type. On click, an operation type exactly
        /// equal to "Launch application" downloads and runs a sample through BeginRunApp; any other
        /// type with a link opens it through OpenLink. SetContent ignores the returned size.
        /// </summary>
        private Size SetMoreDetial(ProductRelatedNormalSubPart normalSubpart, Point location)
        {
            MsLabel3 lblMoreDetail = new MsLabel3();

            // Both values are stored on the control so the click handler can read them from
            // sender.
            Dictionary<string, object> herfAndType = new Dictionary<string, object>();
            herfAndType.Add("herf", normalSubpart.MoreDetail.Herf);
            herfAndType.Add("opera-type", normalSubpart.MoreDetail.ClickOperationType);
            lblMoreDetail.Tag = herfAndType;
            lblMoreDetail.TextColor = ColorTranslator.FromHtml("#577DC2");
            lblMoreDetail.TextFont = MsFont.Font9Underline;
            lblMoreDetail.TextLineSpacing = 0;
            lblMoreDetail.TextWrapType = LabelTextWrapType.SplitByWord;
            lblMoreDetail.TextContent = normalSubpart.MoreDetail.Text;
            lblMoreDetail.FixedBounds = new Rectangle(new Point(location.X + 2, location.Y + 6), lblMoreDetail.GetTextSize());
            lblMoreDetail.Cursor = Cursors.Hand;

            lblMoreDetail.Click += (sender, e) =>
            {
                MsLabel3 senderlbl = sender as MsLabel3;
                Dictionary<string, object> herf = senderlbl.Tag as Dictionary<string, object>;
                // string.Equals here is ordinal and case-sensitive, so only that exact text
                // triggers the download path.
                if (herf["herf"] != null && herf["opera-type"] != null && herf["opera-type"].ToString().Equals("Launch application"))
                {
                    // The progress bar goes right of the label plus padding, on the row passed in,
                    // 3 pixels lower.
                    BeginRunApp(herf["herf"].ToString(), new Point(senderlbl.Bounds.Right + horizentalPadding, location.Y + 3));
                }
                else if (herf["herf"] != null)
                {
                    GlobalSettings.Instance.OpenLink(herf["herf"].ToString());
                }
            };
            mspnContent.Controls.Add(lblMoreDetail);

            return new Size(lblMoreDetail.Width, lblMoreDetail.Height);
        }

        /// <summary>
        /// Shows a progress bar, downloads the archive at herf into
        /// TempFilesCacheFolder/productName/part name, and on success extracts it beside itself and
        /// starts the first .exe found. On failure a message box is shown instead. The bar is
        /// removed at the end of the completion callback whichever way it went.
        /// </summary>
        private void BeginRunApp(string herf, Point location)
        {
            MsProgressBar3 pcbDownload = new MsProgressBar3();
            pcbDownload.BarBackColor = SystemColors.Control;
            pcbDownload.BarBorderColor = Color.Transparent;
            pcbDownload.BarBorderSize = 0;
            pcbDownload.BarColor = Color.FromArgb(116, 181, 72);
            pcbDownload.BarHeight = 6;
            pcbDownload.BarRoundRadius = 0;
            pcbDownload.BarMarqueenUpdateInterval = 100;
            pcbDownload.BarMarqueenStep = 3;
            pcbDownload.BarValue = 0;
            pcbDownload.BarStyle = ProgressBarStyle.Continuous;
            pcbDownload.ShowText = true;
            pcbDownload.TextColor = ColorTranslator.FromHtml("#333333");
            pcbDownload.TextFont = MsFont.Font8;
            pcbDownload.Description = "Download:";
            pcbDownload.FixedBounds = new Rectangle(location.X, location.Y, 200, 27);
            mspnContent.Controls.Add(pcbDownload);

            // The local file name is the last path segment, lowercased, with ".zip" added unless
            // already present. Example: a link ending in "/Samples/Demo" gives "demo.zip"; one
            // ending in "Demo.ZIP" gives "demo.zip".
            string exeFileName = Path.GetFileName(herf).ToLowerInvariant();
            if (!exeFileName.EndsWith(".zip"))
            {
                exeFileName += ".zip";
            }

            string downloadFilePath = Path.Combine(GlobalSettings.Instance.ProductCenterForm.TempFilesCacheFolder, productName, relatedPart.Name, exeFileName);
            pcbDownload.DownLoadFileAsync(herf, downloadFilePath, (successful) =>
            {
                if (!successful)
                {
                    MsMessageBox msmb = new MsMessageBox();
                    msmb.Show("An error occurred while donwloading the sample. Please try it again.", string.Empty, MsMessageBoxButtons.OK, GlobalSettings.Instance.MainForm);
                }
                else
                {
                    // Extracts into the folder holding the archive, so files from earlier
                    // extractions can also be present there.
                    string decompressedFolder = Path.GetDirectoryName(downloadFilePath);

                    InternalHelper.Decompress(downloadFilePath, decompressedFolder, false);

                    try
                    {
                        // Searches subfolders too; FirstOrDefault takes whichever .exe
                        // Directory.GetFiles lists first, and that order is not guaranteed.
                        string exeFullPath = Directory.GetFiles(decompressedFolder, "*.exe", SearchOption.AllDirectories).FirstOrDefault();

                        // When no executable is found, the archive is extracted a second time and
                        // its attributes are reset to Normal before searching again.
                        if (exeFullPath == null)
                        {
                            InternalHelper.Decompress(downloadFilePath, decompressedFolder, false);
                            File.SetAttributes(downloadFilePath, FileAttributes.Normal);
                        }

                        exeFullPath = Directory.GetFiles(decompressedFolder, "*.exe", SearchOption.AllDirectories).FirstOrDefault();
                        // If there is still no executable, nothing is started and no message is
                        // shown; only the bar is removed.
                        if (exeFullPath != null)
                        {
                            if (GlobalSettings.Instance.IsWindows)
                            {
                                Process.Start(exeFullPath);
                            }
                            else
                            {
                                // for windows, you can run exe file directly by process, but for mac you need a suitable start up command
                                Process process = new Process() { StartInfo = { FileName = "sh", UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, CreateNoWindow = true } };
                                process.Start();

                                // The folder is wrapped in single quotes, and each quote inside it
                                // becomes '\'' so the path stays one argument. Example: /tmp/it's
                                // is sent as xdg-open '/tmp/it'\''s'.
                                process.StandardInput.WriteLine(string.Format(CultureInfo.InvariantCulture, "xdg-open '{0}'", Path.GetDirectoryName(exeFullPath).Replace("'", "'\\''")));
                                process.StandardInput.WriteLine("exit");
                                // ReadToEnd on standard error returns only once the shell closes
                                // it, so this waits for the exit command to run.
                                Console.WriteLine(process.StandardError.ReadToEnd());
                                process.Close();
                            }
                        }
                    }
                    catch
                    {
                        // Any exception from the search or launch deletes the downloaded archive
                        // and shows the same error text as a failed download.
                        if (File.Exists(downloadFilePath))
                        {
                            File.Delete(downloadFilePath);
                        }
                        MsMessageBox msmb = new MsMessageBox();
                        msmb.Show("An error occurred while donwloading the sample. Please try it again.", string.Empty, MsMessageBoxButtons.OK, GlobalSettings.Instance.MainForm);
                    }
                }

                // Runs after both the success and failure branches, so the bar never outlives the
                // callback.
                mspnContent.Controls.Remove(pcbDownload);
            });
        }

        /// <summary>
        /// Draws an optional 140x112 image loaded from DescriptionImage.Original, then a
        /// description wrapped to the remaining width. Example: with an image, text starts at x 150
        /// and wraps at 654 - 140 - 10 = 504. The label joins leftFloatedLabels, so the reset
        /// handler later sets its width to the column edge. The returned height is the label's
        /// only; the image's 112 is not included.
        /// </summary>
        private Size SetDescription(ProductRelatedNormalSubPart normalSubpart, Point location)
        {
            Point newLocation = new Point(location.X, location.Y);
            int textMaxWidth = leftFixedWidth;

            if (normalSubpart.DescriptionImage != null)
            {
                MsImage3 imgDescription = new MsImage3();
                imgDescription.ImageBorderSize = 0;
                imgDescription.ImageRoundRadius = 0;
                imgDescription.ImageBackColor = Color.Transparent;
                imgDescription.ImageBorderColor = Color.Transparent;
                imgDescription.SpokeColor = ColorTranslator.FromHtml("#04AEDA");
                imgDescription.SpokeCount = 10;
                imgDescription.SpokeWidth = 3;
                imgDescription.InnerRadius = 8;
                imgDescription.OuterRadius = 16;
                imgDescription.LoadingInteraval = 100;
                imgDescription.FixedBounds = new Rectangle(newLocation.X, newLocation.Y, 140, 112);
                mspnContent.Controls.Add(imgDescription);
                // Loading starts after the control is on the panel; a cached copy is shown at
                // once, otherwise it is fetched in the background.
                BeginLoadImage(imgDescription, normalSubpart.DescriptionImage.Original);

                newLocation.X += imgDescription.Width + horizentalPadding;
                textMaxWidth = textMaxWidth - imgDescription.Width - horizentalPadding;
            }

            MsLabel3 lblDescription = new MsLabel3();
            lblDescription.TextColor = ColorTranslator.FromHtml("#58595B");
            lblDescription.TextFont = MsFont.Font10;
            lblDescription.TextLineSpacing = 5;
            lblDescription.TextWrapType = LabelTextWrapType.SplitByWord;
            lblDescription.TextContent = normalSubpart.Description;
            // Passing the wrap width lets the label measure its wrapped height for the returned
            // size.
            lblDescription.FixedBounds = new Rectangle(new Point(newLocation.X, newLocation.Y), lblDescription.GetTextSize(textMaxWidth));
            mspnContent.Controls.Add(lblDescription);
            leftFloatedLabels.Add(lblDescription);

            return new Size(textMaxWidth, lblDescription.Height);
        }

        /// <summary>
        /// Creates one ImageViewer shared by every thumbnail of this subpart, adding each Original
        /// URL to its PictureUrls in thumbnail order. Thumbnails are fixed 140x112 controls loaded
        /// from the Thumbnail URL. A click selects that thumbnail's Original in the viewer and
        /// shows it as a modal dialog. The returned width is count times 150 minus 10.
        /// </summary>
        private Size SetScreenshots(ProductRelatedNormalSubPart normalSubpart, Point location)
        {
            Point newLocation = new Point(location.X, location.Y);
            Size imgScreenshotSize = new Size(140, 112);

            ImageViewer imvScreenshot = new ImageViewer(productName, relatedPart.Name, fileCache);
            for (int i = 0; i < normalSubpart.AwasomePictures.Count; i++)
            {
                imvScreenshot.PictureUrls.Add(normalSubpart.AwasomePictures[i].Original);

                MsImage3 imgScreenshot = new MsImage3();
                imgScreenshot.ImageBorderSize = 0;
                imgScreenshot.ImageRoundRadius = 0;
                imgScreenshot.ImageBackColor = Color.Transparent;
                imgScreenshot.ImageBorderColor = Color.Transparent;
                imgScreenshot.SpokeColor = ColorTranslator.FromHtml("#04AEDA");
                imgScreenshot.SpokeCount = 10;
                imgScreenshot.SpokeWidth = 3;
                imgScreenshot.InnerRadius = 8;
                imgScreenshot.OuterRadius = 16;
                imgScreenshot.LoadingInteraval = 100;
                imgScreenshot.FixedBounds = new Rectangle(newLocation.X, newLocation.Y, imgScreenshotSize.Width, imgScreenshotSize.Height);
                imgScreenshot.Cursor = Cursors.Hand;
                // Each thumbnail keeps its full-size URL, so the viewer opens on the matching
                // picture.
                imgScreenshot.Tag = normalSubpart.AwasomePictures[i].Original;

                imgScreenshot.Hovering += (sender, e) => { (sender as MsImage3).ImageBackColor = ColorTranslator.FromHtml("#E5E5E5"); (sender as MsImage3).ImageBorderColor = ColorTranslator.FromHtml("#6DBEE5"); (sender as MsImage3).ImageBorderSize = 2; };
                imgScreenshot.Hovered += (sender, e) => { (sender as MsImage3).ImageBackColor = Color.Transparent; (sender as MsImage3).ImageBorderColor = Color.Transparent; (sender as MsImage3).ImageBorderSize = 0; };
                imgScreenshot.Click += (sender, e) =>
                {
                    // Clicks are ignored while the control reports RenderLoading.
                    if ((sender as MsImage3).RenderLoading) { return; }

                    // imgScreenshot is declared inside the loop body, so each lambda captures its
                    // own control rather than the last one.
                    imvScreenshot.CurrentPictureUrl = imgScreenshot.Tag.ToString();
                    imvScreenshot.ShowDialog();
                };

                mspnContent.Controls.Add(imgScreenshot);
                // The thumbnail URL is loaded for display, while the viewer gets the Original URL.
                BeginLoadImage(imgScreenshot, normalSubpart.AwasomePictures[i].Thumbnail);
                newLocation.X += imgScreenshot.Width + horizentalPadding;
            }

            return new Size((imgScreenshotSize.Width + horizentalPadding) * normalSubpart.AwasomePictures.Count - horizentalPadding, imgScreenshotSize.Height);
        }

        /// <summary>
        /// Serves an image from the file cache when possible, otherwise lets the control download
        /// it and caches it on success. The cache key's file part is the text after the last '/'.
        /// Example: ".../shots/map1.png" gives "map1.png"; a URL with no '/' uses the whole string,
        /// and one ending in '/' gives an empty name. Different URLs with the same last segment
        /// share one entry for a given product and part.
        /// </summary>
        private void BeginLoadImage(MsImage3 imgControl, string imageUrl)
        {
            Func<string, string> imageName = url =>
            {
                var urlSplited = url.Split('/');
                return urlSplited[urlSplited.Length - 1];
            };

            Image image;
            // A cache hit sets the image directly and skips any network request.
            if (fileCache.TryGetImage(productName, relatedPart.Name, imageName.Invoke(imageUrl), out image))
            {
                imgControl.ImageContent = image;
                return;
            }

            imgControl.BeginLoadImage(imageUrl, (sender, url, res) =>
            {
                if (res)
                {
                    // The name is taken from the URL reported by the callback, and the image from
                    // the sender control's loaded content.
                    fileCache.SaveImageIfNeeded(productName, relatedPart.Name, imageName.Invoke(url), sender.ImageContent);
                }
            });
        }

        /// <summary>
        /// Shows a request message with a small spinner sized to its height, then asks BeginLoadRSS
        /// for LimitedCount + 1 entries. The callback may arrive off the UI thread, so work is
        /// marshalled with Invoke. The placeholder is replaced by either the failure message or a
        /// stacked list of entries starting at index 1. Example: LimitedCount 5 requests 6 and
        /// shows entries 1 to 5.
        /// </summary>
        private Size SetRSS(ProductRelatedNormalSubPart normalSubpart, Point location)
        {
            MsLabel3 lblParsing = new MsLabel3();
            lblParsing.TextColor = Color.FromArgb(90, 90, 90);
            lblParsing.TextFont = MsFont.Font9;
            lblParsing.TextLineSpacing = 0;
            lblParsing.TextWrapType = LabelTextWrapType.SplitByWord;
            lblParsing.TextContent = Resources.RequestingNewsAndAnnouncemments;
            lblParsing.FixedBounds = new Rectangle(new Point(location.X, location.Y), lblParsing.GetTextSize());
            mspnContent.Controls.Add(lblParsing);

            MsImage3 imgParsing = new MsImage3();
            imgParsing.ImageBorderSize = 0;
            imgParsing.ImageRoundRadius = 0;
            imgParsing.ImageBackColor = Color.Transparent;
            imgParsing.ImageBorderColor = Color.Transparent;
            imgParsing.SpokeColor = ColorTranslator.FromHtml("#04AEDA");
            imgParsing.SpokeCount = 8;
            imgParsing.SpokeWidth = 2;
            imgParsing.InnerRadius = 4;
            imgParsing.OuterRadius = 7;
            imgParsing.LoadingInteraval = 100;
            imgParsing.FixedBounds = new Rectangle(lblParsing.Bounds.Right, location.Y, lblParsing.Height, lblParsing.Height);
            mspnContent.Controls.Add(imgParsing);

            // Turns on the spinner for the duration of the request.
            imgParsing.RenderLoading = true;
            BeginLoadRSS(normalSubpart.Rss.RequestUrl, normalSubpart.Rss.LimitedCount + 1, (successful, res) =>
            {
                // Checked first because Invoke on a disposed control throws.
                if (IsDisposed)
                {
                    return;
                }

                this.Invoke(new Action(() =>
                {
                    mspnContent.Controls.Remove(lblParsing);
                    mspnContent.Controls.Remove(imgParsing);

                    if (!successful)
                    {
                        MsLabel3 lblFailed = new MsLabel3();
                        lblFailed.TextColor = Color.FromArgb(90, 90, 90);
                        lblFailed.TextFont = MsFont.Font9;
                        lblFailed.TextLineSpacing = 5;
                        lblFailed.TextWrapType = LabelTextWrapType.SplitByWord;
                        lblFailed.TextContent = normalSubpart.Rss.FailedRequestMessage;
                        // The failure message wraps at the left column's fixed width and takes the
                        // place of the placeholder.
                        lblFailed.FixedBounds = new Rectangle(new Point(location.X, location.Y), lblFailed.GetTextSize(leftFixedWidth));
                        mspnContent.Controls.Add(lblFailed);
                        return;
                    }
                    else
                    {
                        Point drawLocation = new Point(location.X, location.Y);
                        // Index 0 is skipped; the extra entry requested above makes up for it.
                        for (int i = 1; i < res.Count; i++)
                        {
                            MsLabel3 lblRssItem = new MsLabel3();
                            lblRssItem.TextColor = ColorTranslator.FromHtml("#577DC2");
                            lblRssItem.TextFont = MsFont.Font9;
                            lblRssItem.TextLineSpacing = 0;
                            lblRssItem.TextWrapType = LabelTextWrapType.SplitByWord;
                            // Keys match the ones ParsePageContent writes.
                            lblRssItem.TextContent = res[i]["Name"];
                            lblRssItem.Tag = res[i]["Url"];
                            lblRssItem.FixedBounds = new Rectangle(new Point(drawLocation.X, drawLocation.Y), lblRssItem.GetTextSize());
                            lblRssItem.Cursor = Cursors.Hand;

                            lblRssItem.Hovering += (sender, e) => { (sender as MsLabel3).TextFont = MsFont.Font9Underline; };
                            lblRssItem.Hovered += (sender, e) => { (sender as MsLabel3).TextFont = MsFont.Font9; };
                            lblRssItem.Click += (sender, e) =>
                            {
                                MsLabel3 senderlbl = sender as MsLabel3;
                                if (senderlbl.Tag == null) { return; }

                                GlobalSettings.Instance.OpenLink(senderlbl.Tag.ToString());
                            };
                            mspnContent.Controls.Add(lblRssItem);

                            // Entries stack downward from the placeholder's position with padding
                            // between them.
                            drawLocation.Y += lblRssItem.Height + verticalPadding;
                        }
                    }

                    mspnContent.RefreshForce();
                }));
            });

            return Size.Empty;
        }

        /// <summary>
        /// Fetches requestUrl with WebClient.OpenReadAsync and reports through callback. A transfer
        /// error gives false at once. Otherwise a Task reads the whole response, parses it, and
        /// reports true with the list. Any read or parse exception gives false. An exception while
        /// starting the request, such as UriFormatException from new Uri, gives false on the
        /// calling thread. Success and parse failures arrive on a worker thread.
        /// </summary>
        private void BeginLoadRSS(string requestUrl, int rssCount, Action<bool, List<Dictionary<string, string>>> callback)
        {
            // Failure callbacks pass this list, which is empty unless parsing had already replaced
            // it.
            List<Dictionary<string, string>> res = new List<Dictionary<string, string>>();
            using (WebClient webClient = new WebClient())
            {
                webClient.OpenReadCompleted += (sender, e) =>
                {
                    if (e.Error != null)
                    {
                        callback.Invoke(false, res);
                    }
                    else
                    {
                        try
                        {
                            Task.Factory.StartNew(() =>
                            {
                                try
                                {
                                    // Disposing the reader also closes the response stream.
                                    StreamReader reader = new StreamReader(e.Result);
                                    string pageContent = reader.ReadToEnd();
                                    reader.Dispose();

                                    res = ParsePageContent(pageContent, rssCount);
                                }
                                catch
                                {
                                    callback.Invoke(false, res);
                                    return;
                                }

                                // Reached only when reading and parsing both finished without an
                                // exception.
                                callback.Invoke(true, res);
                            });
                        }
                        catch
                        {
                            // Covers a failure while scheduling the task itself.
                            callback.Invoke(false, res);
                        }
                    }
                };

                try
                {
                    webClient.OpenReadAsync(new Uri(requestUrl));
                }
                catch
                {
                    callback.Invoke(false, res);
                }
            }
        }

        /// <summary>
        /// Scans the page text for plain markers instead of parsing HTML. It returns an empty list
        /// if the list container marker is missing. Each loop step finds the next url meta tag,
        /// takes its content value, then takes the text of the following name span, and adds a
        /// Url/Name pair. It stops when any marker is missing or rssCount pairs are collected. Each
        /// search starts at the previous match, so pairs come out in document order.
        /// </summary>
        private List<Dictionary<string, string>> ParsePageContent(string pageContent, int rssCount)
        {
            List<Dictionary<string, string>> res = new List<Dictionary<string, string>>();

            int index;
            index = pageContent.IndexOf("<div class='topic-list'");
            if (index < 0) { return res; }

            // The loop ends only through the breaks below; IndexOf accepts a start index equal to
            // the length and returns -1 there.
            while (index <= pageContent.Length)
            {
                index = pageContent.IndexOf("<meta itemprop='url'", index);
                if (index < 0) { break; }

                int start = pageContent.IndexOf(" content='", index);
                if (start < 0) { break; }
                // 10 is the length of " content='", so start points at the first character of the
                // value.
                start += 10;

                int end = pageContent.IndexOf("'", start);
                if (end < 0) { break; }
                // end is moved back to the last character inside the quotes. Example: value abc
                // with start 20 and closing quote at 23 gives end 22 and Substring(20, 3), which
                // is "abc". An empty value gives length 0.
                end--;

                string url = pageContent.Substring(start, end - start + 1).Trim();
                index = end + 1;

                start = pageContent.IndexOf("<span itemprop='name'>", index);
                if (start < 0) { break; }
                // 22 is the length of "<span itemprop='name'>", so start points at the first
                // character of the name.
                start += 22;

                end = pageContent.IndexOf("</span>", start);
                if (end < 0) { break; }
                // Same inclusive-end step as for the url, so Substring takes just the text before
                // "</span>".
                end--;

                string name = pageContent.Substring(start, end - start + 1).Trim();
                index = end + 1;

                Dictionary<string, string> pair = new Dictionary<string, string>();
                pair.Add("Url", url);
                pair.Add("Name", name);
                res.Add(pair);

                // Stops once the requested count is reached, even if more entries follow.
                if (res.Count >= rssCount) { break; }
            }

            return res;
        }

        /// <summary>
        /// Stacks the right column from x Width minus rightListWidth, y verticalPadding; the reset
        /// handler clamps x afterwards. Setup/deployment is shown only when the user is logged in
        /// and has a purchase for the selected product with ServerIsPurchased set. Help is shown
        /// whenever present. Redistribution is shown only when the selected product's status is
        /// Activated, Evaluation or Subscription. Other subpart types are skipped.
        /// </summary>
        private void SetRightList(ProductOverviewPart overviewPart)
        {
            Point location = new Point(Width - rightListWidth, verticalPadding);

            foreach (ProductRelatedSubPart subpart in overviewPart.SubParts)
            {
                // the size of each control
                Size size = Size.Empty;
                // setup and deployment
                if (subpart is ProductRelatedSetupDepolymentSubPart)
                {
                    if (GlobalSettings.Instance.IsLogin)
                    {
                        // not all user has server license, so we need to check here
                        AccountServices.PurchasedProduct purchasedProduct = GlobalSettings.Instance.User.PurchasedProducts.FirstOrDefault(p => p.Product.ProductId == GlobalSettings.Instance.SelectedProduct.Id);
                        if (purchasedProduct != null && purchasedProduct.ServerIsPurchased)
                        {
                            size = SetDeploy(subpart as ProductRelatedSetupDepolymentSubPart, location);
                            location.Y += size.Height + verticalPadding;
                        }
                    }
                }
                else if (subpart is ProductRelatedHelpsSubPart)
                {
                    size = SetHelp(subpart as ProductRelatedHelpsSubPart, location);
                    location.Y += size.Height + verticalPadding;
                }
                else if (subpart is ProductRelatedRedistributionCreationSubPart)
                {
                    // The status is read for the selected product id and version at build time;
                    // UpdateStatus rebuilds the column to pick up later changes.
                    ProductStatus productStatus = MapSuiteFileLicenseActivator.Installer.GetProductInstallationStatus(GlobalSettings.Instance.User, GlobalSettings.Instance.SelectedProduct.Id, GlobalSettings.Instance.SelectedProduct.Version).Status;
                    if (productStatus == ProductStatus.Activated || productStatus == ProductStatus.Evaluation || productStatus == ProductStatus.Subscription)
                    {
                        size = SetRBC(subpart as ProductRelatedRedistributionCreationSubPart, location);
                        location.Y += size.Height + verticalPadding;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a title, a more-detail link to its right, a description wrapped at rightListWidth
        /// and a 200x25 setup button. Each is recorded in rightListControls. The click handler logs
        /// in if needed, then reads the server status again: Activated runs the asynchronous
        /// product-server uninstall with the busy indicator, DeploymentTestServer runs the
        /// test-server uninstall, and any other status opens the installation dialog modally. The
        /// button text is refreshed afterwards in each case.
        /// </summary>
        private Size SetDeploy(ProductRelatedSetupDepolymentSubPart subpart, Point location)
        {
            Point newLocation = new Point(location.X, location.Y);

            MsLabel3 lblTitle = new MsLabel3();
            lblTitle.TextColor = ColorTranslator.FromHtml("#333333");
            lblTitle.TextFont = MsFont.Font95Bold;
            lblTitle.TextLineSpacing = 0;
            lblTitle.TextWrapType = LabelTextWrapType.SplitByWord;
            lblTitle.TextContent = subpart.Title;
            lblTitle.FixedBounds = new Rectangle(new Point(newLocation.X, newLocation.Y), lblTitle.GetTextSize());
            rightListControls.Add(lblTitle, 0);
            mspnContent.Controls.Add(lblTitle);

            MsLabel3 lblMoreDetail = new MsLabel3();
            // MoreDetail must be non-null here; unlike SetHelp there is no check.
            lblMoreDetail.Tag = subpart.MoreDetail.Herf;
            lblMoreDetail.TextColor = ColorTranslator.FromHtml("#577DC2");
            lblMoreDetail.TextFont = MsFont.Font95Bold;
            lblMoreDetail.TextLineSpacing = 0;
            lblMoreDetail.TextWrapType = LabelTextWrapType.SplitByWord;
            lblMoreDetail.TextContent = subpart.MoreDetail.Text;
            lblMoreDetail.FixedBounds = new Rectangle(new Point(newLocation.X + lblTitle.Width, newLocation.Y), lblMoreDetail.GetTextSize());
            lblMoreDetail.Cursor = Cursors.Hand;

            lblMoreDetail.Hovering += (sender, e) => { (sender as MsLabel3).TextFont = MsFont.Font95BoldUnderline; };
            lblMoreDetail.Hovered += (sender, e) => { (sender as MsLabel3).TextFont = MsFont.Font95Bold; };
            lblMoreDetail.Click += (sender, e) =>
            {
                MsLabel3 senderlb = sender as MsLabel3;
                if (senderlb.Tag == null) { return; }
                GlobalSettings.Instance.OpenLink(senderlb.Tag.ToString());
            };
            // The offset is the title width, so the link stays beside the title after
            // re-anchoring. Example: title 120 wide and edge 770 put the link at x 890.
            rightListControls.Add(lblMoreDetail, lblTitle.Width);
            mspnContent.Controls.Add(lblMoreDetail);
            newLocation.Y += lblMoreDetail.Height + verticalPadding;

            MsLabel3 lblDescription = new MsLabel3();
            lblDescription.TextColor = ColorTranslator.FromHtml("#58595B");
            lblDescription.TextFont = MsFont.Font975;
            lblDescription.TextLineSpacing = 5;
            lblDescription.TextWrapType = LabelTextWrapType.SplitByWord;
            lblDescription.TextContent = subpart.Description;
            lblDescription.FixedBounds = new Rectangle(new Point(newLocation.X, newLocation.Y), lblDescription.GetTextSize(rightListWidth));
            rightListControls.Add(lblDescription, 0);
            mspnContent.Controls.Add(lblDescription);
            newLocation.Y += lblDescription.Height + verticalPadding;

            MsButton3 btnSetup = new MsButton3();
            btnSetup.ButtonColor = ColorTranslator.FromHtml("#00a5cd");
            btnSetup.ButtonBorderColor = ColorTranslator.FromHtml("#808080");
            btnSetup.ButtonBorderSize = 1;
            btnSetup.ButtonRoundRadius = 0;
            btnSetup.TextColor = Color.FromArgb(255, 255, 255);
            btnSetup.TextFont = MsFont.Font9Bold;
            btnSetup.TextContent = GetSetupButtonTextFromConfiguaration(subpart);
            // 230 - 30 gives a 200-pixel button.
            btnSetup.FixedBounds = new Rectangle(newLocation.X, newLocation.Y, rightListWidth - 30, 25);
            btnSetup.Cursor = Cursors.Hand;

            btnSetup.Hovering += (sender, e) => { (sender as MsButton3).ButtonColor = ColorTranslator.FromHtml("#028FCC"); (sender as MsButton3).ButtonBorderColor = ColorTranslator.FromHtml("#a9a9a9"); };
            btnSetup.Hovered += (sender, e) => { (sender as MsButton3).ButtonColor = ColorTranslator.FromHtml("#00a5cd"); (sender as MsButton3).ButtonBorderColor = ColorTranslator.FromHtml("#808080"); };
            btnSetup.Click += (sender, e) =>
            {
                if (!GlobalSettings.Instance.IsLogin)
                {
                    // If the login message returns false, the click ends without doing anything.
                    bool loginResult = Messenger.Default.SendMessageWithCallback<string, bool>("MainFormDoLogin", "DoLoginCommand");
                    if (!loginResult) { return; }
                }

                MsButton3 senderSetup = sender as MsButton3;
                ServerLicenseInstallationType configurationForm = new ServerLicenseInstallationType();
                configurationForm.ProductionServerSubpart = subpart;
                // The status is read again at click time, so it reflects any installs or
                // uninstalls since the button was built.
                if (GetProductionServerStatusFromLicenseFile() == ProductStatus.Activated)
                {
                    configurationForm.UninstallProductServerAsync(response =>
                    {
                        Messenger.Default.SendMessage<bool>("MainFormBusyIndicator", false);

                        MsMessageBox msmb = new MsMessageBox();
                        msmb.Show(response.Message, string.Empty, MsMessageBoxButtons.OK, response.Succeeded ? MsMessageBoxIcons.Information : MsMessageBoxIcons.Error, GlobalSettings.Instance.MainForm);

                        senderSetup.TextContent = GetSetupButtonTextFromConfiguaration(subpart);
                    });

                    // The busy indicator is shown after the uninstall call starts, and its
                    // callback hides it again before showing the result.
                    Messenger.Default.SendMessage<bool>("MainFormBusyIndicator", true);
                }
                else if (GetProductionServerStatusFromLicenseFile() == ProductStatus.DeploymentTestServer)
                {
                    // This path shows the result message but never shows or hides the busy
                    // indicator.
                    configurationForm.UninstallDeploymentTestServer(response =>
                    {
                        MsMessageBox msmb = new MsMessageBox();
                        msmb.Show(response.Message, string.Empty, MsMessageBoxButtons.OK, response.Succeeded ? MsMessageBoxIcons.Information : MsMessageBoxIcons.Error, GlobalSettings.Instance.MainForm);

                        senderSetup.TextContent = GetSetupButtonTextFromConfiguaration(subpart);
                    });
                }
                else
                {
                    configurationForm.ShowDialog();
                    senderSetup.TextContent = GetSetupButtonTextFromConfiguaration(subpart);
                }
            };
            rightListControls.Add(btnSetup, 0);
            mspnContent.Controls.Add(btnSetup);

            // Height runs from the section's top to the button's bottom, so SetRightList places
            // the next section below the button plus padding.
            return new Size(rightListWidth, btnSetup.Bottom - location.Y);
        }

        /// <summary>
        /// Activated or DeploymentTestServer selects the Uninstall text; any other status,
        /// including unknown ones, selects the Install text.
        /// </summary>
        private string GetSetupButtonTextFromConfiguaration(ProductRelatedSetupDepolymentSubPart subpart)
        {
            string text;
            switch (GetProductionServerStatusFromLicenseFile())
            {
                case ProductStatus.Activated:
                case ProductStatus.DeploymentTestServer:
                    text = subpart.ActionButton.Uninstall.Text; break;

                default:
                    text = subpart.ActionButton.Install.Text; break;
            }

            return text;
        }

        /// <summary>
        /// Finds the factor entry with the selected product's id, then the entry whose
        /// ValidateProductName is that name followed by "Server". Example: "Desktop" pairs with
        /// "DesktopServer". It then returns the installation status of that server id at the
        /// selected product's version. First throws InvalidOperationException if either entry is
        /// missing, so every caller fails in that case.
        /// </summary>
        private ProductStatus GetProductionServerStatusFromLicenseFile()
        {
            MapSuiteRegistryEncryptor clientProduct = InternalHelper.GetProductFactors().First(p => p.Id == GlobalSettings.Instance.SelectedProduct.Id);
            MapSuiteRegistryEncryptor serverProduct = InternalHelper.GetProductFactors().First(p => p.ValidateProductName.Equals(string.Format(CultureInfo.InvariantCulture, "{0}Server", clientProduct.ValidateProductName)));
            ProductStatus status = MapSuiteFileLicenseActivator.Installer.GetProductInstallationStatus(GlobalSettings.Instance.User, serverProduct.Id, GlobalSettings.Instance.SelectedProduct.Version).Status;
            return status;
        }

        /// <summary>
        /// Builds a title, an optional more-detail link at offset title width, and the hyperlinks
        /// stacked below it, each at offset 0. The returned height is the bottom of the last link
        /// measured from the top. Example: a title 20 high and two links 16 high give 30 + 26 + 26
        /// - 10 = 72. With no hyperlinks it is the title height.
        /// </summary>
        private Size SetHelp(ProductRelatedHelpsSubPart subpart, Point location)
        {
            Point newLocation = new Point(location.X, location.Y);

            MsLabel3 lblTitle = new MsLabel3();
            lblTitle.TextColor = ColorTranslator.FromHtml("#333333");
            lblTitle.TextFont = MsFont.Font95Bold;
            lblTitle.TextLineSpacing = 0;
            lblTitle.TextWrapType = LabelTextWrapType.SplitByWord;
            lblTitle.TextContent = subpart.Title;
            lblTitle.FixedBounds = new Rectangle(new Point(newLocation.X, newLocation.Y), lblTitle.GetTextSize());
            rightListControls.Add(lblTitle, 0);
            mspnContent.Controls.Add(lblTitle);

            if (subpart.MoreDetail != null)
            {
                MsLabel3 lblMoreDetail = new MsLabel3();
                lblMoreDetail.Tag = subpart.MoreDetail.Herf;
                lblMoreDetail.TextColor = ColorTranslator.FromHtml("#577DC2");
                lblMoreDetail.TextFont = MsFont.Font9;
                lblMoreDetail.TextLineSpacing = 0;
                lblMoreDetail.TextWrapType = LabelTextWrapType.SplitByWord;
                lblMoreDetail.TextContent = subpart.MoreDetail.Text;
                lblMoreDetail.FixedBounds = new Rectangle(new Point(newLocation.X + lblTitle.Width, newLocation.Y), lblMoreDetail.GetTextSize());
                lblMoreDetail.Cursor = Cursors.Hand;

                lblMoreDetail.Hovering += (sender, e) => { (sender as MsLabel3).TextFont = MsFont.Font9Underline; };
                lblMoreDetail.Hovered += (sender, e) => { (sender as MsLabel3).TextFont = MsFont.Font9; };
                lblMoreDetail.Click += (sender, e) =>
                {
                    MsLabel3 senderLbl = sender as MsLabel3;
                    if (senderLbl.Tag == null) { return; }

                    GlobalSettings.Instance.OpenLink(senderLbl.Tag.ToString());
                };
                rightListControls.Add(lblMoreDetail, lblTitle.Width);
                mspnContent.Controls.Add(lblMoreDetail);
            }

            // The advance uses the title's height, since the more-detail link may be absent.
            newLocation.Y += lblTitle.Height + verticalPadding;

            Point newLocation2 = new Point(newLocation.X, newLocation.Y);
            if (subpart.HyperLinks != null)
            {
                foreach (HyperLink hyperLink in subpart.HyperLinks)
                {
                    MsLabel3 lblLink = new MsLabel3();
                    lblLink.Tag = hyperLink.Herf;
                    lblLink.TextColor = ColorTranslator.FromHtml("#577DC2");
                    lblLink.TextFont = MsFont.Font95;
                    lblLink.TextLineSpacing = 0;
                    lblLink.TextWrapType = LabelTextWrapType.SplitByWord;
                    lblLink.TextContent = hyperLink.Text;
                    lblLink.FixedBounds = new Rectangle(new Point(newLocation2.X, newLocation2.Y), lblLink.GetTextSize());
                    lblLink.Cursor = Cursors.Hand;

                    lblLink.Hovering += (sender, e) => { (sender as MsLabel3).TextFont = MsFont.Font95Underline; };
                    lblLink.Hovered += (sender, e) => { (sender as MsLabel3).TextFont = MsFont.Font95; };
                    lblLink.Click += (sender, e) =>
                    {
                        MsLabel3 senderlb = sender as MsLabel3;
                        if (senderlb.Tag == null) { return; }
                        GlobalSettings.Instance.OpenLink(senderlb.Tag.ToString());
                    };

                    // Each link is registered separately so the reset handler moves it with the
                    // column.
                    rightListControls.Add(lblLink, 0);
                    mspnContent.Controls.Add(lblLink);
                    newLocation2.Y += lblLink.Height + verticalPadding;
                }
            }

            // Subtracting one padding removes the gap added after the last link.
            return new Size(rightListWidth, newLocation2.Y - location.Y - verticalPadding);
        }

        /// <summary>
        /// Builds a title and a more-detail link, then a 140x25 name box with a watermark and a
        /// 70x25 create button 141 pixels to its right. Its Tag holds CanUpload. The returned
        /// height covers the title row, padding and the 25-pixel input row.
        /// </summary>
        private Size SetRBC(ProductRelatedRedistributionCreationSubPart subpart, Point location)
        {
            Point newLocation = new Point(location.X, location.Y);

            MsLabel3 lblTitle = new MsLabel3();
            lblTitle.TextColor = ColorTranslator.FromHtml("#333333");
            lblTitle.TextFont = MsFont.Font95Bold;
            lblTitle.TextLineSpacing = 0;
            lblTitle.TextWrapType = LabelTextWrapType.SplitByWord;
            lblTitle.TextContent = subpart.Title;
            lblTitle.FixedBounds = new Rectangle(new Point(newLocation.X, newLocation.Y), lblTitle.GetTextSize());
            rightListControls.Add(lblTitle, 0);
            mspnContent.Controls.Add(lblTitle);

            MsLabel3 lblMoreDetail = new MsLabel3();
            lblMoreDetail.Tag = subpart.MoreDetail.Herf;
            lblMoreDetail.TextColor = ColorTranslator.FromHtml("#577DC2");
            lblMoreDetail.TextFont = MsFont.Font95Bold;
            lblMoreDetail.TextLineSpacing = 0;
            lblMoreDetail.TextWrapType = LabelTextWrapType.SplitByWord;
            lblMoreDetail.TextContent = subpart.MoreDetail.Text;
            lblMoreDetail.FixedBounds = new Rectangle(new Point(newLocation.X + lblTitle.Width, newLocation.Y), lblMoreDetail.GetTextSize());
            lblMoreDetail.Cursor = Cursors.Hand;

            lblMoreDetail.Hovering += (sender, e) => { (sender as MsLabel3).TextFont = MsFont.Font95BoldUnderline; };
            lblMoreDetail.Hovered += (sender, e) => { (sender as MsLabel3).TextFont = MsFont.Font95Bold; };
            lblMoreDetail.Click += (sender, e) =>
            {
                MsLabel3 senderlb = sender as MsLabel3;
                if (senderlb.Tag == null) { return; }

                GlobalSettings.Instance.OpenLink(senderlb.Tag.ToString());
            };
            rightListControls.Add(lblMoreDetail, lblTitle.Width);
            mspnContent.Controls.Add(lblMoreDetail);
            newLocation.Y += lblMoreDetail.Height + verticalPadding;

            MsTextBox3 txtName = new MsTextBox3();
            txtName.BoxBackColor = Color.FromArgb(255, 255, 255);
            txtName.BoxBorderColor = Color.FromArgb(171, 173, 179);
            txtName.BoxBorderSize = 1;
            txtName.BoxRoundRadius = 0;
            txtName.TextColor = ColorTranslator.FromHtml("#333333");
            txtName.TextFont = MsFont.Font95;
            txtName.WatermarkColor = ColorTranslator.FromHtml("#A0A0A0");
            txtName.WatermarkFont = MsFont.Font95;
            txtName.Watermark = subpart.InputWatermark;
            txtName.FixedBounds = new Rectangle(newLocation.X, newLocation.Y, 140, 25);

            txtName.GotFocus += (sender, e) => (sender as MsTextBox3).BoxBorderColor = Color.FromArgb(8, 157, 229);
            txtName.LostFocus += (sender, e) => (sender as MsTextBox3).BoxBorderColor = Color.FromArgb(171, 173, 179);
            rightListControls.Add(txtName, 0);
            mspnContent.Controls.Add(txtName);
            txtName.ShowWatermark();

            MsButton3 btnCreate = new MsButton3();
            btnCreate.Tag = subpart.CanUpload;
            btnCreate.ButtonColor = ColorTranslator.FromHtml("#00a5cd");
            btnCreate.ButtonBorderColor = ColorTranslator.FromHtml("#808080");
            btnCreate.ButtonBorderSize = 1;
            btnCreate.ButtonRoundRadius = 0;
            btnCreate.TextColor = Color.FromArgb(255, 255, 255);
            btnCreate.TextFont = MsFont.Font9Bold;
            btnCreate.TextContent = subpart.ButtonText;
            btnCreate.FixedBounds = new Rectangle(newLocation.X + 141, newLocation.Y, 70, 25);
            btnCreate.Cursor = Cursors.Hand;

            btnCreate.Hovering += (sender, e) => { (sender as MsButton3).ButtonColor = ColorTranslator.FromHtml("#028FCC"); (sender as MsButton3).ButtonBorderColor = ColorTranslator.FromHtml("#a9a9a9"); };
            btnCreate.Hovered += (sender, e) => { (sender as MsButton3).ButtonColor = ColorTranslator.FromHtml("#00a5cd"); (sender as MsButton3).ButtonBorderColor = ColorTranslator.FromHtml("#808080"); };
            btnCreate.Click += (sender, e) =>
            {
                // canUpload is read from the button's Tag; the cast requires the stored value to
                // be a bool.
                bool canUpload = (bool)(sender as MsButton3).Tag;
                string licenseFileNameWithoutExtention = txtName.TextContent.Trim();
                // An empty trimmed name or the literal "Application Name" stops the click only
                // when uploads are not allowed; with uploads the name is replaced by the chosen
                // file below.
                if (licenseFileNameWithoutExtention == "Application Name" || string.IsNullOrEmpty(licenseFileNameWithoutExtention))
                {
                    if (!canUpload) { return; }
                }

                // The untrimmed text is used from here on, so surrounding spaces stay in the
                // generated names.
                licenseFileNameWithoutExtention = txtName.TextContent;
                if (!GlobalSettings.Instance.IsLogin)
                {
                    bool loginResult = Messenger.Default.SendMessageWithCallback<string, bool>("MainFormDoLogin", "DoLoginCommand");
                    if (!loginResult) { return; }
                }

                if (canUpload)
                {
                    // With uploads allowed, the user picks an .exe file; cancelling the dialog
                    // ends the click.
                    OpenFileDialog ofd = new OpenFileDialog();
                    ofd.Filter = "exe files (*.exe)|*.exe";
                    if (ofd.ShowDialog() == DialogResult.OK)
                    {
                        // The chosen file name, including its extension, becomes both the
                        // application name and the license file name. Example: C:\apps\Tool.exe
                        // gives "Tool.exe" for both.
                        txtName.TextContent = Path.GetFileName(ofd.FileName);
                        CreateAndSaveRedistributionFile(txtName.TextContent, txtName.TextContent);
                    }
                }
                else
                {
                    // Without uploads the typed name gets ".exe" appended for the application
                    // name, while the license file keeps the bare name. Example: "Viewer" gives
                    // app "Viewer.exe" and license "Viewer".
                    CreateAndSaveRedistributionFile(string.Format(CultureInfo.InvariantCulture, "{0}.exe", licenseFileNameWithoutExtention), licenseFileNameWithoutExtention);
                }
            };
            // The offset equals the 141-pixel gap from the text box, keeping the button beside it
            // after re-anchoring.
            rightListControls.Add(btnCreate, 141);
            mspnContent.Controls.Add(btnCreate);

            return new Size(rightListWidth, newLocation.Y - location.Y + 25);
        }

        /// <summary>
        /// Returns at once when not logged in. Otherwise it starts RedistributionGenerator.Create
        /// through the delegate's BeginInvoke, passing the delegate as AsyncState so the callback
        /// can call EndInvoke, and shows the busy indicator. The UI work is posted with BeginInvoke
        /// from the branch taken when the callback runs off the UI thread. A failed response or
        /// null HashedText hides the busy indicator and shows the error. Otherwise the bytes are
        /// written to a chosen path and a success or failure message follows.
        /// </summary>
        private void CreateAndSaveRedistributionFile(string appName, string licenseFileName)
        {
            if (!GlobalSettings.Instance.IsLogin) { return; }

            AsyncCallback staffCallback = ar =>
            {
                Func<AccountServices.UserAccount, Guid, string, string, AccountServices.ActionResponse> func = ar.AsyncState as Func<AccountServices.UserAccount, Guid, string, string, AccountServices.ActionResponse>;
                // EndInvoke returns Create's response and rethrows, on this callback thread, any
                // exception it raised.
                AccountServices.ActionResponse response = func.EndInvoke(ar);

                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        MsMessageBox msmb = new MsMessageBox();
                        if (response.Succeeded == false || response.HashedText == null)
                        {
                            Messenger.Default.SendMessage<bool>("MainFormBusyIndicator", false);
                            msmb.Show(response.Message, string.Empty, MsMessageBoxButtons.OK, MsMessageBoxIcons.Error, GlobalSettings.Instance.MainForm);
                        }
                        else
                        {
                            string fileFullPath = string.Empty;
                            // Elsewhere the user picks the path in a save dialog; on macOS the
                            // file goes to the current directory without a dialog, and that folder
                            // is opened with the shell's open command.
                            if (!InternalHelper.IsRunningMacOS())
                            {
                                SaveFileDialog sfd = new SaveFileDialog();
                                sfd.Filter = "Map Suite Runtime License (*.mapsuitelicense)|*.mapsuitelicense";
                                sfd.FileName = string.Format(CultureInfo.InvariantCulture, "{0}.mapsuitelicense", licenseFileName);
                                if (sfd.ShowDialog() == DialogResult.OK)
                                {
                                    fileFullPath = sfd.FileName;
                                }
                            }
                            else
                            {
                                string currentDirectory = Directory.GetCurrentDirectory();
                                fileFullPath = Path.Combine(currentDirectory, string.Format(CultureInfo.InvariantCulture, "{0}.mapsuitelicense", licenseFileName));

                                Process process = new Process() { StartInfo = { FileName = "sh", UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, CreateNoWindow = true } };
                                process.Start();

                                // The same single-quote escaping as in BeginRunApp keeps the
                                // directory one argument.
                                process.StandardInput.WriteLine(string.Format(CultureInfo.InvariantCulture, "open '{0}'", currentDirectory.Replace("'", "'\\''")));
                                process.StandardInput.WriteLine("exit");
                                Console.WriteLine(process.StandardError.ReadToEnd());
                                process.Close();
                            }

                            // Stays true when no path was chosen or the write throws, so a
                            // cancelled save dialog also shows the failure message.
                            bool failed = true;
                            try
                            {
                                if (!string.IsNullOrEmpty(fileFullPath))
                                {
                                    // File.Create overwrites any existing file of the same name.
                                    using (FileStream fs = File.Create(fileFullPath))
                                    {
                                        fs.Write(response.HashedText, 0, response.HashedText.Length);
                                        fs.Flush();
                                        fs.Close();
                                    }
                                    failed = false;
                                }
                            }
                            catch
                            {
                            }

                            // The busy indicator is hidden only after the write attempt, then one
                            // outcome message is shown.
                            Messenger.Default.SendMessage<bool>("MainFormBusyIndicator", false);
                            if (failed)
                            {
                                msmb.Show(Resources.CreateRuntimeLicenseFailed, string.Empty, MsMessageBoxButtons.OK, MsMessageBoxIcons.Error, GlobalSettings.Instance.MainForm);
                            }
                            else
                            {
                                msmb.Show(response.Message, string.Empty, MsMessageBoxButtons.OK, MsMessageBoxIcons.Information, GlobalSettings.Instance.MainForm);
                            }
                        }
                    }));
                }
            };

            Func<AccountServices.UserAccount, Guid, string, string, AccountServices.ActionResponse> client = MapSuiteFileLicenseActivator.RedistributionGenerator.Create;
            client.BeginInvoke(GlobalSettings.Instance.User, GlobalSettings.Instance.SelectedProduct.Id, GlobalSettings.Instance.SelectedProduct.Version, appName, staffCallback, client);

            Messenger.Default.SendMessage<bool>("MainFormBusyIndicator", true);
        }

        /// <summary>
        /// Disposes components only when called from Dispose with a non-null container; base
        /// disposal runs in every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
        }
    }
}
