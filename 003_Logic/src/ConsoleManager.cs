/*
 * Runs a command-line front end for product licensing and sample launching. ExecuteCommand trims
 * the arguments, takes the first as the operation word, reads /name:value options with
 * GetCommandValue, refreshes the product configuration XML, then dispatches to one handler per
 * operation. The licensing handlers log in with the given credentials and find the product through
 * GetProducts or GetServerProducts, which combine GlobalSettings with the logged-in user's
 * purchases. They check the local installation status in ProductValidForOperation and print the
 * outcome. The sample commands read a product's sample list, ask for the latest sample version
 * through a callback, then reuse a local zip or download one before launching it. All state is
 * shared through the static GlobalSettings, so UpdateConfigFiles must run before any handler reads
 * GlobalSettings.Products.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;
using System.Xml.Linq;

namespace DalreNia.ProductCenter
{
    /// <summary>
    /// Apart from an empty constructor, every member is static, and every command path starts at
    /// ExecuteCommand.
    /// </summary>
    public class ConsoleManager
    {
        public ConsoleManager()
        { }

        /// <summary>
        /// Parses one command line and runs at most one handler. The handlers run on this same call
        /// path, so an exception from any of them, or from UpdateConfigFiles, ends in the catch
        /// below, which prints the message and the help text.
        /// </summary>
        public static async void ExecuteCommand(string[] args)
        {
            try
            {
                //Get command line args
                var argsList = args.Select(a => a.Trim()).ToList();
                // Stays empty when no arguments are given, so no branch below matches it and the
                // call ends in the "Command is invalid." case.
                var operation = string.Empty;

                if (argsList.Count > 0)
                {
                    // Only the operation word is lowered. Option names are matched by StartsWith
                    // with their case intact, so "/UserName:x" is not found by the lookup for
                    // "/username" and yields an empty value.
                    operation = argsList[0].ToLowerInvariant();
                }

                // Options are found anywhere in the list, not by position. A missing option
                // becomes an empty string, never null.
                var userName = GetCommandValue(argsList, "/username");
                var password = GetCommandValue(argsList, "/password");
                var productVersion = GetCommandValue(argsList, "/version");
                // TryParse never throws here. A missing or malformed /productid leaves Guid.Empty,
                // and the handlers then compare that value against product ids.
                var productId = Guid.Empty;
                Guid.TryParse(GetCommandValue(argsList, "/productid"), out productId);
                var applicationName = GetCommandValue(argsList, "/applicationname");
                var outputPath = GetCommandValue(argsList, "/outputpath");
                var sampleName = GetCommandValue(argsList, "/samplename");

                // Only the two deployment-license operations use productVersion. Without /version
                // they act on version 12.0.
                if (string.IsNullOrEmpty(productVersion))
                {
                    productVersion = "12.0";
                }
                //Update product.xml files
                UpdateConfigFiles();

                // This check comes before the operation is looked at. For this one product id,
                // every operation, help included, prints the not-supported notice and then the
                // help text.
                if (productId.ToString().Equals("B55C6A9F-7124-40C6-8708-6690FE0125DC", StringComparison.OrdinalIgnoreCase))
                {
                    Console.WriteLine("The Product Center doesn't support " + operation + " for DalreNia Cloud. If you want to perform " + operation + " for DalreNia Cloud, please log on Cloud Console https://cloud.vendor.example/ to refer more operations.");
                    Console.WriteLine("If you want to perfrom " + operation + " for other products, please refer the help.");
                    ExecuteHelp();
                }
                else if (operation.Equals("/startevaluation") && argsList.Count >= 4)
                {
                    // The Count guards count arguments, not which options are present. For
                    // example, /startevaluation needs the operation plus three more arguments,
                    // such as /username, /password and /productid.
                    StartEvaluation(operation, userName, password, productId);
                }
                else if (operation.Equals("/extendevaluation") && argsList.Count >= 4)
                {
                    ExtendEvaluation(operation, userName, password, productId);
                }
                else if ((operation.Equals("/activate") || operation.Equals("/deactivate")) && argsList.Count >= 4)
                {
                    ExecuteActiveOrDeactive(operation, userName, password, productId);
                }
                else if (operation.Equals("/refreshlicense") && argsList.Count >= 4)
                {
                    ExecuteRefreshLicense(operation, userName, password, productId);
                }
                else if (operation == "/generateruntimelicense" && argsList.Count >= 5)
                {
                    // First throws when productId matches no configured product. That exception
                    // reaches this method's catch, which prints its message and the help.
                    var product = GlobalSettings.Products.First(i => i.Id == productId);
                    // Runtime licenses are generated only for products whose Platform is
                    // "Desktop", compared without regard to case. Any other platform gets the
                    // not-supported message.
                    if (product.Platform.Equals("Desktop", StringComparison.OrdinalIgnoreCase))
                    {
                        ExecuteGenerateRuntimeLicense(operation, userName, password, productId, applicationName, outputPath);
                    }
                    else
                    {
                        Console.WriteLine("The Product Center doesn't support the " + operation + " for " + product.Name + ". Because " + product.Name + " is not a Desktop product.");
                    }
                }
                else if ((operation == "/activateproductiondeploymentlicense" || operation == "/deactivateproductiondeploymentlicense") && argsList.Count >= 2)
                {
                    // Deployment licenses take no product id. The handler picks the server product
                    // from the user's purchases and uses productVersion, so only the operation
                    // plus one more argument is required.
                    ExecuteActivateOrDeactivateServerLicense(operation, userName, password, productVersion);
                }
                else if ((operation == "/activatetestdeploymentlicense" || operation == "/deactivatetestdeploymentlicense") && argsList.Count >= 2)
                {
                    ExecuteActiveOrDeactiveDeploymentTestLicense(operation, userName, password, productVersion);
                }
                else if (operation.Equals("/getproductids"))
                {
                    // Needs no login. It only reads the product list that UpdateConfigFiles
                    // loaded.
                    ExecuteGetproductIds();
                }
                else if (operation.Equals("/listsamples") && argsList.Count >= 2)
                {
                    // Listing and running samples also skip login and use the configured product
                    // list directly.
                    ListSamples(productId);
                }
                else if (operation.Equals("/runsample") && argsList.Count >= 2)
                {
                    RunSample(sampleName, productId);
                }
                else if (operation.Equals("help") || operation.Equals("/help") || operation.Equals("/?"))
                {
                    // Three spellings reach the help text, and the first of them has no leading
                    // slash.
                    ExecuteHelp();
                }
                else
                {
                    // Reached by unknown operations and by known ones with too few arguments.
                    Console.WriteLine("Command is invalid.");
                    ExecuteHelp();
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is printed, followed by the full help text.
                Console.WriteLine(ex.Message);
                ExecuteHelp();
            }
        }

        /// <summary>
        /// Compares the local installation status with what the operation needs, prints why it
        /// refuses, and returns true when nothing blocks it. The checks use Contains, so
        /// "/activate" also matches /activateproductiondeploymentlicense and
        /// /activatetestdeploymentlicense, and "/deactivate" matches the two deactivation variants.
        /// For /refreshlicense none of the three checks match, so the result stays true.
        /// </summary>
        private static bool ProductValidForOperation(string operation, Guid productId, string version)
        {
            var result = true;

            InstallationEntity installationEntity;
            // For this one product id, the status is read for the id held in
            // dataOptimizerProductId instead. Every other id is looked up as given.
            if (productId.Equals(new Guid("830976d8-7ca0-4cac-a43e-1a94e314561b")))
            {
                var dataOptimizerProductId = new Guid("595011BB-41CD-4F9A-866F-B23947C46C65");
                installationEntity = GlobalSettings.LicenseInstallation.GetProductInstallationStatus(GlobalSettings.User, dataOptimizerProductId, version);
            }
            else
            {
                installationEntity = GlobalSettings.LicenseInstallation.GetProductInstallationStatus(GlobalSettings.User, productId, version);
            }

            // Activation is refused when the product is already Activated or in the
            // DeploymentTestServer state.
            if (operation.Contains("/activate"))
            {
                if (installationEntity.Status == ProductStatus.Activated || installationEntity.Status == ProductStatus.DeploymentTestServer)
                {
                    Console.WriteLine("A license of that type has already been activated on this computer.");
                    result = false;
                }
            }

            // Deactivation needs one of the same two states. Any other status, such as Evaluation
            // or Purchased, blocks it.
            if (operation.Contains("/deactivate")
                && installationEntity.Status != ProductStatus.Activated
                && installationEntity.Status != ProductStatus.DeploymentTestServer)
            {
                Console.WriteLine("There is no activated license on current machine, cannot deactivate.");
                result = false;
            }

            // A new evaluation is refused when any evaluation state exists, whether active,
            // extended or expired. Extending an evaluation does not pass through this method.
            if (operation.Contains("/startevaluation"))
            {
                if (installationEntity.Status == ProductStatus.Evaluation || installationEntity.Status == ProductStatus.EvaluationExpired
                || installationEntity.Status == ProductStatus.ExtendedEvaluation || installationEntity.Status == ProductStatus.ExtendEvaluationExpired)
                {
                    // ActionDate is treated as the expiry date. For example, 2.3 days left prints
                    // "expire in 3 days" because Math.Ceiling rounds up. Zero or fewer days prints
                    // the long date instead.
                    TimeSpan timeSpan = installationEntity.ActionDate - DateTime.Now;
                    if (timeSpan.TotalDays > 0)
                    {
                        Console.WriteLine(string.Format("You already have an evaluation license for this product. It will expire in {0} days.", Math.Ceiling(timeSpan.TotalDays)));
                    }
                    else
                    {
                        Console.WriteLine("You already have an evaluation license for this product. It has expired in " + installationEntity.ActionDate.ToLongDateString() + ".");
                    }
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Logs in, finds the product by id among GetProducts, checks the installation status, then
        /// asks the Product to start the evaluation and prints whether it succeeded.
        /// </summary>
        private static void StartEvaluation(string operation, string userName, string password, Guid productId)
        {
            // LoginWithCredential decides whether anything else runs. GetProducts below reads
            // GlobalSettings.User, so it is called only after a successful login.
            LocalCredentailManager manager = new LocalCredentailManager() { Username = userName, Password = password };

            //Get product entity.
            if (!manager.LoginWithCredential().Succeed)
            {
                Console.WriteLine("User name, password or product id is invalid.");
                return;
            }

            var product = GetProducts().Where(p => p.Id == productId).FirstOrDefault();
            // The version checked is the product's own Version from the configuration, not the
            // /version option.
            if (!ProductValidForOperation(operation, product.Id, product.Version))
            {
                return;
            }

            if (!product.StartEvaluation())
            {
                Console.WriteLine("Start Evaluation license failed.");
            }
            else
            {
                Console.WriteLine("Start Evaluation license successful.");
            }
        }

        /// <summary>
        /// Uses the same login and product lookup as StartEvaluation but makes no
        /// installation-status check before asking the Product to extend.
        /// </summary>
        private static void ExtendEvaluation(string operation, string userName, string password, Guid productId)
        {
            LocalCredentailManager manager = new LocalCredentailManager() { Username = userName, Password = password };

            //Get product entity.
            if (!manager.LoginWithCredential().Succeed)
            {
                Console.WriteLine("User name, password or product id is invalid.");
                return;
            }

            var product = GetProducts().Where(p => p.Id == productId).FirstOrDefault();

            // A false result covers every refusal, and the message tells the user how to ask for
            // an extension.
            if (!product.ExtendEvaluation())
            {
                Console.WriteLine("Unable to extend your evaluation license.  Please contact sales@vendor.example to request an extension.");
                return;
            }

            Console.WriteLine("Extend Evaluation license successful.");
        }

        /// <summary>
        /// Handles both /activate and /deactivate with one login, one lookup and one status check.
        /// The exact operation string then selects which license call runs.
        /// </summary>
        private static void ExecuteActiveOrDeactive(string operation, string userName, string password, Guid productId)
        {
            LocalCredentailManager manager = new LocalCredentailManager() { Username = userName, Password = password };

            //Get product entity.
            if (!manager.LoginWithCredential().Succeed)
            {
                Console.WriteLine("User name, password or product id is invalid.");
                return;
            }

            var product = GetProducts().Where(p => p.Id == productId).FirstOrDefault();

            if (!ProductValidForOperation(operation, product.Id, product.Version))
            {
                return;
            }

            // This uses exact string comparison, unlike the Contains checks in
            // ProductValidForOperation, so only one of the two blocks below can run.
            if (operation == "/activate")
            {
                if (!product.ActivateLicense())
                {
                    Console.WriteLine("Activate license failed.");
                    return;
                }

                Console.WriteLine("Activate license successful.");
                return;
            }

            if (operation == "/deactivate")
            {
                if (!product.DeactivateLicense())
                {
                    Console.WriteLine("Deactivate license failed.");
                    return;
                }

                Console.WriteLine("Deactivate license successful.");
                return;
            }
        }

        /// <summary>
        /// ProductValidForOperation has no rule for /refreshlicense, so the refresh runs whenever
        /// the status lookup returns.
        /// </summary>
        private static void ExecuteRefreshLicense(string operation, string userName, string password, Guid productId)
        {
            LocalCredentailManager manager = new LocalCredentailManager() { Username = userName, Password = password };

            //Get product entity.
            if (!manager.LoginWithCredential().Succeed)
            {
                Console.WriteLine("User name, password or product id is invalid.");
                return;
            }

            var product = GetProducts().Where(p => p.Id == productId).FirstOrDefault();

            if (!ProductValidForOperation(operation, product.Id, product.Version))
            {
                return;
            }

            if (!product.RefreshLicense())
            {
                Console.WriteLine("Failed to refresh license. If the problem persists, please contact customer support");
            }
            else
            {
                Console.WriteLine("Successfully refreshed license.");
            }
        }

        /// <summary>
        /// Checks all five inputs before logging in. The dispatcher only counted five arguments,
        /// and those may still lack one of these options.
        /// </summary>
        private static void ExecuteGenerateRuntimeLicense(string operation, string userName, string password, Guid productId, string applicationName, string outputPath)
        {
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password) || productId == Guid.Empty
                || string.IsNullOrEmpty(applicationName) || string.IsNullOrEmpty(outputPath))
            {
                Console.WriteLine("No user name, password, product id, application name or output path.");
                return;
            }

            LocalCredentailManager manager = new LocalCredentailManager() { Username = userName, Password = password };

            //Get product entity.
            if (!manager.LoginWithCredential().Succeed)
            {
                Console.WriteLine("User name, password or product id is invalid.");
                return;
            }

            var product = GetProducts().Where(p => p.Id == productId).FirstOrDefault();
            // An id that matches no product in GetProducts stops here with a message, before any
            // license is generated.
            if (product == null)
            {
                Console.WriteLine("User name, password or product id isn't valid.");
                return;
            }

            // The Product writes the license for applicationName under outputPath. False means
            // generation failed and nothing is reported as successful.
            if (!product.GenerateRuntimeLicense(applicationName, outputPath))
            {
                Console.WriteLine("Generate runtime license failed.");
                return;
            }

            Console.WriteLine("Generate runtime license successful.");
        }

        /// <summary>
        /// Acts on the server-license product that GetServerProducts picks from the user's
        /// purchases, not on a product id from the command line.
        /// </summary>
        private static void ExecuteActivateOrDeactivateServerLicense(string operation, string userName, string password, string version)
        {
            LocalCredentailManager manager = new LocalCredentailManager() { Username = userName, Password = password };

            //Get product entity.
            if (!manager.LoginWithCredential().Succeed)
            {
                Console.WriteLine("User name or password isn't valid.");
                return;
            }

            var purchasedProduct = GetServerProducts();
            // The status check uses the purchased product's ProductId together with the /version
            // value, which defaults to 12.0.
            if (!ProductValidForOperation(operation, purchasedProduct.Product.ProductId, version))
            {
                return;
            }

            // The two if blocks test exact strings, so for the two operations dispatched here
            // exactly one block runs.
            if (operation == "/activateproductiondeploymentlicense")
            {
                // The installation service reports the result through actionResponse, and its
                // Message is appended to the failure text.
                var actionResponse = GlobalSettings.LicenseInstallation.ActivatedProductionServer(GlobalSettings.User, purchasedProduct.Product.ProductId, version);
                if (actionResponse.Succeeded)
                {
                    Console.WriteLine("The production deployment license has been activated on this computer.");
                }
                else
                {
                    Console.WriteLine("The production deployment license activation failed. " + actionResponse.Message);
                }
            }

            if (operation == "/deactivateproductiondeploymentlicense")
            {
                var actionResponse = GlobalSettings.LicenseInstallation.DeactivatedProductionServer(GlobalSettings.User, purchasedProduct.Product.ProductId, version);
                if (actionResponse.Succeeded)
                {
                    Console.WriteLine("The production deployment license has been deactivated on this computer. ");
                }
                else
                {
                    Console.WriteLine("The production deployment license deactivation failed. " + actionResponse.Message);
                }
            }
        }

        /// <summary>
        /// Mirrors the production handler: same login, same server product and same status check,
        /// but it calls the test-deployment install and uninstall methods.
        /// </summary>
        private static void ExecuteActiveOrDeactiveDeploymentTestLicense(string operation, string userName, string password, string version)
        {
            LocalCredentailManager manager = new LocalCredentailManager() { Username = userName, Password = password };

            //Get product entity.
            if (!manager.LoginWithCredential().Succeed)
            {
                Console.WriteLine("User name or password isn't valid.");
                return;
            }

            var purchasedProduct = GetServerProducts();
            if (!ProductValidForOperation(operation, purchasedProduct.Product.ProductId, version))
            {
                return;
            }

            if (operation == "/activatetestdeploymentlicense")
            {
                // The /version value, which defaults to 12.0, selects which version's test license
                // is installed.
                var actionResponse = GlobalSettings.LicenseInstallation.InstallDeploymentTestServerLicense(GlobalSettings.User, purchasedProduct.Product.ProductId, version);
                if (actionResponse.Succeeded)
                {
                    Console.WriteLine("The test deployment license has been activated on this computer.");
                }
                else
                {
                    Console.WriteLine("The test deployment license activation failed. " + actionResponse.Message);
                }
            }

            if (operation == "/deactivatetestdeploymentlicense")
            {
                var actionResponse = GlobalSettings.LicenseInstallation.UninstallDeploymentTestServerLicense(GlobalSettings.User, purchasedProduct.Product.ProductId, version);
                if (actionResponse.Succeeded)
                {
                    Console.WriteLine("The test deployment license has been deactivated on this computer. ");
                }
                else
                {
                    Console.WriteLine("The test deployment license deactivation failed. " + actionResponse.Message);
                }
            }
        }

        /// <summary>
        /// Prints the usage of each listed operation. It is also the fallback after invalid
        /// commands and after exceptions caught in ExecuteCommand.
        /// </summary>
        private static void ExecuteHelp()
        {
            Console.WriteLine();
            Console.WriteLine("Show a list with product name and id.");
            Console.WriteLine("/getproductids");
            Console.WriteLine();

            Console.WriteLine("Start evaluation for a product.");
            Console.WriteLine("/startevaluation /username:[name] /password:[password] /productid:[id]");
            Console.WriteLine("  [name]      Specifies user name.");
            Console.WriteLine("  [password]  Specifies user password.");
            Console.WriteLine("  [id]        Specifies product id.");
            Console.WriteLine();

            Console.WriteLine("Extend evaluation for a product(must contact DalreNia for approval first).");
            Console.WriteLine("/extendevaluation /username:[name] /password:[password] /productid:[id]");
            Console.WriteLine("  [name]      Specifies user name.");
            Console.WriteLine("  [password]  Specifies user password.");
            Console.WriteLine("  [id]        Specifies product id.");
            Console.WriteLine();

            Console.WriteLine("Activate a product.");
            Console.WriteLine("/activate /username:[name] /password:[password] /productid:[id]");
            Console.WriteLine("  [name]      Specifies user name.");
            Console.WriteLine("  [password]  Specifies user password.");
            Console.WriteLine("  [id]        Specifies product id.");
            Console.WriteLine();

            Console.WriteLine("Deactivate a product.");
            Console.WriteLine("/deactivate /username:[name] /password:[password] /productid:[id]");
            Console.WriteLine("  [name]      Specifies user name.");
            Console.WriteLine("  [password]  Specifies user password.");
            Console.WriteLine("  [id]        Specifies product id.");
            Console.WriteLine();

            Console.WriteLine("List the available samples for a product.");
            Console.WriteLine("/listsamples /productid:[id]");
            Console.WriteLine();

            Console.WriteLine("Download and run a specific sample.");
            Console.WriteLine("/runsample /samplename:[samplename] /productid:[id]");
            Console.WriteLine("  [samplename]      Specifies the name of the sample (as defined in the sample list).");
            Console.WriteLine();

            Console.WriteLine("Deactivate a product.");
            Console.WriteLine("/deactivate /username:[name] /password:[password] /productid:[id]");
            Console.WriteLine("  [name]      Specifies user name.");
            Console.WriteLine("  [password]  Specifies user password.");
            Console.WriteLine("  [id]        Specifies product id.");
            Console.WriteLine();

            Console.WriteLine("Generate runtime license for desktop and mobile applicateions.");
            Console.WriteLine("/generateruntimelicense /username:[name] /password:[password] /productid:[id] /applicationname:[application name] /outputpath:[output path]");
            Console.WriteLine("  [name]              Specifies user name.");
            Console.WriteLine("  [password]          Specifies user password.");
            Console.WriteLine("  [id]                Specifies product id.");
            Console.WriteLine("  [application name]  Specifies application name.");
            Console.WriteLine("  [output path]       Specifies output path for license file.");
            Console.WriteLine();

            Console.WriteLine("Activate production deployment license on the current computer.");
            Console.WriteLine("/activateproductiondeploymentlicense /username:[name] /password:[password]");
            Console.WriteLine("  [name]              Specifies user name.");
            Console.WriteLine("  [password]          Specifies user password.");
            Console.WriteLine();

            Console.WriteLine("Deactivate production deployment license on the current computer.");
            Console.WriteLine("/deactivateproductiondeploymentlicense /username:[name] /password:[password]");
            Console.WriteLine("  [name]              Specifies user name.");
            Console.WriteLine("  [password]          Specifies user password.");
            Console.WriteLine();

            Console.WriteLine("Activate test deployment license on the current computer.");
            Console.WriteLine("/activatetestdeploymentlicense /username:[name] /password:[password]");
            Console.WriteLine("  [name]              Specifies user name.");
            Console.WriteLine("  [password]          Specifies user password.");
            Console.WriteLine();

            Console.WriteLine("Deactivate test deployment license on the current computer.");
            Console.WriteLine("/deactivatetestdeploymentlicense /username:[name] /password:[password]");
            Console.WriteLine("  [name]              Specifies user name.");
            Console.WriteLine("  [password]          Specifies user password.");
        }

        /// <summary>
        /// Prints a two-column table. The header pads "Id" to 32 characters, and each row pads the
        /// id so that name plus id fill 70 characters. For example, a 10-character name gets its
        /// 36-character id right-aligned in 60 columns, which means 24 spaces.
        /// </summary>
        private static void ExecuteGetproductIds()
        {
            Console.WriteLine("Name" + "Id".PadLeft(32, ' '));

            // When no product list is loaded, only the header line is printed.
            if (GlobalSettings.Products != null)
            {
                foreach (var item in GlobalSettings.Products)
                {
                    Console.WriteLine(item.Name + item.Id.ToString().PadLeft(70 - item.Name.Length, ' '));
                }
            }
        }

        /// <summary>
        /// Looks the product up in the configured list rather than GetProducts, so no login or
        /// purchase data is involved. It prints the sample count, then one sample name per line.
        /// </summary>
        private static void ListSamples(Guid productId)
        {
            var product = GlobalSettings.Products.Where(p => p.Id == productId).FirstOrDefault();

            if (product != null)
            {
                Console.WriteLine("");
                Console.WriteLine(string.Format("{0} samples available for {1}:", product.Samples.Count, product.Name));
                Console.WriteLine("");

                foreach (var sample in product.Samples)
                {
                    Console.WriteLine(sample.SampleName);
                }
            }
            else
            {
                Console.WriteLine("No matching product found for the input GUID");
            }
        }

        /// <summary>
        /// Finds the sample by name, prepares its local folder and existing zips, then starts an
        /// asynchronous version request. RequestZipVersionCallback handles the result.
        /// </summary>
        private static void RunSample(string sampleName, Guid productId)
        {
            var product = GlobalSettings.Products.Where(p => p.Id == productId).FirstOrDefault();

            if (product != null)
            {
                // Both names are lowered with ToLowerInvariant, so "MySample" and "mysample"
                // match.
                var sample = product.Samples.Where(s => s.SampleName.ToLowerInvariant() == sampleName.ToLowerInvariant()).FirstOrDefault();

                if (sample != null)
                {
                    SampleLaunchManager sampleLaunchManager = new SampleLaunchManager();
                    // The folder is keyed by product name and sample name, so each sample keeps
                    // its own zips apart from the others.
                    var dir = sampleLaunchManager.GetOrCreateSampleDirectory(Path.Combine(product.Name, sample.SampleName));
                    var localzips = sampleLaunchManager.GetLocalZipFilesPath(dir);
                    var launchType = sampleLaunchManager.GetSampleLaunchType(sample.SampleDownloadUri);
                    //parameters passed to callback
                    var callbackParam = new object[] { sample.SampleDownloadUri, dir, localzips, launchType, false };
                    // The last slot tells the callback that a local zip exists, so it may launch
                    // that zip instead of downloading.
                    if (localzips.Count > 0)
                    {
                        callbackParam[4] = true;
                    }

                    // The order of callbackParam is fixed. RequestZipVersionCallback reads slot 0
                    // as the sample URI, 1 as the folder, 2 as the local zip list, 3 as the launch
                    // type and 4 as the local flag.
                    sampleLaunchManager.BeginRequestingDownload(sample.SampleDownloadUri, 60000, callbackParam, RequestZipVersionCallback, launchType);
                }
            }
            else
            {
                Console.WriteLine("No matching product found for the input GUID");
            }
        }

        /// <summary>
        /// Runs when the version request finishes. GetSampleFilePath turns downloadInfo into the
        /// expected zip path. A local file with the same name is launched directly; otherwise the
        /// zip is downloaded and then launched.
        /// </summary>
        static void RequestZipVersionCallback(object arg, string downloadInfo, Exception error)
        {
            Console.WriteLine("Requesting sample version from web...");

            // Unpacks the object array in the order RunSample built it. The casts depend on that
            // order and on the types placed in each slot.
            var args = arg as object[];
            var sampleUri = args[0].ToString();
            var dir = args[1].ToString();
            var localzips = args[2] as List<string>;
            var launchMode = (SampleLaunchType)args[3];
            var fromDisk = (bool)args[4];

            // A failed request stops here after the error is printed, and no download or launch is
            // attempted.
            if (error != null)
            {
                Console.WriteLine(string.Format("Error: An error occurred while requesting the sample: {0}", error.Message));
                return;
            }

            var zipName = string.Empty;
            var downloadUri = string.Empty;

            SampleLaunchManager sampleLaunchManager = new SampleLaunchManager();
            zipName = sampleLaunchManager.GetSampleFilePath(downloadInfo, dir, launchMode);


            // For Wiki samples, the returned downloadInfo is itself the download address. The zip
            // types, and any other launch type, download from the sample's own URI.
            switch (launchMode)
            {
                case SampleLaunchType.Wiki:
                    downloadUri = downloadInfo;
                    break;
                case SampleLaunchType.SecureZip:
                case SampleLaunchType.FreeZip:
                default:
                    downloadUri = sampleUri;
                    break;
            }

            // Only file names are compared. A local zip counts as current when its name equals the
            // name of the path built from the latest version info. For example, if that path ends
            // in v2.zip and the folder holds v2.zip, the local file is launched.
            if (fromDisk)
            {
                var filenames = localzips.Select(f => Path.GetFileName(f));
                if (filenames.Contains(Path.GetFileName(zipName)))
                {
                    Console.WriteLine("Latest sample version already exists locally");
                    // reExtract is false for a zip already on disk, while DownloadZip passes true
                    // after a fresh download.
                    LaunchZip(zipName, dir, false);
                    return;
                }
            }

            DownloadZip(downloadUri, zipName, dir);
        }

        /// <summary>
        /// Downloads url to saveFilePath with a WebClient's asynchronous download, but blocks the
        /// caller until it completes. A loop polls a flag every 100 ms and redraws the progress.
        /// The zip is launched only when the download finished without an error.
        /// </summary>
        static void DownloadZip(string url, string saveFilePath, string dir)
        {
            Console.WriteLine("Downloading sample...");
            //download zip and save 
            using (var Client = new WebClient())
            {
                var downloadInProgress = false;
                var downloadSuccessful = false;

                double bytesReceived = 0;
                double totalBytesToReceive = 0;
                double progressPercentage = 0;

                // The progress handler only stores the latest figures. The polling loop below does
                // the printing.
                Client.DownloadProgressChanged += (sender, e) =>
                {
                    bytesReceived = e.BytesReceived;
                    totalBytesToReceive = e.TotalBytesToReceive;
                    progressPercentage = e.ProgressPercentage;
                };

                // Prints the final progress and records whether the download had no error. It
                // clears the flag last, with a volatile write, so the loop sees downloadSuccessful
                // already set when it exits.
                Client.DownloadFileCompleted += (sender, e) =>
                {
                    WriteDownloadProgressToConsole(bytesReceived, totalBytesToReceive, progressPercentage);
                    Console.WriteLine("");
                    downloadSuccessful = e.Error == null;
                    System.Threading.Volatile.Write(ref downloadInProgress, false);
                };

                try
                {
                    // An existing file at the target path is set to Normal attributes, which
                    // clears read-only, and deleted before the new download writes there.
                    if (File.Exists(saveFilePath))
                    {
                        File.SetAttributes(saveFilePath, FileAttributes.Normal);
                        File.Delete(saveFilePath);
                    }

                    // The flag is set before the download starts, so the completion event can
                    // never be followed by a later write of true.
                    downloadInProgress = true;
                    Client.DownloadFileAsync(new Uri(url), saveFilePath);

                    // Volatile.Read makes each check see the value the completion handler writes
                    // from another thread.
                    while (System.Threading.Volatile.Read(ref downloadInProgress))
                    {
                        WriteDownloadProgressToConsole(bytesReceived, totalBytesToReceive, progressPercentage);
                        System.Threading.Thread.Sleep(100);
                    }

                    if (downloadSuccessful)
                    {
                        LaunchZip(saveFilePath, dir, true);
                    }
                    else
                    {
                        Console.WriteLine("Error: An error occurred while downloading the sample");
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(string.Format("Error: An error occurred while downloading the sample: {0}", ex.Message));
                }
            }
        }

        /// <summary>
        /// Rewrites the current console line in place by moving the cursor back to column 0. Sizes
        /// are shown in units of 1,000,000 bytes with two decimals. For example, 2500000 of
        /// 10000000 bytes at 25 percent prints "Downloaded 2.50 of 10.00 mb. 25% complete...". When
        /// the total is unknown (0 or less), only the received amount is shown.
        /// </summary>
        static void WriteDownloadProgressToConsole(double bytesReceived, double totalBytesToReceive, double progressPercentage)
        {
            Console.SetCursorPosition(0, Console.CursorTop);

            if (totalBytesToReceive > 0)
            {
                Console.Write("Downloaded {0} of {1} mb. {2}% complete...",
                    string.Format("{0:0.00}", bytesReceived / 1000000),
                    string.Format("{0:0.00}", totalBytesToReceive / 1000000),
                    progressPercentage);
            }
            else
            {
                Console.Write("Downloaded {0} mb.", string.Format("{0:0.00}", (double)bytesReceived / 1000000));
            }
        }

        /// <summary>
        /// Hands the zip and folder to SampleLaunchManager. Launch errors come back through the
        /// callback, which logs the full error and prints a short console message.
        /// </summary>
        static void LaunchZip(string saveFilePath, string dir, bool reExtract)
        {
            Console.WriteLine("Launching sample...");
            SampleLaunchManager manager = new SampleLaunchManager();
            manager.LaunchCodeSample(saveFilePath,
                dir,
                reExtract,
                (error) =>
                {
                    Logger.Error(error.ToString());
                    Console.WriteLine("Error: An error occurred while launching the sample");
                });
        }

        /// <summary>
        /// Returns the first purchased product flagged as a server license whose developer product
        /// id is either absent or among the InternalHelper.ProductFactors ids. Returns null when no
        /// purchase qualifies.
        /// </summary>
        public static DalreNia.ProductCenter.AccountServices.PurchasedProduct GetServerProducts()
        {
            var productIds = InternalHelper.ProductFactors.Select(p => p.Id).ToArray();
            // A null IsServerLicense counts as false. A null DeveloperProductId passes the second
            // test directly.
            return GlobalSettings.User.PurchasedProducts.FirstOrDefault(p => p.Product.IsServerLicense.GetValueOrDefault()
            && (productIds.Contains(p.Product.DeveloperProductId.GetValueOrDefault()) || p.Product.DeveloperProductId == null));
        }

        /// <summary>
        /// Builds a new Product for each configured product, copying id, name and version, then
        /// derives its status from GlobalSettings.User. A purchase takes precedence over an
        /// evaluation. With neither, the product is marked EvaluationExpired with DateTime.MinValue
        /// as its expiry. Returns an empty collection when no product list is loaded.
        /// </summary>
        public static Collection<Product> GetProducts()
        {
            var pairs = new Collection<Product>();
            if (GlobalSettings.Products != null)
            {
                foreach (var msProduct in GlobalSettings.Products)
                {
                    var pcProduct = new Product();
                    pcProduct.Id = msProduct.Id;
                    pcProduct.Name = msProduct.Name;
                    pcProduct.Version = msProduct.Version;

                    // Both lookups match on product id. When several entries share an id, only the
                    // first one is used.
                    var purchasedProduct = GlobalSettings.User.PurchasedProducts.FirstOrDefault(pp => pp.Product.ProductId == msProduct.Id);
                    var evalProduct = GlobalSettings.User.EvaluationProducts.FirstOrDefault(ep => ep.Product.ProductId == msProduct.Id);
                    if (purchasedProduct != null)
                    {
                        pcProduct.Status = ProductStatus.Purchased;
                        pcProduct.LicenseExpirationDate = purchasedProduct.LicenseExpireDate;
                        pcProduct.SerialKey = purchasedProduct.SerialNumber;

                        // Each activation history entry is copied field by field into the
                        // Product's ActivationHistory, keeping the original order.
                        foreach (var history in purchasedProduct.ActivationHistories)
                        {
                            Activation activation = new Activation();
                            activation.UserName = history.UserName;
                            activation.Date = history.ActivateDate;
                            activation.Version = history.Version;
                            activation.Action = history.Action;
                            pcProduct.ActivationHistory.Add(activation);
                        }
                    }
                    else if (evalProduct != null)
                    {
                        pcProduct.Status = ProductStatus.Evaluation;
                        pcProduct.SerialKey = string.Empty;
                        pcProduct.LicenseExpirationDate = evalProduct.ExpireDate;

                    }
                    else
                    {
                        // SerialKey is empty for both non-purchased states. Only a purchase
                        // supplies a serial number.
                        pcProduct.Status = ProductStatus.EvaluationExpired;
                        pcProduct.SerialKey = string.Empty;
                        pcProduct.LicenseExpirationDate = DateTime.MinValue;
                    }

                    pairs.Add(pcProduct);
                }
            }

            return pairs;
        }

        /// <summary>
        /// Returns the trimmed text after the first colon of the first argument that starts with
        /// command. For example, "/outputpath:C:\out" gives "C:\out", because only the first colon
        /// splits. With no match it returns an empty string. An argument without a colon returns
        /// the whole argument, since IndexOf gives -1 and Substring(0) keeps everything.
        /// </summary>
        static string GetCommandValue(List<string> args, string command)
        {
            var result = string.Empty;

            foreach (var arg in args)
            {
                if (arg.StartsWith(command))
                {
                    var index = arg.IndexOf(":");
                    result = arg.Substring(index + 1).Trim();
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Makes sure the product configuration XML at ProductCenterXmlPath exists and is current,
        /// then loads it into GlobalSettings. A missing file is always downloaded. An existing file
        /// has its xmlVersion sent to the account service's update check and is downloaded again
        /// when the answer is "true" in any case. A failing check prints a message and keeps the
        /// current file.
        /// </summary>
        private static void UpdateConfigFiles()
        {
            bool needUpdate = false;
            var path = GlobalSettings.ProductCenterXmlPath;
            //If product.xml not exist
            if (!File.Exists(path))
            {
                needUpdate = true;
            }
            else
            {
                // The assembly's major.minor version is the starting value, but it is replaced by
                // the file's xmlVersion attribute whenever the file is present.
                var xmlVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(2);

                if (File.Exists(path))
                {
                    // Needs a ProductCenter root element with an xmlVersion attribute. This load
                    // sits outside the try below, so a malformed file throws to ExecuteCommand's
                    // catch.
                    xmlVersion = XDocument.Load(path).Element("ProductCenter").Attribute("xmlVersion").Value;
                }

                var url = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                        "{0}/tg.axd?version={1}&t=checkupdate",
                                        GlobalSettings.AccountServiceUrl, xmlVersion);

                try
                {
                    using (var Client = new WebClient())
                    {
                        //Check version
                        var sr = new StreamReader(Client.OpenRead(new Uri(url)));
                        var rbool = sr.ReadToEnd();
                        sr.Dispose();

                        // Any answer other than "true", in any case, leaves needUpdate false and
                        // keeps the existing file.
                        if (rbool.ToLowerInvariant() == "true")
                        {
                            needUpdate = true;
                        }
                    }
                }
                catch
                {
                    Console.WriteLine("Please make sure you have permissions to access the system folder.");
                }
            }

            if (needUpdate)
            {
                // The download first lands in a fixed temp file. It is copied or extracted to the
                // real location only after its content type is checked.
                var saveFilePath = Path.Combine(Path.GetTempPath(), "ProductCenter.tmp");
                // Creates the configuration folder when it is missing, and does nothing when it
                // already exists.
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                //Download product.xml
                var request = HttpWebRequest.Create(GlobalSettings.XmlDownloadUrl);
                // Timeout is in milliseconds, so the request waits up to 10 seconds. GetResponse
                // throws on timeout or an HTTP error status, and ExecuteCommand reports it.
                request.Timeout = 10000;
                var response = request.GetResponse();

                using (var fileStream = File.Create(saveFilePath))
                using (var stream = response.GetResponseStream())
                {
                    stream.CopyTo(fileStream);
                }

                // Only the media type before any ';' parameter is compared. For example,
                // "text/xml; charset=utf-8" becomes "text/xml". A missing header becomes empty and
                // matches neither branch.
                var contentType = (response.Headers["content-type"] ?? string.Empty).Split(';')[0].Trim();
                response.Close();

                // XML content replaces the configuration file directly. Its attributes are reset
                // first, so a read-only file can be overwritten.
                if (contentType == "application/xml" || contentType == "text/xml")
                {
                    if (File.Exists(path))
                    {
                        File.SetAttributes(path, FileAttributes.Normal);
                    }
                    File.Copy(saveFilePath, path, true);
                }
                else if (contentType == "application/x-zip-compressed" || contentType == "application/zip")
                {
                    // Zip content is renamed to .zip, extracted into the configuration folder, and
                    // the archive is then deleted. Any other content type leaves the configuration
                    // file unchanged.
                    var newZip = Path.ChangeExtension(saveFilePath, "zip");
                    File.Move(saveFilePath, newZip);
                    DalreNia.ProductCenter.InternalHelper.Decompress(newZip, Path.GetDirectoryName(path), false);
                    File.Delete(newZip);
                }
            }

            // The configuration is loaded only when the file now exists. Otherwise a permission
            // hint is printed and nothing is reloaded.
            if (!File.Exists(path))
            {
                Console.WriteLine("Please make sure you have permissions to access the system folder.");
            }
            else
            {
                //load product xml file.
                GlobalSettings.LoadProductCenterConfig();
            }
        }

        /// <summary>
        /// This method should only used for development. 
        /// </summary>
        private static void UpdateProductCenterXmlFromAppData()
        {
            // Reads the XML from a fixed path relative to the working directory and sets its
            // version attribute. It writes the result indented to the configuration path, then
            // loads it the same way UpdateConfigFiles does.
            var doc = XDocument.Load(@"..\..\..\..\ProductCenter\App_Data\ProductCenter.xml");
            // The xmlVersion written here is the value UpdateConfigFiles later reads and sends in
            // its update check.
            doc.Element("ProductCenter").Attribute("xmlVersion").Value = "12.0.0.0";

            var path = GlobalSettings.ProductCenterXmlPath;
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(path, settings))
            {
                //Write to file.
                doc.WriteTo(writer);
            }

            // Same existence check and load as at the end of UpdateConfigFiles.
            if (!File.Exists(path))
            {
                Console.WriteLine("Please make sure you have permissions to access the system folder.");
            }
            else
            {
                //load product xml file.
                GlobalSettings.LoadProductCenterConfig();
            }
        }
    }
}
