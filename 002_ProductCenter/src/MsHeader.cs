/*
 * Builds the header strip of the product center window and drives license actions from it. The
 * first row holds title labels (prefix, product name and version) that share one bottom line, plus
 * a right-aligned login area: user name, login link, loading spinner, separator and
 * offline-activation link. The second row holds a license action button, a status icon, status
 * text and extend/history links. UpdateStatus fills the second row from the dashboard that matches
 * the selected product's installation status, and ChangeLoginState refreshes the login area
 * whenever the global user state changes. Both end in ResetControlsBounds, which applies each
 * child's FixedBounds and places the right-hand group from the current Width. Clicks start
 * activation, deactivation, evaluation or extension as asynchronous delegate calls; their
 * callbacks post back to the UI thread, clear the busy indicator and raise ProductStatusChanged or
 * ContinueDebugging.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace DalreNia.MapSuite.ProductCenter
{
    internal class MsHeader : MsBaseControl
    {
        private MsLabel3 lbTitlePrefix;
        IContainer components;
        private MsLabel3 lbProductName;
        private MsLabel3 lbVersion;
        /// <summary>
        /// Labels named lbtn and the extend link act as links: each gets a hand cursor and a Click
        /// handler in Initialization.
        /// </summary>
        private MsLabel3 lbtnOfflineMode;
        private MsLabel3 splitLine;
        private MsImage3 pbLoadingImg;
        private MsLabel3 lbtnLogin;
        private MsLabel3 lblUserName;
        /// <summary>
        /// Tag carries what a click should do. It holds the MapSuiteProduct for purchase products,
        /// a link string for free downloads, and null otherwise. btnLicenseAction_Click and
        /// lbExtendLink2_LinkClicked both read it.
        /// </summary>
        private MsButton3 btnLicenseAction;
        private MsImage3 pbSubTitleIcon;
        private MsLabel3 lbLicenseStatusDescription;
        private MsLabel3 lbExtendLink2;
        private MsLabel3 lbtnActivationHistory;

        /// <summary>
        /// Raised on the UI thread after a successful activation, deactivation, evaluation start or
        /// evaluation extension.
        /// </summary>
        public event EventHandler ProductStatusChanged;

        /// <summary>
        /// Raised only when a successful operation was started from the console and the
        /// ActivationForm closes with OK.
        /// </summary>
        public event EventHandler ContinueDebugging;

        /// <summary>
        /// Y coordinate of the bottom edge of the title row. Each title label's top is this value
        /// minus its own text height, so labels in different fonts end on the same line. For
        /// example, a text height of 22 gives a top of 43 - 22 = 21.
        /// </summary>
        private int headerTextUnderline;
        /// <summary>
        /// Horizontal gap added between the title labels. It is 0 by default and 10 on Mono.
        /// </summary>
        private int headerTextSpacer;
        /// <summary>
        /// Extra pixels by which the version label is raised above the shared bottom line. It is 0
        /// by default and 2 on Mono.
        /// </summary>
        private int versionTextYOffset;

        public MsHeader() : base()
        {
        }

        /// <summary>
        /// Creates every child control in a fixed order. The order matters because the product name
        /// is placed from the prefix's right edge and the version from the product name's right
        /// edge. UpdateStatus runs only after all labels exist, and the UserStateChanged
        /// subscription comes last so login changes can reach ChangeLoginState.
        /// </summary>
        protected override void Initialization()
        {
            base.Initialization();

            this.Name = "MapSuiteSubTitle";
            headerTextUnderline = 43;
            headerTextSpacer = 0;
            versionTextYOffset = 0;
            // Mono measures or renders text differently enough that the title pieces need extra
            // spacing and the version a small vertical lift.
            if (InternalHelper.IsRunningOnMono())
            {
                headerTextSpacer = 10;
                versionTextYOffset = 2;
            }

            #region Title labels initial
            lbTitlePrefix = new MsLabel3();
            lbTitlePrefix.TextColor = Color.FromArgb(51, 51, 51);
            lbTitlePrefix.TextFont = MsFont.Font16;
            lbTitlePrefix.TextLineSpacing = 0;
            lbTitlePrefix.TextWrapType = LabelTextWrapType.SplitByWord;
            lbTitlePrefix.TextContent = "Map Suite";
            lbTitlePrefix.BoundsFixedType = MsBoundsFixedType.TopLeft;
            // Size comes from the measured text, and the top is derived from headerTextUnderline
            // so the text sits on the shared bottom line.
            lbTitlePrefix.FixedBounds = new Rectangle(new Point(0, headerTextUnderline - lbTitlePrefix.GetTextSize().Height), lbTitlePrefix.GetTextSize());
            Controls.Add(lbTitlePrefix);

            lbProductName = new MsLabel3();
            lbProductName.TextColor = Color.FromArgb(51, 51, 51);
            lbProductName.TextFont = MsFont.Font17;
            lbProductName.TextLineSpacing = 0;
            lbProductName.TextWrapType = LabelTextWrapType.SplitByWord;
            // Starts as a single space; UpdateStatus replaces it with the product name and resizes
            // the label.
            lbProductName.TextContent = " ";
            lbProductName.BoundsFixedType = MsBoundsFixedType.TopLeft;
            // Placed after the prefix label plus headerTextSpacer, with its top aligned to the
            // shared bottom line.
            lbProductName.FixedBounds = new Rectangle(new Point(lbTitlePrefix.Right + headerTextSpacer, headerTextUnderline - lbProductName.GetTextSize().Height), lbProductName.GetTextSize());
            Controls.Add(lbProductName);

            lbVersion = new MsLabel3();
            lbVersion.TextColor = Color.FromArgb(51, 51, 51);
            lbVersion.TextFont = MsFont.Font16;
            lbVersion.TextLineSpacing = 0;
            lbVersion.TextWrapType = LabelTextWrapType.SplitByWord;
            lbVersion.TextContent = "10.0";
            lbVersion.Location = new Point(lbProductName.Right, 14);
            lbVersion.BoundsFixedType = MsBoundsFixedType.TopLeft;
            // Same placement as the product name, but also raised by versionTextYOffset.
            lbVersion.FixedBounds = new Rectangle(new Point(lbProductName.Right + headerTextSpacer, headerTextUnderline - lbVersion.GetTextSize().Height - versionTextYOffset), lbVersion.GetTextSize());
            Controls.Add(lbVersion);
            #endregion

            #region label for link to offline mode button
            lbtnOfflineMode = new MsLabel3();
            lbtnOfflineMode.TextColor = Color.FromArgb(136, 134, 187);
            lbtnOfflineMode.TextFont = MsFont.Font95BoldUnderline;
            lbtnOfflineMode.TextLineSpacing = 0;
            lbtnOfflineMode.TextWrapType = LabelTextWrapType.SplitByWord;
            lbtnOfflineMode.TextContent = "Activate Offline";
            lbtnOfflineMode.BoundsFixedType = MsBoundsFixedType.TopLeft;
            // Only the Y value lasts here; ResetControlsBounds recomputes X from the control's
            // Width.
            lbtnOfflineMode.FixedBounds = new Rectangle(new Point(759, 11), lbtnOfflineMode.GetTextSize());
            lbtnOfflineMode.Cursor = Cursors.Hand;
            lbtnOfflineMode.Click += lbtnOfflineMode_LinkClicked;
            Controls.Add(lbtnOfflineMode);
            #endregion

            #region Split line
            splitLine = new MsLabel3();
            splitLine.TextColor = Color.FromArgb(51, 51, 51);
            splitLine.TextFont = MsFont.Font10;
            splitLine.TextLineSpacing = 0;
            splitLine.TextWrapType = LabelTextWrapType.SplitByWord;
            splitLine.TextContent = "|";
            splitLine.BoundsFixedType = MsBoundsFixedType.TopLeft;
            // The separator between the login area and the offline link; ResetControlsBounds
            // recomputes its X.
            splitLine.FixedBounds = new Rectangle(new Point(756, 10), splitLine.GetTextSize());
            Controls.Add(splitLine);
            #endregion

            #region circle progress bar related
            // Spinner shown in place of the login link while a cached-credential login runs, from
            // LoginWithLocalCache until OnLoginCompleted.
            pbLoadingImg = new MsImage3();
            pbLoadingImg.ImageBackColor = Color.Transparent;
            pbLoadingImg.ImageBorderColor = Color.Transparent;
            pbLoadingImg.ImageBorderSize = 0;
            pbLoadingImg.ImageRoundRadius = 0;
            pbLoadingImg.ImageContent = null;

            pbLoadingImg.SpokeColor = ColorTranslator.FromHtml("#04AEDA");
            pbLoadingImg.SpokeCount = 10;
            pbLoadingImg.SpokeWidth = 2;
            pbLoadingImg.InnerRadius = 5;
            pbLoadingImg.OuterRadius = 8;
            pbLoadingImg.LoadingInteraval = 100;

            pbLoadingImg.BoundsFixedType = MsBoundsFixedType.TopLeft;
            // The 20x20 spinner starts hidden and not animating; LoginWithLocalCache turns on
            // both.
            pbLoadingImg.FixedBounds = new Rectangle(720, 10, 20, 20);
            pbLoadingImg.RenderLoading = false;
            pbLoadingImg.Visible = false;
            Controls.Add(pbLoadingImg);
            #endregion

            #region label for login status
            lbtnLogin = new MsLabel3();
            lbtnLogin.TextColor = Color.FromArgb(136, 134, 187);
            lbtnLogin.TextFont = MsFont.Font95BoldUnderline;
            lbtnLogin.TextLineSpacing = 0;
            lbtnLogin.TextWrapType = LabelTextWrapType.SplitByWord;
            // Initial text only; ChangeLoginState sets "Log out" or "Log in" and resizes the
            // label.
            lbtnLogin.TextContent = "Log Out";
            lbtnLogin.BoundsFixedType = MsBoundsFixedType.TopLeft;
            lbtnLogin.FixedBounds = new Rectangle(new Point(691, 11), lbtnLogin.GetTextSize());
            lbtnLogin.Cursor = Cursors.Hand;
            lbtnLogin.Click += lbtnLogin_LinkClicked;
            Controls.Add(lbtnLogin);
            #endregion

            #region Login user name
            lblUserName = new MsLabel3();
            lblUserName.TextColor = Color.FromArgb(51, 51, 51);
            lblUserName.TextFont = MsFont.Font10;
            lblUserName.TextLineSpacing = 0;
            lblUserName.TextWrapType = LabelTextWrapType.SplitByWord;
            // Starts as a single space; ChangeLoginState replaces it with the user's email, or a
            // space again when logged out.
            lblUserName.TextContent = " ";
            lblUserName.BoundsFixedType = MsBoundsFixedType.TopLeft;
            lblUserName.FixedBounds = new Rectangle(new Point(608, 12), lblUserName.GetTextSize());
            Controls.Add(lblUserName);
            #endregion


            #region action button related
            btnLicenseAction = new MsButton3();
            btnLicenseAction.ButtonColor = ColorTranslator.FromHtml("#00a5cd");
            btnLicenseAction.ButtonBorderColor = ColorTranslator.FromHtml("#808080");
            btnLicenseAction.ButtonBorderSize = 1;
            btnLicenseAction.ButtonRoundRadius = 0;
            btnLicenseAction.TextColor = Color.FromArgb(255, 255, 255);
            btnLicenseAction.TextFont = MsFont.Font10Bold;
            btnLicenseAction.TextContent = "Start Evaluation";
            btnLicenseAction.BoundsFixedType = MsBoundsFixedType.TopLeft;
            // Left anchor of the second row. When no status icon is shown, the status description
            // is placed at this button's right edge.
            btnLicenseAction.FixedBounds = new Rectangle(new Point(2, 51), new Size(164, 29));
            btnLicenseAction.Cursor = Cursors.Hand;
            // Darkens the button while the pointer is over it and restores the base color when it
            // leaves.
            btnLicenseAction.Hovering += (sender, e) => { btnLicenseAction.ButtonColor = ColorTranslator.FromHtml("#028FCC"); };
            btnLicenseAction.Hovered += (sender, e) => { btnLicenseAction.ButtonColor = ColorTranslator.FromHtml("#00a5cd"); };
            btnLicenseAction.Click += new EventHandler(btnLicenseAction_Click);
            Controls.Add(btnLicenseAction);
            #endregion

            #region remainder day icon related
            pbSubTitleIcon = new MsImage3();
            pbSubTitleIcon.ImageBackColor = Color.Transparent;
            pbSubTitleIcon.ImageBorderColor = Color.Transparent;
            pbSubTitleIcon.ImageBorderSize = 0;
            pbSubTitleIcon.ImageRoundRadius = 0;
            pbSubTitleIcon.ImageContent = null;
            pbSubTitleIcon.BoundsFixedType = MsBoundsFixedType.TopLeft;
            // A 16x16 icon just right of the button. When it is visible, the status text starts at
            // its right edge.
            pbSubTitleIcon.FixedBounds = new Rectangle(new Point(185, 59), new Size(16, 16));
            pbSubTitleIcon.Visible = false;
            Controls.Add(pbSubTitleIcon);
            #endregion

            #region registration statement related
            lbLicenseStatusDescription = new MsLabel3();
            lbLicenseStatusDescription.TextColor = Color.FromArgb(51, 51, 51);
            lbLicenseStatusDescription.TextFont = MsFont.Font10;
            lbLicenseStatusDescription.TextLineSpacing = 0;
            lbLicenseStatusDescription.TextWrapType = LabelTextWrapType.SplitByWord;
            // Placeholder text; UpdateStatus replaces or hides it for the actual product.
            lbLicenseStatusDescription.TextContent = "Would you like to start a free evaluation of this product now?";
            lbLicenseStatusDescription.Location = new Point(192, 59);
            lbLicenseStatusDescription.BoundsFixedType = MsBoundsFixedType.TopLeft;
            lbLicenseStatusDescription.FixedBounds = new Rectangle(new Point(192, 59), lbLicenseStatusDescription.GetTextSize());
            Controls.Add(lbLicenseStatusDescription);
            #endregion

            #region get Extend link
            lbExtendLink2 = new MsLabel3();
            lbExtendLink2.TextColor = Color.FromArgb(136, 134, 187);

            lbExtendLink2.TextFont = MsFont.Font95BoldUnderline;
            lbExtendLink2.TextLineSpacing = 0;
            lbExtendLink2.TextWrapType = LabelTextWrapType.SplitByWord;
            lbExtendLink2.TextContent = "Extend";
            lbExtendLink2.BoundsFixedType = MsBoundsFixedType.TopLeft;
            // X is replaced in UpdateStatus so the link follows the end of the status description.
            lbExtendLink2.FixedBounds = new Rectangle(new Point(700, 59), lbExtendLink2.GetTextSize());
            lbExtendLink2.Cursor = Cursors.Hand;
            lbExtendLink2.Click += lbExtendLink2_LinkClicked;
            Controls.Add(lbExtendLink2);
            #endregion

            #region get activation history link
            lbtnActivationHistory = new MsLabel3();
            lbtnActivationHistory.TextColor = Color.FromArgb(136, 134, 187);
            lbtnActivationHistory.TextFont = MsFont.Font95BoldUnderline;
            lbtnActivationHistory.TextLineSpacing = 0;
            lbtnActivationHistory.TextWrapType = LabelTextWrapType.SplitByWord;
            lbtnActivationHistory.TextContent = "Activation History";
            lbtnActivationHistory.BoundsFixedType = MsBoundsFixedType.TopLeft;
            // X is replaced in UpdateStatus so the link follows the extend link, or the
            // description when the extend link is hidden.
            lbtnActivationHistory.FixedBounds = new Rectangle(new Point(562, 59), lbtnActivationHistory.GetTextSize());
            lbtnActivationHistory.Cursor = Cursors.Hand;
            lbtnActivationHistory.Click += lbtnActivationHistory_LinkClicked;
            Controls.Add(lbtnActivationHistory);
            #endregion

            // Fills the title and second row for the product currently selected in GlobalSettings,
            // now that every label exists.
            UpdateStatus(GlobalSettings.Instance.SelectedProduct, "ProductChange");

            // Keeps the user name and login link in step with the global login state;
            // ChangeLoginState itself marshals onto the UI thread.
            GlobalSettings.Instance.UserStateChanged += (sender, e) =>
            {
                ChangeLoginState();
            };
        }

        public void ReloadElements()
        {

        }

        /// <summary>
        /// Sets the title to the product and rebuilds the second row. It first reads the product's
        /// installation status and uses it as the key to pick a dashboard from the form's
        /// ProductLicenseActivationDashboards. The SalesCategory then chooses between the
        /// dashboard-driven layout, the free-download layout and a hidden row. Each visible element
        /// is placed at the right edge of the one before it, so the steps run in order and end with
        /// ResetControlsBounds and Invalidate.
        /// </summary>
        public void UpdateStatus(MapSuiteProduct product, string token)
        {
            // Returns early when called before Initialization has created the labels.
            if (lbProductName == null) { return; }
            // The name is passed through TrimStart with the same text the prefix label shows, then
            // stripped of leading spaces, so the prefix is not shown twice.
            lbProductName.TextContent = product.Name.TrimStart("Map Suite").TrimStart(' ');
            lbProductName.FixedSize = lbProductName.GetTextSize();
            string version = product.Version;
            if (product.Platform == ProductPlatforms.Unknown)
            {
                version = product.Version;
            }
            lbVersion.TextContent = version;
            lbVersion.FixedSize = lbVersion.GetTextSize();
            // The version label is repositioned because the product name's width changes with each
            // product.
            lbVersion.FixedBounds = new Rectangle(new Point(lbProductName.Right + headerTextSpacer, headerTextUnderline - lbVersion.GetTextSize().Height - versionTextYOffset), lbVersion.GetTextSize());

            var msInstaller = MapSuiteFileLicenseActivator.Installer;
            // The installation status selects which dashboard's subtitle texts, icon and links are
            // shown below.
            var statusEntity = msInstaller.GetProductInstallationStatus(GlobalSettings.Instance.User, product.Id, product.Version);
            var currentDashboard = GlobalSettings.Instance.ProductCenterForm.ProductLicenseActivationDashboards[statusEntity.Status];
            var accountStatus = msInstaller.GetProductStatusForCurrentAccount(GlobalSettings.Instance.User, product.Id);
            // If the account has purchased the product, a dashboard without a history link borrows
            // the one from the Purchased dashboard. The assignment writes into the dashboard
            // object itself, so later calls keep the borrowed link.
            if (accountStatus == ProductStatus.Purchased)
            {
                var productDashboard = GlobalSettings.Instance.ProductCenterForm.ProductLicenseActivationDashboards[accountStatus];
                if (currentDashboard.SubTitle.HistoryLink == null)
                {
                    currentDashboard.SubTitle.HistoryLink = productDashboard.SubTitle.HistoryLink;
                }
            }
            if (product.SalesCategory == ProductSalesCategory.Purchase)
            {
                #region Show dashboard SubTitle elements for product not expired
                // Storing the product makes a button click go through TryChangeProductStatus
                // instead of opening a link.
                btnLicenseAction.Tag = product;
                btnLicenseAction.Visible = true;
                btnLicenseAction.TextContent = currentDashboard.SubTitle.LicenseActionName;
                // Installed products, which can start an evaluation, get the blue button; all
                // other statuses get the green one.
                if (statusEntity.Status == ProductStatus.Installed)
                {
                    btnLicenseAction.ButtonColor = ColorTranslator.FromHtml("#00a5cd");
                    btnLicenseAction.Hovering += (sender, e) => { btnLicenseAction.ButtonColor = ColorTranslator.FromHtml("#028FCC"); };
                    btnLicenseAction.Hovered += (sender, e) => { btnLicenseAction.ButtonColor = ColorTranslator.FromHtml("#00a5cd"); };
                }
                else
                {
                    btnLicenseAction.ButtonColor = ColorTranslator.FromHtml("#74b548");
                    btnLicenseAction.Hovering += (sender, e) => { btnLicenseAction.ButtonColor = ColorTranslator.FromHtml("#B2983A"); };
                    btnLicenseAction.Hovered += (sender, e) => { btnLicenseAction.ButtonColor = ColorTranslator.FromHtml("#74b548"); };
                }

                // The icon's visibility must be settled here because the description's start
                // position below depends on it.
                if (currentDashboard.SubTitle.LicenseStatusIcon != null)
                {
                    pbSubTitleIcon.Visible = true;
                    pbSubTitleIcon.ImageContent = currentDashboard.SubTitle.LicenseStatusIcon;
                }
                else
                {
                    pbSubTitleIcon.Visible = false;
                }

                // An empty description hides the text. Otherwise evaluation and subscription
                // statuses prefix it with a day count. If GetEvaluationDaysLeft returns 12, the
                // text becomes "12 " followed by the dashboard's description.
                if (string.IsNullOrEmpty(currentDashboard.SubTitle.LicenseStatusDescription))
                {
                    lbLicenseStatusDescription.Visible = false;
                }
                else
                {
                    var statusDescription = currentDashboard.SubTitle.LicenseStatusDescription;
                    if (statusEntity.Status == ProductStatus.Evaluation || statusEntity.Status == ProductStatus.ExtendedEvaluation)
                    {
                        statusDescription = msInstaller.GetEvaluationDaysLeft(product.Id, product.Version) + " " + statusDescription;
                    }
                    else if (statusEntity.Status == ProductStatus.Subscription)
                    {
                        statusDescription = msInstaller.GetSubscriptionDaysLeft(product.Id, product.Version) + " " + statusDescription;
                    }

                    lbLicenseStatusDescription.Visible = true;
                    lbLicenseStatusDescription.TextContent = statusDescription;
                    // The text starts after the icon when it is shown, otherwise right after the
                    // button.
                    if (pbSubTitleIcon.Visible)
                    {
                        lbLicenseStatusDescription.FixedLocation = new Point(pbSubTitleIcon.Right, lbLicenseStatusDescription.FixedLocation.Y);
                    }
                    else
                    {
                        lbLicenseStatusDescription.FixedLocation = new Point(btnLicenseAction.Right, lbLicenseStatusDescription.FixedLocation.Y);
                    }

                    // Sizes the label to its new text so the links after it can start at its right
                    // edge.
                    lbLicenseStatusDescription.FixedSize = lbLicenseStatusDescription.GetTextSize();
                }

                // The link's text and Tag come from the dashboard. The click handler does not read
                // this Tag; it extends the product stored on btnLicenseAction.
                if (currentDashboard.SubTitle.ExtendLink == null)
                {
                    lbExtendLink2.Visible = false;
                }
                else
                {
                    lbExtendLink2.Visible = true;
                    lbExtendLink2.TextContent = currentDashboard.SubTitle.ExtendLink.Text;
                    lbExtendLink2.Tag = currentDashboard.SubTitle.ExtendLink.Herf;
                    // Placed at the description's fixed right edge. If the description was hidden,
                    // its last bounds still set this position.
                    lbExtendLink2.FixedLocation = new Point(lbLicenseStatusDescription.FixedBounds.Right, lbExtendLink2.FixedLocation.Y);
                    lbExtendLink2.FixedSize = lbExtendLink2.GetTextSize();
                }

                if (currentDashboard.SubTitle.HistoryLink == null)
                {
                    lbtnActivationHistory.Visible = false;
                }
                else
                {
                    lbtnActivationHistory.Visible = true;
                    lbtnActivationHistory.TextContent = currentDashboard.SubTitle.HistoryLink.Text;
                    lbtnActivationHistory.Tag = currentDashboard.SubTitle.HistoryLink.Herf;
                    // The history link follows whichever element is currently last: the extend
                    // link if shown, otherwise the description.
                    if (lbExtendLink2.Visible)
                    {
                        lbtnActivationHistory.FixedLocation = new Point(lbExtendLink2.FixedBounds.Right, lbtnActivationHistory.FixedLocation.Y);
                    }
                    else
                    {
                        lbtnActivationHistory.FixedLocation = new Point(lbLicenseStatusDescription.FixedBounds.Right, lbtnActivationHistory.FixedLocation.Y);
                    }
                    lbtnActivationHistory.FixedSize = lbtnActivationHistory.GetTextSize();
                }
                #endregion
            }
            else if (product.SalesCategory == ProductSalesCategory.FreeDownload)
            {
                #region Show dashboard SubTitle elements for free product
                // Free products have no license state, so the icon, extend link and history link
                // are hidden. The button shows the product's download link instead.
                pbSubTitleIcon.Visible = false;
                lbExtendLink2.Visible = false;
                lbtnActivationHistory.Visible = false;

                btnLicenseAction.Visible = true;
                btnLicenseAction.TextContent = product.DownloadLink.Text;
                // A string Tag makes btnLicenseAction_Click open this address instead of changing
                // a license.
                btnLicenseAction.Tag = product.DownloadLink.Herf;
                btnLicenseAction.ButtonColor = ColorTranslator.FromHtml("#74b548");
                btnLicenseAction.Hovering += (sender, e) => { btnLicenseAction.ButtonColor = ColorTranslator.FromHtml("#028FCC"); };
                btnLicenseAction.Hovered += (sender, e) => { btnLicenseAction.ButtonColor = ColorTranslator.FromHtml("#74b548"); };

                lbLicenseStatusDescription.Visible = true;
                lbLicenseStatusDescription.TextContent = product.DownloadLink.Description;
                // With no icon in this layout, the description starts directly at the button's
                // right edge.
                lbLicenseStatusDescription.FixedLocation = new Point(btnLicenseAction.FixedBounds.Right, lbLicenseStatusDescription.FixedLocation.Y);
                lbLicenseStatusDescription.FixedSize = lbLicenseStatusDescription.GetTextSize();
                #endregion
            }
            else
            {
                #region Hide dashboard SubTitle elements for product expired
                // Clearing the Tag as well as hiding the button means a click reaching the handler
                // does nothing.
                btnLicenseAction.Tag = null;
                btnLicenseAction.Visible = false;
                pbSubTitleIcon.Visible = false;
                lbLicenseStatusDescription.Visible = false;
                lbtnActivationHistory.Visible = false;
                lbExtendLink2.Visible = false;
                #endregion
            }

            // Applies all fixed bounds set above and then repaints.
            ResetControlsBounds();
            Invalidate();
        }

        /// <summary>
        /// The right-hand login group is placed from Width, so it is recomputed on every resize
        /// before the base handling runs.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            ResetControlsBounds();
            base.OnSizeChanged(e);
        }


        /// <summary>
        /// Runs on the UI thread through Invoke, which blocks the caller until the work finishes.
        /// When logged in, it shows the user's email and "Log out" and hides the spinner. When
        /// logged out, it blanks the name and shows "Log in", leaving link and spinner visibility
        /// as they were. Both labels are then resized to their text and the layout is refreshed.
        /// </summary>
        private void ChangeLoginState()
        {

            Invoke(new Action(() =>
            {
                if (GlobalSettings.Instance.IsLogin)
                {
                    lbtnLogin.TextContent = "Log out";
                    lblUserName.TextContent = GlobalSettings.Instance.User.Email;
                    lbtnLogin.Visible = true;
                    pbLoadingImg.Visible = false;
                }
                else
                {
                    lblUserName.TextContent = " ";
                    lbtnLogin.TextContent = "Log in";

                }
                lbtnLogin.FixedSize = lbtnLogin.GetTextSize();
                lblUserName.FixedSize = lblUserName.GetTextSize();
                // Moves the name so it ends where the login link begins.
                lblUserName.FixedLocation = new Point(lbtnLogin.FixedBounds.Left - lblUserName.FixedBounds.Width, lblUserName.FixedLocation.Y);
                ResetControlsBounds();
                Invalidate();
            }));

        }
        /// <summary>
        /// Applies fixed bounds to every child and lays out the right-hand group from Width in two
        /// passes, each clamped so it never starts left of the version label's right edge. With
        /// Width 900, offline link 90, separator 5, login 45, name 150 and spacing 0, the name
        /// starts at 900-90-5-45-150 = 610 and the login link at the name's right edge. The spinner
        /// pass gives 900-90-5-20 = 785. The separator then follows the spinner if visible,
        /// otherwise the login link, and the offline link follows the separator.
        /// </summary>
        private void ResetControlsBounds()
        {
            // The title labels take their fixed bounds first because the clamps below read
            // lbVersion.FixedBounds.Right.
            lbTitlePrefix.SetBoundsToFixed();
            lbProductName.SetBoundsToFixed();
            lbVersion.SetBoundsToFixed();

            // On Mono a 7-pixel gap is inserted between each piece of the right-hand group.
            var spacingOffset = 0;
            if (InternalHelper.IsRunningOnMono())
            {
                spacingOffset = 7;
            }
            var totalOffsetToAdjust = Width - lbtnOfflineMode.FixedWidth - spacingOffset - splitLine.FixedWidth - spacingOffset - lbtnLogin.FixedWidth - spacingOffset - lblUserName.FixedWidth - spacingOffset;
            // On a narrow header the login area is pushed right rather than overlapping the title.
            if (totalOffsetToAdjust < lbVersion.FixedBounds.Right)
            {
                totalOffsetToAdjust = lbVersion.FixedBounds.Right;
            }

            //Login user name
            lblUserName.FixedLocation = new System.Drawing.Point(totalOffsetToAdjust, lblUserName.FixedLocation.Y);
            lblUserName.SetBoundsToFixed();

            //Log out link
            lbtnLogin.FixedLocation = new System.Drawing.Point(lblUserName.FixedBounds.Right + spacingOffset, lbtnLogin.FixedLocation.Y);
            lbtnLogin.SetBoundsToFixed();

            //calculate the position from the most right
            totalOffsetToAdjust = Width - lbtnOfflineMode.FixedWidth - spacingOffset - splitLine.FixedWidth - spacingOffset - pbLoadingImg.FixedWidth - spacingOffset;
            if (totalOffsetToAdjust < lbVersion.FixedBounds.Right)
            {
                totalOffsetToAdjust = lbVersion.FixedBounds.Right;
            }

            //progress bar
            pbLoadingImg.FixedLocation = new System.Drawing.Point(totalOffsetToAdjust, pbLoadingImg.FixedLocation.Y);
            pbLoadingImg.SetBoundsToFixed();

            //Split line
            if (pbLoadingImg.Visible)
            {
                totalOffsetToAdjust = pbLoadingImg.FixedBounds.Right + spacingOffset;
            }
            else
            {
                totalOffsetToAdjust = lbtnLogin.FixedBounds.Right + spacingOffset;
            }
            splitLine.FixedLocation = new System.Drawing.Point(totalOffsetToAdjust, splitLine.FixedLocation.Y);
            splitLine.SetBoundsToFixed();


            //Offline menu
            lbtnOfflineMode.FixedLocation = new System.Drawing.Point(splitLine.FixedBounds.Right + spacingOffset, lbtnOfflineMode.FixedLocation.Y);
            lbtnOfflineMode.SetBoundsToFixed();

            // Second-row controls keep the positions UpdateStatus computed; they only take their
            // fixed bounds here.
            btnLicenseAction.SetBoundsToFixed();
            pbSubTitleIcon.SetBoundsToFixed();
            lbLicenseStatusDescription.SetBoundsToFixed();
            lbExtendLink2.SetBoundsToFixed();
            lbtnActivationHistory.SetBoundsToFixed();
        }
        /// <summary>
        /// Acts on the button's Tag. A product Tag requires a login first and then changes the
        /// license state with deactivation allowed. A string Tag is opened as a link. A null Tag
        /// does nothing.
        /// </summary>
        private void btnLicenseAction_Click(object sender, EventArgs e)
        {
            MsButton3 btn = sender as MsButton3;
            MapSuiteProduct msProduct = btn.Tag as MapSuiteProduct;

            //Start start evaluation or login if this is a trial product.
            if (msProduct != null)
            {
                if (!GlobalSettings.Instance.IsLogin)
                {
                    // The main form's login handler returns a bool; false stops the click before
                    // any license action starts.
                    if (!Messenger.Default.SendMessageWithCallback<string, bool>("MainFormDoLogin", "DoLoginCommand"))
                    {
                        return;
                    }
                }

                TryChangeProductStatus(msProduct, true);
            }

            //Open a web page for getting purchase message.
            string url = btn.Tag as string;
            if (!string.IsNullOrEmpty(url))
            {
                GlobalSettings.Instance.OpenLink(url);
            }
        }

        /// <summary>
        /// Reads the current installation status again rather than trusting what UpdateStatus
        /// showed, then maps it to one action. Installed starts an evaluation, where autoEvaluate
        /// skips the confirmation. Activated and Subscription deactivate only when allowDeactive is
        /// true. Evaluation, expired and Purchased statuses activate. Any other status does
        /// nothing.
        /// </summary>
        public void TryChangeProductStatus(MapSuiteProduct msProduct, bool allowDeactive = true, bool autoEvaluate = false)
        {
            var statusEntity = MapSuiteFileLicenseActivator.Installer.GetProductInstallationStatus(GlobalSettings.Instance.User, msProduct.Id, msProduct.Version);
            var status = statusEntity.Status;
            switch (status)
            {
                case ProductStatus.Installed:
                    StartEvaluation(msProduct, autoEvaluate);
                    break;
                case ProductStatus.Activated:
                case ProductStatus.Subscription:
                    if (allowDeactive) { TryDeactiveProduct(msProduct); }
                    break;
                case ProductStatus.Evaluation:
                case ProductStatus.ExtendedEvaluation:
                case ProductStatus.EvaluationExpired:
                case ProductStatus.ExtendEvaluationExpired:
                case ProductStatus.SubscriptionExpired:
                case ProductStatus.Purchased:
                    TryActiveProduct(msProduct);
                    break;
                default: break;
            }
        }
        #region Product active and deactive
        /// <summary>
        /// Asks for confirmation. On Yes it runs Installer.ActivatedProduct on a thread-pool thread
        /// through the delegate's BeginInvoke and turns on the main form's busy indicator. The
        /// delegate is passed as async state so the callback can call EndInvoke on it. Delegate
        /// BeginInvoke works on .NET Framework and Mono but throws PlatformNotSupportedException on
        /// .NET Core.
        /// </summary>
        private void TryActiveProduct(MapSuiteProduct product)
        {
            MsMessageBox msg = new MsMessageBox();
            if (msg.Show(string.Format(DalreNia.MapSuite.ProductCenter.Properties.Resources.ActivateLicenseQuestion, product.Name, product.Version), string.Empty, MsMessageBoxButtons.YesNo, MsMessageBoxIcons.Question, GlobalSettings.Instance.MainForm) == DialogResult.Yes)
            {
                Func<AccountServices.UserAccount, Guid, string, AccountServices.ActionResponse> actionDelegate = MapSuiteFileLicenseActivator.Installer.ActivatedProduct;
                actionDelegate.BeginInvoke(GlobalSettings.Instance.User, product.Id, product.Version, OnActiveOrDeActiveCompleted, actionDelegate);

                Messenger.Default.SendMessage<bool>("MainFormBusyIndicator", true);
            }
        }

        /// <summary>
        /// Same pattern as TryActiveProduct, but runs Installer.DeactivatedProduct; both share one
        /// completion callback.
        /// </summary>
        private void TryDeactiveProduct(MapSuiteProduct product)
        {
            MsMessageBox msg = new MsMessageBox();
            if (msg.Show(string.Format(DalreNia.MapSuite.ProductCenter.Properties.Resources.DeactivateLicenseQuestion, product.Name, product.Version), string.Empty, MsMessageBoxButtons.YesNo, MsMessageBoxIcons.Question, GlobalSettings.Instance.MainForm) == DialogResult.Yes)
            {
                Func<AccountServices.UserAccount, Guid, string, AccountServices.ActionResponse> actionDelegate = MapSuiteFileLicenseActivator.Installer.DeactivatedProduct;
                actionDelegate.BeginInvoke(GlobalSettings.Instance.User, product.Id, product.Version, this.OnActiveOrDeActiveCompleted, actionDelegate);
                Messenger.Default.SendMessage<bool>("MainFormBusyIndicator", true);
            }
        }

        /// <summary>
        /// Runs on the thread-pool thread. EndInvoke returns the response and rethrows any
        /// exception from the installer call. The UI work is posted with BeginInvoke only when
        /// InvokeRequired, and it clears the busy indicator and raises ProductStatusChanged on
        /// success. Activation and deactivation results are told apart by the delegate's method
        /// name.
        /// </summary>
        private void OnActiveOrDeActiveCompleted(IAsyncResult ar)
        {
            var handler = ar.AsyncState as Func<AccountServices.UserAccount, Guid, string, AccountServices.ActionResponse>;
            var response = handler.EndInvoke(ar);
            if (this.InvokeRequired)
            {
                // This catch only covers the BeginInvoke call itself. Exceptions thrown inside the
                // posted lambda surface later on the UI thread, not here.
                try
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        Messenger.Default.SendMessage<bool>("MainFormBusyIndicator", false);
                        if (response.Succeeded)
                        {
                            OnProductStatusChanged(new EventArgs());
                        }
                        // The activation path is chosen by comparing the method name, so renaming
                        // Installer.ActivatedProduct would send activation results to the plain
                        // message box branch.
                        if (handler.Method.Name == "ActivatedProduct")
                        {
                            // A successful activation started from the console shows
                            // ActivationForm, and OK there raises ContinueDebugging. Every other
                            // case shows a message box whose icon reflects success or failure.
                            if (response.Succeeded && GlobalSettings.Instance.FromConsole)
                            {
                                ActivationForm form = new ActivationForm();
                                form.Show(response.Message, response.Succeeded ? MsMessageBoxIcons.Information : MsMessageBoxIcons.Warning);
                                if (form.DialogResult == DialogResult.OK)
                                {
                                    OnContinueDebugging(new EventArgs());
                                }
                            }
                            else
                            {
                                MsMessageBox msg = new MsMessageBox();
                                msg.Show(response.Message, string.Empty, MsMessageBoxButtons.OK, response.Succeeded ? MsMessageBoxIcons.Information : MsMessageBoxIcons.Warning, GlobalSettings.Instance.MainForm);
                            }
                        }
                        else
                        {
                            MsMessageBox msg = new MsMessageBox();
                            msg.Show(response.Message, string.Empty, MsMessageBoxButtons.OK, response.Succeeded ? MsMessageBoxIcons.Information : MsMessageBoxIcons.Warning, GlobalSettings.Instance.MainForm);
                        }
                    }));
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                }

            }
        }

        /// <summary>
        /// Shows the downloader modally, owned by the open form named "MainForm". If no such form
        /// is open the indexer returns null and the dialog has no owner.
        /// </summary>
        private void ShowUnmanagedDependenciesDownloaderDialog()
        {
            var unmanagedDependenciesDownloader = new UnmanagedDependenciesDownloader { StartPosition = FormStartPosition.CenterParent };
            unmanagedDependenciesDownloader.ShowDialog(System.Windows.Forms.Application.OpenForms["MainForm"]);
        }
        #endregion

        #region Start evaluation and extend evalution
        /// <summary>
        /// autoEvaluate starts the evaluation without asking; otherwise the user must answer Yes.
        /// The installer call runs asynchronously with its fourth argument fixed to true, and the
        /// busy indicator stays on until OnStartEvaluationCompleted.
        /// </summary>
        private void StartEvaluation(MapSuiteProduct product, bool autoEvaluate = false)
        {
            DialogResult result = DialogResult.Yes;
            if (!autoEvaluate)
            {
                MsMessageBox msg = new MsMessageBox();
                result = msg.Show(string.Format(DalreNia.MapSuite.ProductCenter.Properties.Resources.EvaluationStartQuestion, product.Name, product.Version), string.Empty, MsMessageBoxButtons.YesNo, MsMessageBoxIcons.Question, GlobalSettings.Instance.MainForm);
            }

            if (result == DialogResult.Yes)
            {
                Func<AccountServices.UserAccount, Guid, string, bool, AccountServices.EvaluationResponse> actionDelegate = MapSuiteFileLicenseActivator.Installer.StartEvaluation;
                actionDelegate.BeginInvoke(GlobalSettings.Instance.User, product.Id, product.Version, true, OnStartEvaluationCompleted, actionDelegate);
                Messenger.Default.SendMessage<bool>("MainFormBusyIndicator", true);
            }
        }

        /// <summary>
        /// Follows the same thread-pool-to-UI pattern as OnActiveOrDeActiveCompleted. A successful
        /// start from the console goes to ActivationForm, and other outcomes show a message box
        /// with an information or warning icon.
        /// </summary>
        private void OnStartEvaluationCompleted(IAsyncResult ar)
        {
            var handler = ar.AsyncState as Func<AccountServices.UserAccount, Guid, string, bool, AccountServices.EvaluationResponse>;
            var response = handler.EndInvoke(ar);
            if (this.InvokeRequired)
            {
                try
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        Messenger.Default.SendMessage<bool>("MainFormBusyIndicator", false);
                        if (response.Succeeded)
                        {
                            OnProductStatusChanged(new EventArgs());
                        }
                        if (response.Succeeded && GlobalSettings.Instance.FromConsole)
                        {
                            ActivationForm form = new ActivationForm();
                            form.Show(response.Message, MsMessageBoxIcons.Information);
                            if (form.DialogResult == DialogResult.OK)
                            {
                                OnContinueDebugging(new EventArgs());
                            }
                        }
                        else
                        {
                            MsMessageBox msg = new MsMessageBox();
                            msg.Show(response.Message, string.Empty, MsMessageBoxButtons.OK, response.Succeeded ? MsMessageBoxIcons.Information : MsMessageBoxIcons.Warning, GlobalSettings.Instance.MainForm);
                        }
                    }));
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                }
            }
        }

        /// <summary>
        /// Reached from the Extend link. It confirms with the user, then runs
        /// Installer.ExtendEvaluation asynchronously with the busy indicator on.
        /// </summary>
        private void ExtendEvalustion(MapSuiteProduct product)
        {
            MsMessageBox msg = new MsMessageBox();
            if (msg.Show(string.Format(DalreNia.MapSuite.ProductCenter.Properties.Resources.EvaluationExtendQuestion, product.Name, product.Version), string.Empty, MsMessageBoxButtons.YesNo, MsMessageBoxIcons.Question, GlobalSettings.Instance.MainForm) == DialogResult.Yes)
            {
                Func<AccountServices.UserAccount, Guid, string, AccountServices.EvaluationResponse> actionDelegate = MapSuiteFileLicenseActivator.Installer.ExtendEvaluation;
                actionDelegate.BeginInvoke(GlobalSettings.Instance.User, product.Id, product.Version, OnExtendEvalustionCompleted, actionDelegate);
                Messenger.Default.SendMessage<bool>("MainFormBusyIndicator", true);
            }
        }

        /// <summary>
        /// Completion for ExtendEvalustion, handled exactly like OnStartEvaluationCompleted: clear
        /// busy, raise ProductStatusChanged on success, then show ActivationForm or a message box.
        /// </summary>
        private void OnExtendEvalustionCompleted(IAsyncResult ar)
        {
            var handler = ar.AsyncState as Func<AccountServices.UserAccount, Guid, string, AccountServices.EvaluationResponse>;
            var response = handler.EndInvoke(ar);
            if (this.InvokeRequired)
            {
                try
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        Messenger.Default.SendMessage<bool>("MainFormBusyIndicator", false);
                        if (response.Succeeded)
                        {
                            OnProductStatusChanged(new EventArgs());
                        }
                        if (response.Succeeded && GlobalSettings.Instance.FromConsole)
                        {
                            ActivationForm form = new ActivationForm();
                            form.Show(response.Message, MsMessageBoxIcons.Information);
                            if (form.DialogResult == DialogResult.OK)
                            {
                                OnContinueDebugging(new EventArgs());
                            }
                        }
                        else
                        {
                            MsMessageBox msg = new MsMessageBox();
                            msg.Show(response.Message, string.Empty, MsMessageBoxButtons.OK, response.Succeeded ? MsMessageBoxIcons.Information : MsMessageBoxIcons.Warning, GlobalSettings.Instance.MainForm);
                        }
                    }));
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                }
            }
        }
        #endregion


        /// <summary>
        /// When logged out, it asks the main form to log in and ignores the result. When logged in,
        /// it clears the global user and removes cached credentials. The header labels change only
        /// when ChangeLoginState next runs.
        /// </summary>
        private void lbtnLogin_LinkClicked(object sender, EventArgs e)
        {
            if (!GlobalSettings.Instance.IsLogin)
            {
                Messenger.Default.SendMessageWithCallback<string, bool>("MainFormDoLogin", "DoLoginCommand");
            }
            else
            {
                GlobalSettings.Instance.User = null;
                LocalCredentailManager.RemoveCachedLocalUserInformation();

            }
        }

        /// <summary>
        /// Requires a login, abandoning the click if it fails, then shows the history dialog
        /// modally.
        /// </summary>
        private void lbtnActivationHistory_LinkClicked(object sender, EventArgs e)
        {
            if (!GlobalSettings.Instance.IsLogin)
            {
                if (!Messenger.Default.SendMessageWithCallback<string, bool>("MainFormDoLogin", "DoLoginCommand"))
                {
                    return;
                }
            }
            ActivationHistoryForm form = new ActivationHistoryForm { StartPosition = FormStartPosition.CenterParent, ShowInTaskbar = false };
            form.ShowDialog();

        }

        /// <summary>
        /// Requires a login, then extends the evaluation of the product stored on btnLicenseAction.
        /// When that Tag is not a product, as in the free-download layout, nothing happens.
        /// </summary>
        private void lbExtendLink2_LinkClicked(object sender, EventArgs e)
        {
            if (!GlobalSettings.Instance.IsLogin)
            {
                if (!Messenger.Default.SendMessageWithCallback<string, bool>("MainFormDoLogin", "DoLoginCommand"))
                {
                    return;
                }
            }
            var product = btnLicenseAction.Tag as MapSuiteProduct;
            if (product != null)
            {
                ExtendEvalustion(product);
            }
        }

        /// <summary>
        /// Returns true if already logged in, or if cached credentials loaded and an asynchronous
        /// login started. True means a login is under way, not that it succeeded. It tries the
        /// cache only when the network is available. ChangeLoginState runs in every case, which
        /// needs the control's handle to exist for Invoke.
        /// </summary>
        public bool LoginWithLocalCache()
        {
            var result = GlobalSettings.Instance.IsLogin;
            if (!GlobalSettings.Instance.IsLogin && InternalHelper.IsNetworkAvailable())
            {
                LocalCredentailManager userCache = new LocalCredentailManager();
                if (userCache.LoadLocalUserInformation())
                {
                    result = true;
                    // The login link is swapped for the animating spinner until OnLoginCompleted
                    // restores it.
                    lbtnLogin.Visible = false;
                    pbLoadingImg.Visible = true;
                    pbLoadingImg.RenderLoading = true;
                    LoginAsync(userCache.UserName, userCache.Password);
                }
            }

            ChangeLoginState();
            return result;
        }

        /// <summary>
        /// DoEvents lets pending window messages, such as the repaint for the newly shown spinner,
        /// run before the login starts. LoginWithCredential then runs on a thread-pool thread, with
        /// the delegate passed as state for EndInvoke.
        /// </summary>
        private void LoginAsync(string userName, string password)
        {
            Application.DoEvents();
            Func<LoginValidation> loginDelegate = new LocalCredentailManager(userName, password).LoginWithCredential;
            loginDelegate.BeginInvoke(OnLoginCompleted, loginDelegate);
        }

        /// <summary>
        /// Skips all work once the application has been marked disposed on Mono. Otherwise it gets
        /// the login result and runs the UI updates synchronously with Invoke. A failed login shows
        /// an error box, the login area refreshes, and the link replaces the stopped spinner.
        /// </summary>
        private void OnLoginCompleted(IAsyncResult ar)
        {
            if (GlobalSettings.Instance.IsDisposedOnMono)
            {
                return;
            }

            var handler = ar.AsyncState as Func<LoginValidation>;
            var result = handler.EndInvoke(ar);
            if (this.InvokeRequired)
            {
                try
                {
                    this.Invoke(new Action(() =>
                    {
                        if (!result.Succeed) { new MsMessageBox().Show(result.Message, "Login Failed", MsMessageBoxButtons.OK, MsMessageBoxIcons.Error, GlobalSettings.Instance.MainForm); }
                        ChangeLoginState();
                        lbtnLogin.Visible = true;
                        pbLoadingImg.Visible = false;
                        pbLoadingImg.RenderLoading = false;
                    }));
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                }
            }
        }

        /// <summary>
        /// Raises ProductStatusChanged if anyone has subscribed; called only from the UI-thread
        /// completion callbacks.
        /// </summary>
        private void OnProductStatusChanged(EventArgs e)
        {
            if (ProductStatusChanged != null)
            {
                ProductStatusChanged(this, e);
            }
        }

        /// <summary>
        /// Raises ContinueDebugging if anyone has subscribed, after the console-started flow's
        /// ActivationForm returns OK.
        /// </summary>
        private void OnContinueDebugging(EventArgs e)
        {
            if (ContinueDebugging != null)
            {
                ContinueDebugging(this, e);
            }
        }

        #region offline activation link
        /// <summary>
        /// Opens the offline activation dialog modally, with no owner, and without requiring a
        /// login.
        /// </summary>
        private void lbtnOfflineMode_LinkClicked(object sender, EventArgs e)
        {
            OfflineActivation offlineActivation = new OfflineActivation();
            offlineActivation.ShowDialog();
        }
        #endregion

        /// <summary>
        /// Disposes the components container when present, then lets the base class release the
        /// rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Code Generator based components
        private void InitializeComponent()
        {
        }
        #endregion
    }
}
