/*
 * Lays out one tile per product in a two-column grid inside a scrollable panel, colored from the
 * activation dashboard for each product's status. ReloadElements builds the tiles and records them
 * in tileButtons by product Id. It then calls UpdateStatus on each product, which queries the
 * installation status, logs the license check and recolors the tile. Clicking a tile, or
 * SetSelectProduct acting for a click, stores the product in GlobalSettings and passes
 * "ProductChange" to the MainForm. UpdateStatus and SetSelectProduct only work on products whose
 * tiles ReloadElements has already added.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    /// <summary>
    /// User control to display Map Suite products to be selected.
    /// </summary>
    internal class MapSuiteProductList : UserControl, IUiNotified
    {
        private bool reloaded;
        /// <summary>
        /// Fixed tile size, used both for each tile and for the spacing of the grid.
        /// </summary>
        private Size tileButtonSize;
        private MsScrollAblePanel productListPanel;
        /// <summary>
        /// Tiles by product Id; UpdateStatus indexes this directly, so it throws for a product
        /// without a tile.
        /// </summary>
        private Dictionary<Guid, TileButton> tileButtons;

        /// <summary>
        /// Constructor to build the control.
        /// </summary>
        public MapSuiteProductList()
        {
            // The control does not scroll itself; productListPanel, with IsNeedScroll set, does.
            this.AutoScroll = false;
            tileButtonSize = new Size(115, 105);
            InitializeComponent();
        }

        /// <summary>
        /// Gets a value indicating whether the elements have been reloaded.
        /// </summary>
        public bool Reloaded
        {
            get { return reloaded; }
        }

        private void MapSuiteProductList_Load(object sender, EventArgs e)
        {
            if (!Reloaded)
            {
                ReloadElements();
            }
        }

        /// <summary>
        /// Behaviors happen in the function when control is created.
        /// </summary>
        /// <returns>Controls.</returns>
        protected override ControlCollection CreateControlsInstance()
        {
            Control.ControlCollection controlCollection = base.CreateControlsInstance();
            // When this runs before InitializeComponent has created productListPanel, the guard in
            // ReloadElements lets it only reset tileButtons and the reloaded flag.
            this.ReloadElements();
            return controlCollection;
        }

        /// <summary>
        /// Load all sub elements of this control.
        /// </summary>
        public void ReloadElements()
        {
            reloaded = false;
            // A fresh dictionary on every call, so Add does not throw for Ids recorded by an
            // earlier reload.
            tileButtons = new Dictionary<Guid, TileButton>();
            if (GlobalSettings.Instance.ProductCenterForm != null && productListPanel != null)
            {
                // Forces pending painting to complete before the tiles are added.
                this.Update();
                int horizondalMargin = 6;
                int verticalMargin = 10;
                int locationX = verticalMargin;
                // Starts one row above the top so the first row step lands on the margin: 10 - 105
                // - 6 = -101, then -101 + 105 + 6 = 10.
                int locationY = verticalMargin - tileButtonSize.Height - horizondalMargin;

                // Toggles for each tile, so tiles fill rows in pairs: the first of a pair starts a
                // new row at x = 10, and the second sits at x = 10 + 115 + 6 = 131.
                bool isBottomRow = true;
                foreach (MapSuiteProduct product in GlobalSettings.Instance.ProductCenterForm.MapSuiteProducts)
                {
                    // The indexer throws if the form has no dashboard for this activation status,
                    // so every status needs an entry.
                    ProductLicenseActivationDashboard dashboard = GlobalSettings.Instance.ProductCenterForm.ProductLicenseActivationDashboards[product.ActivationStatus];

                    TileButton tileButton = new TileButton();
                    tileButton.Name = "tb" + product.Id;
                    tileButton.Tag = product.Id;
                    tileButton.FlatStyle = FlatStyle.Flat;
                    tileButton.Click += TitleButton_Click;
                    tileButton.Size = tileButtonSize;
                    tileButton.UseVisualStyleBackColor = true;
                    // Drops the first ten characters of the name, which therefore must be at least
                    // ten characters long.
                    tileButton.Text = product.Name.Substring(10);
                    tileButton.ButtonBackColor = dashboard.DashboardTile.Backcolor;

                    if (isBottomRow)
                    {
                        locationX = verticalMargin;
                        locationY = locationY + tileButtonSize.Height + horizondalMargin;
                        isBottomRow = false;
                    }
                    else
                    {
                        locationX = locationX + tileButtonSize.Width + horizondalMargin;
                        isBottomRow = true;
                    }
                    tileButton.Location = new Point(locationX, locationY);

                    // Only the tile of the globally selected product starts out selected; with no
                    // selection, none is.
                    if (GlobalSettings.Instance.SelectedProduct != null && product.Id == GlobalSettings.Instance.SelectedProduct.Id)
                    {
                        tileButton.IsSelected = true;
                    }
                    else
                    {
                        tileButton.IsSelected = false;
                    }

                    ProductDashboardTileFooter footer = dashboard.DashboardTile.Footer;
                    if (footer != null)
                    {
                        // A tile gets a footer note only when its dashboard defines a footer.
                        tileButton.BottomIconNote = new IconNote();
                        tileButton.BottomIconNote.Backcolor = footer.Backcolor;
                        tileButton.BottomIconNote.Forecolor = footer.Forecolor;
                        tileButton.BottomIconNote.HorizontalPadding = footer.HorizontalPadding;
                        tileButton.BottomIconNote.Icon = footer.Icon;
                        tileButton.BottomIconNote.Notes = footer.Notes;
                        tileButton.BottomIconNote.VerticalPadding = footer.VerticalPadding;
                        tileButton.BottomIconNote.Notes = footer.Notes;
                        tileButton.BottomIconNote.Forecolor = footer.Forecolor;
                    }

                    ProductDashboardTileTitle title = dashboard.DashboardTile.Title;
                    if (title != null)
                    {
                        tileButton.Title.Forecolor = title.Forecolor;
                        tileButton.Title.HorizontalPadding = title.HorizontalPadding;
                        tileButton.Title.Prefix = title.Prefix;
                        tileButton.Title.PrefixForecolor = title.PrefixForecolor;
                        // The suffix is the platform enum's name, given by the "g" format, rather
                        // than a dashboard value.
                        tileButton.Title.Suffix = product.Platform.ToString("g");
                        tileButton.Title.SuffixForecolor = title.SuffixForecolor;
                        tileButton.Title.VerticalPadding = title.VerticalPadding;
                    }

                    tileButtons.Add(product.Id, tileButton);
                    productListPanel.InternalPanel.Controls.Add(tileButton);

                    // Recolors the tile at once from the live installation status, which may
                    // differ from the ActivationStatus used above.
                    UpdateStatus(product, "ProductChange");
                }
                reloaded = true;
            }
        }

        /// <summary>
        /// Initializes the target UserControl.
        /// </summary>
        private void InitializeComponent()
        {
            this.productListPanel = new MsScrollAblePanel();
            this.SuspendLayout();
            //
            // productListPanel
            //
            this.productListPanel.BackColor = Color.Transparent;
            this.productListPanel.Dock = DockStyle.Fill;
            this.productListPanel.IsNeedScroll = true;
            this.productListPanel.Location = new Point(0, 50);
            this.productListPanel.Margin = new Padding(0);
            this.productListPanel.Name = "productListPanel";
            this.productListPanel.Size = new Size(150, 50);
            this.productListPanel.TabIndex = 0;
            //
            // MapSuiteProductList
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.productListPanel);
            this.Name = "MapSuiteProductList";
            this.Padding = new Padding(0, 50, 0, 50);
            this.Load += MapSuiteProductList_Load;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Set the element to be selected which has corresponding product.
        /// </summary>
        /// <param name="product">Product in element to be selected.</param>
        public void SetSelectProduct(MapSuiteProduct product)
        {
            // On a missing Id, FirstOrDefault returns a default pair with a null Value, so unknown
            // products are ignored; otherwise the simulated click runs TitleButton_Click.
            TileButton tileButton = tileButtons.Where(tb => tb.Key == product.Id).FirstOrDefault().Value;
            if (tileButton != null)
            {
                tileButton.PerformClick();
            }
        }

        /// <summary>
        /// Update there elements by according token.
        /// </summary>
        /// <param name="product">Updated product.</param>
        /// <param name="token">The token used to identify operation.</param>
        public void UpdateStatus(MapSuiteProduct product, string token)
        {
            // The status is looked up for the current user and the product's Id and version, then
            // logged before it is used.
            InstallationEntity entity = MapSuiteFileLicenseActivator.Installer.GetProductInstallationStatus(GlobalSettings.Instance.User, product.Id, product.Version);
            ActivationLogManager.CheckLicenseStatusWithLog(entity, product.Id, product.Version);

            // Depends on the form defining a dashboard for every status the installer can return.
            ProductLicenseActivationDashboard dashboard = GlobalSettings.Instance.ProductCenterForm.ProductLicenseActivationDashboards.Where(m => m.Key == entity.Status).FirstOrDefault().Value;
            TileButton tileButton = tileButtons[product.Id];
            tileButton.ButtonBackColor = dashboard.DashboardTile.Backcolor;
            tileButton.Title.PrefixForecolor = dashboard.DashboardTile.Title.PrefixForecolor;
            tileButton.Title.Forecolor = dashboard.DashboardTile.Title.Forecolor;
            tileButton.Title.SuffixForecolor = dashboard.DashboardTile.Title.SuffixForecolor;

            if (dashboard.DashboardTile.Footer != null)
            {
                tileButton.BottomIconNote.Backcolor = dashboard.DashboardTile.Footer.Backcolor;
                tileButton.BottomIconNote.Forecolor = dashboard.DashboardTile.Footer.Forecolor;

                string note = dashboard.DashboardTile.Footer.Notes;
                // Evaluation states prefix the days left; for example, 12 days and a note N give
                // "12 N".
                if (entity.Status == ProductStatus.Evaluation || entity.Status == ProductStatus.ExtendedEvaluation)
                {
                    note = MapSuiteFileLicenseActivator.Installer.GetEvaluationDaysLeft(product.Id, product.Version) + " " + note;
                }
                tileButton.BottomIconNote.Notes = note;

                // The icon is cleared explicitly, so an icon from an earlier status does not
                // remain.
                if (dashboard.DashboardTile.Footer.Icon != null)
                {
                    tileButton.BottomIconNote.Icon = dashboard.DashboardTile.Footer.Icon;
                }
                else
                {
                    tileButton.BottomIconNote.Icon = null;
                }
            }
            else
            {
                // Without a footer the note is blanked and made transparent instead of being
                // removed.
                tileButton.BottomIconNote.Notes = string.Empty;
                tileButton.BottomIconNote.Icon = null;
                tileButton.BottomIconNote.Backcolor = Color.Transparent;
                tileButton.BottomIconNote.Forecolor = Color.Transparent;
            }
            // Repaints the tile so the new colors and note show at once.
            tileButton.Invalidate();
        }

        /// <summary>
        /// Handle the click event of TileButton.
        /// </summary>
        /// <param name="sender">TileButton object.</param>
        /// <param name="e">EventArgs object.</param>
        private void TitleButton_Click(object sender, EventArgs e)
        {
            // Tag holds the product Id set in ReloadElements, and it is matched against the form's
            // product list.
            TileButton tileButton = sender as TileButton;
            MapSuiteProduct product =
                GlobalSettings.Instance.ProductCenterForm.MapSuiteProducts.Where(
                    m => m.Id == (Guid)tileButton.Tag).FirstOrDefault();

            if (product != null)
            {
                // The global selection is set before the MainForm is notified, so handlers that
                // read GlobalSettings.SelectedProduct, such as Overview refreshes, see the new
                // product; the cast assumes this control is hosted on a MainForm.
                GlobalSettings.Instance.SelectedProduct = product;

                (this.FindForm() as MainForm).UpdateStatus(product, "ProductChange");
            }
        }
    }
}
