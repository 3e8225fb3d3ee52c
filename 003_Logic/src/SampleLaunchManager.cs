/*
 * Turns a sample link into something downloadable, then unpacks and opens the sample.
 * GetSampleLaunchType picks a source from the link's host. BeginRequestingDownload and its Async
 * twin resolve the link on a worker thread and hand the result, or the exception, to a callback. A
 * wiki link yields an absolute zip URL scraped from the page, a GitHub link yields the latest
 * master commit SHA of the repository, and a GitLab link is passed through unchanged.
 * GetSampleFilePath maps that info to a local zip path, and LaunchCodeSample extracts the zip when
 * needed and opens the first solution found. Sample folders sit under a cache path read from the
 * product center XML settings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace DalreNia.ProductCenter
{
    internal class SampleLaunchManager
    {
        /// <summary>
        /// Searched recursively. Only the first match is used, and Directory.GetFiles does not
        /// guarantee any order.
        /// </summary>
        private readonly string searchPattern = "*.sln";

        public SampleLaunchManager()
        {
            // ServicePointManager is process-wide, so creating this class changes the allowed
            // protocols for every later HttpWebRequest in the process.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        }

        /// <summary>
        /// Despite its name, this blocks on Wait() until the callback has run. An Unknown type
        /// leaves downloadInfo empty, and the callback then gets "" with no exception. An exception
        /// thrown by the callback reaches the caller wrapped in an AggregateException.
        /// </summary>
        public void BeginRequestingDownload(string href, int timeout, object args, Action<object, string, Exception> callBack,SampleLaunchType sampleLaunchType)
        {
            Task.Run(async () =>
            {
                string downloadInfo = "";
                try
                {
                    switch (sampleLaunchType)
                    {
                        case SampleLaunchType.Wiki:
                            downloadInfo = RequestLatestVersionDownloadUrlFromWiki(href, timeout);
                            break;
                        case SampleLaunchType.Github:
                            downloadInfo=RequestLatestVersionSHAFromGithub(href, timeout);
                            break;
                        case SampleLaunchType.Gitlab:
                            downloadInfo = href;
                            break;
                    }
                }
                catch (Exception exception)
                {
                    // The callback is invoked outside the try, so an exception it throws is not
                    // reported back to it as a download failure.
                    await Task.Run(() => callBack.Invoke(args, null, exception));
                    return;
                }

                await Task.Run(() => callBack.Invoke(args, downloadInfo, null));
            }).Wait();
        }

        /// <summary>
        /// Returns at once, and the callback runs on a thread-pool thread. Nothing awaits the task,
        /// so an exception thrown by the callback itself is never observed.
        /// </summary>
        public void BeginRequestingDownloadAsync(string href, int timeout, object args, Action<object, string, Exception> callBack,SampleLaunchType sampleLaunchType)
        {
            Task.Run(() =>
            {
                string downloadInfo = "";
                try
                {
                    switch (sampleLaunchType)
                    {
                        case SampleLaunchType.Wiki:
                            downloadInfo = RequestLatestVersionDownloadUrlFromWiki(href, timeout);
                            break;
                        case SampleLaunchType.Github:
                            downloadInfo = RequestLatestVersionSHAFromGithub(href, timeout);
                            break;
                        case SampleLaunchType.Gitlab:
                            downloadInfo = href;
                            break;
                    }
                }
                catch (Exception exception)
                {
                    callBack.Invoke(args, null, exception);
                    return;
                }

                callBack.Invoke(args, downloadInfo, null);
            });
        }

        /// <summary>
        /// Takes the first href after the first class="dangerousLink" in the page. If the marker is
        /// missing, IndexOf returns -1 and Substring throws; the caller passes that exception to
        /// the callback.
        /// </summary>
        private string RequestLatestVersionDownloadUrlFromWiki(string href, int timeout)
        {
            string htmlContent = string.Empty;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(href);
            request.Timeout = timeout;
            using (WebResponse response = request.GetResponse())
            {
                htmlContent = new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
                htmlContent = htmlContent.Substring(htmlContent.IndexOf("class=\"dangerousLink\""));
                // The offset of 6 skips the five characters of href= plus the opening quote; the
                // value then runs up to the next quote. For example, href="/files/a.zip" gives
                // "/files/a.zip".
                var begin = htmlContent.IndexOf("href=") + 6;
                htmlContent = htmlContent.Substring(begin, htmlContent.IndexOf("\"", begin) - begin);
                var regex = new Regex("^https?://", RegexOptions.IgnoreCase);
                if (!regex.IsMatch(htmlContent))
                {
                    // Html doesn't contain Host if it comes from custom address entered by user
                    htmlContent = string.Format("{0}://{1}{2}", request.RequestUri.Scheme, request.Host, htmlContent);
                }
            }

            return htmlContent;
        }
        private string RequestLatestVersionSHAFromGithub(string href, int timeout)
        {
            string downLoadUrl = string.Empty;
            Uri uri = new Uri(href);
            string sampleName = uri.Segments[2].Trim('/');
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(string.Format("https://api.github.com/repos/DalreNia/{0}/git/refs/heads/master", sampleName));
            request.Method = "GET";
            // The GitHub REST API rejects requests that have no User-Agent header.
            request.UserAgent = "Mozilla/5.0 (Windows NT 6.1) AppleWebKit/535.19 (KHTML, like Gecko) Chrome/18.0.1025.168 Safari/535.19";
            request.Timeout = timeout;
            using (WebResponse response = request.GetResponse())
            {
                string result = new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
                int begin = result.IndexOf("\"sha\":");
                // begin points at the quote of the "sha": key; skipping its 6 characters and
                // finding the next quote lands on the opening quote of the value. For "sha":
                // "abc123", begin is at 'a', end is at '3', and the length end - begin + 1 gives
                // "abc123".
                begin = result.IndexOf("\"", begin + 6) + 1;
                int end = result.IndexOf("\"", begin) - 1;
                downLoadUrl= result.Substring(begin, end - begin + 1);
            }

            return downLoadUrl;
        }

        /// <summary>
        /// Wiki and GitLab info is reduced to its last path segment, lowercased, with ".zip" added
        /// when missing; for example ".../dl/Sample.ZIP" becomes "sample.zip". GitHub info is the
        /// SHA plus ".zip", not lowercased. Unknown returns an empty string.
        /// </summary>
        public string GetSampleFilePath(string downloadInfo, string parentDirectory,SampleLaunchType sampleLaunchType)
        {
            string sampleFilePath=string.Empty;
            switch (sampleLaunchType)
            {
                case SampleLaunchType.Wiki:
                    string fileName = Path.GetFileName(downloadInfo).ToLowerInvariant();
                    if (!fileName.EndsWith(".zip"))
                    {
                        fileName += ".zip";
                    }
                    sampleFilePath = Path.Combine(parentDirectory, fileName);
                    break;
                case SampleLaunchType.Github:
                     fileName = downloadInfo;
                     sampleFilePath = Path.Combine(parentDirectory, fileName + ".zip");
                    break;
                case SampleLaunchType.Gitlab:
                    fileName = Path.GetFileName(downloadInfo).ToLowerInvariant();
                    if (!fileName.EndsWith(".zip"))
                    {
                        fileName += ".zip";
                    }
                    sampleFilePath = Path.Combine(parentDirectory, fileName);
                    break;
            }

            return sampleFilePath;
        }

        public SampleLaunchType GetSampleLaunchType(string href)
        {
            Uri url = new Uri(href);
            if (url.Host.ToLowerInvariant().Equals("github.com", StringComparison.InvariantCulture))
            {
                return SampleLaunchType.Github;
            }
            else if (url.Host.ToLowerInvariant().Equals("wiki.dalrenia.example", StringComparison.InvariantCulture))
            {
                return SampleLaunchType.Wiki;
            }
            else if(url.Host.ToLowerInvariant().Equals("gitlab.com", StringComparison.InvariantCulture))
            {
                return SampleLaunchType.Gitlab;
            }

            return SampleLaunchType.Unknown;
        }

        /// <summary>
        /// Extracts when reExtract is set or no solution file exists anywhere under the folder,
        /// then searches again and opens the result. If no solution is found even after extraction,
        /// nothing opens and no callback is made.
        /// </summary>
        public void LaunchCodeSample(string zipFilePath, string parentDirectory, bool reExtract, Action<Exception> exceptionCallBack)
        {
            try
            {
                var solutionPath = Directory.GetFiles(parentDirectory, searchPattern, SearchOption.AllDirectories).FirstOrDefault();
                if (reExtract || solutionPath == null)
                {
                    var result= InternalHelper.Decompress(zipFilePath, parentDirectory,true);
                    // Setting the attributes to Normal clears read-only, which File.Delete would
                    // otherwise refuse. The catch below and later cleanup rely on that.
                    File.SetAttributes(zipFilePath, FileAttributes.Normal);
                    if (!result) {
                        throw (new Exception("Zip file is incorrect."));
                    }
                }
                
                solutionPath = Directory.GetFiles(parentDirectory, searchPattern, SearchOption.AllDirectories).FirstOrDefault();

                if (solutionPath != null)
                {
                    if (InternalHelper.IsWindows)
                    {
                        // On Windows the solution is opened through its shell file association.
                        Process.Start(new ProcessStartInfo(solutionPath) { UseShellExecute = true });
                    }
                    else
                    {
                        Process process = new Process
                        {
                            StartInfo =
                            {
                                FileName = "sh",
                                UseShellExecute = false,
                                RedirectStandardInput = true,
                                RedirectStandardOutput = true,
                                RedirectStandardError = true,
                                CreateNoWindow = true
                            }
                        };
                        process.Start();
                        // Elsewhere, sh runs xdg-open on the folder holding the solution. The path
                        // is single-quoted, with each embedded ' written as '\'' so the shell
                        // reads it literally; for example "/s/it's" becomes '/s/it'\''s'.
                        process.StandardInput.WriteLine(string.Format("xdg-open '{0}'", Path.GetDirectoryName(solutionPath).Replace("'", "'\\''")));
                        process.StandardInput.WriteLine("exit");
                        // Reading stderr to the end returns only after sh exits, which the "exit"
                        // line ensures.
                        Console.WriteLine(process.StandardError.ReadToEnd());
                        process.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // On any failure the zip is deleted and the exception goes to the callback rather
                // than being rethrown.
                if (File.Exists(zipFilePath))
                {
                    File.Delete(zipFilePath);
                }
                exceptionCallBack.Invoke(ex);
            }
        }

        public string GetOrCreateSampleDirectory(string sampleName)
        {
            // Spaces are removed, so "Hello World" maps to folder "HelloWorld". The folder is
            // created if missing.
            string sampleDirectoryName = sampleName.Replace(" ", string.Empty).Trim();
            string sampleDirectory = Path.Combine(GetSamplesCacheFolder(), sampleDirectoryName);

            if (!Directory.Exists(sampleDirectory))
            {
                Directory.CreateDirectory(sampleDirectory);
            }

            return sampleDirectory;
        }

        private string GetSamplesCacheFolder()
        {
            var path = string.Empty;
            // If the root element is not ProductCenter, the path stays empty, and
            // GetOrCreateSampleDirectory then resolves the sample folder against the current
            // directory.
            using (var stream = new FileStream(GlobalSettings.ProductCenterXmlPath, FileMode.Open, FileAccess.Read))
            {
                var xml = XDocument.Load(stream);
                var settings = xml.Element("ProductCenter");
                if (settings != null)
                {
                    // The default version is the running assembly's Major.Minor, for example
                    // "10.2", used when the root has no version attribute.
                    var cliVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(2);
                    var version = SampleLaunchManager.GetElementAttribute(settings, "version", cliVersion);
                    var items = settings.Element("cacheFolder");
                    if (items != null)
                    {
                        // The template comes from cacheFolder/samplesFile when present, else a
                        // default containing the {version} placeholder. Either way,
                        // InternalHelper.GetPathBySystem resolves it with the version.
                        path = InternalHelper.GetPathBySystem(SampleLaunchManager.GetElementValue(items.Element("samplesFile"), @"Documents\DalreNia\DalreNia {version}\"), version);
                    }
                    else
                    {
                        path = InternalHelper.GetPathBySystem(@"Documents\DalreNia\DalreNia {version}\", version);
                    }
                }
            }

            return path;
        }
        /// <summary>
        /// Returns the named attribute's value, or defaultValue when it is absent. xElement itself
        /// must not be null.
        /// </summary>
        internal static string GetElementAttribute(XElement xElement, string name, string defaultValue)
        {
            var attribute = xElement.Attribute(name);
            if (attribute != null)
            {
                defaultValue = attribute.Value;
            }

            return defaultValue;
        }
        /// <summary>
        /// Returns the element's text, or defaultValue when the element is null, so a missing child
        /// element can be passed straight in.
        /// </summary>
        public static string GetElementValue(XElement xElement, string defaultValue)
        {
            if (xElement != null)
            {
                defaultValue = xElement.Value;
            }

            return defaultValue;
        }

        public List<string> GetLocalZipFilesPath(string parentDirectory)
        {
            // Looks in the top level only. Paths are lowercased, matching the lowercased names
            // GetSampleFilePath builds for wiki and GitLab links.
            return Directory.GetFiles(parentDirectory, "*.zip").Select(p => p.ToLowerInvariant()).ToList();
        }
    }
}
