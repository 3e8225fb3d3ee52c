/*
 * Downloads a fresh product-center XML once per run on a background thread. UpdateXML starts the
 * thread only while GlobalSettings reports the XML as not yet updated. DownloadXml then begins an
 * asynchronous download into a temporary file, and the completion handler installs that file
 * according to the response content type. An XML type overwrites the default XML path, and a zip
 * type is renamed and extracted into that path's folder. The handler sets IsXmlUpdated after every
 * completion, failed or not, so later calls that see the flag do nothing.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.IO;

namespace DalreNia.MapSuite.ProductCenter
{
    internal static class BackgoundXmlUpdator
    {
        public static void UpdateXML()
        {
            // The flag is set only in the completion handler, so a call made while a download is
            // still running is not held back by it.
            if (!GlobalSettings.Instance.IsXmlUpdated)
            {
                System.Threading.Thread thread = new System.Threading.Thread(DownloadXml);
                thread.Start();
            }
        }

        private static void DownloadXml()
        {
            var destXml = GlobalSettings.Instance.DefaultProductCenterXmlFilePath;

            using (WebClient client = new WebClient())
            {
                client.Credentials = new NetworkCredential();
                client.DownloadFileCompleted += productInformation_DownloadFileCompleted;
                var tempPathOfXml = GlobalSettings.Instance.DefaultTempProductCenterXmlFilePath;
                // Removing a leftover temp file means that a file found there by the completion
                // handler came from this download.
                if (File.Exists(tempPathOfXml))
                {
                    File.Delete(tempPathOfXml);
                }
                try
                {
                    // The call returns at once, and the result arrives through the
                    // DownloadFileCompleted handler registered above. Exceptions thrown while
                    // starting the download are ignored.
                    client.DownloadFileAsync(new Uri(GlobalSettings.Instance.DefaultXmlDownloadUrl), tempPathOfXml);
                }
                catch
                {
                }
            }
        }


        private static void productInformation_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // On a failed download nothing is installed, but the flag below is still set.
            if (e.Error == null)
            {
                WebClient client = sender as WebClient;
                var tempPathOfXml = GlobalSettings.Instance.DefaultTempProductCenterXmlFilePath;
                // Runs before both the copy and the extraction write under the default XML path.
                InternalHelper.CreateFileParentFolders(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), GlobalSettings.Instance.DefaultProductCenterXmlFilePath);

                if (File.Exists(tempPathOfXml))
                {
                    try
                    {
                        // A zero-length download is treated as no update: nothing is installed,
                        // and the finally block still deletes it.
                        if (new FileInfo(tempPathOfXml).Length > 0)
                        {
                            string defaultProductCenterXmlPath = GlobalSettings.Instance.DefaultProductCenterXmlFilePath;
                            string contentType = string.Empty;

                            if (!string.IsNullOrEmpty(client.ResponseHeaders.Get("content-type")))
                            {
                                // Keeps only the media type, so "text/xml; charset=utf-8" becomes
                                // "text/xml".
                                contentType = client.ResponseHeaders["content-type"].Split(';')[0].Trim();
                            }

                            // The comparison is exact and case-sensitive. Any other type, such as
                            // text/html, installs nothing, and the temp file is then deleted.
                            if (contentType == "application/xml" || contentType == "text/xml")
                            {
                                if (File.Exists(defaultProductCenterXmlPath))
                                {
                                    // Resets attributes such as read-only so that the overwriting
                                    // copy can replace the existing file.
                                    File.SetAttributes(defaultProductCenterXmlPath, FileAttributes.Normal);
                                }

                                File.Copy(tempPathOfXml, defaultProductCenterXmlPath, true);
                            }
                            else if (contentType == "application/x-zip-compressed" || contentType == "application/zip")
                            {
                                // Same folder and base name with a .zip extension. An old file
                                // there is deleted first because File.Move fails when the target
                                // exists.
                                var tempZipFilePath = Path.ChangeExtension(tempPathOfXml, "zip");
                                if (File.Exists(tempZipFilePath))
                                {
                                    File.Delete(tempZipFilePath);
                                }
                                File.Move(tempPathOfXml, tempZipFilePath);
                                // The temp file was moved, so the finally block finds nothing to
                                // delete and the .zip file stays.
                                InternalHelper.Decompress(tempZipFilePath, Path.GetDirectoryName(defaultProductCenterXmlPath), false);
                            }
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        // Also runs after a successful XML copy, removing the temporary copy.
                        if (File.Exists(tempPathOfXml))
                        {
                            File.Delete(tempPathOfXml);
                        }
                    }
                }
            }

            // Set on every completion, including errors, so the download is not retried through
            // UpdateXML.
            GlobalSettings.Instance.IsXmlUpdated = true;
        }
    }
}
