/*
 * Modal message dialog that returns which of its buttons the user clicked. The shorter Show
 * overloads fill in an empty title, the OK button set and the Information icon. The full Show
 * moves itself onto the form's thread, sizes and places the message label beside the icon, adds
 * the buttons and the icon image, and blocks in ShowDialog. Button click handlers record their
 * result in a field and close the form, and Show returns that field once ShowDialog ends.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DalreNia.MapSuite.ProductCenter.Properties;

namespace DalreNia.MapSuite.ProductCenter
{
    internal partial class MsMessageBox : Form
    {
        /// <summary>
        /// Result recorded by the button that was clicked. On a fresh instance, closing the window
        /// without a button leaves it at its default, DialogResult.None.
        /// </summary>
        private DialogResult CYReturnButton;

        #region Constructors

        public MsMessageBox()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Methods

        public DialogResult Show(string message, IWin32Window owner)
        {
            return Show(message, string.Empty, owner);
        }

        public DialogResult Show(string message, string title, IWin32Window owner)
        {
            return Show(message, title, MsMessageBoxButtons.OK, owner);
        }

        public DialogResult Show(string message, string title, MsMessageBoxButtons mButton, IWin32Window owner)
        {
            return Show(message, title, mButton, MsMessageBoxIcons.Information, owner);
        }

        public DialogResult Show(string message, string title, MsMessageBoxButtons mButton, MsMessageBoxIcons mIcon, IWin32Window owner)
        {
            if (this.InvokeRequired)
            {
                // When called from another thread, this same overload reruns synchronously on the
                // form's thread through Invoke, and its boxed result is cast back.
                return (DialogResult)this.Invoke(new Func<string, string, MsMessageBoxButtons, MsMessageBoxIcons, IWin32Window, DialogResult>(Show), message, title, mButton, mIcon, owner);
            }

            frmMessage.TextContent = message;
            // Measures the message wrapped to the label's fixed width, giving the height used both
            // for placement and for the label itself.
            Size messageTextSize = frmMessage.GetTextSize(frmMessage.FixedWidth);
            // Centers the text on a point two thirds of the way down the icon, but never below the
            // icon's top. With the icon at Y 31 and 30 high, 16-pixel text gives 31 + 20 - 8 = 43,
            // clamped to 31. 60-pixel text gives 51 - 30 = 21, so taller text moves up. Height / 2
            // is integer division.
            double yLocation = pIcon.Location.Y + pIcon.Height / 1.5 - messageTextSize.Height / 2;
            if (yLocation > pIcon.Location.Y)
            {
                yLocation = pIcon.Location.Y;
            }
            frmMessage.FixedLocation = new Point(frmMessage.FixedLocation.X,(int)yLocation);
            frmMessage.FixedHeight = messageTextSize.Height;
            this.Text = title;
            
            // Buttons and icon are set before ShowDialog because that call blocks until the form
            // closes.
            ButtonStatements(mButton);
            IconStatements(mIcon);
            if (owner == null)
            {
                // Without an owner the dialog is not shown as a child window.
                ShowDialog();
            }
            else
            {
                ShowDialog(owner);
            }

            // Reached only after the dialog closes, so this is the value stored by the click
            // handler.
            return CYReturnButton;
        }

        #endregion

      

        #region Button Events

        /// <summary>
        /// Each handler stores its result before closing, since Show reads the field after
        /// ShowDialog returns.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            CYReturnButton = DialogResult.OK;
            Close();
        }

        private void btnYes_Click(object sender, EventArgs e)
        {
            CYReturnButton = DialogResult.Yes;
            Close();
        }

        private void btnNo_Click(object sender, EventArgs e)
        {
            CYReturnButton = DialogResult.No;
            Close();
        }
        #endregion

        #region Private Functions
       
       /// <summary>
       /// Styles the OK button and adds it to the flow panel, which positions it, so the location
       /// set here is replaced by the panel's layout.
       /// </summary>
       private void ShowOKButton()
       {
           btnOK.AutoSize = true;
           btnOK.Cursor = Cursors.Hand;
           btnOK.BackColor = System.Drawing.ColorTranslator.FromHtml("#00a5cd");
           btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
           btnOK.FlatAppearance.BorderSize = 1;
           btnOK.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
           btnOK.FlatAppearance.MouseDownBackColor = System.Drawing.ColorTranslator.FromHtml("#028FCC");
           btnOK.FlatAppearance.MouseOverBackColor = System.Drawing.ColorTranslator.FromHtml("#028FCC");
           btnOK.Font = MsFonts.Font9Bold;
           btnOK.ForeColor = Color.White;
           btnOK.Location = new System.Drawing.Point(0, 0);
           btnOK.Size = new System.Drawing.Size(80, 25);
           btnOK.AutoSize = false;
           btnOK.Text = "Ok";
           btnOK.TabIndex = 3;
           btnOK.UseVisualStyleBackColor = false;
           btnOK.Click += new System.EventHandler(this.btnOK_Click);
           flpButtons.Controls.Add(this.btnOK);
       }
       /// <summary>
       /// Same styling as OK, with Yes text, wired to btnYes_Click.
       /// </summary>
       private void ShowYesButton()
       {
           btnYes.AutoSize = true;
           btnYes.Cursor = Cursors.Hand;
           btnYes.BackColor = System.Drawing.ColorTranslator.FromHtml("#00a5cd");
           btnYes.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
           btnYes.FlatAppearance.BorderSize = 1;
           btnYes.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
           btnYes.FlatAppearance.MouseDownBackColor = System.Drawing.ColorTranslator.FromHtml("#028FCC");
           btnYes.FlatAppearance.MouseOverBackColor = System.Drawing.ColorTranslator.FromHtml("#028FCC");
           btnYes.Font = MsFonts.Font9Bold;
           btnYes.ForeColor = Color.White;
           btnYes.Location = new System.Drawing.Point(0, 0);
           btnYes.Size = new System.Drawing.Size(80, 25);
           btnYes.AutoSize = false;
           btnYes.Text = "Yes";
           btnYes.TabIndex = 3;
           btnYes.UseVisualStyleBackColor = false;
           btnYes.Click += new System.EventHandler(this.btnYes_Click);
           flpButtons.Controls.Add(this.btnYes);

       }
       /// <summary>
       /// Same button shape with gray colors and No text, wired to btnNo_Click.
       /// </summary>
       private void ShowNoButton()
       {
           btnNo.AutoSize = true;
           btnNo.Cursor = Cursors.Hand;
           btnNo.BackColor = System.Drawing.ColorTranslator.FromHtml("#C0C0C0");
           btnNo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
           btnNo.FlatAppearance.BorderSize = 1;
           btnNo.FlatAppearance.BorderColor = System.Drawing.ColorTranslator.FromHtml("#D9D9D9");
           btnNo.FlatAppearance.MouseDownBackColor = System.Drawing.ColorTranslator.FromHtml("#33C3C0");
           btnNo.FlatAppearance.MouseOverBackColor = System.Drawing.ColorTranslator.FromHtml("#33C3C0");
           btnNo.Font = MsFonts.Font9Bold;
           btnNo.ForeColor = Color.White;
           btnNo.Location = new System.Drawing.Point(0, 0);
           btnNo.Size = new System.Drawing.Size(80, 25);
           btnNo.AutoSize = false;
           btnNo.Text = "No";
           btnNo.TabIndex = 3;
           btnNo.UseVisualStyleBackColor = false;
           btnNo.Click += new System.EventHandler(this.btnNo_Click);
           flpButtons.Controls.Add(this.btnNo);

       }
       
        /// <summary>
        /// The button panel flows right to left, so the first button added sits at the right. No is
        /// added before Yes, which puts Yes to the left of No. Any other button value adds nothing.
        /// </summary>
        private void ButtonStatements(MsMessageBoxButtons mButton)
        {
            switch (mButton)
            {
                case MsMessageBoxButtons.YesNo:
                   ShowNoButton();
                   ShowYesButton();
                    break;

                case MsMessageBoxButtons.OK:
                   ShowOKButton();
                    break;
            }
        }
       /// <summary>
       /// Picks the icon image from the resources. A value without a case leaves the picture box
       /// without an image.
       /// </summary>
       private void IconStatements(MsMessageBoxIcons MIcon)
        {
            switch (MIcon)
            {
                case MsMessageBoxIcons.Error:
                    this.pIcon.Image = Resources.Error;
                    break;

                case MsMessageBoxIcons.Information:
                    this.pIcon.Image = Resources.Information;
                    break;

                case MsMessageBoxIcons.Warning:
                    this.pIcon.Image = Resources.Warning;
                    break;
                case MsMessageBoxIcons.Question:
                    this.pIcon.Image = Resources.Question;
                    break;
                
            }
       }
        #endregion
    }
}
