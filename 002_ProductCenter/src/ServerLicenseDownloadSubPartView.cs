/*
 * A panel that lays out a server-tool sub-part: a title row, an optional "Download" link followed
 * by wrapped text, a read-only box showing the serial number, and a hidden progress bar. The
 * layout is built once in the Load handler, and the reloaded flag guards against building it
 * again. Clicking the link asks for a save path, then starts an asynchronous download through the
 * progress bar, using the URL from ServerDownloadLink and the global user's email and password.
 * The serial number and download link must be set before Load and before the click, because the
 * code reads them only at those points.
 */
using System;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using System.ComponentModel;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class ServerLicenseDownloadSubPartView : ProductRelatedSubPartView
    {
        #region Private Fields

        private MsTextBox txtLicenseNumber;
        /// <summary>
        /// Becomes true only after RedrawElemnt has completed a full layout. Load checks it so the
        /// controls are not added twice.
        /// </summary>
        private bool reloaded;
        private AsyncProgressBar asyncProgressBar1;
        #endregion

        #region Constructors

        public ServerLicenseDownloadSubPartView() { }

        public ServerLicenseDownloadSubPartView(ProductRelatedServerToolSubPart subPart, int width)
            : base(subPart, width)
        {
            // Set before InitializeComponent, so the value is in place when Load later calls
            // RedrawElemnt.
            VerticalPadding = 5;
            InitializeComponent();
        }

        #endregion

        #region Public Properties

        public bool IsPurchased { get; set; }

        public bool Reloaded
        {
            get { return reloaded; }
        }

        public string SerialNumber { get; set; }

        public string ServerDownloadLink { get; set; }

        public string ServerDownloadFileExtension { get; set; }

        #endregion

        #region Private Methodes

        private void ServerLicenseDownloadSubPartView_Load(object sender, EventArgs e)
        {
            if (!Reloaded)
            {
                RedrawElemnt();
            }
        }

        private void RedrawElemnt()
        {
            // Cleared first, so the flag stays false if SubPart is not a
            // ProductRelatedServerToolSubPart and nothing gets drawn.
            this.reloaded = false;

            if (SubPart is ProductRelatedServerToolSubPart)
            {
                var subPart = SubPart as ProductRelatedServerToolSubPart;
                var locationX = 0f;
                var locationY = 0f;

                var mainTitleLable = Elements.CreateHelpTitleLabel(subPart.Title, new Point((int)locationX, (int)locationY));
                mainTitleLable.Width = this.Width;
                this.Controls.Add(mainTitleLable);
                // The title's width was just set to this.Width, so the optional link below starts
                // at x equal to the panel width.
                locationX += mainTitleLable.Width;

                if (subPart.MoreDetail != null)
                {
                    var linkLable = Elements.CreateBoldLinkLabel(text: subPart.MoreDetail.Text, herf: subPart.MoreDetail.Herf, location: new Point((int)locationX, (int)locationY));
                    this.Controls.Add(linkLable);
                }

                locationX = 0f;
                // Starts the next row at the left edge, below the title plus VerticalPadding.
                locationY += mainTitleLable.Height + VerticalPadding;

                if (!string.IsNullOrEmpty(subPart.DownloadSuffix))
                {
                    // The href is empty because the click is handled by DownloadLabel_Click rather
                    // than by the link target.
                    var btnDownload = Elements.CreateBoldLinkLabel(text: "Download", herf: "", location: new Point((int)locationX, (int)locationY));

                    btnDownload.Click += DownloadLabel_Click;

                    var thisSize = TextRenderer.MeasureText(btnDownload.Text, btnDownload.Font);
                    btnDownload.Width = thisSize.Width;
                    this.Controls.Add(btnDownload);

                    // Room for the link is made by both a prefix of spaces and TextIndent, each
                    // derived from the measured link width. For example, a 60-pixel "Download"
                    // gives a prefix of 60 spaces and TextIndent 60.
                    var messageLabel = Elements.CreateWrapLabel(string.Format("{0}{1}", string.Empty.PadRight(thisSize.Width, ' '), subPart.DownloadSuffix), this.Width, new Point((int)locationX, (int)locationY), thisSize.Width);
                    messageLabel.TextIndent = thisSize.Width;
                    // Called again because TextIndent was reassigned after the factory had already
                    // run ResetDrawnHeight.
                    messageLabel.ResetDrawnHeight();
                    messageLabel.Width = this.Width;
                    this.Controls.Add(messageLabel);

                    locationY += messageLabel.Height;
                }

                // SerialNumber serves as both text and watermark. The watermark is then disabled
                // and the border made transparent, so the box reads as plain selectable text.
                txtLicenseNumber = Elements.CreateWatermarkTextBox(SerialNumber, SerialNumber, this.Width, new Point((int)locationX, (int)locationY));
                txtLicenseNumber.TextBox.ReadOnly = true;
                txtLicenseNumber.EnableWatermark = false;
                txtLicenseNumber.NormalBorderColor = Color.Transparent;
                this.Controls.Add(txtLicenseNumber);

                locationY += txtLicenseNumber.Height;

                // Placed 5 pixels below the serial box and kept hidden until a download starts.
                asyncProgressBar1 = AddAsyncProgressBar(locationX, locationY + 5);
                asyncProgressBar1.Width = this.Width;
                asyncProgressBar1.Visible = false;
                // The panel height stops at half the progress bar. For example, locationY 100 with
                // a 45-pixel bar gives (int)122.5, which is 122.
                this.Height = (int)(locationY + asyncProgressBar1.Height * 0.5);
                this.reloaded = true;
            }
        }

        private void DownloadLabel_Click(object sender, EventArgs e)
        {
            // The suggested file name embeds GlobalSettings.Instance.DefaultVersion. If the dialog
            // is cancelled, nothing changes.
            var saveFileDialog = new SaveFileDialog() { FileName = string.Format("Map Suite Production Server License Tool {0}.msi", GlobalSettings.Instance.DefaultVersion) };

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                (sender as MsLinkLabel).Enabled = false;
                var downloadLocalPath = saveFileDialog.FileName;

                asyncProgressBar1.DownloadLocalPath = downloadLocalPath;
                asyncProgressBar1.DownloadUrl = ServerDownloadLink;
                asyncProgressBar1.Visible = true;
                asyncProgressBar1.StartDownloadAsync();
            }
        }

        private AsyncProgressBar AddAsyncProgressBar(float locationX, float locationY)
        {
            var asyncProgressBar = new AsyncProgressBar();
            // The credentials come from the logged-in user stored in GlobalSettings at the moment
            // the bar is created, that is, during Load.
            asyncProgressBar.Credential = new NetworkCredential();
            asyncProgressBar.UserName = GlobalSettings.Instance.User.Email;
            asyncProgressBar.Password = GlobalSettings.Instance.User.Password;
            asyncProgressBar.Instance.BackColor = Color.LightGray;
            asyncProgressBar.ErrorMessage = "Failed to download.";
            asyncProgressBar.ErrorMessageColor = Color.Red;
            asyncProgressBar.ErrorMessageFont = new Font("Arial", 10f, FontStyle.Regular, GraphicsUnit.Pixel);
            asyncProgressBar.Name = "asyncProgressBar1";
            asyncProgressBar.ShowSpeed = false;
            asyncProgressBar.Size = new Size(this.Width, 45);
            asyncProgressBar.SpeedFont = new Font("Arial", 10f, FontStyle.Regular, GraphicsUnit.Pixel);
            asyncProgressBar.SpeedInformationColor = Color.FromArgb(51, 51, 51);
            asyncProgressBar.SpeedInformationFormat = "Downloading: 0%";
            asyncProgressBar.Location = new Point((int)locationX, (int)locationY);
            asyncProgressBar.DownloadFileCompleted += AsyncProgressBar1_DownloadFileCompleted;
            this.Controls.Add(asyncProgressBar);

            return asyncProgressBar;
        }

        private void AsyncProgressBar1_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // The completion handler only marshals an empty action onto the UI thread, so
            // finishing a download changes no state here.
            this.Invoke(new Action(() =>
            {
                return;
            }));
        }

        #endregion

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ServerLicenseDownloadSubPartView
            // 
            this.Name = "ServerLicenseDownloadSubPartView";
            this.Load += new System.EventHandler(this.ServerLicenseDownloadSubPartView_Load);
            this.ResumeLayout(false);

        }
    }
}
