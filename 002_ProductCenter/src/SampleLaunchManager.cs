/*
 * Locates and opens code samples. A sample link is classified by host as GitHub, wiki or unknown.
 * For each known kind, a Begin method fetches the newest version's identifier on a task and passes
 * it to a callback: the zip link from a wiki page, or the master-branch commit SHA from the GitHub
 * API. A companion method turns that identifier into a local zip path. LaunchCodeSample extracts
 * that zip into the sample's cache directory when needed and opens the first solution file found.
 * Results reach callers only through callbacks, which run inside the started task.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace DalreNia.MapSuite.ProductCenter
{
    /// <summary>
    /// Get SampleSource from 2 urls of github and wiki.
    /// </summary>
    internal class SampleLaunchManager
    {
        /// <summary>
        /// Used by both recursive searches in LaunchCodeSample.
        /// </summary>
        private readonly string searchPattern = "*.sln";
        public SampleLaunchManager()
        { }
        /// <summary>
        /// ".zip" link format for wiki url version
        /// </summary>
        /// <param name="herf"></param>
        /// <param name="timeout"></param>
        /// <param name="args"></param>
        /// <param name="callBack"></param>
        public void BeginRequestLatestVersionDownloadUrlFromWiki(string herf, int timeout, object args, Action<object, string, Exception> callBack)
        {
            // The callback runs once. On success it gets the link and null. On failure it gets the
            // exception and whatever latestVersion held at that point, which may be empty, the
            // page text, or a partial cut.
            Task.Factory.StartNew(() =>
            {
                var latestVersion = string.Empty;
                try
                {
                    var webRequest = (HttpWebRequest)WebRequest.Create(herf);
                    webRequest.Timeout = timeout;
                    using (var response = webRequest.GetResponse())
                    {
                        latestVersion = new System.IO.StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
                        // Cuts the page at the first anchor with that class. If the class is
                        // absent, IndexOf returns -1 and Substring throws, which ends in the
                        // catch.
                        latestVersion = latestVersion.Substring(latestVersion.IndexOf("class=\"dangerousLink\""));
                        // Adding 6 skips the six characters of href=".
                        var nStart = latestVersion.IndexOf("href=") + 6;
                        // Takes text up to the closing quote: href="/files/a.zip" yields
                        // /files/a.zip.
                        latestVersion = latestVersion.Substring(nStart, latestVersion.IndexOf("\"", nStart) - nStart);
                        var regex = new Regex("^https?://", RegexOptions.IgnoreCase);
                        if (regex.IsMatch(latestVersion) == false)
                        {
                            latestVersion = string.Format("{0}://{1}{2}", webRequest.RequestUri.Scheme, webRequest.Host, latestVersion);
                        }
                    }
                    callBack(args, latestVersion, null);
                }
                catch (Exception exp)
                {
                    callBack(args, latestVersion, exp);
                }
            });
        }

        /// <summary>
        /// Get local file path from file name.
        /// </summary>
        /// <param name="url"></param>
        /// <param name="parentDirectory"></param>
        /// <returns></returns>
        public string GetSampleFilePathFromWiki(string url, string parentDirectory)
        {
            // ".../Sample" becomes "sample.zip". Lowercasing matches the lowercased paths from
            // GetLocalZipFilesPath.
            var fileName = Path.GetFileName(url).ToLowerInvariant();
            if (!fileName.EndsWith(".zip"))
            {
                fileName += ".zip";
            }
            return Path.Combine(parentDirectory, fileName);
        }

        /// <summary>
        /// ";sha" link format for github url version
        /// </summary>
        /// <param name="herf"></param>
        /// <param name="timeout"></param>
        /// <param name="args"></param>
        /// <param name="callBack"></param>
        public void BeginRequestLatestVersionSHAFromGithub(string herf, int timeout, object args, Action<object, string, Exception> callBack)
        {
            Task.Factory.StartNew(() =>
            {
                var latestVersion = string.Empty;
                try
                {
                    var uri = new Uri(herf);
                    var name = uri.Segments[2].Trim('/');
                    var webRequest = WebRequest.Create(string.Format("https://api.github.com/repos/DalreNia/{0}/git/refs/heads/master", name)) as HttpWebRequest;
                    webRequest.Method = "GET";
                    // The GitHub API rejects requests that lack a User-Agent header.
                    webRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.1) AppleWebKit/535.19 (KHTML, like Gecko) Chrome/18.0.1025.168 Safari/535.19";
                    webRequest.Timeout = timeout;
                    using (var response = webRequest.GetResponse())
                    {
                        var respStr = new System.IO.StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
                        // Reads the first "sha" value by string search rather than by parsing
                        // JSON.
                        var start = respStr.IndexOf("\"sha\":");
                        // For "sha": "abc123", this moves to the value's opening quote and then
                        // one past it.
                        start = respStr.IndexOf("\"", start + 6) + 1;
                        // Index of the value's last character, just before its closing quote.
                        var end = respStr.IndexOf("\"", start) - 1;
                        // The length end - start + 1 yields abc123.
                        latestVersion = respStr.Substring(start, end - start + 1);
                    }
                    callBack(args, latestVersion, null);
                }
                catch (Exception exp)
                {
                    callBack(args, latestVersion, exp);
                }
            });
        }

        /// <summary>
        /// Get local file path from sha. "sha.zip"
        /// </summary>
        /// <param name="sha"></param>
        /// <param name="parentDirectory"></param>
        /// <returns></returns>
        public string GetSampleFilePathFromGithub(string sha, string parentDirectory)
        {
            // Naming the zip after the SHA gives each commit its own file.
            return Path.Combine(parentDirectory, sha + ".zip");
        }

        /// <summary>
        /// Get zip file relate url type. Currently we only have wiki and github.
        /// </summary>
        /// <param name="herf"></param>
        /// <returns></returns>
        public SampleLaunchType GetSampleLaunchType(string herf)
        {
            // A relative or malformed string throws UriFormatException to the caller.
            var uri = new Uri(herf);
            if (uri.Host.ToLowerInvariant().Equals("github.com", StringComparison.InvariantCulture) == true)
            {
                return SampleLaunchType.Github;
            }
            else if (uri.Host.ToLowerInvariant().Equals("wiki.dalrenia.example", StringComparison.InvariantCulture) == true)
            {
                return SampleLaunchType.Wiki;
            }
            return SampleLaunchType.Unknown;
        }

        /// <summary>
        /// Call unzip code and call vs to open slnprojects, if failed delete zip file.
        /// </summary>
        /// <param name="zipFilePath"></param>
        /// <param name="parentDirectory"></param>
        /// <param name="reExtract">re-extract all files which is same file name</param>
        /// <param name="exceptionCallBack"></param>
        public void LaunchCodeSample(string zipFilePath, string parentDirectory, bool reExtract, Action<Exception> exceptionCallBack)
        {
            try
            {
                // An already extracted sample opens without touching the zip. Extraction happens
                // only when reExtract is set or no .sln file exists yet.
                var slnFilePath = Directory.GetFiles(parentDirectory, searchPattern, SearchOption.AllDirectories).FirstOrDefault();
                if (reExtract || slnFilePath == null)
                {
                    var isSuccess = InternalHelper.Decompress(zipFilePath, parentDirectory, true);
                    // Clears attributes before the success check so the catch block can delete the
                    // zip, since File.Delete fails on read-only files.
                    File.SetAttributes(zipFilePath, FileAttributes.Normal);
                    if (!isSuccess)
                        throw new Exception("Zip file is incorrect.");
                }

                // Searched again because extraction may have produced the solution. If none is
                // found, nothing opens and no error is reported.
                slnFilePath = Directory.GetFiles(parentDirectory, searchPattern, SearchOption.AllDirectories).FirstOrDefault();
                if (slnFilePath != null)
                {
                    if (GlobalSettings.Instance.IsWindows)
                    {
                        // On Windows the solution file is opened through its shell file
                        // association.
                        System.Diagnostics.Process.Start(slnFilePath);
                    }
                    else
                    {
                        System.Diagnostics.Process p = new System.Diagnostics.Process();
                        p.StartInfo = new System.Diagnostics.ProcessStartInfo
                        { FileName = "sh", UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, CreateNoWindow = true };
                        p.Start();
                        // Elsewhere xdg-open receives the solution's folder, not the file. Each
                        // single quote becomes '\'' so the path stays one shell argument: a'b is
                        // written as 'a'\''b'.
                        p.StandardInput.WriteLine(string.Format("xdg-open '{0}'", Path.GetDirectoryName(slnFilePath).Replace("'", "'\\''")));
                        p.StandardInput.WriteLine("exit");
                        // Blocks until sh closes its error stream after "exit", echoing any error
                        // text to the console.
                        Console.WriteLine(p.StandardError.ReadToEnd());
                        p.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed launch, including a bad zip, deletes the zip so it no longer appears in
                // GetLocalZipFilesPath.
                if (File.Exists(zipFilePath))
                {
                    File.Delete(zipFilePath);
                }
                exceptionCallBack(ex);
            }
        }

        /// <summary>
        /// Create directory structure if it does not exist.
        /// </summary>
        /// <param name="sampleName"></param>
        /// <returns></returns>
        public string GetOrCreateSampleDirectory(string sampleName)
        {
            // Removes every space, so "My Sample" maps to the folder "MySample". Other characters
            // are kept.
            var removedSpaceName = sampleName.Replace(" ", string.Empty).Trim();
            var sampleDirectory = Path.Combine(GlobalSettings.Instance.DefaultSamplesCacheFolder, removedSpaceName);
            if (!Directory.Exists(sampleDirectory))
            {
                Directory.CreateDirectory(sampleDirectory);
            }

            return sampleDirectory;
        }

        /// <summary>
        /// Get files path from directory.
        /// </summary>
        /// <param name="parentDirectory"></param>
        /// <returns></returns>
        public List<string> GetLocalZipFilesPath(string parentDirectory)
        {
            // Searches the top directory only, lowercased to compare with the lowercased names
            // built above.
            return Directory.GetFiles(parentDirectory, "*.zip").Select(p => p.ToLowerInvariant()).ToList();
        }
    }
}
