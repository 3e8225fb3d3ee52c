/*
 * Shows a list of links taken from a downloaded web page. SetRSSAsync clears any earlier links,
 * shows a requesting label with a spinning indicator, and starts an asynchronous download of the
 * resource's RequestUrl. The completion handler reads and parses the page in a Task.
 * ParsePageContent scans the HTML text after a topic-list div for url meta tags and name spans.
 * ShowRSS and ShowFailed return to the UI thread through Invoke, hide the indicator, and then
 * either stack link labels or show the failure message.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class RelatedPartRSSView : UserControl
    {
        Label lblParsing;
        ListViewItem lviLoading;
        MsWrapLabel lblFail;
        /// <summary>
        /// Link labels currently shown; replaced after each successful load and disposed at the
        /// start of the next SetRSSAsync.
        /// </summary>
        List<MsLinkLabel> lblRSSs;
        /// <summary>
        /// Upper bound on entries ParsePageContent collects; the first of them is later dropped by
        /// AddRSSs.
        /// </summary>
        int rssCount;
        /// <summary>
        /// Vertical gap in pixels between stacked link labels.
        /// </summary>
        int spacing;

        public RelatedPartRSSView()
        {
            InitializeComponent();
            rssCount = 4;
            spacing = 4;
        }

        public void SetRSSAsync(OnlineResource rss)
        {
            // One more than LimitedCount because AddRSSs discards the first parsed entry:
            // LimitedCount 3 gives rssCount 4, so at most 4 entries are parsed and at most 3 links
            // are shown.
            rssCount = rss.LimitedCount + 1;

            //All failed
            lblFail.Enabled = false;
            lblFail.Visible = false;
            // The message is set now but stays hidden until ShowFailed makes the label visible.
            lblFail.Text = rss.FailedRequestMessage;
            // Old labels are removed and disposed before a new request, so repeated calls do not
            // pile up links.
            foreach (var lbl in lblRSSs)
            {
                Controls.Remove(lbl);
                lbl.Dispose();
            }
            lblRSSs.Clear();

            //Prepare
            lblParsing.Enabled = true;
            lblParsing.Visible = true;
            lviLoading.Enabled = true;
            lviLoading.Visible = true;

            //Content
            using (WebClient client = new WebClient())
            {
                // Exceptions thrown while starting the request are swallowed here; download errors
                // reported later arrive as e.Error in the completion handler.
                client.OpenReadCompleted += Client_OpenReadCompleted;
                try
                {
                    client.OpenReadAsync(new Uri(rss.RequestUrl));
                }
                catch { }
            }
        }

        /// <summary>
        /// Reading the response stream and parsing run inside a Task. Any read or parse exception
        /// leads to ShowFailed; otherwise ShowRSS gets the list, which may be empty.
        /// </summary>
        void Client_OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                ShowFailed();
                return;
            }

            try
            {
                Task.Factory.StartNew(() =>
                {
                    List<Dictionary<string, string>> parseRSSs;
                    try
                    {
                        using (System.IO.StreamReader reader = new System.IO.StreamReader(e.Result))
                        {
                            string content = reader.ReadToEnd();
                            parseRSSs = ParsePageContent(content);
                        }
                    }
                    catch
                    {
                        ShowFailed();
                        return;
                    }

                    ShowRSS(parseRSSs);
                });
            }
            catch
            {
                ShowFailed();
            }
        }

        /// <summary>
        /// Builds the three child controls hidden and disabled. The spinner sits just right of
        /// lblParsing, sized to its height, and its RenderLoading follows lviLoading's visibility,
        /// so it animates only while shown.
        /// </summary>
        private void InitializeComponent()
        {
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.CacheText, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.Opaque, false);
            this.BackColor = Color.Transparent;

            //lblParsing
            lblParsing = new Label();
            lblParsing.Name = "lblParsing";
            lblParsing.BackColor = Color.Transparent;
            lblParsing.ForeColor = Color.FromArgb(90, 90, 90);
            lblParsing.Font = Fonts.Font9;
            lblParsing.AutoSize = true;
            lblParsing.Text = Properties.Resources.RequestingNewsAndAnnouncemments;
            lblParsing.Location = new Point(0, 0);
            lblParsing.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            lblParsing.Enabled = false;
            lblParsing.Visible = false;
            Controls.Add(lblParsing);

            //lvi
            lviLoading = new ListViewItem();
            lviLoading.Name = "lviLoading";
            lviLoading.BackColor = Color.Transparent;
            lviLoading.Location = new Point(lblParsing.Width, 0);
            lviLoading.Size = new Size(lblParsing.Height, lblParsing.Height);
            lviLoading.Enabled = false;
            lviLoading.Visible = false;
            ListViewImage lviCircle = new ListViewImage();
            lviCircle.Name = "lviCircle";
            lviCircle.SpokeCount = 8;
            lviCircle.SpokeWidth = 2;
            lviCircle.SpokeColor = Color.FromArgb(4, 174, 218);
            lviCircle.InnerRadius = 4;
            lviCircle.OuterRadius = 7;
            lviCircle.LoadingInteraval = 100;
            lviCircle.Location = new Point(0, 0);
            lviCircle.Size = new Size(lblParsing.Height, lblParsing.Height);
            lviLoading.AddElement(lviCircle);
            lviLoading.VisibleChanged += delegate { lviCircle.RenderLoading = lviLoading.Visible; };
            Controls.Add(lviLoading);

            //lblFail
            lblFail = new MsWrapLabel();
            lblFail.Name = "lblFail";
            lblFail.BackColor = Color.Transparent;
            lblFail.ForeColor = Color.FromArgb(90, 90, 90);
            lblFail.Font = Fonts.Font9;
            lblFail.Text = string.Empty;
            lblFail.Location = new Point(0, 0);
            lblFail.Width = this.Width;
            lblFail.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            lblFail.Enabled = false;
            lblFail.Visible = false;
            Controls.Add(lblFail);

            //lblRSSs
            lblRSSs = new List<MsLinkLabel>();
        }

        private List<MsLinkLabel> AddRSSs(List<Dictionary<string, string>> parseRSSs)
        {
            List<MsLinkLabel> rsss = new List<MsLinkLabel>();

            // The first parsed entry is dropped and never becomes a label; an empty list is left
            // as it is.
            if (parseRSSs.Count > 0)
            {
                parseRSSs.RemoveAt(0);
            }
            for (int i = 0; i < parseRSSs.Count; i++)
            {
                Point location = new Point(0, 0);
                // Each label goes below the previous one: a first label at y 0 with height 15 puts
                // the next at 0 + 15 + 4 = 19.
                if (rsss.Count > 0)
                {
                    location = new Point(0, rsss.Last().Location.Y + rsss.Last().Height + spacing);
                }
                // The Name and Url keys are the ones ParsePageContent puts in every entry.
                MsLinkLabel rssLbl = Elements.CreatNormalLinkLabel(parseRSSs[i]["Name"], parseRSSs[i]["Url"], location);
                rssLbl.Font = Fonts.Font85;
                rssLbl.AutoSize = true;
                rssLbl.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                Controls.Add(rssLbl);
                rsss.Add(rssLbl);
            }
            return rsss;
        }

        private void ShowRSS(List<Dictionary<string, string>> parseRSSs)
        {
            // Called from the background task, so the UI changes go through Invoke, which waits
            // for the UI thread; the IsDisposed check skips the update once the control has been
            // disposed.
            if (!IsDisposed)
            {
                this.Invoke(new Action(() =>
                {
                    lblParsing.Enabled = false;
                    lblParsing.Visible = false;
                    lviLoading.Enabled = false;
                    lviLoading.Visible = false;
                    lblRSSs = AddRSSs(parseRSSs);
                }));
            }
        }

        private void ShowFailed()
        {
            if (!IsDisposed)
            {
                this.Invoke(new Action(() =>
                {
                    lblParsing.Enabled = false;
                    lblParsing.Visible = false;
                    lviLoading.Enabled = false;
                    lviLoading.Visible = false;
                    lblFail.Enabled = true;
                    lblFail.Visible = true;
                    // Width is refreshed so the wrapping label matches the control's current size.
                    lblFail.Width = this.Width;
                }));
            }
        }

        private List<Dictionary<string, string>> ParsePageContent(string pageContent)
        {
            List<Dictionary<string, string>> rsses = new List<Dictionary<string, string>>();

            // Without this marker no scan happens and an empty list is returned.
            int indexNav = pageContent.IndexOf("<div class='topic-list'");
            if (indexNav >= 0)
            {
                int currentIndex = indexNav;
                while (currentIndex <= pageContent.Length)
                {
                    string url = string.Empty;
                    string name = string.Empty;

                    int startIndex;
                    int endIndex;

                    //Url
                    currentIndex = pageContent.IndexOf("<meta itemprop='url'", currentIndex);
                    if (currentIndex < 0)
                    {
                        // Any missing piece ends the scan, and the entries found so far are kept.
                        break;
                    }

                    startIndex = pageContent.IndexOf(" content='", currentIndex);
                    if (startIndex < 0)
                    {
                        break;
                    }
                    // Skips the 10 characters of " content='" so startIndex points at the first
                    // character of the value.
                    startIndex += 10;

                    endIndex = pageContent.IndexOf("'", startIndex);
                    if (endIndex < 0)
                    {
                        break;
                    }
                    // endIndex is moved back from the closing quote to the last character of the
                    // value. With a value "abc" starting at 100 and the quote at 103, endIndex is
                    // 102 and the length is 102 - 100 + 1 = 3.
                    endIndex--;

                    url = pageContent.Substring(startIndex, endIndex - startIndex + 1).Trim();
                    currentIndex = endIndex + 1;

                    //Name
                    startIndex = pageContent.IndexOf("<span itemprop='name'>", currentIndex);
                    if (startIndex < 0)
                    {
                        break;
                    }
                    // Skips the 22 characters of the opening span tag.
                    startIndex += 22;

                    endIndex = pageContent.IndexOf("</span>", startIndex);
                    if (endIndex < 0)
                    {
                        break;
                    }
                    endIndex--;

                    name = pageContent.Substring(startIndex, endIndex - startIndex + 1).Trim();
                    currentIndex = endIndex + 1;

                    //Result
                    Dictionary<string, string> properties = new Dictionary<string, string>();
                    properties.Add("Url", url);
                    properties.Add("Name", name);
                    rsses.Add(properties);

                    //Add count
                    if (rsses.Count >= rssCount)
                    {
                        break;
                    }
                }
            }

            return rsses;
        }
    }
}
