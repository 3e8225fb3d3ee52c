/*
 * Hosts the main window: a product tile list on the left, a footer at the bottom, and an image
 * body that holds a header above a content panel, all sized from the loaded ProductCenter
 * settings. Status changes flow through UpdateStatus, which passes a product and a token to the
 * header, the tile list and the content panel. Load registers the messenger handlers and header
 * events before Shown can send login or busy messages to them. Closing unregisters those handlers
 * and disposes the shared singletons. The managerMode field only ever moves from
 * ActivateOrEvaluateProduct to PreselectProduct, so the handlers that switch it ask the header to
 * change the product status at most once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class MainForm : Form
    {
        /// <summary>
        /// Set only while DoLogin's dialog is open, so the UserStateChanged handler leaves the mode
        /// switch and status change to the login callback.
        /// </summary>
        private bool loginFormOpened;
        /// <summary>
        /// Product to preselect on Load; Guid.Empty selects none.
        /// </summary>
        private Guid productId;
        private LicenseManagerMode managerMode;
        private MsFooter msfFooter;
        private MsImageContainer pcBody;
        private MsTileList msplProducts;
        private MsHeader msstHeader;
        private MsBody mcContent;
        /// <summary>
        /// Created hidden here, but disposed and replaced by a new instance each time a busy
        /// message carrying true arrives.
        /// </summary>
        private BusyIndicator biLoading;
        #region Constructors

        /// <summary>
        /// Constructor for the main form.
        /// </summary>
        public MainForm()
            : this(Guid.Empty, LicenseManagerMode.PreselectProduct)
        {
            // Nothing.
        }

        /// <summary>
        /// Constructor for the main form with product specific id.
        /// </summary>
        /// <param name="productId">Product id indicates which product is selected.</param>
        /// <param name="managerMode">License manager mode indicates how to launch Product Center.</param>
        /// <param name="fromConsole">From console indicates whether from console or from local host launch.</param>
        public MainForm(Guid productId, LicenseManagerMode managerMode, bool fromConsole = false)
        {
            // Without a loaded, non-sentinel ProductCenter that has FormInfo, the form cannot be
            // sized. It therefore reports the failure, closes with Abort and never runs
            // InitializeComponent.
            if (!CheckProductCenterInstance())
            {
                MsMessageBox msgox = new MsMessageBox();
                msgox.Show(Properties.Resources.FailedDownloadProductCenterXml, "Failed to Download ProductCenter.xml", MsMessageBoxButtons.OK, this);
                this.DialogResult = DialogResult.Abort;
                this.Close();
                return;
            }

            InitializeComponent();

            this.loginFormOpened = false;
            this.productId = productId;
            this.managerMode = managerMode;
            // Stored globally so DoLogin can choose how to parent the login dialog.
            GlobalSettings.Instance.FromConsole = fromConsole;
            GlobalSettings.Instance.MainForm = this;

            // Replaces the 1164 by 681 client size set in InitializeComponent with the configured
            // outer width and height.
            this.Width = GlobalSettings.Instance.ProductCenterForm.FormInfo.Width;
            this.Height = GlobalSettings.Instance.ProductCenterForm.FormInfo.Height;
        }

        /// <summary>
        /// True only when ProductCenterForm is non-null, is not the ProductCenter.Empty instance
        /// (ProductCenter defines no equality operator, so this compares references) and has a
        /// FormInfo. ProductCenter's XML load always creates FormInfo, so the last check fails only
        /// for an instance never loaded from an XElement.
        /// </summary>
        private bool CheckProductCenterInstance()
        {
          return   GlobalSettings.Instance.ProductCenterForm != null
                && GlobalSettings.Instance.ProductCenterForm != ProductCenter.Empty
                && GlobalSettings.Instance.ProductCenterForm.FormInfo != null;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// The token names the cause of the refresh, such as "Login", "ProductChange" or
        /// "UserStateChange", and is passed on unchanged. In ActivateOrEvaluateProduct mode, a
        /// product that is already activated, in evaluation, in extended evaluation or on
        /// subscription switches the mode to PreselectProduct. After that, the login and user-state
        /// handlers no longer try to change its status.
        /// </summary>
        public void UpdateStatus(MapSuiteProduct product, string token)
        {
            if (this.managerMode == LicenseManagerMode.ActivateOrEvaluateProduct)
            {
                if (product.ActivationStatus == ProductStatus.Activated || product.ActivationStatus == ProductStatus.Evaluation
                    || product.ActivationStatus == ProductStatus.ExtendedEvaluation || product.ActivationStatus == ProductStatus.Subscription)
                {
                    this.managerMode = LicenseManagerMode.PreselectProduct;
                }
            }

            this.msstHeader.UpdateStatus(product, token);
            this.msplProducts.UpdateStatus(product, token);
            this.mcContent.UpdateStatus(product, token);
        }

        #endregion

        #region Private methods
        /// <summary>
        /// Lays out the form in code. Widths 273 + 891 = 1164, and heights 90 + 555 = 645 plus the
        /// 36-pixel footer = 681, match the client size, so at the default size the header and
        /// content bounds fill the body exactly. pcBody is added first, so the docked tile list and
        /// footer claim their edges and the body fills what remains.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
            this.biLoading = new DalreNia.MapSuite.ProductCenter.BusyIndicator();
            this.biLoading.ShowInTaskbar = false;
            this.biLoading.StartPosition = FormStartPosition.CenterParent;
            this.biLoading.FormBorderStyle = FormBorderStyle.None;
            this.biLoading.Location = new Point(234, 264);
            this.biLoading.ClientSize = new Size(154, 60);
            this.biLoading.Visible = false;

            this.pcBody = new MsImageContainer();
            this.pcBody.Name = "pcBody";
            this.pcBody.DrawingImage = (Image)resources.GetObject("pcBody.DrawingImage");
            this.pcBody.Dock = DockStyle.Fill;
            this.Controls.Add(this.pcBody);
            // 
            // msplProducts
            // 
            this.msplProducts = new MsTileList();
            this.msplProducts.Name = "msplProducts";
            this.msplProducts.Size = new Size(273, 645);
            this.msplProducts.Dock = DockStyle.Left;
            this.Controls.Add(this.msplProducts);
            //
            // msfFooter
            //
            this.msfFooter = new MsFooter();
            this.msfFooter.Name = "msfFooter";
            this.msfFooter.Size = new Size(1164, 36);
            this.msfFooter.Dock = DockStyle.Bottom;
            this.Controls.Add(this.msfFooter);
            // 
            // msstHeader
            // 
            this.msstHeader = new MsHeader();
            this.msstHeader.Name = "msstHeader";
            this.msstHeader.FixedBounds = new Rectangle(0, 0, 891, 90);
            this.pcBody.Controls.Add(this.msstHeader);
            // 
            // mcContent
            // 
            this.mcContent = new MsBody();
            this.mcContent.Name = "mcContent";
            this.mcContent.FixedBounds = new Rectangle(0, 90, 891, 555);
            this.pcBody.Controls.Add(this.mcContent);
            // 
            // MainForm
            // 
            this.Name = "MainForm";
            this.Icon = Properties.Resources.MapSuite;
            this.Text = "DalreNia Map Suite Product Center";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.BackColor = Color.White;
            this.ClientSize = new Size(1164, 681);
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
        }

        /// <summary>
        /// The header and content sit in pcBody with fixed bounds rather than docking, so they are
        /// resized here. Width is the client width less the 273-pixel tile list, clamped at 0; at
        /// the default 1164 it is 891. The header is removed from pcBody when the width reaches 0
        /// and added back once it grows again.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            int width = this.ClientSize.Width - 273;
            if (width < 0)
            {
                width = 0;
            }
            this.msstHeader.FixedWidth = width;
            this.msstHeader.SetBoundsToFixed();

            if (width <= 0 && this.pcBody.Controls.Contains(this.msstHeader))
            {
                this.pcBody.Controls.Remove(this.msstHeader);
            }
            else if (width > 0 && !this.pcBody.Controls.Contains(this.msstHeader))
            {
                this.pcBody.Controls.Add(this.msstHeader);
            }

            // Height is the client height less the header's fixed height and 38, clamped at 0.
            // With a client height of 681 and a 90-pixel header it is 553.
            int height = this.ClientSize.Height - this.msstHeader.FixedHeight - 38;
            if (height < 0)
            {
                height = 0;
            }

            this.mcContent.FixedSize = new Size(width, height);
            this.mcContent.SetBoundsToFixed();

            // The content panel stays in pcBody only while the width is positive and the height
            // exceeds 52. For example, a height of 52 removes it, while 53 keeps it or adds it
            // back.
            if (width <= 0 || height - 52 <= 0)
            {
                if (this.pcBody.Controls.Contains(this.mcContent))
                {
                    this.pcBody.Controls.Remove(this.mcContent);
                }
            }
            else if (width > 0 && height - 52 > 0 && !this.pcBody.Controls.Contains(this.mcContent))
            {
                this.pcBody.Controls.Add(this.mcContent);
            }

            // Runs after the bounds are updated, so SizeChanged subscribers see the new layout.
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Raised by the header. Closing with DialogResult.OK lets the caller of ShowDialog tell
        /// this exit from the Abort of a failed start.
        /// </summary>
        private void MsstHeader_ContinueDebugging(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Overrides the closing event.
        /// </summary>
        /// <param name="e">An event data indicates application is closing.</param>
        protected override void OnClosing(CancelEventArgs e)
        {
            // This form's handlers are removed before the singletons they use are disposed.
            base.OnClosing(e);
            this.UnregisterMessages();

            MapSuiteExtensionManager.Instance.Dispose();
            GlobalSettings.Instance.Dispose();
        }

        /// <summary>
        /// Handles the shown event.
        /// </summary>
        /// <param name="e">An event data indicates the Product center is loaded and shown.</param>
        private void MainForm_Shown(object sender, EventArgs e)
        {
            // Runs after Load, so the messenger handlers it targets are already registered.
            // Without a network nothing happens. Otherwise a cached login is tried: a failed one
            // sends MainFormDoLogin to open the login dialog, and a successful one in
            // ActivateOrEvaluateProduct mode shows the busy indicator, which the UserStateChanged
            // handler closes by sending false.
            if (InternalHelper.IsNetworkAvailable())
            {
                bool hasLocalCache = this.msstHeader.LoginWithLocalCache();
                if (!hasLocalCache)
                {
                    Messenger.Default.SendMessageWithCallback<string, bool>("MainFormDoLogin", "DoLoginCommand");
                }
                else
                {
                    if(this.managerMode == LicenseManagerMode.ActivateOrEvaluateProduct) 
                    {
                        Messenger.Default.SendMessage("MainFormBusyIndicator", true);
                    }
                }
            }
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // Hooks the header and the messenger here, before Shown sends any message.
            this.msstHeader.ContinueDebugging += new System.EventHandler(this.MsstHeader_ContinueDebugging);
            this.RegisterMessage();

            // An id that matches no loaded product, including one dropped for running on another
            // operating system, leaves the selection unchanged.
            if (this.productId != Guid.Empty)
            {
                MapSuiteProduct product = GlobalSettings.Instance.ProductCenterForm.MapSuiteProducts.Where(p => p.Id == this.productId).FirstOrDefault();
                if (product != null)
                {
                    GlobalSettings.Instance.SelectedProduct = product;
                    this.msplProducts.SetSelectProduct(product);
                }
            }
        }

        private void RegisterMessage()
        {
            // Handles the login request from Shown: DoLogin shows the dialog, and its result goes
            // back to the sender. After a successful login in ActivateOrEvaluateProduct mode, the
            // mode drops to PreselectProduct and the header is asked to change the selected
            // product's status.
            Messenger.Default.Register<string, bool>("MainFormDoLogin", this, (message) =>
            {
                bool isSuccess = this.DoLogin();
                if (isSuccess)
                {
                    if (this.managerMode == LicenseManagerMode.ActivateOrEvaluateProduct)
                    {
                        this.managerMode = LicenseManagerMode.PreselectProduct;
                        this.msstHeader.TryChangeProductStatus(GlobalSettings.Instance.SelectedProduct, false, true);
                    }
                }
                return isSuccess;
            });

            // A true value replaces any previous indicator with a new one centred over the form.
            // For example, a 1180-pixel-wide form at X 100 and a 154-pixel-wide indicator give X =
            // 100 + (1180 − 154) / 2 = 613. ShowDialog then runs a modal loop until a false value
            // hides and closes the indicator.
            Messenger.Default.Register<bool>("MainFormBusyIndicator", this, (busy) =>
            {
                if (busy)
                {
                    if (this.biLoading != null)
                    {
                        this.biLoading.Dispose();
                    }

                    this.biLoading = new BusyIndicator();
                    this.biLoading.StartPosition = FormStartPosition.Manual;
                    this.biLoading.Location = new Point(this.Location.X + (this.Width - this.biLoading.Width) / 2, this.Location.Y + (this.Height - this.biLoading.Height) / 2);
                    this.biLoading.ShowDialog();
                }
                else
                {
                    this.biLoading.Hide();
                    this.biLoading.Close();
                }
            });

            Messenger.Default.Register<string>("UpdateAllProductStatus", this, this.UpdateAllProductStatus);

            // A status change in the header refreshes all three panels for the selected product.
            this.msstHeader.ProductStatusChanged += (sender, e) => this.UpdateStatus(GlobalSettings.Instance.SelectedProduct, "ProductChange");

            // Invoke runs the body on the form's UI thread, whatever thread raises the event. The
            // body closes the busy indicator and refreshes every status. If the mode is still
            // ActivateOrEvaluateProduct, no login dialog is open and the user is now logged in, it
            // also switches the mode and asks the header to change the selected product's status.
            GlobalSettings.Instance.UserStateChanged += (sender, e) =>
            {
                this.Invoke(new Action(() => 
                {
                    Messenger.Default.SendMessage("MainFormBusyIndicator", false);
                    this.UpdateAllProductStatus("UserStateChange");
                    if (this.managerMode == LicenseManagerMode.ActivateOrEvaluateProduct && !this.loginFormOpened)
                    {
                        if (GlobalSettings.Instance.IsLogin)
                        {
                            this.managerMode = LicenseManagerMode.PreselectProduct;
                            this.msstHeader.TryChangeProductStatus(GlobalSettings.Instance.SelectedProduct, false, true);
                        }
                    }
                }));
            };
        }

        /// <summary>
        /// Refreshes the selected product in all panels, then refreshes each Purchase-category
        /// product in the tile list only. A selected product that is also purchased is updated in
        /// the tile list twice.
        /// </summary>
        private void UpdateAllProductStatus(string token)
        {
            this.UpdateStatus(GlobalSettings.Instance.SelectedProduct, token);
            foreach (var purchasedProducts in GlobalSettings.Instance.ProductCenterForm.MapSuiteProducts.Where(p => p.SalesCategory == ProductSalesCategory.Purchase))
            {
                this.msplProducts.UpdateStatus(purchasedProducts, token);
            }
        }

        /// <summary>
        /// Unregister all events.
        /// </summary>
        private void UnregisterMessages()
        {
            Messenger.Default.UnRegister(this);
            GlobalSettings.Instance.RemoveEvents();
        }

        /// <summary>
        /// Do login with login form.
        /// </summary>
        /// <returns>True if login successfully, otherwise false.</returns>
        private bool DoLogin()
        {
            // Both branches show the same modal login dialog and refresh statuses on OK. From the
            // console, the form is passed to ShowDialog as owner; otherwise it is set as Owner
            // before showing. loginFormOpened brackets the dialog so the UserStateChanged handler
            // does not repeat the mode switch.
            if (GlobalSettings.Instance.FromConsole)
            {
                this.loginFormOpened = true;
                UserAccountForm logingForm = new UserAccountForm();
                bool isLogined = logingForm.ShowDialog(this) == DialogResult.OK;
                logingForm.Dispose();
                if (isLogined)
                {
                    this.UpdateStatus(GlobalSettings.Instance.SelectedProduct, "Login");
                    foreach (var purchasedProducts in GlobalSettings.Instance.ProductCenterForm.MapSuiteProducts.Where(p => p.SalesCategory == ProductSalesCategory.Purchase))
                    {
                        this.msplProducts.UpdateStatus(purchasedProducts, "Login");
                    }
                }
                this.loginFormOpened = false;
                return isLogined;
            }
            else
            {
                this.loginFormOpened = true;
                UserAccountForm logingForm = new UserAccountForm() { Owner = this };
                bool isLogined = logingForm.ShowDialog() == DialogResult.OK;
                logingForm.Dispose();
                if (isLogined)
                {
                    this.UpdateStatus(GlobalSettings.Instance.SelectedProduct, "Login");
                    foreach (var purchasedProducts in GlobalSettings.Instance.ProductCenterForm.MapSuiteProducts.Where(p => p.SalesCategory == ProductSalesCategory.Purchase))
                    {
                        this.msplProducts.UpdateStatus(purchasedProducts, "Login");
                    }
                }
                this.loginFormOpened = false;
                return isLogined;
            }
        }
        #endregion

    }
}
