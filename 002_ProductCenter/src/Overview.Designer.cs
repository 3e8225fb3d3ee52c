namespace DalreNia.MapSuite.ProductCenter
{
    partial class Overview
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.mspnContent = new MsScrollAblePanel();
            this.mspnLeft = new MsAutoHeightPanel();
            this.mspnRight = new MsAutoHeightPanel();
            // 
            // mspnLeft
            // 
            this.mspnLeft.BackColor = System.Drawing.Color.Transparent;
            this.mspnLeft.Dock = System.Windows.Forms.DockStyle.Top;
            this.mspnLeft.Location = new System.Drawing.Point(0, 0);
            this.mspnLeft.Margin = new System.Windows.Forms.Padding(0);
            this.mspnLeft.Name = "mspnLeft";
            this.mspnLeft.Size = new System.Drawing.Size(637, 504);
            this.mspnLeft.TabIndex = 0;
            this.mspnLeft.SizeChanged += new System.EventHandler(this.mspnContent_SizeChanged);
            // 
            // mspnRight
            // 
            this.mspnRight.BackColor = System.Drawing.Color.Transparent;
            this.mspnRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.mspnRight.ForeColor = System.Drawing.Color.Black;
            this.mspnRight.Location = new System.Drawing.Point(637, 0);
            this.mspnRight.Name = "mspnRight";
            this.mspnRight.Size = new System.Drawing.Size(227, 504);
            this.mspnRight.TabIndex = 0;
            this.mspnRight.SizeChanged += new System.EventHandler(this.mspnRight_SizeChanged);
            this.mspnRight.SizeChanged += new System.EventHandler(this.mspnContent_SizeChanged);
            // 
            // mspnContent
            // 
            this.mspnContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mspnContent.Size = new System.Drawing.Size(864, 504);
            this.mspnContent.BackColor = System.Drawing.Color.Transparent;
            this.mspnContent.InternalPanel = new MsAutoHeightPanel();
            this.mspnContent.InternalPanel.Controls.Add(this.mspnLeft);
            this.mspnContent.InternalPanel.Controls.Add(this.mspnRight);
            this.mspnContent.Location = new System.Drawing.Point(0, 0);
            this.mspnContent.Margin = new System.Windows.Forms.Padding(0);
            this.mspnContent.Name = "mspnContent";
            this.mspnContent.TabIndex = 0;
            this.mspnContent.InternalPanel.SizeChanged += new System.EventHandler(this.mspnContent_SizeChanged);
            // 
            // Overview
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.mspnContent);
            this.Name = "Overview";
            this.Size = new System.Drawing.Size(864, 504);
            this.Load += new System.EventHandler(this.Overview_Load);
        }

        #endregion

        private MsScrollAblePanel mspnContent;
        private MsAutoHeightPanel mspnLeft;
        private MsAutoHeightPanel mspnRight;
    }
}
