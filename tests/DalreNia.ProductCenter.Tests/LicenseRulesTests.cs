/*
 * Tests licence status rules and the local credential cache without a server licence file. Account
 * builds a UserAccount from purchase and evaluation arrays, and MapSuiteFileLicenseInstallation is
 * expected to derive each status from that account alone. A hand-written licence file checks that
 * Load returns the shared Empty instance, activation without a purchase must be refused with a
 * resource message, and the credential test saves, loads, reads an earlier cache layout and
 * removes the file at GlobalSettings.CredentialCachePath. RevealsPassword is shared with
 * ProductCenterWindowTests.
 */
using System;
using System.IO;
using System.Text;
using DalreNia.MapSuite.ProductCenter;
using DalreNia.ProductCenter.AccountServices;
using Xunit;

namespace DalreNia.ProductCenter.Tests
{
    [Collection("Vendor")]
    public class LicenseRulesTests
    {
        /// <summary>
        /// Same product id as DesktopId in ConsoleManagerTests.
        /// </summary>
        private static readonly Guid productId = new Guid("C45FAF90-1F20-4440-9D19-7A448198D2FE");

        /// <summary>
        /// Empty arrays mean no purchases or evaluations; the tests never pass null.
        /// </summary>
        private static UserAccount Account(PurchasedProduct[] purchased, EvaluationProduct[] evaluations)
        {
            return new UserAccount() { Email = "user@example.com", PurchasedProducts = purchased, EvaluationProducts = evaluations };
        }

        [Fact]
        public void WithoutALicenceFileTheStatusComesFromTheAccount()
        {
            var installation = new MapSuiteFileLicenseInstallation();
            var product = new MapSuiteProduct() { ProductId = productId };
            var none = new EvaluationProduct[0];

            // With neither purchases nor evaluations the installation status is Installed. The
            // cases below use expiry dates three days or one day away from DateTime.Now so the
            // result does not depend on when the test runs.
            Assert.Equal(ProductStatus.Installed, installation.GetProductInstallationStatus(Account(new PurchasedProduct[0], none), productId, "12.0").Status);
            Assert.Equal(ProductStatus.Evaluation, installation.GetProductStatusForCurrentAccount(Account(new PurchasedProduct[0], new[] { new EvaluationProduct() { Product = product, ExpireDate = DateTime.Now.AddDays(3) } }), productId));
            Assert.Equal(ProductStatus.EvaluationExpired, installation.GetProductStatusForCurrentAccount(Account(new PurchasedProduct[0], new[] { new EvaluationProduct() { Product = product, ExpireDate = DateTime.Now.AddDays(-3) } }), productId));
            // A subscription that expired yesterday gives SubscriptionExpired, and a
            // non-subscription purchase with no expiry set gives Activated.
            Assert.Equal(ProductStatus.SubscriptionExpired, installation.GetProductStatusForCurrentAccount(Account(new[] { new PurchasedProduct() { Product = product, LicenseIsSubscription = true, LicenseExpireDate = DateTime.Now.AddDays(-1) } }, none), productId));
            Assert.Equal(ProductStatus.Activated, installation.GetProductStatusForCurrentAccount(Account(new[] { new PurchasedProduct() { Product = product, LicenseIsSubscription = false } }, none), productId));
        }

        [Fact]
        public void AFileNotMadeByTheLicenceServerReadsAsEmpty()
        {
            var file = Path.GetTempFileName();
            // Three lines, version then machine name then pipe-separated fields starting with the
            // product id, imitate a licence layout that the server did not produce.
            File.WriteAllLines(file, new[] { "12.0", Environment.MachineName, productId + "|12|2|20991231|x|a|b|SN|d|e|" });

            // Assert.Same checks reference identity with the Empty singleton, not an equal-looking
            // licence.
            Assert.Same(MapSuiteFileLicense.Empty, MapSuiteFileLicense.Load(file));
        }

        [Fact]
        public void ActivatingWithoutAPurchaseIsRefusedBeforeTheServer()
        {
            // With no purchase the refusal message must be the no-licence resource.
            var response = new MapSuiteFileLicenseInstallation().ActivatedProduct(Account(new PurchasedProduct[0], new EvaluationProduct[0]), productId, "12.0");

            Assert.False(response.Succeeded);
            Assert.Equal(MessageResources.DonotHaveLicense, response.Message);
        }

        /// <summary>
        /// Reverses the cache layering built in RememberedCredentialsAreReadBackOnThisMachine:
        /// DES-decrypt the file text, Base64-decode, read as UTF-8, then look for the DES-encrypted
        /// password. It returns true only when the file has that layout and contains the encrypted
        /// password; any exception along the way gives false.
        /// </summary>
        internal static bool RevealsPassword(string file, string password)
        {
            try
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(EncryptionHelper.DesDecrypt(File.ReadAllText(file)))).Contains(EncryptionHelper.DesEncrypt(password));
            }
            catch (Exception)
            {
                return false;
            }
        }

        [Fact]
        public void RememberedCredentialsAreReadBackOnThisMachine()
        {
            // SaveAccount writes the cache, and a fresh manager with no arguments must read the
            // same user name and password back.
            new LocalCredentailManager("user@example.com", "secret").SaveAccount();
            var manager = new LocalCredentailManager();

            Assert.True(manager.LoadLocalUserInformation());
            Assert.Equal("user@example.com", manager.Username);
            Assert.Equal("secret", manager.Password);
            // The cache written now must not contain the DES-encrypted password in the earlier
            // layout that RevealsPassword decodes.
            Assert.False(RevealsPassword(GlobalSettings.CredentialCachePath, "secret"));

            // Builds a cache in the earlier layout, encrypted password;email;machine name;0,
            // Base64-encoded and then DES-encrypted; the loader must still accept it.
            var earlierCache = EncryptionHelper.DesEncrypt(Convert.ToBase64String(Encoding.UTF8.GetBytes(EncryptionHelper.DesEncrypt("secret") + ";user@example.com;" + Environment.MachineName + ";0")));
            File.WriteAllText(GlobalSettings.CredentialCachePath, earlierCache);
            Assert.True(manager.LoadLocalUserInformation());

            // After the cache is removed, loading must report false.
            LocalCredentailManager.RemoveCachedLocalUserInformation();
            Assert.False(new LocalCredentailManager().LoadLocalUserInformation());
        }
    }
}
