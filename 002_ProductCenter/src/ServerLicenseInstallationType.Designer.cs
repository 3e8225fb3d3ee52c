namespace DalreNia.MapSuite.ProductCenter
{
    partial class ServerLicenseInstallationType
    {
        private System.ComponentModel.IContainer components;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerLicenseInstallationType));
            this.lbDescriptionTitle = new System.Windows.Forms.Label();
            this.rdbProductionServer = new System.Windows.Forms.RadioButton();
            this.rdbDevelopmentServer = new System.Windows.Forms.RadioButton();
            this.gbSpliter = new System.Windows.Forms.GroupBox();
            this.btnCancel = new MsButton3();
            this.btnOk = new MsButton3();
            this.lbDescription = new MsLabel3();
            this.downloadProgressbar = new MsProgressBar3();
            this.SuspendLayout();
            // 
            // lbDescriptionTitle
            // 
            this.lbDescriptionTitle.AutoSize = true;
            this.lbDescriptionTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lbDescriptionTitle.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lbDescriptionTitle.Location = new System.Drawing.Point(10, 14);
            this.lbDescriptionTitle.Name = "lbDescriptionTitle";
            this.lbDescriptionTitle.Size = new System.Drawing.Size(194, 19);
            this.lbDescriptionTitle.TabIndex = 20;
            this.lbDescriptionTitle.Text = "Select Installation Type?";
            // 
            // rdbProductionServer
            // 
            this.rdbProductionServer.AutoSize = true;
            this.rdbProductionServer.Checked = true;
            this.rdbProductionServer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbProductionServer.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.rdbProductionServer.Location = new System.Drawing.Point(16, 127);
            this.rdbProductionServer.Name = "rdbProductionServer";
            this.rdbProductionServer.Size = new System.Drawing.Size(108, 17);
            this.rdbProductionServer.TabIndex = 21;
            this.rdbProductionServer.TabStop = true;
            this.rdbProductionServer.Text = "Production Server";
            this.rdbProductionServer.UseVisualStyleBackColor = true;
            // 
            // rdbDevelopmentServer
            // 
            this.rdbDevelopmentServer.AutoSize = true;
            this.rdbDevelopmentServer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbDevelopmentServer.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.rdbDevelopmentServer.Location = new System.Drawing.Point(16, 157);
            this.rdbDevelopmentServer.Name = "rdbDevelopmentServer";
            this.rdbDevelopmentServer.Size = new System.Drawing.Size(282, 17);
            this.rdbDevelopmentServer.TabIndex = 22;
            this.rdbDevelopmentServer.TabStop = true;
            this.rdbDevelopmentServer.Text = "Development/Test Server (Watermark will be displayed)";
            this.rdbDevelopmentServer.UseVisualStyleBackColor = true;
            // 
            // gbSpliter
            // 
            this.gbSpliter.Location = new System.Drawing.Point(0, 215);
            this.gbSpliter.Name = "gbSpliter";
            this.gbSpliter.Size = new System.Drawing.Size(675, 2);
            this.gbSpliter.TabIndex = 54;
            this.gbSpliter.TabStop = false;
            // 
            // btnCancel
            // 
            this.btnCancel.ButtonColor = System.Drawing.Color.Silver;
            this.btnCancel.ButtonBorderColor = System.Drawing.Color.Gray;
            this.btnCancel.ButtonBorderSize = 2;
            this.btnCancel.ButtonRoundRadius = 0;
            this.btnCancel.TextFont = MsFont.Font11Bold;
            this.btnCancel.TextColor = System.Drawing.Color.White;
            this.btnCancel.TextContent = "Cancel";
            this.btnCancel.FixedBounds = new System.Drawing.Rectangle(553, 223, 100, 25);
            this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCancel.Hovering += (sender, e) =>
            {
                btnCancel.ButtonColor = System.Drawing.Color.FromArgb(51, 195, 192);
                btnCancel.ButtonBorderColor = System.Drawing.Color.FromArgb(51, 195, 192);
            };
            this.btnCancel.Hovered += (sender, e) =>
            {
                btnCancel.ButtonColor = System.Drawing.Color.Silver;
                btnCancel.ButtonBorderColor = System.Drawing.Color.Gray;
            };
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 64;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.ButtonColor = System.Drawing.Color.FromArgb(0, 165, 205);
            this.btnOk.ButtonBorderColor = System.Drawing.Color.Gray;
            this.btnOk.ButtonBorderSize = 2;
            this.btnOk.ButtonRoundRadius = 0;
            this.btnOk.TextFont = MsFont.Font11Bold;
            this.btnOk.TextColor = System.Drawing.Color.White;
            this.btnOk.TextContent = "Ok";
            this.btnOk.FixedBounds = new System.Drawing.Rectangle(447, 223, 100, 25);
            this.btnOk.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnOk.Hovering += (sender, e) =>
            {
                if (btnOk.Enabled)
                {
                    btnOk.ButtonColor = System.Drawing.Color.FromArgb(2, 143, 204);
                    btnOk.ButtonBorderColor = System.Drawing.Color.FromArgb(0, 165, 205);
                }
            };
            this.btnOk.Hovered += (sender, e) =>
            {
                btnOk.ButtonColor = System.Drawing.Color.FromArgb(0, 165, 205);
                btnOk.ButtonBorderColor = System.Drawing.Color.Gray;
            };
            this.btnOk.EnabledChanged += (sender, e) =>
            {
                if (btnOk.Enabled)
                {
                    btnOk.TextColor = System.Drawing.Color.White;
                }
                else
                {
                    btnOk.TextColor = System.Drawing.Color.LightGray;
                }
                this.Invalidate();
            };
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // lbDescription
            // 
            this.lbDescription.TextColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lbDescription.TextFont = MsFont.Font9;
            this.lbDescription.TextLineSpacing = 5;
            this.lbDescription.TextWrapType = LabelTextWrapType.SplitByWord;
            this.lbDescription.TextContent = resources.GetString("lbDescription.Text");
            this.lbDescription.FixedBounds = new System.Drawing.Rectangle(12, 44, 660, 58);
            this.lbDescription.Name = "lbDescription";
            this.lbDescription.TabIndex = 19;
            // 
            // downloadProgressbar
            // 
            this.downloadProgressbar.BarHeight = 5;
            this.downloadProgressbar.BarBackColor = System.Drawing.Color.LightGray;
            this.downloadProgressbar.BarColor = System.Drawing.ColorTranslator.FromHtml("#06b025");
            this.downloadProgressbar.BarBorderColor = System.Drawing.Color.Transparent;
            this.downloadProgressbar.BarRoundRadius = 0;
            this.downloadProgressbar.BarValue = 0;
            this.downloadProgressbar.BarStyle = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.downloadProgressbar.TextColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.downloadProgressbar.TextFont = MsFont.Font75;
            this.downloadProgressbar.Description = "Downloading: ";
            this.downloadProgressbar.ShowText = true;
            this.downloadProgressbar.FixedBounds = new System.Drawing.Rectangle(32, 190, 600, 30);
            this.downloadProgressbar.Name = "downloadProgressbar";
            this.downloadProgressbar.TabIndex = 61;
            // 
            // ServerLicenseInstallationType
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(665, 257);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.gbSpliter);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.rdbDevelopmentServer);
            this.Controls.Add(this.rdbProductionServer);
            this.Controls.Add(this.lbDescriptionTitle);
            this.Controls.Add(this.lbDescription);
            this.Controls.Add(this.downloadProgressbar);
            this.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = DalreNia.MapSuite.ProductCenter.Properties.Resources.MapSuite;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ServerLicenseInstallationType";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Map Suite Server License Installation Type";
            this.Load += new System.EventHandler(this.ServerLicenseInstallationType_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private MsLabel3 lbDescription;
        private System.Windows.Forms.Label lbDescriptionTitle;
        private System.Windows.Forms.RadioButton rdbProductionServer;
        private System.Windows.Forms.RadioButton rdbDevelopmentServer;
        private MsButton3 btnOk;
        private System.Windows.Forms.GroupBox gbSpliter;
        private MsProgressBar3 downloadProgressbar;
        private MsButton3 btnCancel;
    }
}
