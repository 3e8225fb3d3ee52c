using System.Drawing;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    partial class MsMessageBox
    {
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.flpButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.pIcon = new System.Windows.Forms.PictureBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.frmMessage = new DalreNia.MapSuite.ProductCenter.MsLabel3();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnYes = new System.Windows.Forms.Button();
            this.btnNo = new System.Windows.Forms.Button();

            ((System.ComponentModel.ISupportInitialize)(this.pIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // flpButtons
            // 
            this.flpButtons.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            this.flpButtons.BackColor = System.Drawing.Color.FromArgb(240,240,240);
            this.flpButtons.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flpButtons.Location = new System.Drawing.Point(0, 114);
            this.flpButtons.Name = "flpButtons";
            this.flpButtons.Padding = new System.Windows.Forms.Padding(5);
            this.flpButtons.Size = new System.Drawing.Size(502, 42);
            this.flpButtons.TabIndex = 0;
         
            // 
            // pIcon
            // 
            this.pIcon.Location = new System.Drawing.Point(23, 31);
            this.pIcon.Name = "pIcon";
            this.pIcon.Size = new System.Drawing.Size(30, 30);
            this.pIcon.TabIndex = 1;
            this.pIcon.TabStop = false;

            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.groupBox1.Location = new System.Drawing.Point(-1, 114);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(501, 2);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
         
            // 
            // frmMessage
            // 
            this.frmMessage.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.frmMessage.TextFont = MsFont.Font9;
            this.frmMessage.TextLineSpacing = 3;
            this.frmMessage.FixedBounds = new System.Drawing.Rectangle( 70, 31, 418, 16);
            this.frmMessage.Name = "frmMessage";
            this.frmMessage.TabIndex = 2;

            // 
            // MsMessageBox
            // 
            this.BackColor = Color.White;
            this.ClientSize = new System.Drawing.Size(500, 156);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.frmMessage);
            this.Controls.Add(this.pIcon);
            this.Controls.Add(this.flpButtons);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = global::DalreNia.MapSuite.ProductCenter.Properties.Resources.MapSuite;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MsMessageBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.pIcon)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnYes;
        private System.Windows.Forms.Button btnNo;
        private System.Windows.Forms.FlowLayoutPanel flpButtons;
        private System.Windows.Forms.PictureBox pIcon;
        private MsLabel3 frmMessage;
        private System.Windows.Forms.GroupBox groupBox1;
    }
}
