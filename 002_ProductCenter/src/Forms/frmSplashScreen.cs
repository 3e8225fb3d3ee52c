/*
 * Borderless splash screen that does its startup work on a worker thread once shown. It checks the
 * network and records the result in GlobalSettings. When online, it starts the XML update and
 * polls IsXmlUpdated every 100 ms for up to 30 seconds. It then closes itself on the UI thread
 * with Yes when online and product center data is not Empty, and with No otherwise.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class frmSplashScreen : Form
    {
        private static readonly TimeSpan updateTimeout = TimeSpan.FromSeconds(30);

        public frmSplashScreen()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.BackColor = Color.FromArgb(0, 165, 205);
            this.ClientSize = new Size(420, 160);

            var title = new Label();
            title.Text = "DalreNia Map Suite Product Center";
            title.Font = new Font("Arial", 16F, FontStyle.Bold, GraphicsUnit.Pixel);
            title.ForeColor = Color.White;
            title.Location = new Point(24, 50);
            title.AutoSize = true;
            this.Controls.Add(title);

            var status = new Label();
            status.Text = "Loading...";
            status.Font = MsFonts.Font9;
            status.ForeColor = Color.White;
            status.Location = new Point(26, 90);
            status.AutoSize = true;
            this.Controls.Add(status);

            // Waiting for Shown lets the splash appear before work starts, and Task.Run keeps the
            // UI thread free to paint during the wait.
            this.Shown += (sender, e) => Task.Run(() => this.CheckOnlineAndUpdate());
        }

        private void CheckOnlineAndUpdate()
        {
            var online = InternalHelper.IsNetworkAvailable();
            GlobalSettings.Instance.IsOnline = online;
            if (online)
            {
                BackgoundXmlUpdator.UpdateXML();
                var started = DateTime.Now;
                // The loop ends on the update flag or after the timeout, whichever comes first;
                // the outcome is then decided only by the checks below.
                while (!GlobalSettings.Instance.IsXmlUpdated && DateTime.Now - started < updateTimeout)
                {
                    Thread.Sleep(100);
                }
            }

            // Offline always yields No, even if product center data exists.
            var ready = online && GlobalSettings.Instance.ProductCenterForm != ProductCenter.Empty;
            // Runs on a worker thread, so closing must be marshalled to the form's UI thread.
            this.BeginInvoke(new Action(() =>
            {
                this.DialogResult = ready ? DialogResult.Yes : DialogResult.No;
                this.Close();
            }));
        }
    }
}
