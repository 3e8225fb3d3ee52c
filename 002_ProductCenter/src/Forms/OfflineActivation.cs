/*
 * Dialog for activating with a license file chosen on this computer. Activate calls
 * InstallLicenseFile, shows the message it returns, and closes with OK only on success.
 * InstallLicenseFile loads the file and rejects it when loading yields Empty or its machine name
 * differs from this computer's. Otherwise it copies the file into the license directory and
 * returns a resource message naming the outcome.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DalreNia.MapSuite.ProductCenter.Properties;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class OfflineActivation : Form
    {
        private readonly TextBox txtLicenseFile;

        public OfflineActivation()
        {
            this.Text = "Offline Activation";
            this.Icon = Resources.MapSuite;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.BackColor = Color.White;
            this.ClientSize = new Size(480, 130);

            var description = new Label();
            // Shows this computer's name, the same value InstallLicenseFile compares against the
            // license.
            description.Text = "Choose the license file that DalreNia sent you for this computer (" + Environment.MachineName + ").";
            description.Font = MsFonts.Font9;
            description.Location = new Point(16, 16);
            description.Size = new Size(450, 32);
            this.Controls.Add(description);

            this.txtLicenseFile = new TextBox() { Name = "txtLicenseFile", Location = new Point(16, 54), Size = new Size(350, 24) };
            this.Controls.Add(this.txtLicenseFile);

            var btnBrowse = new Button() { Name = "btnBrowse", Text = "Browse...", Location = new Point(376, 52), Size = new Size(88, 26) };
            btnBrowse.Click += this.BtnBrowse_Click;
            this.Controls.Add(btnBrowse);

            var btnActivate = new Button() { Name = "btnActivate", Text = "Activate", Location = new Point(376, 90), Size = new Size(88, 28) };
            btnActivate.Click += this.BtnActivate_Click;
            this.Controls.Add(btnActivate);
        }

        public string LicenseFile
        {
            get { return this.txtLicenseFile.Text; }
            set { this.txtLicenseFile.Text = value; }
        }

        public string InstallLicenseFile()
        {
            // A path that does not exist maps to Empty, so it takes the same invalid-license path
            // as a file that Load reports as Empty.
            var license = File.Exists(this.LicenseFile) ? MapSuiteFileLicense.Load(this.LicenseFile) : MapSuiteFileLicense.Empty;
            if (license == MapSuiteFileLicense.Empty)
            {
                return Resources.OfflineLicenseInvalid;
            }

            // Machine names must match ignoring case, using ordinal comparison.
            if (!Environment.MachineName.Equals(license.MachineName, StringComparison.OrdinalIgnoreCase))
            {
                return Resources.OfflineLicenseMachineNameNotMatch;
            }

            try
            {
                // CreateDirectory does nothing when the folder already exists.
                Directory.CreateDirectory(GlobalSettings.Instance.LicenseDirectory);
                // Keeps the file's own name and overwrites an existing file of that name.
                File.Copy(this.LicenseFile, Path.Combine(GlobalSettings.Instance.LicenseDirectory, Path.GetFileName(this.LicenseFile)), true);
                return Resources.OfflineLicenseActivateSuccess;
            }
            catch (Exception ex)
            {
                Logger.Error(ex.ToString());
                return Resources.OfflineLicenseActivateFailed;
            }
        }

        private void BtnBrowse_Click(object sender, EventArgs e)
        {
            // The .lic filter comes first, so it is the one selected when the dialog opens.
            using (var dialog = new OpenFileDialog() { Filter = "License files (*.lic)|*.lic|All files (*.*)|*.*" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.LicenseFile = dialog.FileName;
                }
            }
        }

        private void BtnActivate_Click(object sender, EventArgs e)
        {
            var message = this.InstallLicenseFile();
            // Success is decided by comparing the returned text with the success resource, so
            // InstallLicenseFile must return exactly that string on success.
            var succeeded = message == Resources.OfflineLicenseActivateSuccess;
            new MsMessageBox().Show(message, this.Text, MsMessageBoxButtons.OK, succeeded ? MsMessageBoxIcons.Information : MsMessageBoxIcons.Error, this);
            if (succeeded)
            {
                // Setting DialogResult closes a form shown with ShowDialog; on failure the dialog
                // stays open so the user can pick another file.
                this.DialogResult = DialogResult.OK;
            }
        }
    }
}
