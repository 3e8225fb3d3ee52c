/*
 * A panel that shows a setup/deployment sub-part as a title, a "?" link, wrapped description text
 * and a full-width button. InitializeComponent creates the controls empty, and RefreshComponent
 * fills them from SubPart and re-stacks them vertically. Assigning SubPart before Load only stores
 * it, and Load then draws it; assigning it after Load redraws at once. Clicking the button first
 * makes sure the user is logged in, then opens the installation-type dialog for this sub-part.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class SetupDepolymentSubPartView : UserControl
    {
        #region Private Field,Constructor

        private Label lblTitle;
        private MsLinkLabel mllMoreDetail;
        private MsWrapLabel lbDescription;
        private Button btnSetup;
        private ProductRelatedSetupDepolymentSubPart subPart;
        /// <summary>
        /// Stays false until the Load event, so the SubPart setter does not touch the layout before
        /// the control is shown.
        /// </summary>
        private bool isLoad;

        public SetupDepolymentSubPartView()
        {
            this.subPart = null;
            this.isLoad = false;
            InitializeComponent();
        }

        #endregion Private Field,Constructor

        #region Public Property

        internal ProductRelatedSetupDepolymentSubPart SubPart
        {
            get { return subPart; }
            set
            {
                subPart = value;

                if (this.isLoad)
                {
                    RefreshComponent();
                }
            }
        }

        #endregion Public Property

        private void BtnSetup_Click(object sender, EventArgs e)
        {
            if (!GlobalSettings.Instance.IsLogin)
            {
                // When the user is not logged in, the login request goes through the messenger,
                // and a false result aborts without opening the dialog.
                if (!Messenger.Default.SendMessageWithCallback<string, bool>("MainFormDoLogin", "DoLoginCommand"))
                {
                    return;
                }
            }
            ServerLicenseInstallationType serverLicenseInstallationType = new ServerLicenseInstallationType();
            serverLicenseInstallationType.ProductionServerSubpart = SubPart;
            // The dialog is modal and is disposed as soon as it closes.
            serverLicenseInstallationType.ShowDialog();
            serverLicenseInstallationType.Dispose();
        }

        private void InitializeComponent()
        {
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.CacheText, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.Opaque, false);
            this.BackColor = Color.Transparent;
            // 
            // lblTitle
            // 
            this.lblTitle = Elements.CreateHelpTitleLabel("", new Point(0, 0));
            this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left)));
            this.Controls.Add(this.lblTitle);
            // 
            // mllMoreDetail
            // 
            this.mllMoreDetail = Elements.CreateBoldLinkLabel("?", null, new Point(this.lblTitle.Location.X + this.lblTitle.Width, 0));
            this.mllMoreDetail.Anchor = ((System.Windows.Forms.AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left)));
            this.Controls.Add(this.mllMoreDetail);
            // 
            // lbDescription
            // 
            this.lbDescription = Elements.CreateWrapLabel("", this.Width, new Point(0, this.lblTitle.Location.Y + this.lblTitle.Height + 2), 0);
            this.lbDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
            this.Controls.Add(this.lbDescription);

            // 
            // btnSetup
            // 
            this.btnSetup = Elements.CreateNormalButton("", this.Width, new Point(0, this.lbDescription.Location.Y + this.lbDescription.Height + 10));
            this.btnSetup.Anchor = ((System.Windows.Forms.AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
            this.btnSetup.Click += BtnSetup_Click;
            this.Controls.Add(this.btnSetup);

            this.Load += SetupDepolymentSubPartView_Load;
        }

        private void RefreshComponent()
        {
            // A null SubPart leaves the controls as they are. Otherwise MoreDetail and
            // ActionButton are dereferenced directly and must be non-null.
            if (this.subPart == null) return;

            this.lblTitle.Text = this.subPart.Title;
            this.mllMoreDetail.Text = this.subPart.MoreDetail.Text;
            this.mllMoreDetail.Herf = this.subPart.MoreDetail.Herf;
            this.mllMoreDetail.Location = new Point(this.lblTitle.Location.X + this.lblTitle.Width, 0);
            this.lbDescription.Text = this.subPart.Description;
            this.lbDescription.Location = new Point(0, this.lblTitle.Location.Y + this.lblTitle.Height + 5);
            this.lbDescription.ResetDrawnHeight();
            this.btnSetup.Text = this.subPart.ActionButton.Text;
            this.btnSetup.Location = new Point(0, this.lbDescription.Location.Y + this.lbDescription.Height + 10);
            // The height is the bottom of the button plus a 15-pixel margin. For example, a button
            // at y 80 that is 25 high gives 120.
            this.Height = this.btnSetup.Location.Y + this.btnSetup.Height + 15;
            this.isLoad = true;
        }

        private void SetupDepolymentSubPartView_Load(object sender, EventArgs e)
        {
            this.isLoad = true;
            RefreshComponent();
        }
    }
}
