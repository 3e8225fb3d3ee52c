extern alias window;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using window::DalreNia.MapSuite.ProductCenter;
using Xunit;

namespace DalreNia.ProductCenter.Tests
{
    [Collection("Vendor")]
    public class ProductCenterWindowTests
    {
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

        [Fact]
        public void StartDownloadsTheCatalogueAndBuildsOneTileAProduct()
        {
            var catalogue = window::DalreNia.MapSuite.ProductCenter.GlobalSettings.Instance.DefaultProductCenterXmlFilePath;
            File.Delete(catalogue);

            Assert.Equal(DialogResult.Yes, new frmSplashScreen().ShowDialog());
            Assert.True(File.Exists(catalogue));

            using (var mainForm = new MainForm(Guid.Empty, LicenseManagerMode.PreselectProduct, false))
            {
                var tileIds = Descendants(mainForm).OfType<MsTileButton>().Select(t => (Guid)t.Tag).ToList();
                var productIds = XDocument.Load(catalogue).Descendants("productid").Select(p => Guid.Parse(p.Value)).ToList();
                Assert.Equal(productIds, tileIds);
            }
        }
    }
}
