// Stand-in for the vendor's servers: the account service (WCF) and the website parts the Product Center calls
// (tg.axd update and online checks, the ProductCenter.xml download, and files such as wiki pages, sample zips, news and images).
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace DalreNia.Stubs.VendorServer
{
    public class VendorSite : IDisposable
    {
        private readonly string cataloguePath;
        private readonly string siteFolder;
        private readonly HttpListener listener = new HttpListener();
        private readonly ServiceHost serviceHost;

        public VendorSite(int port, string cataloguePath, string siteFolder)
        {
            this.cataloguePath = Path.GetFullPath(cataloguePath);
            this.siteFolder = Path.GetFullPath(siteFolder);
            listener.Prefixes.Add(string.Format("http://*:{0}/", port));

            var serviceUrl = XDocument.Load(this.cataloguePath).Root.Element("accountServiceUrl").Value;
            var binding = new BasicHttpBinding() { HostNameComparisonMode = HostNameComparisonMode.StrongWildcard, MaxReceivedMessageSize = int.MaxValue };
            serviceHost = new ServiceHost(new AccountService());
            serviceHost.AddServiceEndpoint(typeof(IAccountService), binding, string.Format("http://localhost:{0}{1}/AccountService.svc", port, new Uri(serviceUrl).AbsolutePath.TrimEnd('/')));
        }

        public void Start()
        {
            serviceHost.Open();
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
            serviceHost.Close();
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                try
                {
                    var context = listener.GetContext();
                    ThreadPool.QueueUserWorkItem(_ => Answer(context));
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            try
            {
                var path = Uri.UnescapeDataString(request.Url.AbsolutePath);
                if (path.EndsWith("/tg.axd", StringComparison.OrdinalIgnoreCase))
                {
                    var answer = request.QueryString["t"] == "checkupdate"
                        ? new Version(request.QueryString["version"]) < new Version(XDocument.Load(cataloguePath).Root.Attribute("xmlVersion").Value)
                        : true;
                    Write(response, "text/plain", Encoding.UTF8.GetBytes(answer.ToString().ToLowerInvariant()));
                }
                else if (path.EndsWith("/ProductCenter.xml", StringComparison.OrdinalIgnoreCase))
                {
                    Write(response, "application/xml", File.ReadAllBytes(cataloguePath));
                }
                else
                {
                    WriteSiteFile(response, Path.Combine(siteFolder, path == "/" ? "index.html" : path.TrimStart('/')));
                }
            }
            catch (Exception ex)
            {
                response.StatusCode = 500;
                Write(response, "text/plain", Encoding.UTF8.GetBytes(ex.Message));
            }
        }

        private static void WriteSiteFile(HttpListenerResponse response, string file)
        {
            var folder = Path.ChangeExtension(file, null);
            if (File.Exists(file))
            {
                Write(response, ContentType(Path.GetExtension(file)), File.ReadAllBytes(file));
            }
            else if (File.Exists(file + ".html"))
            {
                Write(response, "text/html", File.ReadAllBytes(file + ".html"));
            }
            else if (Path.GetExtension(file) == ".zip" && Directory.Exists(folder))
            {
                Write(response, "application/zip", Zip(folder));
            }
            else
            {
                response.StatusCode = 404;
                Write(response, "text/plain", Encoding.UTF8.GetBytes("Not found"));
            }
        }

        private static byte[] Zip(string folder)
        {
            using (var stream = new MemoryStream())
            {
                using (var archive = new ZipArchive(stream, ZipArchiveMode.Create))
                {
                    var root = Path.GetDirectoryName(folder).Length + 1;
                    archive.CreateEntry(Path.GetFileName(folder) + "/");
                    foreach (var directory in Directory.GetDirectories(folder, "*", SearchOption.AllDirectories))
                    {
                        archive.CreateEntry(directory.Substring(root).Replace('\\', '/') + "/");
                    }

                    foreach (var file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                    {
                        archive.CreateEntryFromFile(file, file.Substring(root).Replace('\\', '/'));
                    }
                }

                return stream.ToArray();
            }
        }

        private static string ContentType(string extension)
        {
            switch (extension.ToLowerInvariant())
            {
                case ".html": return "text/html";
                case ".xml": return "application/xml";
                case ".png": return "image/png";
                case ".jpg": return "image/jpeg";
                case ".zip": return "application/zip";
                default: return "application/octet-stream";
            }
        }

        private static void Write(HttpListenerResponse response, string contentType, byte[] body)
        {
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.OutputStream.Close();
        }
    }
}
