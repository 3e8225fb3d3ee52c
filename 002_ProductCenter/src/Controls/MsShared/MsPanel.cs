/*
 * Panel with four independently styled border edges, each drawn as one line along its side after
 * the base paint. All edges start at thickness 0, so no border appears until one is given a width.
 * BeginInit and EndInit bracket initialization with layout suspension, so they must be called in
 * pairs.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class MsPanel : ListViewItem, ISupportInitialize
    {
        public MsPanel()
        {
            BorderTop = new ButtonBorderStyle();
            BorderLeft = new ButtonBorderStyle();
            BorderRight = new ButtonBorderStyle();
            BorderBottom = new ButtonBorderStyle();
        }

        public ButtonBorderStyle BorderTop { get; set; }

        public ButtonBorderStyle BorderLeft { get; set; }

        public ButtonBorderStyle BorderRight { get; set; }

        public ButtonBorderStyle BorderBottom { get; set; }

        public void BeginInit()
        {
            this.SuspendLayout();
        }

        public void EndInit()
        {
            this.ResumeLayout();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Width - 1 and Height - 1 place the right and bottom lines on the last visible pixel
            // rather than just outside it.
            var right = Width - 1;
            var bottom = Height - 1;
            // Edges are drawn top, left, right, bottom; where they meet at corners, later edges
            // paint over earlier ones.
            BorderTop.Draw(e.Graphics, new System.Drawing.Point(0, 0), new System.Drawing.Point(right, 0));
            BorderLeft.Draw(e.Graphics, new System.Drawing.Point(0, 0), new System.Drawing.Point(0, bottom));
            BorderRight.Draw(e.Graphics, new System.Drawing.Point(right, 0), new System.Drawing.Point(right, bottom));
            BorderBottom.Draw(e.Graphics, new System.Drawing.Point(0, bottom), new System.Drawing.Point(right, bottom));
        }
    }
}
