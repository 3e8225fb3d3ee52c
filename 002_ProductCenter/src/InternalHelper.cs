/*
 * Helpers for the product center that convert icons and images to and from byte arrays, load
 * cached image files from beneath the product center XML folder, create missing parent folders,
 * probe network reachability, detect the host runtime and choose numbered license file paths. The
 * cache loaders read a file, turn it into bytes and rebuild the object from memory through the
 * conversion helpers. The license path methods share one naming routine that counts existing files
 * in the license directory from global settings.
 */
using System;
using System.Drawing;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Net;
using System.ServiceModel.Description;

namespace DalreNia.MapSuite.ProductCenter
{
    internal static partial class InternalHelper
    {
        public static Icon ByteArrayToIcon(byte[] byteArrayIn)
        {
            Icon result = new Icon(new MemoryStream(byteArrayIn));
            return result;
        }

        public static Image ByteArrayToImage(byte[] byteArrayIn)
        {
            // The memory stream is left open, because Image.FromStream needs its stream to stay
            // open for the life of the image.
            Image result = Image.FromStream(new MemoryStream(byteArrayIn));
            return result;
        }
        /// <summary>
        /// Creates only the missing folders between the root and the file, outermost first; a
        /// folder that cannot be created is skipped silently.
        /// </summary>
        public static void CreateFileParentFolders(string rootDirectoryPath, string filePath)
        {
            var notExistsFolders = new List<string>();

            String notExistsFolderName = GetChildNotExistFolderName(rootDirectoryPath, filePath);
            // Walks upward one level per pass and stops at the first folder that exists or at the
            // root; for root C:\R and file C:\R\a\b\f.txt with no a, it collects C:\R\a\b and then
            // C:\R\a.
            while (!string.IsNullOrEmpty(notExistsFolderName))
            {
                notExistsFolders.Add(notExistsFolderName);
                notExistsFolderName = GetChildNotExistFolderName(rootDirectoryPath, notExistsFolderName);
            }

            // Reversed so parents are created before their children, giving C:\R\a and then
            // C:\R\a\b.
            notExistsFolders.Reverse();

            foreach (var notExistsFolder in notExistsFolders)
            {
                try
                {
                    Directory.CreateDirectory(notExistsFolder);
                }
                catch
                { }
            }

        }
        public static Icon GetIconFromCache(string iconName)
        {
            // Searches every subfolder of the XML file's folder, takes the first match, and treats
            // the name as a search pattern.
            string[] filePaths = Directory.GetFiles(Path.GetDirectoryName(GlobalSettings.Instance.DefaultProductCenterXmlFilePath), iconName, SearchOption.AllDirectories);
            if (filePaths.Length > 0)
            {
                Icon icon = new Icon(filePaths[0]);
                byte[] bytes = IconToByteArray(icon);
                icon.Dispose();
                // Round-tripping through bytes makes the returned icon come from memory rather
                // than the file, and the loaded copy is disposed.
                return ByteArrayToIcon(bytes);
            }

            return null;
        }
        public static Image GetImageFromCache(string imageName)
        {
            string[] filePaths = Directory.GetFiles(Path.GetDirectoryName(GlobalSettings.Instance.DefaultProductCenterXmlFilePath), imageName, SearchOption.AllDirectories);


            if (filePaths.Length > 0)
            {
                // Image.FromFile keeps the file locked until the image is disposed, so a
                // memory-backed copy is returned instead.
                Image image = Image.FromFile(filePaths[0]);
                var imageBytes = ImageToByteArray(image);
                image.Dispose();
                return ByteArrayToImage(imageBytes);
            }

            return null;
        }
        public static byte[] IconToByteArray(Icon iconIn)
        {
            MemoryStream ms = new MemoryStream();
            iconIn.Save(ms);
            return ms.ToArray();
        }
        public static byte[] ImageToByteArray(Image imageIn)
        {
            MemoryStream ms = new MemoryStream();
            // RawFormat keeps the image's original encoding.
            imageIn.Save(ms, imageIn.RawFormat);
            return ms.ToArray();
        }
        public static bool IsNetworkAvailable()
        {
            bool networkActived = false;
            int timeout = 5 * 1000;

            // Two hosts are probed, and the second URL carries the configured version.
            string[] urls = new string[] { "http://www.bing.com", string.Format("http://accountservice.example/{0}/tg.axd?t=online", GlobalSettings.Instance.DefaultVersion) };


            int retryNum = 3;
            // Up to three rounds, each stopping early once a probe has succeeded.
            for (int i = 0; i < retryNum && !networkActived; i++)
            {
                // Each probe runs on its own task and sets the shared flag when any response
                // arrives; any error counts as failure.
                List<Task> probes = urls.Select(host => Task.Run(() =>
                {
                    try
                    {
                        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(host);
                        req.Timeout = timeout;

                        using (var response = req.GetResponse())
                        {
                            networkActived = true;
                        }
                    }
                    catch
                    { }
                })).ToList();
                // Removes each finished probe until one has set the flag or all have ended, so a
                // round can last up to the 5-second request timeout.
                while (!networkActived && probes.Count > 0)
                {
                    probes.RemoveAt(Task.WaitAny(probes.ToArray()));
                }
            }
            return networkActived;
        }

        public static bool IsRunningInWeb()
        {
            // The entry assembly is null when the process was not started from a managed
            // executable.
            return System.Reflection.Assembly.GetEntryAssembly() == null;
        }
        /// <summary>
        /// The Mono.Runtime type resolves only under Mono.
        /// </summary>
        public static bool IsRunningOnMono()
        {
            return Type.GetType("Mono.Runtime") != null;
        }

        public static string GenerateDevelopmentLicenseFilPath()
        {
            string licenseName = GenerateLicenseFilename("MapSuiteDevelopment*.lic");

            string licensePath = Path.Combine(GlobalSettings.Instance.LicenseDirectory, licenseName);

            return licensePath;
        }
        public static string GenerateDeploymentLicenseFilePath()
        {
            string licenseName = GenerateLicenseFilename("MapSuiteDeployment*.lic");

            string licensePath = Path.Combine(GlobalSettings.Instance.LicenseDirectory, licenseName);

            return licensePath;
        }
        public static string GenerateDeploymentTestLicenseFilePath()
        {
            string licenseName = GenerateLicenseFilename("MapSuiteDeploymentTest*.lic");

            string licensePath = Path.Combine(GlobalSettings.Instance.LicenseDirectory, licenseName);

            return licensePath;
        }
        private static string GenerateLicenseFilename(string wildcards)
        {
            if (!Directory.Exists(GlobalSettings.Instance.LicenseDirectory))
            {
                Directory.CreateDirectory(GlobalSettings.Instance.LicenseDirectory);
            }

            // For "MapSuiteDeployment*.lic" the name is MapSuiteDeployment.lic when no file
            // matches, and MapSuiteDeployment2.lic when two already match.
            string licenseName = wildcards.Replace("*", string.Empty);
            int fileCount = Directory.GetFiles(GlobalSettings.Instance.LicenseDirectory, wildcards).Length;
            if (fileCount > 0)
            {
                licenseName = wildcards.Replace("*", fileCount.ToString());
            }

            return licenseName;
        }
        private static string GetChildNotExistFolderName(string rootDirectoryPath, string filePath)
        {
            String directoryName = Path.GetDirectoryName(filePath);
            // Returns the parent folder only if it is missing and is not the root, compared
            // without case; an empty string ends the walk in CreateFileParentFolders.
            if (!Directory.Exists(directoryName) && !rootDirectoryPath.TrimEnd("\\").Equals(directoryName, StringComparison.InvariantCultureIgnoreCase))
            {
                return directoryName;
            }

            return string.Empty;
        }
    }
}
