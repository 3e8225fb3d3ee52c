/*
 * A control that builds a title, an optional link, a watermarked name box and a button, and
 * requests a redistribution license through them. On first Load it creates these controls and sets
 * its own height. A click validates the name, asks the main form to log in through the messenger
 * if needed, and lets the user pick an exe when uploads are allowed. It then starts the creation
 * service asynchronously through delegate BeginInvoke, with a busy indicator showing. The
 * completion callback moves to the UI thread and either reports the failure or saves the returned
 * bytes through a save dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class RedistributionCreationSubPartView : ProductRelatedSubPartView
    {
        #region Fields

        /// <summary>
        /// Holds the application name; the click handler and the save-dialog file name both read
        /// it.
        /// </summary>
        private MsTextBox watermarkTextbox;
        private bool reloaded;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Does not call InitializeComponent, so no Load handler is wired and nothing is ever
        /// built.
        /// </summary>
        public RedistributionCreationSubPartView()
        {
        }

        public RedistributionCreationSubPartView(ProductRelatedSubPart subPart, int width)
            : base(subPart, width)
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Properties

        public bool Reloaded
        {
            get { return reloaded; }
        }

        #endregion Properties

        #region Methods

        protected override Control.ControlCollection CreateControlsInstance()
        {
            return base.CreateControlsInstance();
        }

        /// <summary>
        /// The title sits at 0,0 with the link to its right. The second row starts at the label
        /// height plus VerticalPadding and holds a 150-wide box with a 70-wide button after it. The
        /// height is that row's Y plus the button height plus twice the padding. For example, a
        /// label 23 high and padding 10 put the row at 33; a button 23 high gives 33 + 23 + 20 =
        /// 76.
        /// </summary>
        private void RedrawElement()
        {
            reloaded = false;
            if (this.SubPart != null & this.SubPart as ProductRelatedRedistributionCreationSubPart != null)
            {
                var redistributionSubPart = this.SubPart as ProductRelatedRedistributionCreationSubPart;
                float drawingLocationX = 0;
                float drawingLocationY = 0;

                var label = Elements.CreateHelpTitleLabel(redistributionSubPart.Title, new Point((int)drawingLocationX, (int)drawingLocationY));
                this.Controls.Add(label);
                drawingLocationX += label.Width;

                if (redistributionSubPart.MoreDetail != null)
                {
                    MsLinkLabel moreDetailsLinkLabel = Elements.CreateBoldLinkLabel(redistributionSubPart.MoreDetail.Text, redistributionSubPart.MoreDetail.Herf, new Point((int)drawingLocationX, (int)drawingLocationY));
                    this.Controls.Add(moreDetailsLinkLabel);
                }

                drawingLocationX = 0;
                drawingLocationY += label.Height + VerticalPadding;

                string imageWatermark = redistributionSubPart.InputWatermark;
                this.watermarkTextbox = Elements.CreateWatermarkTextBox("", imageWatermark, 150, new Point((int)drawingLocationX, (int)drawingLocationY));
                this.watermarkTextbox.TextBox.Multiline = false;
                this.Controls.Add(this.watermarkTextbox);

                var button = Elements.CreateNormalButton(redistributionSubPart.ButtonText, 70, new Point((int)drawingLocationX + watermarkTextbox.Width, (int)drawingLocationY));
                this.Controls.Add(button);
                // The tag carries CanUpload, so the click handler can choose between the file
                // picker and the typed name.
                button.Tag = redistributionSubPart.CanUpload;
                button.Click += this.CreateButton_Click;

                this.Height = (int)(drawingLocationY + button.Height + VerticalPadding * 2);
                reloaded = true;
            }
        }

        /// <summary>
        /// An empty name or the literal "Application Name" stops the click only when uploads are
        /// not allowed; otherwise the picker supplies the name. If the user is not logged in, a
        /// login is requested and a false reply ends the click.
        /// </summary>
        private void CreateButton_Click(object sender, EventArgs e)
        {
            var appName = watermarkTextbox.TextBox.Text.Trim();
            if (appName == "Application Name" || string.IsNullOrEmpty(appName))
            {
                var redistributionSubPart = (ProductRelatedRedistributionCreationSubPart)this.SubPart;
                if (!redistributionSubPart.CanUpload)
                {
                    return;
                }
            }

            if (!GlobalSettings.Instance.IsLogin)
            {
                bool isSuccess = Messenger.Default.SendMessageWithCallback<string, bool>("MainFormDoLogin", "DoLoginCommand");
                if (!isSuccess)
                {
                    return;
                }
            }

            bool canUpload = (bool)(sender as Button).Tag;
            if (canUpload)
            {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Filter = "exe files (*.exe)|*.exe";
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    this.watermarkTextbox.TextBox.Text = Path.GetFileName(dialog.FileName);
                    CreateAndSaveRedistributionFile(this.watermarkTextbox.TextBox.Text);
                }
            }
            else
            {
                // A typed name gets ".exe" added, so "Viewer" becomes "Viewer.exe".
                CreateAndSaveRedistributionFile(string.Format(CultureInfo.InvariantCulture, "{0}.exe", appName));
            }
        }

        /// <summary>
        /// Runs only when logged in. The delegate itself is the async state so that the callback
        /// can call EndInvoke on it.
        /// </summary>
        private void CreateAndSaveRedistributionFile(string appName)
        {
            if (GlobalSettings.Instance.IsLogin)
            {
                Func<AccountServices.UserAccount, Guid, string, string, AccountServices.ActionResponse> func = MapSuiteFileLicenseActivator.RedistributionGenerator.Create;
                IAsyncResult result = func.BeginInvoke(GlobalSettings.Instance.User, GlobalSettings.Instance.SelectedProduct.Id, GlobalSettings.Instance.SelectedProduct.Version, appName, OnRedistributionCreatedCompleted, func);

                Messenger.Default.SendMessage<bool>("MainFormBusyIndicator", true);
            }
        }

        /// <summary>
        /// Runs on a worker thread, and EndInvoke rethrows any service exception here. All dialogs
        /// and messages are queued to the UI thread with BeginInvoke inside the InvokeRequired
        /// branch.
        /// </summary>
        private void OnRedistributionCreatedCompleted(IAsyncResult ar)
        {
            var func = ar.AsyncState as Func<AccountServices.UserAccount, Guid, string, string, AccountServices.ActionResponse>;
            AccountServices.ActionResponse response = func.EndInvoke(ar);
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(() =>
                {
                    MsMessageBox messageBox = new MsMessageBox();
                    if (!response.Succeeded || response.HashedText == null)
                    {
                        messageBox.Show(response.Message, string.Empty, MsMessageBoxButtons.OK, MsMessageBoxIcons.Error, GlobalSettings.Instance.MainForm);
                        Messenger.Default.SendMessage<bool>("MainFormBusyIndicator", false);
                        return;
                    }

                    SaveFileDialog saveFileDialog = new SaveFileDialog();
                    saveFileDialog.Filter = "Map Suite Runtime License (*.mapsuitelicense)|*.mapsuitelicense";
                    saveFileDialog.FileName = string.Format("{0}.mapsuitelicense", watermarkTextbox.TextBox.Text);

                    // A true value means the failure message should show. It becomes false only
                    // after the bytes are written. A cancelled dialog or a failed write leaves it
                    // true. The busy indicator is cleared on every path inside the lambda.
                    bool result = true;
                    if (saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            using (FileStream stream = File.Create(saveFileDialog.FileName))
                            {
                                stream.Write(response.HashedText, 0, response.HashedText.Length);
                                stream.Close();
                            }
                            result = false;
                        }
                        catch
                        {
                        }
                    }

                    if (result)
                    {
                        messageBox.Show(Properties.Resources.CreateRuntimeLicenseFailed, string.Empty, MsMessageBoxButtons.OK, MsMessageBoxIcons.Error, GlobalSettings.Instance.MainForm);
                    }
                    else
                    {
                        messageBox.Show(response.Message, string.Empty, MsMessageBoxButtons.OK, MsMessageBoxIcons.Information, GlobalSettings.Instance.MainForm);
                    }

                    Messenger.Default.SendMessage<bool>("MainFormBusyIndicator", false);
                }));
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // RedistributionCreationSubPartView
            //
            this.Name = "RedistributionCreationSubPartView";
            this.Load += new System.EventHandler(this.RedistributionCreationSubPartView_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Builds the controls once; Reloaded is true after a successful build.
        /// </summary>
        private void RedistributionCreationSubPartView_Load(object sender, System.EventArgs e)
        {
            if (!Reloaded)
            {
                RedrawElement();
            }
        }

        #endregion Methods
    }
}
