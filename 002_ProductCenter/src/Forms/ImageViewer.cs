/*
 * Shows a list of screenshot URLs one at a time, with previous and next buttons that wrap around
 * the list. Setting CurrentPictureUrl loads that picture, first from the on-disk cache and
 * otherwise by an asynchronous download that is cached once it decodes. PictureUrls must be filled
 * before the buttons do anything.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class ImageViewer : Form
    {
        private readonly string productName;
        private readonly string relatedPartName;
        private readonly FileDataCache fileCache;
        private readonly PictureBox picture;
        /// <summary>
        /// Changing this through CurrentPictureUrl is what triggers loading, and a download that
        /// finishes after it has changed is thrown away.
        /// </summary>
        private string currentPictureUrl;

        public ImageViewer(string productName, string relatedPartName, FileDataCache fileCache)
        {
            this.productName = productName;
            this.relatedPartName = relatedPartName;
            this.fileCache = fileCache;
            this.PictureUrls = new List<string>();

            this.Text = "Screenshots";
            this.Icon = Properties.Resources.MapSuite;
            this.StartPosition = FormStartPosition.CenterParent;
            this.BackColor = Color.Black;
            this.ClientSize = new Size(800, 600);

            this.picture = new PictureBox() { Name = "picture", Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };
            this.Controls.Add(this.picture);

            var btnPrevious = new Button() { Name = "btnPrevious", Text = "<", Dock = DockStyle.Left, Width = 40, ForeColor = Color.White };
            btnPrevious.Click += (sender, e) => this.Move(-1);
            this.Controls.Add(btnPrevious);

            var btnNext = new Button() { Name = "btnNext", Text = ">", Dock = DockStyle.Right, Width = 40, ForeColor = Color.White };
            btnNext.Click += (sender, e) => this.Move(1);
            this.Controls.Add(btnNext);
        }

        public List<string> PictureUrls { get; private set; }

        public string CurrentPictureUrl
        {
            get { return this.currentPictureUrl; }
            set
            {
                this.currentPictureUrl = value;
                this.LoadPicture();
            }
        }

        public Image CurrentPicture
        {
            get { return this.picture.Image; }
        }

        private void Move(int step)
        {
            if (this.PictureUrls.Count > 0)
            {
                // Adding Count keeps the value non-negative before the modulo. With three URLs at
                // index 0, a step of −1 gives (0 − 1 + 3) % 3 = 2, the last URL. A URL that is not
                // in the list (IndexOf −1) moves to index 0 on next and to index 1 on previous.
                var index = (this.PictureUrls.IndexOf(this.currentPictureUrl) + step + this.PictureUrls.Count) % this.PictureUrls.Count;
                this.CurrentPictureUrl = this.PictureUrls[index];
            }
        }

        private void LoadPicture()
        {
            var url = this.currentPictureUrl;
            // Only the last segment of the URL's path, without any query string, names the cache
            // file.
            var fileName = Path.GetFileName(new Uri(url).AbsolutePath);
            Image image;
            if (this.fileCache.TryGetImage(this.productName, this.relatedPartName, fileName, out image))
            {
                this.picture.Image = image;
                return;
            }

            // The old picture is cleared so it is not shown under the new URL while the download
            // runs.
            this.picture.Image = null;
            var client = new WebClient();
            client.DownloadDataCompleted += (sender, e) =>
            {
                // Each client serves a single request, so it is disposed as soon as its callback
                // runs.
                client.Dispose();
                // Comparing the captured url with the current one drops results for pictures the
                // user has already moved past.
                if (e.Error == null && url == this.currentPictureUrl)
                {
                    Image downloaded;
                    try
                    {
                        downloaded = Image.FromStream(new MemoryStream(e.Result));
                    }
                    catch (ArgumentException)
                    {
                        // Data that does not decode as an image is neither cached nor shown.
                        return;
                    }

                    this.fileCache.SaveImageIfNeeded(this.productName, this.relatedPartName, fileName, downloaded);
                    this.picture.Image = downloaded;
                }
            };
            client.DownloadDataAsync(new Uri(url));
        }
    }
}
