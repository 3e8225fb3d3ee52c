/*
 * Fills a product's overview page with sub-part views in two columns inside a scrolling panel. The
 * welcome text, top links and normal sub-parts stack down the left column. Setup, help,
 * redistribution and server-license parts go to the right column when the user's login, purchase
 * or installation status allows. ReloadElements builds both columns once on Load, and UpdateStatus
 * rebuilds only the right column; the designer-wired SizeChanged handlers restack the left column,
 * fit the right column to its last child and make the scroll area as tall as the taller column.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DalreNia.MapSuite.ProductCenter.AccountServices;

namespace DalreNia.MapSuite.ProductCenter
{
    internal partial class Overview : UserControl, IRelatedPartUserControl, IUiNotified
    {
        private ProductRelatedPart relatedPart;
        private FileDataCache fileCache;
        private string productName;

        private float verticalPadding;
        private float horizentalPadding;

        private bool reloaded = false;
        private int oldMspnLeftWidth;
        private int oldMspnRightHeight;

        #region MetroStyle

        /// <summary>
        /// arg must be an object array holding the related part, the product name and the
        /// FileDataCache in that order. A value that is not such an array makes datas null, and the
        /// indexing then throws.
        /// </summary>
        public Overview(object arg)
        {
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.CacheText, true);

            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.Opaque, false);
            this.BackColor = Color.Transparent;

            object[] datas = arg as object[];
            RelatedPart = datas[0] as ProductRelatedPart;
            productName = datas[1].ToString();
            fileCache = datas[2] as FileDataCache;

            verticalPadding = 10;
            HorizentalPadding = 10;

            this.Width = 864;
            this.Height = 504;

            InitializeComponent();

            // Must follow InitializeComponent, which creates mspnRight.
            ReSetPnRightLocation();
        }
        #endregion

        public bool Reloaded
        {
            get { return reloaded; }
        }

        public ProductRelatedPart RelatedPart
        {
            get { return relatedPart; }
            set { relatedPart = value; }
        }

        public float HorizentalPadding
        {
            get { return horizentalPadding; }
            private set { horizentalPadding = value; }
        }

        public float VerticalPadding
        {
            get { return verticalPadding; }
            set { verticalPadding = value; }
        }

        /// <summary>
        /// Builds the columns on the first load only; Reloaded then stays true, so a later Load
        /// does not add a second copy.
        /// </summary>
        private void Overview_Load(object sender, EventArgs e)
        {
            if (!Reloaded)
                this.ReloadElements();
        }

        //更新购买信息
        public void UpdateStatus(MapSuiteProduct product, string token)
        {
            // Uses the first ProductOverviewPart of the given product, clears the right column and
            // restacks its non-normal sub-parts from the top padding, leaving the left column
            // unchanged.
            foreach (ProductRelatedPart relatedPart in product.RelatedParts)
            {
                if (relatedPart is ProductOverviewPart)
                {
                    float rightLocationX = 0;
                    float rightLocationY = verticalPadding;

                    mspnRight.Controls.Clear();

                    foreach (ProductRelatedSubPart subpart in relatedPart.SubParts)
                    {
                        if (!(subpart is ProductRelatedNormalSubPart))
                        {
                            rightLocationY = this.ReloadRightElements(rightLocationX, rightLocationY, subpart);
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Lays out both columns from the current RelatedPart. Left Y starts at VerticalPadding and
        /// grows by each view's height; the welcome and top-link views add padding after
        /// themselves, but normal sub-parts do not. With padding 10 and a welcome view 60 high, the
        /// top links start at 80.
        /// </summary>
        public void ReloadElements()
        {
            if (this.RelatedPart != null && this.RelatedPart is ProductOverviewPart)
            {
                ProductOverviewPart part = this.RelatedPart as ProductOverviewPart;

                float leftLocationX = 0, leftLocationY = verticalPadding;

                if (!string.IsNullOrEmpty(part.Welcome))
                {
                    WelcomeSubPartView welcome = new WelcomeSubPartView();
                    welcome.BackColor = Color.Transparent;
                    welcome.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    welcome.Width = this.mspnLeft.Width;
                    welcome.Location = new Point((int)leftLocationX, (int)leftLocationY);
                    welcome.Welcome = part.Welcome;

                    this.mspnLeft.Controls.Add(welcome);

                    leftLocationY += welcome.Height + this.VerticalPadding;
                }

                if (part.TopClickedLinks != null && part.TopClickedLinks.Count > 0)
                {
                    TopClickButtonSubPartView topClickButton = new TopClickButtonSubPartView();
                    topClickButton.BackColor = Color.Transparent;
                    topClickButton.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    topClickButton.Width = this.mspnLeft.Width;
                    topClickButton.Location = new Point((int)leftLocationX, (int)leftLocationY);
                    topClickButton.TopClickButton = part.TopClickedLinks;

                    this.mspnLeft.Controls.Add(topClickButton);

                    leftLocationY += topClickButton.Height + this.VerticalPadding;
                }

                float rightLocationX = 0;
                float rightLocationY = verticalPadding;


                foreach (ProductRelatedSubPart subpart in part.SubParts)
                {
                    if (subpart is ProductRelatedNormalSubPart)
                    {
                        // Views get the left column's current width; later width changes are
                        // handled by mspnContent_SizeChanged.
                        NormalSubPartView view = new NormalSubPartView(productName, "Overview", fileCache, (ProductRelatedNormalSubPart)subpart, mspnLeft.Width);
                        view.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                        view.Location = new Point(0, (int)leftLocationY);
                        view.Width = this.mspnLeft.Width;
                        view.BackColor = Color.Transparent;
                        this.mspnLeft.Controls.Add(view);
                        leftLocationY += view.Height;
                    }
                    else
                    {
                        // Non-normal sub-parts go to the right column in list order.
                        // ReloadRightElements returns the Y for the next one, unchanged when it
                        // added nothing.
                        rightLocationY = this.ReloadRightElements(rightLocationX, rightLocationY, subpart);
                    }
                }
            }
            // Set even when RelatedPart is not an overview part, so Load does not try again.
            this.reloaded = true;
        }

        private void ReSetPnRightLocation()
        {
            if (!GlobalSettings.Instance.IsWindows)
            {
                // Off Windows the right column is moved to x 622 from the designer's 637.
                this.mspnRight.Location = new Point(622, 0);
            }
        }

        /// <summary>
        /// Adds the view for one right-column sub-part at the given position and returns Y advanced
        /// by its height. Setup-deployment and server-tool views need a logged-in user whose
        /// purchase record for the selected product has ServerIsPurchased. The redistribution view
        /// needs an installation status of Activated, Evaluation or Subscription. Help views are
        /// added unconditionally, and other sub-part types add nothing.
        /// </summary>
        private float ReloadRightElements(float rightLocationX, float rightLocationY, ProductRelatedSubPart subpart)
        {
            if (subpart is ProductRelatedSetupDepolymentSubPart)
            {
                if (GlobalSettings.Instance.IsLogin)
                {
                    PurchasedProduct pPd = GlobalSettings.Instance.User.PurchasedProducts.FirstOrDefault(p =>
                        p.Product.ProductId == GlobalSettings.Instance.SelectedProduct.Id);
                    if (pPd != null && pPd.ServerIsPurchased)
                    {
                        var setupDepolymentSubPart = subpart as ProductRelatedSetupDepolymentSubPart;
                        SetupDepolymentSubPartView setupDeploymentPart = new SetupDepolymentSubPartView();
                        setupDeploymentPart.Location = new Point((int)rightLocationX, (int)rightLocationY);
                        // This view is 5 pixels narrower than the column; the other views receive
                        // the full column width through their constructors.
                        setupDeploymentPart.Width = this.mspnRight.Width - 5;
                        setupDeploymentPart.SubPart = setupDepolymentSubPart;

                        this.mspnRight.Controls.Add(setupDeploymentPart);
                        rightLocationY += setupDeploymentPart.Height;
                    }
                }
            }
            else if (subpart is ProductRelatedHelpsSubPart)
            {
                HelpsSubPartView helps = new HelpsSubPartView(subpart as ProductRelatedHelpsSubPart, this.mspnRight.Width);
                helps.Location = new Point((int)rightLocationX, (int)rightLocationY);

                this.mspnRight.Controls.Add(helps);
                rightLocationY += helps.Height;
            }
            else if (subpart is ProductRelatedRedistributionCreationSubPart)
            {
                ProductStatus productStatus = MapSuiteFileLicenseActivator.Installer
                    .GetProductInstallationStatus(GlobalSettings.Instance.User, GlobalSettings.Instance.SelectedProduct.Id, GlobalSettings.Instance.SelectedProduct.Version).Status;

                if (productStatus == ProductStatus.Activated || productStatus == ProductStatus.Evaluation || productStatus == ProductStatus.Subscription)
                {
                    RedistributionCreationSubPartView creationPart = new RedistributionCreationSubPartView((ProductRelatedSubPart)subpart, this.mspnRight.Width);
                    creationPart.Location = new Point((int)rightLocationX, (int)rightLocationY);

                    this.mspnRight.Controls.Add(creationPart);
                    rightLocationY += creationPart.Height;
                }
            }
            else if (subpart is ProductRelatedServerToolSubPart)
            {
                if (GlobalSettings.Instance.IsLogin)
                {
                    PurchasedProduct result = GlobalSettings.Instance
                        .User.PurchasedProducts.FirstOrDefault(p =>
                            p.Product.ProductId == GlobalSettings.Instance.SelectedProduct.Id);
                    if (result != null)
                    {
                        if (result.ServerIsPurchased)
                        {
                            ServerLicenseDownloadSubPartView serverLicenseDownLoadPart = new ServerLicenseDownloadSubPartView(
                                (ProductRelatedServerToolSubPart)subpart, this.mspnRight.Width);
                            serverLicenseDownLoadPart.Location = new Point((int)rightLocationX, (int)rightLocationY);
                            serverLicenseDownLoadPart.SerialNumber = result.ServerSerialNumber;
                            serverLicenseDownLoadPart.IsPurchased = result.ServerIsPurchased;
                            serverLicenseDownLoadPart.ServerDownloadLink = result.ServerDownloadLink;
                            serverLicenseDownLoadPart.ServerDownloadFileExtension = result.ServerDownloadFileExtension;

                            this.mspnRight.Controls.Add(serverLicenseDownLoadPart);
                            rightLocationY += serverLicenseDownLoadPart.Height;
                        }
                    }
                }
            }

            return rightLocationY;
        }

        /// <summary>
        /// Fits the right column's height to the bottom of its last child; a last child at Y 300
        /// that is 120 high gives 420. The new height is stored in oldMspnRightHeight before it is
        /// assigned, so the SizeChanged raised by the assignment finds the heights equal and stops.
        /// </summary>
        private void mspnRight_SizeChanged(object sender, EventArgs e)
        {
            if (oldMspnRightHeight != mspnRight.Height && mspnRight.Controls.Count > 0)
            {
                this.mspnRight.Height = oldMspnRightHeight = this.mspnRight.Controls[this.mspnRight.Controls.Count - 1].Location.Y +
                                                            this.mspnRight.Controls[this.mspnRight.Controls.Count - 1].Height;
                this.ResetMspnContentHeight();
            }
        }

        /// <summary>
        /// Restacks the left column from the top padding, with VerticalPadding between children but
        /// not after the last. Each child repositions and resizes itself through
        /// ResetLocationAndHeight and returns the height it takes, so every left child must be a
        /// ProductRelatedSubPartView. With padding 10 and children returning 80 and 150, the column
        /// becomes 10+80+10+150 = 250 high.
        /// </summary>
        private void mspnContent_SizeChanged(object sender, EventArgs e)
        {
            Control.ControlCollection subControls = this.mspnLeft.Controls;

            int controlsWidth = 0;
            int controlLocationY = (int)this.VerticalPadding;

            for (int i = 0; i < subControls.Count; i++)
            {
                controlLocationY += (subControls[i] as ProductRelatedSubPartView).ResetLocationAndHeight(controlsWidth, controlLocationY, this.VerticalPadding);
                controlLocationY += i == subControls.Count - 1 ? 0 : (int)this.VerticalPadding;
            }

            this.mspnLeft.Height = controlLocationY;
            oldMspnLeftWidth = this.mspnLeft.Width;

            ResetMspnContentHeight();
        }

        /// <summary>
        /// Makes the scroll panel's inner area as tall as the taller column. That panel's
        /// SizeChanged runs mspnContent_SizeChanged again, which computes the same left height, so
        /// the second pass changes nothing and the chain ends.
        /// </summary>
        private void ResetMspnContentHeight()
        {
            mspnContent.InternalPanel.Height = this.mspnLeft.Height > this.mspnRight.Height ? this.mspnLeft.Height : this.mspnRight.Height;
        }
    }
}
