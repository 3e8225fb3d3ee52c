/*
 * Shows a strip of tab buttons, one per related part of the active product, and hosts the view for
 * the chosen tab in the content area below it. ReloadElements rebuilds the tabs from activeProduct
 * and shows the first part, TabButton_Click switches tabs, and both go through RedrawTabContent.
 * That method reuses a cached view keyed by product name plus control type, or creates one by
 * reflection. UpdateStatus handles two tokens: "ProductChange" swaps the product and rebuilds, and
 * "UserStateChange" refreshes the first part's Overview if that view is currently shown. All
 * created views get the same FileDataCache and control dictionary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    /// <summary>
    ///  This MainContent class is just a user control for manage all parts view in the right area.
    /// </summary>
    internal class MainContent : UserControl, IUiNotified
    {
        /// <summary>
        /// Starts as the globally selected product and is replaced only by a "ProductChange" in
        /// UpdateStatus.
        /// </summary>
        private MapSuiteProduct activeProduct;

        /// <summary>
        /// Passed to every created part view, so all views of every product work on this one cache
        /// instance.
        /// </summary>
        private FileDataCache dataCache;
        private Dictionary<string, Control> itemControlDict;

        /// <summary>
        /// Views already built, keyed by product name plus LoadControlType; entries are never
        /// removed, so going back to a tab reuses the same instance.
        /// </summary>
        private Dictionary<string, Control> partViews;
        private bool reloaded;

        private System.ComponentModel.IContainer components;
        private PictureBox pnContentContainer;
        private PictureBox pnTabTitleContainer;
        private MsPanel splitline;

        /// <summary>
        /// Construct MainContent.
        /// </summary>
        public MainContent()
        {
            // Double-buffered user painting with repaint on resize, so the transparent background
            // does not flicker when the tabs are rebuilt.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.CacheText, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.Opaque, false);

            activeProduct = GlobalSettings.Instance.SelectedProduct;
            dataCache = new FileDataCache();
            itemControlDict = new Dictionary<string, Control>();
            partViews = new Dictionary<string, Control>();

            // Must run before any reload: ReloadElements does nothing while pnTabTitleContainer is
            // still null.
            InitializeComponent();
        }

        /// <summary>
        /// Gets a value indicating whether the elements have been reloaded.
        /// </summary>
        public bool Reloaded
        {
            get { return reloaded; }
        }

        private void MainContent_Load(object sender, EventArgs e)
        {
            // Skips the rebuild when a "ProductChange" has already rebuilt the tabs before the
            // control was loaded.
            if (!Reloaded)
            {
                ReloadElements();
            }
        }


        /// <summary>
        /// CreateControlsInstance.
        /// </summary>
        /// <returns>Return controls.</returns>
        protected override ControlCollection CreateControlsInstance()
        {
            return base.CreateControlsInstance();
        }

        /// <summary>
        /// Reload Elements.
        /// </summary>
        public void ReloadElements()
        {
            reloaded = false;
            // Without the containers or a product, nothing is rebuilt and Reloaded stays false.
            if (pnTabTitleContainer != null && activeProduct != null)
            {
                // Disposing a child also removes it from its parent's Controls, so index 0 always
                // holds the next remaining tab until the collection is empty.
                while (pnTabTitleContainer.Controls.Count > 0)
                {
                    pnTabTitleContainer.Controls[0].Dispose();
                }

                pnTabTitleContainer.Controls.Clear();
                int nextTabLeftLocation = 2;
                for (int i = 0; i < activeProduct.RelatedParts.Count; i++)
                {
                    TabButton tabButton = new TabButton();
                    tabButton.Text = activeProduct.RelatedParts[i].Name;
                    SizeF textSize = TextRenderer.MeasureText(tabButton.Text, tabButton.Font);
                    // Text width plus 30 px of padding on each side; for example, a 50 px label
                    // gives a 110 px tab.
                    tabButton.Width = (int)textSize.Width + 30 + 30;
                    // Places the tab so that 85% of its height sits above the container's bottom
                    // edge; with the designer's Y of -7 and height of 46, a 40 px tab gets Y = -7
                    // + 46 - 34 = 5.
                    tabButton.Location = new Point(nextTabLeftLocation, pnTabTitleContainer.Location.Y + pnTabTitleContainer.Height - (int)(tabButton.Height * 0.85f));
                    // Tabs follow each other left to right from x = 2 with no gap between them.
                    nextTabLeftLocation = nextTabLeftLocation + tabButton.Width;
                    tabButton.Click += TabButton_Click;

                    if (i == 0)
                    {
                        // The first tab is marked selected because the first part is the one drawn
                        // below.
                        tabButton.IsSelected = true;
                    }
                    pnTabTitleContainer.Controls.Add(tabButton);
                }
                if (activeProduct.RelatedParts.Count > 0)
                {
                    RedrawTabContent(activeProduct.RelatedParts[0], activeProduct.Name);
                }
                // Set only when the rebuild actually ran.
                reloaded = true;
            }
        }

        /// <summary>
        /// Update there elements by according token.
        /// </summary>
        /// <param name="token">The token used to identify operation.</param>
        /// <param name="product">Updated product.</param>
        public void UpdateStatus(MapSuiteProduct product, string token)
        {
            if (token == "ProductChange")
            {
                activeProduct = product;
                this.ReloadElements();
            }
            else if (token == "UserStateChange")
            {
                if (pnTabTitleContainer != null && product != null && product.RelatedParts.FirstOrDefault() != null)
                {
                    // Builds the same key as RedrawTabContent, so the lookup succeeds only while
                    // the first part's view is the one placed in pnContentContainer.
                    string name = string.Format("{0}{1}", product.Name, product.RelatedParts[0].LoadControlType);
                    var overview = pnContentContainer.Controls.OfType<Control>().FirstOrDefault(c => c.Name == name);

                    if (overview != null && overview is Overview)
                    {
                        (overview as Overview).UpdateStatus(GlobalSettings.Instance.SelectedProduct, token);
                    }
                }
            }
        }
        /// <summary>
        /// Handling the click event of tab button.
        /// </summary>
        /// <param name="sender">The TabButton object.</param>
        /// <param name="e">EventArgs object.</param>
        private void TabButton_Click(object sender, EventArgs e)
        {
            // The cast assumes the title container holds only TabButtons, which ReloadElements
            // ensures.
            foreach (TabButton tabButton in this.pnTabTitleContainer.Controls)
            {
                tabButton.IsSelected = false;
            }
            TabButton selectedTabButton = sender as TabButton;
            selectedTabButton.IsSelected = true;
            // Finds the part by matching the tab text to the part name; with duplicate names the
            // first match wins, and with no match RedrawTabContent does nothing.
            RedrawTabContent(activeProduct.RelatedParts.Where(p => p.Name == selectedTabButton.Text).FirstOrDefault(), activeProduct.Name);
        }

        /// <summary>
        /// Redraw tab content.
        /// </summary>
        /// <param name="relatedPart">Related Part.</param>
        /// <param name="activeProductName">Active product name.</param>
        private void RedrawTabContent(ProductRelatedPart relatedPart, string activeProductName)
        {
            if (relatedPart != null)
            {
                // Clear removes the old view without disposing it, so the instance cached in
                // partViews stays usable.
                pnContentContainer.Controls.Clear();
                string partViewKey = string.Format("{0}{1}", activeProductName, relatedPart.LoadControlType);
                Control partView = null;
                if (partViews.ContainsKey(partViewKey))
                {
                    partView = partViews[partViewKey];
                    partView.Visible = true;
                    // A cached Overview is refreshed on each reuse, because the selected product
                    // or its status may have changed since it was built.
                    if (partView is Overview)
                    {
                        (partView as Overview).UpdateStatus(GlobalSettings.Instance.SelectedProduct, "ProductChange");
                    }
                }
                else
                {
                    object[] partViewArguments = new object[] { relatedPart, activeProductName, dataCache, itemControlDict };
                    // Creates the type named by LoadControlType from this assembly, matching the
                    // name case-sensitively, and calls a constructor that takes the single object
                    // array of part, product name, cache and control dictionary.
                    partView = Assembly.GetExecutingAssembly().CreateInstance(
                        relatedPart.LoadControlType,
                        false,
                        BindingFlags.Default,
                        null,
                        new object[] { partViewArguments },
                        null,
                        null) as Control;
                    // Naming the view with its key lets UpdateStatus find it among the content
                    // container's children.
                    partView.Name = partViewKey;
                    partView.Dock = DockStyle.Fill;
                    partViews.Add(partViewKey, partView);
                }
                pnContentContainer.Controls.Add(partView);
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> if managed resources should be disposed; otherwise, <c>false</c>.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Only disposes the designer container; views cached in partViews are not disposed
            // here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify the contents of the method in the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            DalreNia.MapSuite.ProductCenter.ButtonBorderStyle buttonBorderStyle1 = new DalreNia.MapSuite.ProductCenter.ButtonBorderStyle();
            DalreNia.MapSuite.ProductCenter.ButtonBorderStyle buttonBorderStyle2 = new DalreNia.MapSuite.ProductCenter.ButtonBorderStyle();
            DalreNia.MapSuite.ProductCenter.ButtonBorderStyle buttonBorderStyle3 = new DalreNia.MapSuite.ProductCenter.ButtonBorderStyle();
            DalreNia.MapSuite.ProductCenter.ButtonBorderStyle buttonBorderStyle4 = new DalreNia.MapSuite.ProductCenter.ButtonBorderStyle();
            this.pnTabTitleContainer = new System.Windows.Forms.PictureBox();
            this.pnContentContainer = new System.Windows.Forms.PictureBox();
            this.splitline = new DalreNia.MapSuite.ProductCenter.MsPanel();
            ((System.ComponentModel.ISupportInitialize)(this.pnTabTitleContainer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnContentContainer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitline)).BeginInit();
            this.SuspendLayout();
            // 
            // pnTabTitleContainer
            // 
            this.pnTabTitleContainer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnTabTitleContainer.Location = new System.Drawing.Point(0, -7);
            this.pnTabTitleContainer.Name = "pnTabTitleContainer";
            this.pnTabTitleContainer.Size = new System.Drawing.Size(864, 46);
            this.pnTabTitleContainer.TabIndex = 66;
            this.pnTabTitleContainer.TabStop = false;
            // 
            // pnContentContainer
            // 
            this.pnContentContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnContentContainer.BackColor = System.Drawing.Color.Transparent;
            this.pnContentContainer.Location = new System.Drawing.Point(2, 42);
            this.pnContentContainer.Name = "pnContentContainer";
            this.pnContentContainer.Size = new System.Drawing.Size(868, 496);
            this.pnContentContainer.TabIndex = 67;
            this.pnContentContainer.TabStop = false;
            // 
            // splitline
            // 
            this.splitline.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.splitline.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(187)))), ((int)(((byte)(189)))));
            buttonBorderStyle1.BorderStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            buttonBorderStyle1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            buttonBorderStyle1.Thinkness = 1;
            this.splitline.BorderBottom = buttonBorderStyle1;
            buttonBorderStyle2.BorderStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            buttonBorderStyle2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            buttonBorderStyle2.Thinkness = 1;
            this.splitline.BorderLeft = buttonBorderStyle2;
            buttonBorderStyle3.BorderStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            buttonBorderStyle3.Color = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            buttonBorderStyle3.Thinkness = 1;
            this.splitline.BorderRight = buttonBorderStyle3;
            buttonBorderStyle4.BorderStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            buttonBorderStyle4.Color = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            buttonBorderStyle4.Thinkness = 1;
            this.splitline.BorderTop = buttonBorderStyle4;
            this.splitline.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(187)))), ((int)(((byte)(189)))));
            this.splitline.Location = new System.Drawing.Point(2, 36);
            this.splitline.Name = "splitline";
            this.splitline.Size = new System.Drawing.Size(874, 2);
            this.splitline.TabIndex = 64;
            this.splitline.TabStop = false;
            // 
            // MainContent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.splitline);
            this.Controls.Add(this.pnContentContainer);
            this.Controls.Add(this.pnTabTitleContainer);
            this.Name = "MainContent";
            this.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.Size = new System.Drawing.Size(874, 538);
            this.Load += new System.EventHandler(this.MainContent_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pnTabTitleContainer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnContentContainer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitline)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code
    }
}
