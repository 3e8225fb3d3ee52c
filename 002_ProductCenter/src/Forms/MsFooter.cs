using System.Drawing;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class MsFooter : Control
    {
        public MsFooter()
        {
            this.BackColor = Color.FromArgb(64, 64, 64);
            this.ForeColor = Color.FromArgb(221, 221, 221);
            this.Font = MsFonts.Font9;
            this.Text = GlobalSettings.Instance.ProductCenterForm.CopyRights;
            // UserPaint with double buffering makes OnPaint draw the whole control. The text is
            // read once here and is not refreshed later.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, this.Text, this.Font, this.ClientRectangle, this.ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
