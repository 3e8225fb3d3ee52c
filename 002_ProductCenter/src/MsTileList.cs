/*
 * Shows one tile per product in a scrolling panel, two to a row, and colours each tile from the
 * dashboard style for the product's license status. Initialization builds the tiles from the main
 * form's product list and styles them from the dashboard for each product's stored
 * ActivationStatus. It then calls UpdateStatus, which restyles each tile from the installer's
 * current status. A tile click makes its product the global selection and passes the change to the
 * main form; SetSelectProduct takes the same path by simulating a click.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class MsTileList : MsBaseControl
    {
        #region Private Fields

        private Size tileButtonSize;
        private MsScrollablePanel productListPanel;
        /// <summary>
        /// Tiles keyed by product Id, looked up by UpdateStatus and SetSelectProduct.
        /// </summary>
        private Dictionary<Guid, MsTileButton> tileButtons;

        #endregion Private Fields

        #region Public Constructors

        public MsTileList()
        { }

        #endregion Public Constructors

        #region Protected Methods

        protected override void Initialization()
        {
            base.Initialization();
            tileButtons = new Dictionary<Guid, MsTileButton>();

            tileButtonSize = new Size(115, 105);

            this.BackColor = Color.Transparent;
            this.Name = "MapSuiteProductList";

            productListPanel = new MsScrollablePanel();
            productListPanel.Dock = System.Windows.Forms.DockStyle.Fill;

            // No tiles are built while the main form is unset, but the empty panel is still added.
            if (GlobalSettings.Instance.ProductCenterForm != null)
            {
                int xSpot = 0;
                // ySpot starts one row above zero so that the first row step brings it to 0.
                int ySpot = -tileButtonSize.Height - productListPanel.Spacing;
                bool increase = true;

                foreach (var item in GlobalSettings.Instance.ProductCenterForm.MapSuiteProducts)
                {
                    // The first style comes from the product's stored ActivationStatus;
                    // UpdateStatus below replaces parts of it using the installer's current
                    // status.
                    ProductLicenseActivationDashboard product = GlobalSettings.Instance.ProductCenterForm.ProductLicenseActivationDashboards[item.ActivationStatus];
                    MsTileButton mstb = new MsTileButton();
                    mstb.Name = "tb" + item.Id;
                    // Tag carries the Id that TitleButton_Click uses to find the product again.
                    mstb.Tag = item.Id;
                    mstb.Click += TitleButton_Click;
                    mstb.Size = tileButtonSize;
                    // Drops the first ten characters of the product name, so names must be at
                    // least that long.
                    mstb.Text = item.Name.Substring(10);
                    mstb.ButtonBackColor = product.DashboardTile.Backcolor;
                    // Tiles alternate between starting a new row at x = 0 and filling the second
                    // column; with the 115x105 size and a Spacing of 5, positions run (0,0),
                    // (120,0), (0,110), (120,110).
                    if (increase)
                    {
                        xSpot = 0;
                        ySpot += tileButtonSize.Height + productListPanel.Spacing;
                        increase = false;
                    }
                    else
                    {
                        xSpot += tileButtonSize.Width + productListPanel.Spacing;
                        increase = true;
                    }
                    mstb.Location = new Point(xSpot, ySpot);
                    if (GlobalSettings.Instance.SelectedProduct != null && item.Id == GlobalSettings.Instance.SelectedProduct.Id)
                    {
                        mstb.IsSelected = true;
                    }
                    else
                    {
                        mstb.IsSelected = false;
                    }

                    var footer = product.DashboardTile.Footer;
                    if (footer != null)
                    {
                        mstb.BottomIconNote = new TileIconNote();
                        mstb.BottomIconNote.Backcolor = footer.Backcolor;
                        mstb.BottomIconNote.Forecolor = footer.Forecolor;
                        mstb.BottomIconNote.HorizontalPadding = footer.HorizontalPadding;
                        mstb.BottomIconNote.Icon = footer.Icon;
                        mstb.BottomIconNote.Notes = footer.Notes;
                        mstb.BottomIconNote.VerticalPadding = footer.VerticalPadding;

                        mstb.BottomIconNote.Notes = footer.Notes;
                        mstb.BottomIconNote.Forecolor = footer.Forecolor;
                    }
                    var title = product.DashboardTile.Title;
                    if (title != null)
                    {
                        mstb.Title.Forecolor = title.Forecolor;
                        mstb.Title.HorizontalPadding = title.HorizontalPadding;
                        mstb.Title.Prefix = title.Prefix;
                        mstb.Title.PrefixForecolor = title.PrefixForecolor;
                        mstb.Title.Suffix = item.Platform.ToString();
                        mstb.Title.SuffixForecolor = title.SuffixForecolor;
                        mstb.Title.VerticalPadding = title.VerticalPadding;
                    }

                    // The tile must be in tileButtons before UpdateStatus runs, because it looks
                    // the tile up by Id.
                    tileButtons.Add(item.Id, mstb);
                    productListPanel.Controls.Add(mstb);

                    this.UpdateStatus(item, "ProductChange");
                }
            }
            this.Controls.Add(productListPanel);
        }

        public void ReloadElements()
        {
        }

        /// <summary>
        /// An unknown product yields a default pair whose Value is null, so nothing happens;
        /// otherwise the click runs TitleButton_Click as if the user had made it.
        /// </summary>
        public void SetSelectProduct(MapSuiteProduct product)
        {
            MsTileButton button = tileButtons.Where(tb => tb.Key == product.Id).FirstOrDefault().Value;

            if (button != null)
            {
                button.PerformClick();
            }
        }

        /// <summary>
        /// Restyles a product's tile from the dashboard matching the installer's current status for
        /// this user, product and version.
        /// </summary>
        public void UpdateStatus(MapSuiteProduct product, string token)
        {
            InstallationEntity licenseStatus = MapSuiteFileLicenseActivator.Installer.GetProductInstallationStatus(GlobalSettings.Instance.User, product.Id, product.Version);
            ProductLicenseActivationDashboard dashboard = GlobalSettings.Instance.ProductCenterForm.ProductLicenseActivationDashboards.Where(m => m.Key == licenseStatus.Status).FirstOrDefault().Value;
            MsTileButton tb = tileButtons[product.Id];

            tb.ButtonBackColor = dashboard.DashboardTile.Backcolor;

            tb.Title.PrefixForecolor = dashboard.DashboardTile.Title.PrefixForecolor;
            tb.Title.Forecolor = dashboard.DashboardTile.Title.Forecolor;
            tb.Title.SuffixForecolor = dashboard.DashboardTile.Title.SuffixForecolor;

            if (dashboard.DashboardTile.Footer != null)
            {
                tb.BottomIconNote.Backcolor = dashboard.DashboardTile.Footer.Backcolor;
                tb.BottomIconNote.Forecolor = dashboard.DashboardTile.Footer.Forecolor;
                string notes = dashboard.DashboardTile.Footer.Notes;
                // Evaluation statuses put the days left before the footer text, so 12 and "days
                // left" give "12 days left".
                if (licenseStatus.Status == ProductStatus.Evaluation || licenseStatus.Status == ProductStatus.ExtendedEvaluation)
                {
                    notes = MapSuiteFileLicenseActivator.Installer.GetEvaluationDaysLeft(product.Id, product.Version) + " " + notes;
                }

                tb.BottomIconNote.Notes = notes;
                if (dashboard.DashboardTile.Footer.Icon != null)
                {
                    tb.BottomIconNote.Icon = dashboard.DashboardTile.Footer.Icon;
                }
                else
                {
                    tb.BottomIconNote.Icon = null;
                }
            }
            else
            {
                // Without a footer the note is emptied and its colours set transparent, hiding it.
                tb.BottomIconNote.Notes = string.Empty;
                tb.BottomIconNote.Icon = null;
                tb.BottomIconNote.Backcolor = Color.Transparent;
                tb.BottomIconNote.Forecolor = Color.Transparent;
            }
            // Invalidate repaints the tile so the new colours show.
            tb.Invalidate();
        }

        /// <summary>
        /// Finds the product by the Id in the tile's Tag, stores it as the global selection, then
        /// passes "ProductChange" to the main form's UpdateStatus.
        /// </summary>
        private void TitleButton_Click(object sender, EventArgs e)
        {
            MsTileButton tileButton = sender as MsTileButton;

            MapSuiteProduct selectedProduct = GlobalSettings.Instance.ProductCenterForm.MapSuiteProducts.Where(m => m.Id == (Guid)tileButton.Tag).FirstOrDefault();
            if (selectedProduct != null)
            {
                GlobalSettings.Instance.SelectedProduct = selectedProduct;
                (this.FindForm() as MainForm).UpdateStatus(selectedProduct, "ProductChange");
            }
        }

        #endregion Protected Methods
    }
}
