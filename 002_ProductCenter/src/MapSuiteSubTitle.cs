/*
 * Shows a product header strip: the product name and version, a license action button, a status
 * icon, a status text and extra links, plus a top-right strip with the user name and login, help
 * and offline links. Redraw asks the installer for the product's installation status and uses it
 * to pick a dashboard entry, then places the second row left to right, each step taking the
 * running X offset from the one before. The button and links start evaluation, extension,
 * activation or deactivation as background delegate calls. Each completion callback moves back to
 * the UI thread, shows the result, raises ProductStatusChanged on success and turns off the main
 * form's busy indicator through Messenger. Login state lives in the GlobalSettings singleton, and
 * a cached-credential login runs in the background behind a loading image.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DalreNia.MapSuite.ProductCenter.AccountServices;
using DalreNia.MapSuite.ProductCenter.Properties;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class MapSuiteSubTitle : UserControl, IUiNotified
    {
        public event EventHandler ProductStatusChanged;

        public event EventHandler ContinueDebugging;

        /// <summary>
        /// Set true only at the end of a Redraw that found lbProductName. The Load handler uses it
        /// to skip a second draw when UpdateStatus or ReloadElements has already drawn the header.
        /// </summary>
        private bool reloaded = false;

        /// <summary>
        /// Created in code by SetLicenseActionButton rather than in InitializeComponent. Its Tag
        /// holds the MapSuiteProduct for subscription products, a download URL string for free
        /// downloads, or null otherwise. The click handler and the extend link branch on that Tag.
        /// </summary>
        private MsButton btnLicenseAction;

        /// <summary>
        /// Gap in pixels between the top-right links. LayoutTopClickButton uses this raw value for
        /// the help-to-split-line gap and the platform-adjusted LbtnPadding for the login gap.
        /// </summary>
        private int lbtnPadding = 5;

        private IContainer components = null;
        private Label lbTitlePrefix;
        private Label lbProductName;
        private Label lbVersion;
        private Label lbLicenseStatusDescription;
        private LinkLabel lbtnActivationHistory;
        private LinkLabel lbtnLogin;
        private Panel splitLine;
        private MsLinkLabel lbtnHelp;
        private MsLinkLabel lbtnOfflineMode;
        private PictureBox pbSubTitleIcon;
        private LinkLabel lbExtendLink2;
        private Label lblUserName;
        private PictureBox pbLoadingImg;
        private Panel groupBox1;

        /// <summary>
        /// Style flags give double-buffered painting and allow the transparent BackColor set in
        /// InitializeComponent. The order of calls matters: controls must exist before ResetFonts
        /// overrides their designer fonts, and the top links must have their final fonts and texts
        /// before LayoutTopClickButton measures and places them.
        /// </summary>
        public MapSuiteSubTitle()
        {
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.CacheText, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.Opaque, false);
            InitializeComponent();
            ResetFonts();
            SetLicenseActionButton();
            LayoutTopClickButton();

            // UserStateChanged may be raised from any thread, so ChangeLoginState marshals its
            // work onto the UI thread with Invoke.
            GlobalSettings.Instance.UserStateChanged += (sender, e) =>
            {
                ChangeLoginState();
            };
        }

        public bool Reloaded
        {
            get { return reloaded; }
        }
        /// <summary>
        /// Gives 5 on Windows and 0 on other platforms. Only the login link's offset in
        /// LayoutTopClickButton uses it.
        /// </summary>
        public int LbtnPadding
        {
            get
            {
                if (GlobalSettings.Instance.IsWindows)
                { return lbtnPadding; }
                else
                { return lbtnPadding-5; }
            }
        }
        private void MapSuiteSubTitle_Load(object sender, EventArgs e)
        {
            if (!Reloaded)
            {
                ReloadElements();
            }
        }

        public void ReloadElements()
        {
            Redraw(GlobalSettings.Instance.SelectedProduct);
        }

        public void UpdateStatus(MapSuiteProduct product, string token)
        {
            Redraw(product);
        }

        /// <summary>
        /// Draws the header for one product. It clears the drawn flag first so a failure partway
        /// leaves Reloaded false. The title row has the name, then the version placed right after
        /// the name's measured width. The second row's layout depends on the product's sales
        /// category. If lbProductName is null, nothing but the help link is updated.
        /// </summary>
        private void Redraw(MapSuiteProduct product)
        {
            reloaded = false;
            // The help link takes its target from the second top hyperlink of the product center
            // form, and only when at least two are configured.
            if (GlobalSettings.Instance.ProductCenterForm != null && GlobalSettings.Instance.ProductCenterForm.TopHyperLinks != null
                && GlobalSettings.Instance.ProductCenterForm.TopHyperLinks.Count >= 2)
            {
                lbtnHelp.Herf = GlobalSettings.Instance.ProductCenterForm.TopHyperLinks[1].Herf;
            }

            if (lbProductName != null)
            {
                float horizentalPadding = 10f;
                // Removes the same "Map Suite" text that lbTitlePrefix already shows, then any
                // leading spaces, so the prefix does not appear twice.
                lbProductName.Text = product.Name.TrimStart("Map Suite").TrimStart(' ');

                float firstTitleLocationX = lbProductName.Location.X;
                SizeF productNameSize = TextRenderer.MeasureText(lbProductName.Text, lbProductName.Font);
                
                string versionStr = product.Version;
                if (product.Platform == ProductPlatforms.Unknown)
                { versionStr = product.Version; }
                lbVersion.Text = versionStr;

                // Version X = name X + measured name width. For example, the designer X of 113
                // plus a measured width of 200 puts the version at X 313.
                float secondTitleLocationX = firstTitleLocationX + productNameSize.Width;
                lbVersion.Location = new Point((int)secondTitleLocationX, lbVersion.Location.Y);

                IMapSuiteInstallation installer = MapSuiteFileLicenseActivator.Installer;
                // Installation status is per user, product id and version. Its Status selects
                // which dashboard entry drives the button text, icon, description and links.
                InstallationEntity intallationStatus = installer.GetProductInstallationStatus(GlobalSettings.Instance.User, product.Id, product.Version);
                ProductLicenseActivationDashboard loginedDashboard = GlobalSettings.Instance.ProductCenterForm.ProductLicenseActivationDashboards[intallationStatus.Status];

                // Account-level status, separate from the installation status above. When the
                // account has purchased the product but the current dashboard has no history link,
                // the Purchased dashboard's history link is borrowed so the history link can still
                // appear.
                var productForStatus = installer.GetProductStatusForCurrentAccount(GlobalSettings.Instance.User, product.Id);
                if (productForStatus == ProductStatus.Purchased)
                {
                    ProductLicenseActivationDashboard keyNotExistNoinstalledDashboard = GlobalSettings.Instance.ProductCenterForm.ProductLicenseActivationDashboards[productForStatus];
                    if (loginedDashboard.SubTitle.HistoryLink == null)
                    {
                        loginedDashboard.SubTitle.HistoryLink = keyNotExistNoinstalledDashboard.SubTitle.HistoryLink;
                    }
                }


                // Subscription products get the full second row. The three Show methods chain the
                // X offset: the button, then the optional icon, then the description, then the
                // extend and history links.
                if (product.SalesCategory == ProductSalesCategory.Subscription)
                {
                    this.btnLicenseAction.Tag = product;
                    this.btnLicenseAction.Visible = true;
                    pbSubTitleIcon.Visible = true;
                    lbLicenseStatusDescription.Visible = true;
                    lbtnActivationHistory.Visible = true;
                    lbExtendLink2.Visible = true;

                    secondTitleLocationX = ShowActionButton(intallationStatus, horizentalPadding, loginedDashboard);

                    // productNameSize is passed by ref and is overwritten with the description's
                    // measured size. It is not read again after this call.
                    ShowLicenseDescription(product, intallationStatus, horizentalPadding, ref productNameSize, loginedDashboard, ref secondTitleLocationX);

                    ShowMoreActions(product, loginedDashboard, secondTitleLocationX);

                    // Height 90 leaves room for the second row. The last branch shrinks the
                    // control to 50 when there is no second row.
                    Height = 90;
                }
                else if (product.SalesCategory == ProductSalesCategory.FreeDownload)
                {
                    pbSubTitleIcon.Visible = false;
                    lbtnActivationHistory.Visible = false;
                    lbExtendLink2.Visible = false;

                    btnLicenseAction.Visible = true;
                    // A free download reuses the action button as a download button. The Tag holds
                    // the URL string, which the click handler opens, and the text and status
                    // description come from the product's DownloadLink.
                    btnLicenseAction.Text = product.DownloadLink.Text;
                    btnLicenseAction.Tag = product.DownloadLink.Herf;
                    btnLicenseAction.BackColor = ColorTranslator.FromHtml("#74b548");
                    btnLicenseAction.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml("#028FCC");// simple_dark_blue
                    btnLicenseAction.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml("#028FCC");

                    lbLicenseStatusDescription.Visible = true;
                    lbLicenseStatusDescription.Text = product.DownloadLink.Description;

                    Height = 90;
                }
                else
                {
                    // Any other sales category hides the whole second row and clears the Tag, so
                    // clicks on the button or the extend link do nothing.
                    btnLicenseAction.Tag = null;
                    btnLicenseAction.Visible = false;
                    pbSubTitleIcon.Visible = false;
                    lbLicenseStatusDescription.Visible = false;
                    lbtnActivationHistory.Visible = false;
                    lbExtendLink2.Visible = false;

                    Height = 50;
                }

                reloaded = true;
            }
        }

        private void ChangeLoginState()
        {
            // Invoke runs the update synchronously on the UI thread whatever thread raised the
            // state change. The top-right links are then laid out again because the user name
            // width and the login text change.
            this.Invoke(new Action(() =>
            {
                if (GlobalSettings.Instance.IsLogin)
                {
                    lbtnLogin.Text = "Log out";
                    lblUserName.Text = GlobalSettings.Instance.User.Email;
                    lbtnLogin.Visible = true;
                    pbLoadingImg.Visible = false;
                }
                else
                {
                    lblUserName.Text = string.Empty;
                    lbtnLogin.Text = "Log in";
                }
                LayoutTopClickButton();
            }));
        }

        /// <summary>
        /// The Tag holds only one type at a time, so at most one of the two branches below acts. A
        /// product Tag requires login first: if the user is not logged in, the main form is asked
        /// through Messenger to log in, and a false reply cancels the click.
        /// </summary>
        private void btnLicenseAction_Click(object sender, EventArgs e)
        {
            var btn = sender as Button;
            var msProduct = btn.Tag as MapSuiteProduct;
            if (msProduct != null)
            {
                if (!GlobalSettings.Instance.IsLogin && !Messenger.Default.SendMessageWithCallback<string, bool>("MainFormDoLogin", "DoLoginCommand"))
                {
                    return;
                }

                TryChangeProductStatus(msProduct);
            }

            var href = btn.Tag as string;
            if (!String.IsNullOrEmpty(href))
            {
                Process.Start(href);
            }
        }

        /// <summary>
        /// Chooses the license action from the current installation status. Installed starts an
        /// evaluation. Evaluation states, expired states and Purchased offer activation. Activated
        /// and Subscription offer deactivation only when allowDeactive is true. autoEvaluate skips
        /// the evaluation confirmation prompt. Statuses not listed do nothing.
        /// </summary>
        public void TryChangeProductStatus(MapSuiteProduct msProduct, bool allowDeactive = true, bool autoEvaluate = false)
        {
            var intallationStatus = MapSuiteFileLicenseActivator.Installer.GetProductInstallationStatus(GlobalSettings.Instance.User, msProduct.Id, msProduct.Version);
            switch (intallationStatus.Status)
            {
                case ProductStatus.Installed:
                    StartEvaluation(msProduct, autoEvaluate);
                    break;
                case ProductStatus.Evaluation:
                case ProductStatus.ExtendedEvaluation:
                case ProductStatus.EvaluationExpired:
                case ProductStatus.ExtendEvaluationExpired:
                    TryActiveProduct(msProduct);
                    break;
                case ProductStatus.SubscriptionExpired:
                    TryActiveProduct(msProduct);
                    break;
                case ProductStatus.Purchased:
                    TryActiveProduct(msProduct);
                    break;
                case ProductStatus.Activated:
                case ProductStatus.Subscription:
                    if (allowDeactive)
                    {
                        TryDeactiveProduct(msProduct);
                    }
                    break;
            }
        }

        /// <summary>
        /// Runs after the user confirms. The installer call runs on a thread-pool thread through
        /// Func.BeginInvoke, with the delegate itself passed as the async state so the callback can
        /// call EndInvoke. The busy indicator is turned on here and turned off by the completion
        /// callback.
        /// </summary>
        private void TryActiveProduct(MapSuiteProduct product)
        {
            var msgBox = new MsMessageBox();
            if (msgBox.Show(string.Format(Resources.ActivateLicenseQuestion, product.Name, product.Version), string.Empty, MsMessageBoxButtons.YesNo, MsMessageBoxIcons.Question, GlobalSettings.Instance.MainForm) == DialogResult.Yes)
            {
                Func<UserAccount, Guid, string, ActionResponse> ActiveFunc = new Func<UserAccount, Guid, string, ActionResponse>(MapSuiteFileLicenseActivator.Installer.ActivatedProduct);
                ActiveFunc.BeginInvoke(GlobalSettings.Instance.User, product.Id, product.Version, new AsyncCallback(OnActiveOrDeActiveCompleted), ActiveFunc);

                Messenger.Default.SendMessage<bool>("MainFormBusyIndicator", true);
            }
        }

        /// <summary>
        /// Mirrors TryActiveProduct but calls DeactivatedProduct. Both share
        /// OnActiveOrDeActiveCompleted, which tells them apart by the delegate's method name.
        /// </summary>
        private void TryDeactiveProduct(MapSuiteProduct product)
        {
            var msgBox = new MsMessageBox();
            if (msgBox.Show(string.Format(Resources.DeactivateLicenseQuestion, product.Name, product.Version), string.Empty, MsMessageBoxButtons.YesNo, MsMessageBoxIcons.Question, GlobalSettings.Instance.MainForm) == DialogResult.Yes)
            {
                Func<UserAccount, Guid, string, ActionResponse> DeactiveFunc = new Func<UserAccount, Guid, string, ActionResponse>(MapSuiteFileLicenseActivator.Installer.DeactivatedProduct);
                DeactiveFunc.BeginInvoke(GlobalSettings.Instance.User, product.Id, product.Version, new AsyncCallback(OnActiveOrDeActiveCompleted), DeactiveFunc);

                Messenger.Default.SendMessage<bool>("MainFormBusyIndicator", true);
            }
        }

        private void OnActiveOrDeActiveCompleted(IAsyncResult ar)
        {
            // EndInvoke returns the ActionResponse and rethrows any exception thrown by the
            // installer call on the worker thread.
            var handler = ar.AsyncState as Func<UserAccount, Guid, string, ActionResponse>;
            var response = handler.EndInvoke(ar);
            if (this.InvokeRequired)
            {
                try
                {
                    // BeginInvoke queues the lambda on the UI thread. The surrounding catch covers
                    // only the posting of the work, while the lambda body runs later.
                    this.BeginInvoke(new Action(() =>
                    {
                        if (response.Succeeded)
                        {
                            OnProductStatusChanged(new EventArgs());
                        }

                        if (handler.Method.Name == "ActivatedProduct")
                        {
                            InternalHelper.IsRunningOnMono();
                        }

                        // Only a successful activation started from the console goes through
                        // ActivationForm. An OK result from that form raises ContinueDebugging.
                        // Deactivation, failures and non-console runs all get a plain message box
                        // with an icon chosen by success.
                        if (response.Succeeded && handler.Method.Name == "ActivatedProduct" && GlobalSettings.Instance.FromConsole)
                        {
                            ActivationForm form = new ActivationForm();
                            form.Show(response.Message, response.Succeeded ? MsMessageBoxIcons.Information : MsMessageBoxIcons.Error);
                            if (form.DialogResult == DialogResult.OK)
                            {
                                OnContinueDebugging(new EventArgs());
                            }
                        }
                        else
                        {
                            var msgBox = new MsMessageBox();
                            msgBox.Show(response.Message, string.Empty, MsMessageBoxButtons.OK, response.Succeeded ? MsMessageBoxIcons.Information : MsMessageBoxIcons.Error, GlobalSettings.Instance.MainForm);
                        }

                        // Runs on every path through the lambda, so the busy indicator set by
                        // TryActiveProduct or TryDeactiveProduct is always cleared once the
                        // response is shown.
                        Messenger.Default.SendMessage<bool>("MainFormBusyIndicator", false);
                    }));
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                }
            }
        }

        private void ShowUnmanagedDependenciesDownloaderDialog()
        {
            Form form = Application.OpenForms["MainForm"];
            UnmanagedDependenciesDownloader downloader = new UnmanagedDependenciesDownloader();
            downloader.StartPosition = FormStartPosition.CenterParent;
            downloader.ShowDialog(form);
        }

        /// <summary>
        /// With autoEvaluate the result defaults to Yes, so the evaluation starts with no question
        /// asked. Otherwise the user's answer decides.
        /// </summary>
        private void StartEvaluation(MapSuiteProduct product, bool autoEvaluate = false)
        {
            DialogResult res = DialogResult.Yes;
            if (!autoEvaluate)
            {
                var msgBox = new MsMessageBox();
                res = msgBox.Show(string.Format(Resources.EvaluationStartQuestion, product.Name, product.Version), string.Empty, MsMessageBoxButtons.YesNo, MsMessageBoxIcons.Question, GlobalSettings.Instance.MainForm);
            }

            if (res == DialogResult.Yes)
            {
                // The installer call is given the user, product id and version plus a fixed true
                // flag. The delegate goes in as the async state for OnStartEvaluationCompleted to
                // end.
                Func<UserAccount, Guid, string, bool, EvaluationResponse> StrarEvaluation = new Func<UserAccount, Guid, string, bool, EvaluationResponse>(MapSuiteFileLicenseActivator.Installer.StartEvaluation);
                StrarEvaluation.BeginInvoke(GlobalSettings.Instance.User, product.Id, product.Version, true, new AsyncCallback(OnStartEvaluationCompleted), StrarEvaluation);

                Messenger.Default.SendMessage<bool>("MainFormBusyIndicator", true);
            }
        }

        private void OnStartEvaluationCompleted(IAsyncResult ar)
        {
            var handler = ar.AsyncState as Func<UserAccount, Guid, string, bool, EvaluationResponse>;
            var response = handler.EndInvoke(ar);
            if (this.InvokeRequired)
            {
                try
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        if (response.Succeeded)
                        {
                            OnProductStatusChanged(new EventArgs());
                        }

                        bool isRunningOnMono = InternalHelper.IsRunningOnMono();
                        // The ActivationForm path is reached only on success, which is why it
                        // always uses the Information icon. Failures fall through to the message
                        // box with the Error icon.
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
                            var msgBox = new MsMessageBox();
                            msgBox.Show(response.Message, string.Empty, MsMessageBoxButtons.OK, response.Succeeded ? MsMessageBoxIcons.Information : MsMessageBoxIcons.Error, GlobalSettings.Instance.MainForm);
                        }
                        Messenger.Default.SendMessage<bool>("MainFormBusyIndicator", false);
                    }));
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                }
            }
        }

        /// <summary>
        /// Reached only from the extend link. The flow is the same as starting an evaluation, but
        /// it calls ExtendEvaluation and always asks for confirmation first.
        /// </summary>
        private void ExtendEvalustion(MapSuiteProduct product)
        {
            var msgBox = new MsMessageBox();
            if (msgBox.Show(string.Format(Resources.EvaluationExtendQuestion, product.Name, product.Version), string.Empty, MsMessageBoxButtons.YesNo, MsMessageBoxIcons.Question, GlobalSettings.Instance.MainForm) == DialogResult.Yes)
            {
                Func<UserAccount, Guid, string, EvaluationResponse> extendEvalution = new Func<UserAccount, Guid, string, EvaluationResponse>(MapSuiteFileLicenseActivator.Installer.ExtendEvaluation);
                extendEvalution.BeginInvoke(GlobalSettings.Instance.User, product.Id, product.Version, new AsyncCallback(OnExtendEvalustionCompleted), extendEvalution);

                Messenger.Default.SendMessage<bool>("MainFormBusyIndicator", true);
            }
        }

        private void OnExtendEvalustionCompleted(IAsyncResult ar)
        {
            var handler = ar.AsyncState as Func<UserAccount, Guid, string, EvaluationResponse>;
            var response = handler.EndInvoke(ar);
            if (this.InvokeRequired)
            {
                try
                {
                    this.BeginInvoke(new Action(() =>
                    {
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
                            var msgBox = new MsMessageBox();
                            msgBox.Show(response.Message, string.Empty, MsMessageBoxButtons.OK, response.Succeeded ? MsMessageBoxIcons.Information : MsMessageBoxIcons.Error, GlobalSettings.Instance.MainForm);
                        }
                        Messenger.Default.SendMessage<bool>("MainFormBusyIndicator", false);
                    }));
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                }
            }
        }

        /// <summary>
        /// The same link does both actions, based on the current login state. Logging out clears
        /// the global user and deletes the cached local credentials, so the next start does not log
        /// in automatically.
        /// </summary>
        private void lbtnLogin_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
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

        private void lbtnActivationHistory_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (!GlobalSettings.Instance.IsLogin)
            {
                // A login declined or failed through the main form cancels the request before the
                // history dialog opens.
                if (!Messenger.Default.SendMessageWithCallback<string, bool>("MainFormDoLogin", "DoLoginCommand")) { return; }
            }
            ActivationHistoryForm form = new ActivationHistoryForm();
            form.StartPosition = FormStartPosition.CenterParent;
            form.ShowInTaskbar = false;
            form.ShowDialog();
        }

        private void lbExtendLink2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (!GlobalSettings.Instance.IsLogin)
            {
                if (!Messenger.Default.SendMessageWithCallback<string, bool>("MainFormDoLogin", "DoLoginCommand")) { return; }
            }
            // The product comes from the action button's Tag set during Redraw. For free-download
            // or other products the Tag is not a MapSuiteProduct, so nothing happens.
            var msProduct = btnLicenseAction.Tag as MapSuiteProduct;
            if (msProduct != null)
            {
                ExtendEvalustion(msProduct);
            }
        }

        /// <summary>
        /// Styles the button by status: one color scheme for Installed (start evaluation) and
        /// another for every other status. It returns the X where the next element starts. For
        /// example, a button at X 2 with width 164 and padding 10 gives 176. A 16-pixel icon is
        /// placed there, which moves the offset to 176 + 16 + 5 = 197.
        /// </summary>
        private float ShowActionButton(InstallationEntity intallationStatus, float horizentalPadding, ProductLicenseActivationDashboard dashboard)
        {
            this.btnLicenseAction.Visible = true;
            btnLicenseAction.Text = dashboard.SubTitle.LicenseActionName;
            if (intallationStatus.Status == ProductStatus.Installed)
            {
                this.btnLicenseAction.BackColor = ColorTranslator.FromHtml("#00a5cd");
                btnLicenseAction.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml("#028FCC");// simple_dark_blue
                btnLicenseAction.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml("#028FCC");
            }
            else
            {
                this.btnLicenseAction.BackColor = ColorTranslator.FromHtml("#74b548");
                btnLicenseAction.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml("#B2983A");// yellow
                btnLicenseAction.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml("#B2983A");
            }

            float secondTitleLocationX = btnLicenseAction.Location.X + btnLicenseAction.Width + horizentalPadding;
            if (dashboard.SubTitle.LicenseStatusIcon != null)
            {
                pbSubTitleIcon.Visible = true;
                this.pbSubTitleIcon.Image = dashboard.SubTitle.LicenseStatusIcon;
                this.pbSubTitleIcon.Location = new Point((int)secondTitleLocationX, pbSubTitleIcon.Location.Y);
                secondTitleLocationX += pbSubTitleIcon.Width + (horizentalPadding * 0.5f);
            }
            else
            {
                pbSubTitleIcon.Visible = false;
            }
            return secondTitleLocationX;
        }

        private void ShowLicenseDescription(MapSuiteProduct product, InstallationEntity intallationStatus, float horizentalPadding, ref SizeF descriptionSize, ProductLicenseActivationDashboard dashboard, ref float secondTitleLocationX)
        {
            // An empty dashboard description hides the label and leaves the X offset unchanged, so
            // the links move left into its space.
            if (!String.IsNullOrEmpty(dashboard.SubTitle.LicenseStatusDescription))
            {
                lbLicenseStatusDescription.Visible = true;
                var sectionStr = dashboard.SubTitle.LicenseStatusDescription;

                switch (intallationStatus.Status)
                {
                    case ProductStatus.Evaluation:
                    case ProductStatus.ExtendedEvaluation:
                        // For evaluation and subscription states, the installer's days-left value
                        // is put in front of the dashboard text, separated by a space.
                        sectionStr = MapSuiteFileLicenseActivator.Installer.GetEvaluationDaysLeft(product.Id, product.Version) + " " + sectionStr;
                        break;
                    case ProductStatus.Subscription:
                        sectionStr = MapSuiteFileLicenseActivator.Installer.GetSubscriptionDaysLeft(product.Id, product.Version) + " " + sectionStr;
                        break;
                }

                lbLicenseStatusDescription.Text = sectionStr;

                descriptionSize = TextRenderer.MeasureText(lbLicenseStatusDescription.Text, lbLicenseStatusDescription.Font);
                lbLicenseStatusDescription.Location = new Point((int)secondTitleLocationX, lbLicenseStatusDescription.Location.Y);
                // Advances the offset past the measured text plus padding. For example, 197 + a
                // width of 300 + 10 = 507.
                secondTitleLocationX = secondTitleLocationX + descriptionSize.Width + horizentalPadding;
            }
            else
            {
                lbLicenseStatusDescription.Visible = false;
            }
        }

        /// <summary>
        /// Places the extend link and then the history link at the running offset. Each link's Tag
        /// receives its Herf. No padding is added between them: an extend link at 507 measuring 60
        /// puts the history link at 567. Either link is hidden when the dashboard leaves it null.
        /// </summary>
        private float ShowMoreActions(MapSuiteProduct product, ProductLicenseActivationDashboard dashboard, float secondTitleLocationX)
        {
            if (dashboard.SubTitle.ExtendLink != null)
            {
                lbExtendLink2.Visible = true;
                lbExtendLink2.Text = dashboard.SubTitle.ExtendLink.Text;
                lbExtendLink2.Tag = dashboard.SubTitle.ExtendLink.Herf;
                lbExtendLink2.Location = new Point((int)secondTitleLocationX, lbExtendLink2.Location.Y);

                SizeF extendSize = TextRenderer.MeasureText(lbExtendLink2.Text, lbExtendLink2.Font);
                secondTitleLocationX += extendSize.Width;
            }
            else
            {
                lbExtendLink2.Visible = false;
            }

            if (dashboard.SubTitle.HistoryLink != null)
            {
                lbtnActivationHistory.Visible = true;
                lbtnActivationHistory.Text = dashboard.SubTitle.HistoryLink.Text;
                lbtnActivationHistory.Tag = dashboard.SubTitle.HistoryLink.Herf;
                lbtnActivationHistory.Location = new Point((int)secondTitleLocationX, lbtnActivationHistory.Location.Y);

                SizeF historySize = TextRenderer.MeasureText(lbtnActivationHistory.Text, lbtnActivationHistory.Font);
                secondTitleLocationX += historySize.Width;
            }
            else
            {
                lbtnActivationHistory.Visible = false;
            }
            return secondTitleLocationX;
        }

        /// <summary>
        /// Returns true when the user is already logged in, or when cached credentials were found
        /// and a background login was started. A true result therefore does not mean that login
        /// succeeded. In the started case, the login link is swapped for the loading image until
        /// OnLoginCompleted restores it.
        /// </summary>
        public bool LoginWithLocalCache()
        {
            bool isLogin = GlobalSettings.Instance.IsLogin;
            if (!GlobalSettings.Instance.IsLogin && GlobalSettings.Instance.IsOnline)
            {
                var credentailManager = new LocalCredentailManager();
                if (credentailManager.LoadLocalUserInformation())
                {
                    isLogin = true;
                    lbtnLogin.Visible = false;
                    pbLoadingImg.Visible = true;
                    LoginAsync(credentailManager.UserName, credentailManager.Password);
                }
            }

            ChangeLoginState();
            // Loads the loading image once here, after the state refresh, so the picture box has
            // content while a cached login is running.
            pbLoadingImg.Image = InternalHelper.GetImageFromCache("ajax-loader-gray.gif");
            return isLogin;
        }

        private void LoginAsync(string userName, string password)
        {
            // DoEvents processes pending window messages so the newly shown loading image can
            // paint before the login call is queued.
            Application.DoEvents();
            LocalCredentailManager manager = new LocalCredentailManager(userName, password);
            Func<LoginValidation> loginFunc = new Func<LoginValidation>(manager.LoginWithCredential);
            loginFunc.BeginInvoke(new AsyncCallback(OnLoginCompleted), loginFunc);
        }

        private void OnLoginCompleted(IAsyncResult ar)
        {
            // Returns before touching the control when the application reports it was disposed
            // while running on Mono.
            if (GlobalSettings.Instance.IsDisposedOnMono) { return; }  
            var handler = ar.AsyncState as Func<LoginValidation>;
            var result = handler.EndInvoke(ar);
            if (this.InvokeRequired)
            {
                try
                {
                    // Invoke, unlike the BeginInvoke used by the license callbacks, waits until
                    // the UI update finishes. A failed login shows its message. Every outcome then
                    // refreshes the login state and brings back the login link in place of the
                    // loading image.
                    this.Invoke(new Action(() =>
                    {
                        if (!result.Succeed)
                        {
                            MsMessageBox msgBox = new MsMessageBox();
                            msgBox.Show(result.Message, "Login Failed", MsMessageBoxButtons.OK, MsMessageBoxIcons.Error, GlobalSettings.Instance.MainForm);
                        }
                        ChangeLoginState();
                        lbtnLogin.Visible = true;
                        pbLoadingImg.Visible = false;
                    }));
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                }
            }
        }

        /// <summary>
        /// Replaces the fonts set in InitializeComponent with shared instances from Fonts, so
        /// header text matches the rest of the application.
        /// </summary>
        private void ResetFonts()
        {
            lblUserName.Font = Fonts.Font95;
            lbTitlePrefix.Font = Fonts.Font16;
            lbProductName.Font = Fonts.Font18;
            lbVersion.Font = Fonts.Font16;
            lbLicenseStatusDescription.Font = Fonts.Font95;
            lbtnActivationHistory.Font = Fonts.Font10Bold;
            lbExtendLink2.Font = Fonts.Font10Bold;
            lbtnLogin.Font = Fonts.Font9Bold;
            lbtnHelp.Font = Fonts.Font9Bold;
            lbtnOfflineMode.Font = Fonts.Font9Bold;
        }

        /// <summary>
        /// Lays out from right to left, starting at the help link. For example, with help at X 708,
        /// the split line goes to 703. A 63-pixel login link on Windows goes to 703 − 5 − 63 − 3 =
        /// 632. The user name label is resized to its measured text and placed so it ends at the
        /// login link.
        /// </summary>
        private void LayoutTopClickButton()
        {
            splitLine.Location = new Point(lbtnHelp.Location.X - lbtnPadding, splitLine.Location.Y);

            lbtnLogin.Location = new Point(splitLine.Location.X - LbtnPadding - lbtnLogin.Width-3, lbtnLogin.Location.Y);

            Size userNameSize = TextRenderer.MeasureText(lblUserName.Text, lblUserName.Font);
            lblUserName.Size = new Size(userNameSize.Width, lblUserName.Height);
            lblUserName.Location = new Point(lbtnLogin.Location.X - userNameSize.Width, lbtnLogin.Location.Y);
        }

        private void SetLicenseActionButton()
        {
            // The button is created in code and added to Controls. Its Click handler is wired here
            // rather than in the designer code.
            this.btnLicenseAction = Elements.CreateLicenseActionButton("Start Evaluation", 164, new Point(2, 51));
            this.btnLicenseAction.Click += new EventHandler(btnLicenseAction_Click);
            this.Controls.Add(this.btnLicenseAction);
        }

        #region EventInvoker

        /// <summary>
        /// Both events are raised only from the completion callbacks, which already run on the UI
        /// thread, so subscribers can update controls directly.
        /// </summary>
        private void OnProductStatusChanged(EventArgs e)
        {
            if (ProductStatusChanged != null)
            {
                ProductStatusChanged(this, e);
            }
        }

        private void OnContinueDebugging(EventArgs e)
        {
            if (ContinueDebugging != null)
            {
                ContinueDebugging(this, e);
            }
        }

        #endregion
        /// <summary>
        /// Opens the offline activation dialog modally. It works without login.
        /// </summary>
        private void lbtnOfflineMode_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OfflineActivation form = new OfflineActivation();
            form.ShowDialog();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout. The top-right controls are anchored Top|Right, so they stay at
        /// the right edge when the control is resized. The label texts set here are placeholders
        /// that Redraw and ChangeLoginState replace at runtime.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbTitlePrefix = new Label();
            this.lbProductName = new Label();
            this.lbVersion = new Label();
            this.lbLicenseStatusDescription = new Label();
            this.lbtnActivationHistory = new LinkLabel();
            this.lbtnLogin = new LinkLabel();
            this.splitLine = new Panel();
            this.pbSubTitleIcon = new PictureBox();
            this.lbExtendLink2 = new LinkLabel();
            this.lblUserName = new Label();
            this.pbLoadingImg = new PictureBox();
            this.groupBox1 = new Panel();
            this.lbtnHelp = new MsLinkLabel();
            this.lbtnOfflineMode = new MsLinkLabel();
            ((ISupportInitialize)(this.pbSubTitleIcon)).BeginInit();
            ((ISupportInitialize)(this.pbLoadingImg)).BeginInit();
            this.SuspendLayout();
            // 
            // lbTitlePrefix
            // 
            this.lbTitlePrefix.AutoSize = true;
            this.lbTitlePrefix.BackColor = Color.Transparent;
            this.lbTitlePrefix.Font = new Font("Arial", 18F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lbTitlePrefix.ForeColor = Color.FromArgb(51, 51, 51);
            this.lbTitlePrefix.Location = new Point(0, 14);
            this.lbTitlePrefix.Margin = new Padding(0);
            this.lbTitlePrefix.Name = "lbTitlePrefix";
            this.lbTitlePrefix.Size = new Size(120, 27);
            this.lbTitlePrefix.TabIndex = 0;
            this.lbTitlePrefix.Text = "Map Suite";
            this.lbTitlePrefix.TextAlign = ContentAlignment.TopRight;
            // 
            // lbProductName
            // 
            this.lbProductName.AutoSize = true;
            this.lbProductName.BackColor = Color.Transparent;
            this.lbProductName.Font = new Font("Arial", 26F, FontStyle.Bold, GraphicsUnit.Pixel, ((byte)(0)));
            this.lbProductName.Location = new Point(113, 8);
            this.lbProductName.Margin = new Padding(0);
            this.lbProductName.Name = "lbProductName";
            this.lbProductName.Size = new Size(100, 30);
            this.lbProductName.TabIndex = 1;
            this.lbProductName.Text = "for iOS";
            this.lbProductName.TextAlign = ContentAlignment.TopRight;
            // 
            // lbVersion
            // 
            this.lbVersion.AutoSize = true;
            this.lbVersion.BackColor = Color.Transparent;
            this.lbVersion.Font = new Font("Arial Narrow", 20.5F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.lbVersion.ForeColor = Color.FromArgb(51, 51, 51);
            this.lbVersion.Location = new Point(211, 14);
            this.lbVersion.Margin = new Padding(0);
            this.lbVersion.Name = "lbVersion";
            this.lbVersion.Size = new Size(47, 25);
            this.lbVersion.TabIndex = 2;
            this.lbVersion.Text = "10.0";
            // 
            // lbLicenseStatusDescription
            // 
            this.lbLicenseStatusDescription.AutoSize = true;
            this.lbLicenseStatusDescription.Font = new Font("Arial", 9.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lbLicenseStatusDescription.ForeColor = Color.FromArgb(89, 89, 89);
            this.lbLicenseStatusDescription.Location = new Point(192, 59);
            this.lbLicenseStatusDescription.Name = "lbLicenseStatusDescription";
            this.lbLicenseStatusDescription.Size = new Size(356, 16);
            this.lbLicenseStatusDescription.TabIndex = 4;
            this.lbLicenseStatusDescription.Text = "Would you like to start a free evaluation of this product now?";
            // 
            // lbtnActivationHistory
            // 
            this.lbtnActivationHistory.AutoSize = true;
            this.lbtnActivationHistory.Font = new Font("Arial", 11F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lbtnActivationHistory.LinkColor = Color.FromArgb(136, 134, 187);
            this.lbtnActivationHistory.Location = new Point(562, 57);
            this.lbtnActivationHistory.Name = "lbtnActivationHistory";
            this.lbtnActivationHistory.Size = new Size(132, 18);
            this.lbtnActivationHistory.TabIndex = 5;
            this.lbtnActivationHistory.TabStop = true;
            this.lbtnActivationHistory.Text = "Activation History";
            this.lbtnActivationHistory.Visible = false;
            this.lbtnActivationHistory.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lbtnActivationHistory_LinkClicked);
            // 
            // lbtnLogin
            // 
            this.lbtnLogin.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lbtnLogin.AutoSize = true;
            this.lbtnLogin.BackColor = Color.Transparent;
            this.lbtnLogin.Font = new Font("Arial", 10F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lbtnLogin.LinkColor = Color.FromArgb(136, 134, 187);
            this.lbtnLogin.Location = new Point(642, 11);
            this.lbtnLogin.Margin = new Padding(0);
            this.lbtnLogin.Name = "lbtnLogin";
            this.lbtnLogin.Size = new Size(63, 16);
            this.lbtnLogin.TabIndex = 6;
            this.lbtnLogin.TabStop = true;
            this.lbtnLogin.Text = "Log Out";
            this.lbtnLogin.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lbtnLogin_LinkClicked);
            // 
            // splitLine
            // 
            this.splitLine.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.splitLine.BackColor = Color.FromArgb(181, 181, 181);
            this.splitLine.Location = new Point(707, 13);
            this.splitLine.Margin = new Padding(0);
            this.splitLine.Name = "splitLine";
            this.splitLine.Padding = new Padding(0);
            this.splitLine.Size = new Size(1, 12);
            this.splitLine.TabIndex = 54;
            this.splitLine.TabStop = false;
            // 
            // pbSubTitleIcon
            // 
            this.pbSubTitleIcon.Location = new Point(185, 59);
            this.pbSubTitleIcon.Name = "pbSubTitleIcon";
            this.pbSubTitleIcon.Size = new Size(16, 16);
            this.pbSubTitleIcon.TabIndex = 56;
            this.pbSubTitleIcon.TabStop = false;
            this.pbSubTitleIcon.Visible = false;
            // 
            // lbExtendLink2
            // 
            this.lbExtendLink2.AutoSize = true;
            this.lbExtendLink2.Font = new Font("Arial", 11F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lbExtendLink2.LinkColor = Color.FromArgb(136, 134, 187);
            this.lbExtendLink2.Location = new Point(700, 57);
            this.lbExtendLink2.Name = "lbExtendLink2";
            this.lbExtendLink2.Size = new Size(58, 18);
            this.lbExtendLink2.TabIndex = 57;
            this.lbExtendLink2.TabStop = true;
            this.lbExtendLink2.Text = "Extend";
            this.lbExtendLink2.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lbExtendLink2_LinkClicked);
            // 
            // lblUserName
            // 
            this.lblUserName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblUserName.AutoSize = true;
            this.lblUserName.Font = new Font("Arial", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblUserName.ForeColor = Color.FromArgb(102, 102, 102);
            this.lblUserName.Location = new Point(559, 11);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new Size(76, 17);
            this.lblUserName.TabIndex = 57;
            this.lblUserName.Text = "userName";
            // 
            // pbLoadingImg
            // 
            this.pbLoadingImg.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.pbLoadingImg.BackColor = Color.Transparent;
            this.pbLoadingImg.Location = new Point(671, 9);
            this.pbLoadingImg.Name = "pbLoadingImg";
            this.pbLoadingImg.Size = new Size(20, 20);
            this.pbLoadingImg.TabIndex = 58;
            this.pbLoadingImg.TabStop = false;
            this.pbLoadingImg.Visible = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.groupBox1.BackColor = Color.FromArgb(181, 181, 181);
            this.groupBox1.Location = new Point(756, 13);
            this.groupBox1.Margin = new Padding(0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new Padding(0);
            this.groupBox1.Size = new Size(1, 12);
            this.groupBox1.TabIndex = 59;
            this.groupBox1.TabStop = false;
            // 
            // lbtnHelp
            // 
            this.lbtnHelp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lbtnHelp.AutoSize = true;
            this.lbtnHelp.ClickOperationType = null;
            this.lbtnHelp.Font = new Font("Arial", 10F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lbtnHelp.Herf = null;
            this.lbtnHelp.LinkArea = new LinkArea(0, 0);
            this.lbtnHelp.LinkColor = Color.FromArgb(136, 134, 187);
            this.lbtnHelp.Location = new Point(708, 11);
            this.lbtnHelp.Name = "lbtnHelp";
            this.lbtnHelp.Size = new Size(49, 16);
            this.lbtnHelp.TabIndex = 55;
            this.lbtnHelp.Text = "Help?";
            // 
            // lbtnOfflineMode
            // 
            this.lbtnOfflineMode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lbtnOfflineMode.AutoSize = true;
            this.lbtnOfflineMode.ClickOperationType = null;
            this.lbtnOfflineMode.Font = new Font("Arial", 10F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lbtnOfflineMode.Herf = "";
            this.lbtnOfflineMode.LinkArea = new LinkArea(0, 16);
            this.lbtnOfflineMode.LinkColor = Color.FromArgb(136, 134, 187);
            this.lbtnOfflineMode.Location = new Point(759, 11);
            this.lbtnOfflineMode.Name = "lbtnOfflineMode";
            this.lbtnOfflineMode.Size = new Size(116, 16);
            this.lbtnOfflineMode.TabIndex = 55;
            this.lbtnOfflineMode.TabStop = true;
            this.lbtnOfflineMode.Text = "Activate Offline";
            this.lbtnOfflineMode.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lbtnOfflineMode_LinkClicked);
            // 
            // MapSuiteSubTitle
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.splitLine);
            this.Controls.Add(this.lblUserName);
            this.Controls.Add(this.lbVersion);
            this.Controls.Add(this.lbTitlePrefix);
            this.Controls.Add(this.pbLoadingImg);
            this.Controls.Add(this.lbtnHelp);
            this.Controls.Add(this.lbtnOfflineMode);
            this.Controls.Add(this.lbtnLogin);
            this.Controls.Add(this.lbtnActivationHistory);
            this.Controls.Add(this.lbExtendLink2);
            this.Controls.Add(this.lbLicenseStatusDescription);
            this.Controls.Add(this.lbProductName);
            this.Controls.Add(this.pbSubTitleIcon);
            this.Name = "MapSuiteSubTitle";
            this.Size = new Size(874, 99);
            this.Load += new EventHandler(this.MapSuiteSubTitle_Load);
            ((ISupportInitialize)(this.pbSubTitleIcon)).EndInit();
            ((ISupportInitialize)(this.pbLoadingImg)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
