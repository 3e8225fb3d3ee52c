/*
 * Runs console commands end to end: each test passes an argument array to the static
 * ConsoleManager.ExecuteCommand and checks the text it writes to standard output, which Run
 * captures. Most tests first run /getproductids so the catalogue file at
 * GlobalSettings.ProductCenterXmlPath exists, and some then read or rewrite that file. The sample
 * test deletes the local sample folder so the download-and-extract path runs, then runs the same
 * command again to reach the already-local path. The licence tests sign in as an unpaid account
 * and expect a refusal message and no *.lic file in GlobalSettings.LicenseDirectory.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace DalreNia.ProductCenter.Tests
{
    /// <summary>
    /// xUnit does not run tests in the same collection in parallel, so these stay apart from the
    /// other Vendor classes that share the catalogue, credential cache, licence directory and
    /// Console.Out.
    /// </summary>
    [Collection("Vendor")]
    public class ConsoleManagerTests
    {
        /// <summary>
        /// Product id passed with /productid: to most commands; /listsamples is expected to report
        /// 12 samples for it.
        /// </summary>
        private const string DesktopId = "C45FAF90-1F20-4440-9D19-7A448198D2FE";

        /// <summary>
        /// Swaps Console.Out for a StringWriter around one command and returns everything written;
        /// the finally restores the previous writer even when the command throws, so later tests do
        /// not write into this buffer.
        /// </summary>
        private static string Run(params string[] args)
        {
            var output = new StringWriter();
            var original = Console.Out;
            Console.SetOut(output);
            try
            {
                ConsoleManager.ExecuteCommand(args);
            }
            finally
            {
                Console.SetOut(original);
            }

            return output.ToString();
        }

        [Fact]
        public void HelpAndUnknownCommand()
        {
            Assert.Contains("/runsample /samplename:[samplename] /productid:[id]", Run("/?"));
            // An unknown command must start with the invalid-command text and then print the
            // usage, which is why /getproductids also appears.
            var output = Run("/unknown");
            Assert.StartsWith("Command is invalid.", output);
            Assert.Contains("/getproductids", output);
        }

        [Fact]
        public void GetProductIdsListsEveryProductOfTheDownloadedCatalogue()
        {
            var output = Run("/getproductids");

            var products = XDocument.Load(GlobalSettings.ProductCenterXmlPath).Descendants("product").ToList();
            Assert.NotEmpty(products);
            // Each catalogue product must appear on exactly one output line that starts with its
            // name and contains its id in lower case; Single also fails if two lines start with
            // the same name, for example when one name is a prefix of another.
            foreach (var product in products)
            {
                var line = output.Split('\n').Single(l => l.StartsWith(product.Element("name").Value));
                Assert.Contains(product.Element("productid").Value.ToLowerInvariant(), line);
            }
        }

        [Fact]
        public void AnOlderLocalCatalogueIsReplacedWhenTheServerHasANewerOne()
        {
            // The first run makes sure a current catalogue is on disk before it is altered.
            Run("/getproductids");
            var path = GlobalSettings.ProductCenterXmlPath;
            var old = XDocument.Load(path);
            old.Root.Attribute("xmlVersion").Value = "1.0.0.0";
            // The LINQ to XML Remove extension takes a snapshot of the sequence before removing,
            // so every product after the first is removed even though the sequence is lazy.
            old.Root.Element("mapsuiteproducts").Elements("product").Skip(1).Remove();
            old.Save(path);

            Assert.Contains("Map Suite Web Edition", Run("/getproductids"));
            Assert.Equal("12.0.0.1", XDocument.Load(path).Root.Attribute("xmlVersion").Value);
        }

        [Fact]
        public void ListSamplesOfAProductAndOfAnUnknownId()
        {
            var output = Run("/listsamples", "/productid:" + DesktopId);
            Assert.Contains("12 samples available for Map Suite Desktop Edition:", output);
            Assert.Contains("Display A Simple Map", output);

            // A freshly generated GUID matches no catalogue product, so the no-match message is
            // expected.
            Assert.Contains("No matching product found for the input GUID", Run("/listsamples", "/productid:" + Guid.NewGuid()));
        }

        [Fact]
        public void RunSampleDownloadsExtractsAndLaunchesThenFindsItLocally()
        {
            Run("/getproductids");
            // Deleting the product/sample folder forces the next /runsample to download and
            // extract again; Directory.Delete throws if the folder does not exist.
            var sampleFolder = new SampleLaunchManager().GetOrCreateSampleDirectory(Path.Combine("Map Suite Desktop Edition", "Display A Simple Map"));
            Directory.Delete(sampleFolder, true);

            // The sample title contains spaces, but it arrives as one array element, so no quoting
            // is needed.
            var output = Run("/runsample", "/samplename:Display A Simple Map", "/productid:" + DesktopId);
            Assert.Contains("Downloading sample...", output);
            Assert.Contains("Launching sample...", output);
            Assert.DoesNotContain("Error: An error occurred", output);

            // The extracted archive must contain exactly one HelloWorld.sln somewhere under the
            // sample folder.
            Assert.Single(Directory.GetFiles(sampleFolder, "HelloWorld.sln", SearchOption.AllDirectories));

            // The second run must find the extracted copy and skip the download.
            output = Run("/runsample", "/samplename:Display A Simple Map", "/productid:" + DesktopId);
            Assert.Contains("Latest sample version already exists locally", output);
            Assert.DoesNotContain("Downloading sample...", output);
        }

        [Fact]
        public void SampleArchivesExtractEveryFileIntoItsFolder()
        {
            var zip = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".zip");
            // The archive mixes a top-level file, an explicit directory entry (a name ending in
            // '/') and nested files; each file's content equals its entry name so the check can
            // also compare contents.
            var entries = new[] { "readme.txt", "Sample/", "Sample/LICENSE", "Sample/Source/Program.cs" };
            using (var archive = ZipFile.Open(zip, ZipArchiveMode.Create))
            {
                foreach (var entry in entries)
                {
                    using (var writer = new StreamWriter(archive.CreateEntry(entry).Open()))
                    {
                        writer.Write(entry);
                    }
                }
            }

            // Directory entries produce no file, so only the three real files are expected.
            var files = entries.Where(e => !e.EndsWith("/")).ToArray();

            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Assert.True(InternalHelper.Decompress(zip, folder, true));
            // Where keeps the files that exist and have the right content, and Equal compares that
            // against the full list, so one missing or altered file (say Sample/LICENSE) leaves
            // two items and fails the test.
            Assert.Equal(files, files.Where(f => File.Exists(Path.Combine(folder, f)) && File.ReadAllText(Path.Combine(folder, f)) == f));
        }

        [Theory]
        [InlineData("/startevaluation", "Start Evaluation license failed.")]
        [InlineData("/extendevaluation", "Unable to extend your evaluation license.")]
        [InlineData("/activate", "Activate license failed.")]
        [InlineData("/deactivate", "There is no activated license on current machine, cannot deactivate.")]
        [InlineData("/refreshlicense", "Failed to refresh license.")]
        public void LicenceCommandsOfAnUnpaidAccountWriteNoLicence(string command, string expected)
        {
            // Each licence command for the unpaid account must begin with its own failure text;
            // GetFiles throws if LicenseDirectory does not exist, so that directory has to be
            // present.
            Assert.StartsWith(expected, Run(command, "/username:user@example.com", "/password:secret", "/productid:" + DesktopId));
            Assert.Empty(Directory.GetFiles(GlobalSettings.LicenseDirectory, "*.lic"));
        }

        [Fact]
        public void AnEmptyPasswordIsRefusedAtSignIn()
        {
            // "/password:" gives an empty password, which must be rejected at sign-in.
            Assert.StartsWith("User name, password or product id is invalid.", Run("/startevaluation", "/username:user@example.com", "/password:", "/productid:" + DesktopId));
        }

        [Fact]
        public void GenerateRuntimeLicenseEndsInTheServersRefusal()
        {
            // A new GUID in "N" format (32 hex digits, no hyphens) gives an output path that
            // cannot already exist.
            var outputPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var output = Run("/generateruntimelicense", "/username:user@example.com", "/password:secret", "/productid:" + DesktopId, "/applicationname:MyApp", "/outputpath:" + outputPath);
            Assert.StartsWith("Generate runtime license failed.", output);
            // A refused generation must not create the output folder.
            Assert.False(Directory.Exists(outputPath));

            // The same command with the web product's id must fail with an unsupported-product
            // message instead of the generic failure.
            output = Run("/generateruntimelicense", "/username:user@example.com", "/password:secret", "/productid:3CC6DEBA-4A52-43B3-84E1-BE258483E2AE", "/applicationname:MyApp", "/outputpath:" + outputPath);
            Assert.StartsWith("The Product Center doesn't support the /generateruntimelicense for Map Suite Web Edition.", output);
        }

        [Theory]
        [InlineData("/activateproductiondeploymentlicense")]
        [InlineData("/deactivatetestdeploymentlicense")]
        public void DeploymentLicenceCommandsOfAnUnpaidAccountWriteNoLicence(string command)
        {
            // Deployment commands take no product id; whatever failure text they print, it must
            // not contain the success phrase "license has been".
            Assert.DoesNotContain("license has been", Run(command, "/username:user@example.com", "/password:secret"));
            Assert.Empty(Directory.GetFiles(GlobalSettings.LicenseDirectory, "*.lic"));
        }

        [Fact]
        public void TheCloudProductIsNotSupported()
        {
            // The cloud product's id must be rejected for /activate with a message that names it.
            Assert.StartsWith("The Product Center doesn't support /activate for DalreNia Cloud.", Run("/activate", "/username:user@example.com", "/password:secret", "/productid:B55C6A9F-7124-40C6-8708-6690FE0125DC"));
        }
    }
}
