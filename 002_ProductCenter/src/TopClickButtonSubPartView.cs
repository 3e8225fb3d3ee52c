/*
 * A panel that shows a list of HyperLink items as gray hotlink buttons arranged in wrapping rows.
 * Assigning TopClickButton builds one button per item and sets the panel height.
 * ResetLocationAndHeight later moves the panel and re-wraps its existing child controls with a
 * caller-supplied gap, returning the new height.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class TopClickButtonSubPartView : ProductRelatedSubPartView
    {
        private List<HyperLink> topClickButton;
        private IContainer components;

        public TopClickButtonSubPartView()
        {
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.CacheText, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.Opaque, false);
            this.BackColor = Color.Transparent;
            InitializeComponent();
        }

        public List<HyperLink> TopClickButton
        {
            get
            {
                // The getter creates the list on first read, so reading the property never returns
                // null.
                if (topClickButton == null) topClickButton = new List<HyperLink>();
                return topClickButton;
            }
            set
            {
                topClickButton = value;
                // Each assignment builds buttons through RefreshComponent and adds them to
                // Controls.
                RefreshComponent();
            }
        }

        private void RefreshComponent()
        {
            float locationX = 0;
            float locationY = 0;
            for (int i = 0; i < topClickButton.Count; i++)
            {
                var topClickButton = Elements.CreateHotlinkButton(this.topClickButton[i].Text, this.topClickButton[i].Herf, new Point((int)locationX, (int)locationY));
                this.Controls.Add(topClickButton);
                // Each button advances x by its width plus a 10-pixel gap.
                locationX += topClickButton.Width + 10;

                // When x passes the panel width, the button just placed moves to the start of the
                // next row. For example, with a panel width of 200 and buttons 75 wide, x goes 85,
                // 170, 255, and the third button moves to (0, row height + 10).
                if (locationX > this.Width)
                {
                    locationX = 0;
                    locationY = locationY + topClickButton.Height + 10;
                    topClickButton.Location = new Point((int)locationX, (int)locationY);
                    locationX += topClickButton.Width + 10;
                }

                // The last button adds its own height plus 10, so the panel height covers the
                // final row.
                if (i == this.topClickButton.Count - 1)
                {
                    locationY = locationY + topClickButton.Height + 10;
                }
            }
            this.Height = (int)locationY;
        }

        public override int ResetLocationAndHeight(int startX, int startY, float verticalPadding)
        {
            this.Location = new Point(startX, startY);

            float locationX = 0;
            float locationY = 0;
            for (int i = 0; i < this.Controls.Count; i++)
            {
                // Wrapping is checked before placing, using width plus gap. For example, with a
                // panel width of 200, a gap of 10 and controls 75 wide, the third control needs
                // 170 + 75 + 10 = 255, so it starts a new row.
                if (locationX + this.Controls[i].Width + verticalPadding > this.Width)
                {
                    locationX = 0;
                    locationY = locationY + this.Controls[i].Height + verticalPadding;
                }
                this.Controls[i].Location = new Point((int)locationX, (int)locationY);

                // The verticalPadding value serves as the horizontal gap between controls as well
                // as the gap between rows.
                locationX += this.Controls[i].Width + verticalPadding;

                if (i == this.Controls.Count - 1)
                {
                    locationY += this.Controls[i].Height + verticalPadding;
                }
            }
            // Assigns the computed height to the panel and returns it to the caller. With no
            // controls, the result is 0.
            return this.Height = (int)locationY;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TopClickButtonSubPartView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.Name = "TopClickButtonSubPartView";
            this.ResumeLayout(false);
        }
    }
}
