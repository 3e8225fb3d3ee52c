/*
 * Drives the Windows Forms product-centre assembly through the extern alias window, which lets its
 * ConsoleManager, GlobalSettings and other types sit beside the same-named ones used unqualified.
 * Most tests first run the console /getproductids so a catalogue file exists, then build MainForm
 * without showing it and reach private fields and handlers by reflection through Field and Invoke
 * to simulate clicks, tab switches and searches. WindowSettings.Instance is a shared singleton, so
 * tests clear its SelectedProduct, event handlers and User to keep one test's state out of the
 * next. Other tests cover the network check, sign-in and sign-out, licence refusals, the splash
 * screen with and without servers, the window command line, catalogue parsing, image caching and
 * sample link types.
 */
extern alias window;

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using window::DalreNia.MapSuite.ProductCenter;
using window::DalreNia.MapSuite.ProductCenter.AccountServices;
using Xunit;
using WindowCredentials = window::DalreNia.MapSuite.ProductCenter.LocalCredentailManager;
using WindowSettings = window::DalreNia.MapSuite.ProductCenter.GlobalSettings;

namespace DalreNia.ProductCenter.Tests
{
    [Collection("Vendor")]
    public class ProductCenterWindowTests
    {
        /// <summary>
        /// A lazy depth-first, pre-order walk: each child is yielded before its own descendants, so
        /// the order follows each Controls collection, which the tile test compares with catalogue
        /// order.
        /// </summary>
        private static IEnumerable<Control> Descendants(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (var descendant in Descendants(child))
                {
                    yield return descendant;
                }
            }
        }

        /// <summary>
        /// Product id that the tile-click test expects to select the web product.
        /// </summary>
        private static readonly Guid webEditionId = new Guid("3CC6DEBA-4A52-43B3-84E1-BE258483E2AE");

        /// <summary>
        /// GetField with NonPublic | Instance does not find private fields declared on a base
        /// class, so the name must be declared on the target's runtime type; a missing field gives
        /// null and then a NullReferenceException.
        /// </summary>
        private static object Field(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        /// <summary>
        /// Uses the same lookup rules as Field; an exception thrown by the invoked method arrives
        /// wrapped in TargetInvocationException.
        /// </summary>
        private static void Invoke(object target, string method, params object[] arguments)
        {
            target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, arguments);
        }

        /// <summary>
        /// Clears SelectedProduct so a product selected by an earlier test does not carry over into
        /// the new form.
        /// </summary>
        private static MainForm CreateMainForm()
        {
            ConsoleManager.ExecuteCommand(new[] { "/getproductids" });
            WindowSettings.Instance.SelectedProduct = null;
            return new MainForm(Guid.Empty, LicenseManagerMode.PreselectProduct, false);
        }

        /// <summary>
        /// Removes earlier handlers first, so forms left by other tests do not react to the
        /// user-state change the login raises.
        /// </summary>
        private static UserAccount SignIn()
        {
            WindowSettings.Instance.RemoveEvents();
            Assert.True(new WindowCredentials("user@example.com", "secret").LoginWithCredential().Succeed);
            return WindowSettings.Instance.User;
        }

        [Fact]
        public void StartDownloadsTheCatalogueAndBuildsOneTileAProduct()
        {
            // Deleting the catalogue forces the splash screen to download it again.
            var catalogue = window::DalreNia.MapSuite.ProductCenter.GlobalSettings.Instance.DefaultProductCenterXmlFilePath;
            File.Delete(catalogue);

            // ShowDialog blocks until the splash closes itself, and Yes is expected once the
            // download succeeds.
            Assert.Equal(DialogResult.Yes, new frmSplashScreen().ShowDialog());
            Assert.True(File.Exists(catalogue));

            using (var mainForm = new MainForm(Guid.Empty, LicenseManagerMode.PreselectProduct, false))
            {
                // Each tile's Tag holds its product Guid; tiles must appear in the same order as
                // the productid elements in the catalogue.
                var tileIds = Descendants(mainForm).OfType<MsTileButton>().Select(t => (Guid)t.Tag).ToList();
                var productIds = XDocument.Load(catalogue).Descendants("productid").Select(p => Guid.Parse(p.Value)).ToList();
                Assert.Equal(productIds, tileIds);
            }
        }
    
        [Fact]
        public void ClickingATileSelectsItsProductAndRefreshesTheHeaderAndTabs()
        {
            using (var mainForm = CreateMainForm())
            {
                var tile = Descendants(mainForm).OfType<MsTileButton>().Single(t => (Guid)t.Tag == webEditionId);
                // Calls the product panel's private click handler with the tile as sender, as a
                // real click would.
                Invoke(Field(mainForm, "msplProducts"), "TitleButton_Click", tile, EventArgs.Empty);

                Assert.Equal(webEditionId, WindowSettings.Instance.SelectedProduct.Id);
                Assert.Equal("Web Edition", ((MsLabel3)Field(Field(mainForm, "msstHeader"), "lbProductName")).TextContent);
                var tabs = Descendants(mainForm).OfType<MsTabButton>().Select(t => t.Text);
                // One tab per related part of the selected product, in the same order and with the
                // same names.
                Assert.Equal(WindowSettings.Instance.SelectedProduct.RelatedParts.Select(p => p.Name), tabs);
            }
        }

        [Fact]
        public void TabsShowTheirPartsAndSearchFiltersTheSamples()
        {
            using (var mainForm = CreateMainForm())
            {
                var body = Field(mainForm, "mcContent");
                var codeSamples = Descendants(mainForm).OfType<MsTabButton>().Single(t => t.Text == "Code Samples");
                Invoke(body, "TabButton_Click", codeSamples, EventArgs.Empty);

                // After the tab switch, bcContent must hold exactly one list view.
                var listView = Descendants((Control)Field(body, "bcContent")).OfType<MsListView2>().Single();
                var navigation = (MsListViewNavigation2)Field(listView, "lvNavigation");
                Assert.Equal(2, navigation.DataSource.GetMaxPage("all"));

                // The search handler fills SearchDataSource with pages of
                // List<ProductRelatedListItem>; SelectMany flattens them so exactly one title
                // matching "Simple" is expected.
                Invoke(listView, "LvSearch_Searching", null, new ListViewSearchBarEventArgs() { SearchPattern = "Simple" });
                var found = navigation.SearchDataSource.GetAllData().Cast<List<ProductRelatedListItem>>().SelectMany(page => page).ToList();
                Assert.Equal(new[] { "Display A Simple Map" }, found.Select(i => i.Title));

                Invoke(listView, "LvSearch_Searching", null, new ListViewSearchBarEventArgs() { SearchPattern = "Nothing like it" });
                // A pattern with no match must leave no pages at all, not one empty page.
                Assert.Empty(navigation.SearchDataSource.GetAllData());

                // An empty pattern clears the search; moving to page 2 and then turning off the
                // search data source must return the navigation to page 1.
                Invoke(listView, "LvSearch_Searching", null, new ListViewSearchBarEventArgs() { SearchPattern = string.Empty });
                Invoke(navigation, "SwitchPage", Field(navigation, "btnNextPage"));
                Assert.Equal(2, navigation.CurrentPage);
                navigation.EnableSearchDataSource = false;
                Assert.Equal(1, navigation.CurrentPage);

                var panel = (MsScrollablePanel)Field(listView, "msapContent");
                // Removing and re-adding the first item exercises the panel's remove and add
                // handling; it must not throw.
                var item = panel.Controls[0];
                panel.Controls.Remove(item);
                panel.Controls.Add(item);

                var overview = Descendants(mainForm).OfType<MsTabButton>().Single(t => t.Text == "Overview");
                // Switching to Overview replaces the content with exactly one MsOverview.
                Invoke(body, "TabButton_Click", overview, EventArgs.Empty);
                Assert.Single(Descendants((Control)Field(body, "bcContent")).OfType<MsOverview>());
            }
        }

        [Fact]
        public void OverviewLinksAreHandedToXdgOpenOffWindows()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            var opened = Path.Combine(folder, "opened");
            // The fake xdg-open writes its first argument to a .part file and then renames it, so
            // the polling loop never reads a half-written file; chmod and sh must be available, so
            // this test needs a Unix-like system.
            File.WriteAllText(Path.Combine(folder, "xdg-open"), "#!/bin/sh\nprintf %s \"$1\" > " + opened + ".part && mv " + opened + ".part " + opened + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(folder, "xdg-open")).WaitForExit();
            var path = Environment.GetEnvironmentVariable("PATH");
            // Putting the folder first on PATH makes the link's process start find the fake opener
            // before any real one.
            Environment.SetEnvironmentVariable("PATH", folder + Path.PathSeparator + path);
            try
            {
                using (var mainForm = CreateMainForm())
                {
                    var link = Descendants(mainForm).OfType<MsLabel3>().Single(l => l.TextContent == "Knowledge Base");
                    // OnClick is protected on Control, so it is invoked by reflection to raise
                    // Click on the link label.
                    typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(link, new object[] { EventArgs.Empty });
                }

                // The opener runs in another process, so the test polls up to 100 × 100 ms = 10 s
                // for the file to appear.
                for (var wait = 0; wait < 100 && !File.Exists(opened); wait++)
                {
                    System.Threading.Thread.Sleep(100);
                }

                Assert.Equal("http://wiki.dalrenia.example/KnowledgeBase", File.ReadAllText(opened));
            }
            finally
            {
                // PATH is restored even on failure, otherwise later process starts would keep
                // finding the fake opener.
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Fact]
        public void TheOverviewFollowsTheUserStateAndShowsWhatIsSetOverItsWatermark()
        {
            using (var mainForm = CreateMainForm())
            {
                var overview = Descendants(mainForm).OfType<MsOverview>().Single();
                // The keys of the private rightListControls dictionary are saved before a
                // UserStateChange update; an empty intersection afterwards means every old key was
                // replaced.
                var before = ((IDictionary)Field(overview, "rightListControls")).Keys.Cast<object>().ToList();
                ((MsBody)Field(mainForm, "mcContent")).UpdateStatus(WindowSettings.Instance.SelectedProduct, "UserStateChange");
                Assert.Empty(((IDictionary)Field(overview, "rightListControls")).Keys.Cast<object>().Intersect(before));
            }

            using (var nameBox = new MsTextBox3() { Watermark = "Application name" })
            {
                // With the watermark shown, setting TextContent must put the real text into the
                // inner txtContent box.
                nameBox.ShowWatermark();
                nameBox.TextContent = "MyApp.exe";
                Assert.Equal("MyApp.exe", ((TextBox)Field(nameBox, "txtContent")).Text);
                // A newly created box has a white background.
                Assert.Equal(System.Drawing.Color.White, new MsTextBox3().BoxBackColor);
            }

            using (var image = new MsImage3())
            {
                // null means the callback has not run yet.
                bool? onWindowThread = null;
                // CreateControl gives the control a handle on this thread, so InvokeRequired is
                // meaningful and the callback can be marshalled back to this thread.
                image.CreateControl();
                image.BeginLoadImage("http://www.dalrenia.example/images/screenshot1.png", (sender, url, loaded) => onWindowThread = !sender.InvokeRequired);
                // A marshalled callback runs only while this thread processes messages, so the
                // wait pumps them with DoEvents, for at most 10 s.
                for (var i = 0; i < 100 && onWindowThread == null; i++)
                {
                    System.Threading.Thread.Sleep(100);
                    Application.DoEvents();
                }

                // Fails when the callback never ran (still null) or ran off the window thread.
                Assert.True(onWindowThread);
            }
        }

        [Fact]
        public void TheNetworkCheckWaitsForTheHostThatAnswers()
        {
            // Binding to port 0 gets a free port from the system; the listener is stopped so
            // HttpListener can take that port, though another process could claim it in between.
            var listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var server = new HttpListener();
            // The "*" prefix accepts any host name, so requests sent through the proxy keep their
            // target host in Request.Url.Host.
            server.Prefixes.Add("http://*:" + port + "/");
            server.Start();
            System.Threading.Tasks.Task.Run(() =>
            {
                while (server.IsListening)
                {
                    var context = server.GetContext();
                    // Each request runs on its own task, so the slow account-service reply does
                    // not hold up the others.
                    System.Threading.Tasks.Task.Run(() =>
                    {
                        // The account-service host answers only after 3 s with the default status;
                        // every other host gets 404 at once.
                        if (context.Request.Url.Host == "accountservice.example")
                        {
                            System.Threading.Thread.Sleep(3000);
                        }
                        else
                        {
                            context.Response.StatusCode = 404;
                        }

                        context.Response.Close();
                    });
                }
            });

            var proxy = WebRequest.DefaultWebProxy;
            // Routing every WebRequest through the local listener lets it decide which host
            // answers.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
            // Raises the connection limit to the proxy to 10; the usual client default is 2, and
            // parallel checks would otherwise queue behind the 3-second reply.
            ServicePointManager.FindServicePoint(new Uri("http://127.0.0.1:" + port)).ConnectionLimit = 10;
            try
            {
                // The check must report the network as available, waiting for the one host that
                // answers rather than giving up on the 404s.
                Assert.True(window::DalreNia.MapSuite.ProductCenter.InternalHelper.IsNetworkAvailable());
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
                // Closing the listener makes the pending GetContext throw, which ends the accept
                // loop on its background task.
                server.Close();
            }
        }

        [Fact]
        public void SignInIsRememberedAndSignOutForgetsIt()
        {
            var raised = 0;
            WindowSettings.Instance.RemoveEvents();
            // Counts UserStateChanged raises; the login must raise it exactly once and set User.
            WindowSettings.Instance.UserStateChanged += (sender, e) => raised++;
            Assert.True(new WindowCredentials("user@example.com", "secret").LoginWithCredential().Succeed);
            Assert.Equal("user@example.com", WindowSettings.Instance.User.Email);
            Assert.Equal(1, raised);

            // SaveTheAccount writes the cache at DefaultCredentialCacheFilePath, which must be
            // readable by a fresh manager and must not use the earlier layout RevealsPassword
            // decodes.
            new WindowCredentials("user@example.com", "secret").SaveTheAccount();
            var cached = new WindowCredentials();
            Assert.True(cached.LoadLocalUserInformation());
            Assert.Equal("user@example.com", cached.UserName);
            Assert.False(LicenseRulesTests.RevealsPassword(WindowSettings.Instance.DefaultCredentialCacheFilePath, "secret"));

            var participant = new object();
            // The callback returns true only for "DoLoginCommand".
            Messenger.Default.Register<string, bool>("MainFormDoLogin", participant, command => command == "DoLoginCommand");
            // The message key is sent as a new string instance with the same characters, so the
            // registration must be found by string value, not by reference.
            Assert.True(Messenger.Default.SendMessageWithCallback<string, bool>(new string("MainFormDoLogin".ToCharArray()), "DoLoginCommand"));
            // Unregistering the participant keeps later tests from reaching this callback.
            Messenger.Default.UnRegister(participant);

            // Signing out clears User and the cache; IsLogin must then be false and loading must
            // fail.
            WindowSettings.Instance.User = null;
            WindowCredentials.RemoveCachedLocalUserInformation();
            Assert.False(WindowSettings.Instance.IsLogin);
            Assert.False(new WindowCredentials().LoadLocalUserInformation());
            WindowSettings.Instance.RemoveEvents();
        }

        [Fact]
        public void StartingAnEvaluationEndsInTheLicenceServersRefusal()
        {
            var user = SignIn();
            // After a real sign-in, the licence server's refusal must come back as a failed
            // response containing "refuses", with no *.lic file written.
            var response = MapSuiteFileLicenseActivator.Installer.StartEvaluation(user, new Guid("C45FAF90-1F20-4440-9D19-7A448198D2FE"), "12.0", true);

            Assert.False(response.Succeeded);
            Assert.Contains("refuses", response.Message);
            Assert.Empty(Directory.GetFiles(WindowSettings.Instance.LicenseDirectory, "*.lic"));
        }

        [Fact]
        public void OfflineActivationRefusesAFileThatIsNotALicence()
        {
            var file = Path.Combine(Path.GetTempPath(), "NotALicence.lic");
            // A plain-text file with a .lic extension must be rejected with OfflineLicenseInvalid
            // and must not be copied into the licence directory.
            File.WriteAllText(file, "not a licence");
            using (var form = new OfflineActivation() { LicenseFile = file })
            {
                Assert.Equal(MessageResources.OfflineLicenseInvalid, form.InstallLicenseFile());
            }

            Assert.False(File.Exists(Path.Combine(WindowSettings.Instance.LicenseDirectory, "NotALicence.lic")));
        }

        [Fact]
        public void WithoutTheServersTheSplashAnswersNo()
        {
            var proxy = WebRequest.DefaultWebProxy;
            // A proxy at port 1 on the loopback address, where nothing is expected to listen,
            // makes every web request fail; the splash must then answer No, and the finally
            // restores the proxy.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1");
            try
            {
                Assert.Equal(DialogResult.No, new frmSplashScreen().ShowDialog());
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
            }
        }

        [Fact]
        public void TheWindowsCommandLine()
        {
            // Same capture as Run in ConsoleManagerTests, except that this ConsoleManager has an
            // instance ExecuteCommand.
            Func<string[], string> run = args =>
            {
                var output = new StringWriter();
                var original = Console.Out;
                Console.SetOut(output);
                try
                {
                    new window::DalreNia.MapSuite.ProductCenter.ConsoleManager().ExecuteCommand(args);
                }
                finally
                {
                    Console.SetOut(original);
                }

                return output.ToString();
            };

            // The console command makes sure a catalogue exists, and RemoveEvents drops handlers
            // left by earlier forms.
            ConsoleManager.ExecuteCommand(new[] { "/getproductids" });
            WindowSettings.Instance.RemoveEvents();
            Assert.Contains("Map Suite Web Edition", run(new[] { "/getproductnames" }));
            Assert.StartsWith("Command is invalid.", run(new[] { "/bogus" }));
            Assert.StartsWith("Activate license failed.", run(new[] { "/activate", "/username:user@example.com", "/password:secret", "/productid:C45FAF90-1F20-4440-9D19-7A448198D2FE" }));
        }

        [Fact]
        public void ACatalogueProductWithAnUnknownPlatformIsRefused()
        {
            var catalogue = XDocument.Load(WindowSettings.Instance.DefaultProductCenterXmlFilePath);
            // Only a platform element directly under a product is changed, and only in memory;
            // LoadFromStorage must fail with KeyNotFoundException for the unknown value "console".
            catalogue.Descendants("platform").First(p => p.Parent.Name == "product").Value = "console";

            Assert.Throws<KeyNotFoundException>(() => new window::DalreNia.MapSuite.ProductCenter.ProductCenter().LoadFromStorage(catalogue.Root));
        }
    
        [Fact]
        public void TheImageViewerShowsAndCachesTheCurrentPicture()
        {
            ConsoleManager.ExecuteCommand(new[] { "/getproductids" });
            var cache = new FileDataCache();
            // A fresh GUID part name makes sure the cache cannot already hold the image from an
            // earlier run.
            var part = Guid.NewGuid().ToString("N");
            using (var viewer = new ImageViewer("Map Suite Desktop Edition", part, cache))
            {
                viewer.PictureUrls.Add("http://www.dalrenia.example/images/screenshot1.png");
                // Setting CurrentPictureUrl starts the load; the loop pumps messages for up to 10
                // s until a picture arrives.
                viewer.CurrentPictureUrl = viewer.PictureUrls[0];
                for (var i = 0; i < 100 && viewer.CurrentPicture == null; i++)
                {
                    System.Threading.Thread.Sleep(100);
                    Application.DoEvents();
                }

                Assert.NotNull(viewer.CurrentPicture);
            }

            System.Drawing.Image cached;
            // After the viewer is disposed, the cache must hold the image under product name, part
            // and the file name from the URL's last segment.
            Assert.True(cache.TryGetImage("Map Suite Desktop Edition", part, "screenshot1.png", out cached));
        }

        [Fact]
        public void SampleLinksOnTheWikiHostAreLaunchedFromTheWiki()
        {
            var manager = new window::DalreNia.MapSuite.ProductCenter.SampleLaunchManager();
            // The host decides the launch type: a path on the wiki host gives Wiki, while the same
            // path on the main site gives Unknown.
            Assert.Equal(SampleLaunchType.Wiki, manager.GetSampleLaunchType("http://wiki.dalrenia.example/Samples/HelloWorld"));
            Assert.Equal(SampleLaunchType.Unknown, manager.GetSampleLaunchType("http://www.dalrenia.example/Samples/HelloWorld"));
        }
    }
}
