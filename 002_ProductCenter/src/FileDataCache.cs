/*
 * Keeps images as files under a per-product, per-part folder and returns them on later lookups.
 * The root folder comes from the product center settings and falls back to the system temp
 * directory.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class FileDataCache
    {
        public bool TryGetImage(string productName, string relatedPartName, string fileName, out Image image)
        {
            image = null;
            var path = GetPath(productName, relatedPartName, fileName);
            if (!File.Exists(path))
            {
                return false;
            }

            try
            {
                // The bytes are read in full first, so the decoded image does not hold the file
                // open; any read or decode error is reported as a miss.
                image = Image.FromStream(new MemoryStream(File.ReadAllBytes(path)));
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void SaveImageIfNeeded(string productName, string relatedPartName, string fileName, Image image)
        {
            var path = GetPath(productName, relatedPartName, fileName);
            // Existing files are never overwritten, and the image is written as PNG whatever
            // extension fileName carries.
            if (image == null || File.Exists(path))
            {
                return;
            }

            Directory.CreateDirectory(Path.GetDirectoryName(path));
            image.Save(path, ImageFormat.Png);
        }

        private static string GetPath(string productName, string relatedPartName, string fileName)
        {
            var folder = GlobalSettings.Instance.ProductCenterForm.TempFilesCacheFolder ?? Path.GetTempPath();
            // GetFileName drops any directory part of fileName, so only its last segment names the
            // file.
            return Path.Combine(folder, productName, relatedPartName, Path.GetFileName(fileName));
        }
    }
}
