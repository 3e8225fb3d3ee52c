/*
 * Shows the selected product's related parts as a row of tab buttons above a content area, with a
 * thin bordered bar between them. RestTab rebuilds the tabs from activeProduct and opens the first
 * part. ResetContent swaps the content area to a part's view, building each view once by
 * reflection and caching it in partViews. Every view gets the same dataCache and itemControlDict,
 * so item controls and cached data are shared across products and tabs. UpdateStatus takes outside
 * changes: a product switch rebuilds the tabs, and a user state change is passed to the loaded
 * overview.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class MsBody : MsBaseControl
    {
        #region Private Fields

        /// <summary>
        /// Product whose parts are shown; it is replaced on a "ProductChange" token and read by
        /// RestTab and TabButton_Click.
        /// </summary>
        private MapSuiteProduct activeProduct;
        private FileDataCache dataCache;
        /// <summary>
        /// Item controls keyed by item GUID, handed to every view so a list item is built once and
        /// reused wherever it appears.
        /// </summary>
        private Dictionary<string, System.Windows.Forms.Control> itemControlDict;
        /// <summary>
        /// Views already built, keyed by product name plus part type (for a product "Foo" and a
        /// videos part, "FooVideos"); no entry is removed here.
        /// </summary>
        private Dictionary<string, System.Windows.Forms.Control> partViews;
        private MsTabPanel pnlSplit;
        private MsBaseControl bcTab;
        private MsBaseControl bcContent;

        private IContainer components = null;
        #endregion Private Fields

        #region Public Constructors

        public MsBody()
        { }
        public void UpdateStatus(MapSuiteProduct product, string token)
        {
            // Tokens are compared as exact, case-sensitive strings; any other token is ignored.
            if (token == "ProductChange")
            {
                this.activeProduct = product;
                RestTab();
            }
            else if (token == "UserStateChange")
            {
                // bcTab is only set in Initialization, so this guard skips user-state updates that
                // arrive before the control is built.
                if (bcTab != null && product != null)
                {
                    // Reads the first related part, so the product is expected to have at least
                    // one; only that it is non-null is checked, not its type.
                    var authPart = product.RelatedParts[0];
                    if (authPart != null)
                    {
                        // Matches the key ResetContent gives an overview view, so only an overview
                        // currently attached to the content area is found.
                        var name = string.Format("{0}{1}", product.Name, "Overview");
                        System.Windows.Forms.Control loadedControl = bcContent.Controls.OfType<System.Windows.Forms.Control>().FirstOrDefault(c => c.Name == name);
                        if (loadedControl != null && loadedControl is MsOverview)
                        {
                            ((MsOverview)loadedControl).UpdateStatus(GlobalSettings.Instance.SelectedProduct, token);
                        }
                    }
                }
            }
        }
        #endregion Public Constructors

        #region Protected Methods

        protected override void Initialization()
        {
            // activeProduct must be set here because RestTab, called at the end, reads its parts.
            activeProduct = GlobalSettings.Instance.SelectedProduct;
            dataCache = new FileDataCache();
            itemControlDict = new Dictionary<string, System.Windows.Forms.Control>();
            partViews = new Dictionary<string, System.Windows.Forms.Control>();

            base.Initialization();

            this.Name = "MainContent";

            // Docked controls are laid out in reverse order of adding, so bcTab, added last, takes
            // the top edge, the 2-pixel pnlSplit sits below it, and bcContent fills the rest.
            bcContent = new MsBaseControl();
            bcContent.Name = "pnContentContainer";
            bcContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Controls.Add(bcContent);

            pnlSplit = new MsTabPanel();
            pnlSplit.Name = "splitline";
            pnlSplit.BorderBottom = new TabButtonBorderStyle(1, Color.FromArgb(221, 221, 221), System.Drawing.Drawing2D.DashStyle.Solid);
            pnlSplit.BorderLeft = new TabButtonBorderStyle(1, Color.FromArgb(221, 221, 221), System.Drawing.Drawing2D.DashStyle.Solid);
            pnlSplit.BorderRight = new TabButtonBorderStyle(1, Color.FromArgb(221, 221, 221), System.Drawing.Drawing2D.DashStyle.Solid);
            pnlSplit.BorderTop = new TabButtonBorderStyle(1, Color.FromArgb(221, 221, 221), System.Drawing.Drawing2D.DashStyle.Solid);

            pnlSplit.BackColor = Color.FromArgb(187, 187, 189);
            pnlSplit.ForeColor = Color.FromArgb(187, 187, 189);
            pnlSplit.Height = 2;
            pnlSplit.Dock = System.Windows.Forms.DockStyle.Top;
            this.Controls.Add(pnlSplit);

            bcTab = new MsBaseControl();
            bcTab.Name = "pnTabTitleContainer";
            bcTab.Dock = System.Windows.Forms.DockStyle.Top;
            bcTab.Height = 50;
            bcTab.TabStop = false;
            this.Controls.Add(bcTab);
            RestTab();
        }

        /// <summary>
        /// Rebuilds the tab strip for activeProduct and selects and shows its first part; runs at
        /// start and on every product change.
        /// </summary>
        private void RestTab()
        {
            // Disposing a child also removes it from bcTab.Controls, so the count drops on each
            // pass and the loop ends.
            while (bcTab.Controls.Count > 0)
            {
                bcTab.Controls[0].Dispose();
            }

            bcTab.Controls.Clear();

            // Tabs run left to right from x = 2, each as wide as its text plus 60 pixels: text 80
            // pixels wide gives a 140-pixel tab, and the next tab starts at x = 142.
            int x = 2;
            for (int i = 0; i < activeProduct.RelatedParts.Count; i++)
            {
                MsTabButton tab = new MsTabButton();
                tab.Text = activeProduct.RelatedParts[i].Name;
                tab.Size = new Size(TextRenderer.MeasureText(tab.Text, tab.Font).Width + 60, bcTab.Height);
                tab.Location = new Point(x, 0);
                tab.Click += TabButton_Click;
                x += tab.Width;
                if (i == 0)
                {
                    tab.IsSelected = true;
                }
                bcTab.Controls.Add(tab);
            }
            // With no parts, no tabs are made and the content area keeps what it showed.
            if (activeProduct.RelatedParts.Count > 0)
                ResetContent(activeProduct.RelatedParts[0], activeProduct.Name);
        }

        /// <summary>
        /// Shows one part's view. It picks a type label from the part's class, then reuses the view
        /// cached under the product-plus-label key or creates one, and places it alone in
        /// bcContent. A null part does nothing.
        /// </summary>
        private void ResetContent(ProductRelatedPart relatedPart, string activeProductName)
        {
            if (relatedPart != null)
            {
                // Clear detaches without disposing, so cached views survive being hidden and can
                // be attached again.
                bcContent.Controls.Clear();
                // Parts of any other class share the label "RelatedPart", so two such parts of one
                // product map to the same cached view.
                string partType = "RelatedPart";
                if (relatedPart is ProductOverviewPart)
                {
                    partType = "Overview";
                }
                else if (relatedPart is ProductProjectTemplatesPart)
                {
                    partType = "ProjectTemplates";
                }
                else if (relatedPart is ProductCodeSamplePart)
                {
                    partType = "CodeSample";
                }
                else if (relatedPart is ProductVideosPart)
                {
                    partType = "Videos";
                }

                string viewKey = string.Format("{0}{1}", activeProductName, partType);
                System.Windows.Forms.Control c = null;
                if (partViews.ContainsKey(viewKey))
                {
                    c = partViews[viewKey];
                    c.Visible = true;
                    // A reused overview is told of the product change so it refreshes against the
                    // current global selection.
                    if (c is MsOverview)
                    {
                        ((MsOverview)c).UpdateStatus(GlobalSettings.Instance.SelectedProduct, "ProductChange");
                    }
                }
                else
                {
                    // The four values go in one array passed as the single constructor argument;
                    // views such as MsListView2 read them back by position, so this order must
                    // match.
                    var parameters = new object[] { relatedPart, activeProductName, dataCache, itemControlDict };
                    c = (System.Windows.Forms.Control)Assembly.GetExecutingAssembly().CreateInstance(relatedPart.LoadControlType, false, BindingFlags.Default, null, new object[] { parameters }, null, null);
                    c.Name = viewKey;
                    c.Dock = DockStyle.Fill;
                    partViews.Add(viewKey, c);
                }
                bcContent.Controls.Add(c);
            }
        }

        /// <summary>
        /// Deselects every tab, selects the clicked one, and shows the first part whose Name equals
        /// the tab text, so parts with duplicate names open the first of them.
        /// </summary>
        private void TabButton_Click(object sender, EventArgs e)
        {
            // Every child of bcTab is cast to MsTabButton, which holds because RestTab adds only
            // tab buttons.
            foreach (var item in this.bcTab.Controls)
            {
                ((MsTabButton)item).IsSelected = false;
            }
            MsTabButton selectedTabButton = sender as MsTabButton;
            selectedTabButton.IsSelected = true;

            ResetContent(activeProduct.RelatedParts.Where(p => selectedTabButton.Text == p.Name).FirstOrDefault(), activeProduct.Name);
        }

        #endregion Protected Methods

        #region Private Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
        }
        #endregion Private Methods
    }
}
