/*
 * Shows a borderless form that is hidden from the taskbar and centered on its parent, holding only
 * a marquee progress bar with no text.
 */
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    /// <summary>
    /// MsBusyIndicator
    /// </summary>
    internal class BusyIndicator : Form
    {
        private MsProgressBar3 msprbMarquee;

        public BusyIndicator()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.msprbMarquee = new DalreNia.MapSuite.ProductCenter.MsProgressBar3();
            this.SuspendLayout();
            // 
            // msprbMarquee
            // 
            this.msprbMarquee.BackColor = System.Drawing.Color.Transparent;
            this.msprbMarquee.BarBackColor = System.Drawing.SystemColors.Control;
            this.msprbMarquee.BarBorderColor = System.Drawing.Color.Black;
            this.msprbMarquee.BarBorderSize = 2;
            this.msprbMarquee.BarRoundRadius = 0;
            this.msprbMarquee.BarColor = System.Drawing.Color.FromArgb(116, 181, 72);
            this.msprbMarquee.BarHeight = 20;
            this.msprbMarquee.BarMarqueenStep = 1;
            this.msprbMarquee.BarMarqueenUpdateInterval = 10;
            this.msprbMarquee.BarStyle = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.msprbMarquee.BarValue = 50;
            this.msprbMarquee.FixedBounds = new System.Drawing.Rectangle(7, 21, 139, 22);
            this.msprbMarquee.ShowText = false;
            this.msprbMarquee.RenderProgress = true;
            // 
            // BusyIndicator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(154, 60);
            this.Controls.Add(this.msprbMarquee);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "BusyIndicator";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BusyIndicator";
            this.ResumeLayout(false);
        }
    }
}
