/*
 * Starts a stub vendor server once for the "Vendor" xUnit collection, on a free loopback port,
 * serving the repository's product-center XML and site folder, and routes the process's HTTP
 * traffic to it as a proxy. Parallel tests are disabled because the proxy settings and the deleted
 * XML file are shared process-wide.
 */
extern alias stubs;

using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using stubs::DalreNia.Stubs.VendorServer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DalreNia.ProductCenter.Tests
{
    public class VendorFixture : IDisposable
    {
        private readonly VendorSite site;

        public VendorFixture()
        {
            // Removes any product-center XML left by an earlier run.
            File.Delete(GlobalSettings.ProductCenterXmlPath);

            // Port 0 makes the OS pick a free port, which is read and released for the stub
            // server.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var repository = FindRepository();
            site = new VendorSite(port, Path.Combine(repository, "002_ProductCenter", "App_Data", "ProductCenter.xml"), Path.Combine(repository, "stubs", "VendorServer", "site"));
            site.Start();
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);

            // Without a desktop, xdg-open shows launched sample folders in $BROWSER; a text browser would wait for a terminal.
            Environment.SetEnvironmentVariable("BROWSER", "true");
        }

        public void Dispose()
        {
            site.Dispose();
        }

        private static string FindRepository()
        {
            var directory = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up from the test output folder to the first ancestor containing "stubs".
            while (!Directory.Exists(Path.Combine(directory.FullName, "stubs")))
            {
                directory = directory.Parent;
            }

            return directory.FullName;
        }
    }

    /// <summary>
    /// Test classes marked [Collection("Vendor")] share one fixture, disposed after they all
    /// finish.
    /// </summary>
    [CollectionDefinition("Vendor")]
    public class VendorCollection : ICollectionFixture<VendorFixture>
    {
    }
}
