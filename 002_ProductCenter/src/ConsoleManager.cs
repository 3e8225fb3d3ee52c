/*
 * Drives the program from its command-line arguments. With no arguments it walks the user through
 * the splash screen and working-mode dialogs into the main form or the offline activation form.
 * With arguments it trims them, lowercases the first one as the command and hands off to one
 * handler per command. Each handler pulls its options from the argument list with GetCommandValue
 * and checks them. It then calls LicenseManager or the Product objects that LicenseManager
 * returns, and reports the outcome on the console.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class ConsoleManager
    {
        public ConsoleManager() { }

        /// <summary>
        /// Any exception thrown while an argument command is dispatched, including one from a
        /// handler, is caught and reported with the same invalid-command message.
        /// </summary>
        public void ExecuteCommand(string[] args)
        {
            if (args == null || args.Length == 0)
            {
                // The splash result picks the path: Yes opens the main form and No asks for a
                // working mode. Any other result falls through, and the method ends without
                // opening anything.
                DialogResult result = new frmSplashScreen().ShowDialog();
                if (result == DialogResult.Yes)
                {
                    MainForm mainForm = new MainForm(Guid.Empty, LicenseManagerMode.PreselectProduct, false);
                    // The form is run only while it is not yet disposed, because a disposed form
                    // can't be passed to Application.Run.
                    if (!mainForm.IsDisposed)
                    {
                        Application.Run(mainForm);
                    }
                }
                if (result == DialogResult.No)
                {
                    // Working mode choice: Cancel ends the method, Yes opens the main form and
                    // every other result opens the offline activation form.
                    result = new WorkingModeSelection().ShowDialog();
                    if (result == DialogResult.Cancel)
                    {
                        return;
                    }
                    if (result == DialogResult.Yes)
                    {
                        MainForm mainForm = new MainForm(Guid.Empty, LicenseManagerMode.PreselectProduct, false);
                        if (!mainForm.IsDisposed)
                        {
                            Application.Run(mainForm);
                        }
                    }
                    else
                    {
                        Application.Run(new OfflineActivation());
                    }
                }
            }
            else
            {
                try
                {
                    // Only the first argument is lowercased. Option names and values keep their
                    // case, so GetCommandValue matches a key such as /username only when it is
                    // typed in lowercase.
                    List<string> arguments = args.Select(a => a.Trim()).ToList();
                    string command = arguments[0].ToLowerInvariant();
                    // The minimum counts include the command itself. /activate needs at least 4
                    // entries (command, user name, password, product id) and
                    // /generateruntimelicense at least 6. With fewer arguments the command drops
                    // through to the invalid-command message.
                    if ((command.Equals("/activate", StringComparison.InvariantCulture) || command.Equals("/deactivate", StringComparison.InvariantCulture)) && (arguments.Count >= 4))
                    {
                        ExecuteActiveOrDeactive(arguments);
                    }
                    else if (command == "/generateruntimelicense" && (arguments.Count >= 6))
                    {
                        ExecuteGenerateRuntimeLicense(arguments);
                    }
                    else if ((command.Equals("help", StringComparison.InvariantCulture)) || (command.Equals("/help", StringComparison.InvariantCulture)) || (command.Equals("/?", StringComparison.InvariantCulture)))
                    {
                        ExecuteHelp();
                    }
                    else if (command.Equals("/getproductnames", StringComparison.InvariantCulture))
                    {
                        ExecuteGetproductNames();
                    }
                    else if (command.Equals("/showui", StringComparison.InvariantCulture) && arguments.Count >= 3)
                    {
                        // Reached only with at least 3 entries: the command, the product id and
                        // the mode.
                        ExecuteShowUI(arguments);
                    }
                    else
                    {
                        Console.WriteLine("Command is invalid. Type help to get information on command");
                    }
                }
                catch
                {
                    Console.WriteLine("Command is invalid. Type help to get information on command");
                }
            }
        }

        /// <summary>
        /// Shared by /activate and /deactivate; the command word is read again from args[0] to
        /// choose the action. A product id that fails to parse stays Guid.Empty and gets the
        /// missing-value message.
        /// </summary>
        private void ExecuteActiveOrDeactive(List<string> args)
        {
            string userName = GetCommandValue(args, "/username");
            string password = GetCommandValue(args, "/password");
            Guid productId = Guid.Empty;
            Guid.TryParse(GetCommandValue(args, "/productid"), out productId);

            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password) || productId == Guid.Empty)
            {
                Console.WriteLine("No user name, password or product id.");
                return;
            }

            // GetProducts returns an empty collection when the login fails, so a bad credential
            // and an unknown product id both leave product null here.
            Product product = LicenseManager.GetProducts(userName, password).Where(p => p.Id == productId).FirstOrDefault();
            if (product == null)
            {
                Console.WriteLine("User name, password or product id is invalid.");
            }
            else
            {
                if (args[0].ToLowerInvariant() == "/activate")
                {
                    if (product.ActivateLicense())
                    {
                        Console.WriteLine("Activate license successful.");
                    }
                    else
                    {
                        Console.WriteLine("Activate license failed.");
                    }
                }
                else
                {
                    if (product.DeactivateLicense())
                    {
                        Console.WriteLine("Deactivate license successful.");
                    }
                    else
                    {
                        Console.WriteLine("Deactivate license failed.");
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same lookup as activation, plus two more required options. Example:
        /// /generateruntimelicense /username:u /password:p /productid:(a valid guid)
        /// /applicationname:App /outputpath:C:\out passes the check with applicationName App and
        /// outputPath C:\out.
        /// </summary>
        private void ExecuteGenerateRuntimeLicense(List<string> args)
        {
            string userName = GetCommandValue(args, "/username");
            string password = GetCommandValue(args, "/password");
            Guid productId = Guid.Empty;
            Guid.TryParse(GetCommandValue(args, "/productid"), out productId);
            string applicationName = GetCommandValue(args, "/applicationname");
            string outputPath = GetCommandValue(args, "/outputpath");

            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password) || productId == Guid.Empty || string.IsNullOrEmpty(applicationName) || string.IsNullOrEmpty(outputPath))
            {
                Console.WriteLine("No user name, password, product id, application name or output path.");
                return;
            }

            Product product = LicenseManager.GetProducts(userName, password).Where(p => p.Id == productId).FirstOrDefault();
            if (product == null)
            {
                Console.WriteLine("User name, password or product id isn't valid.");
            }
            else
            {
                if (product.GenerateRuntimeLicense(applicationName, outputPath))
                {
                    Console.WriteLine("Generate runtime license successful.");
                }
                else
                {
                    Console.WriteLine("Generate runtime license failed.");
                }
            }
        }

        /// <summary>
        /// Prints usage only. The option keys shown are the exact prefixes that GetCommandValue
        /// searches for.
        /// </summary>
        private void ExecuteHelp()
        {
            Console.WriteLine();
            Console.WriteLine("Show product center UI.");
            Console.WriteLine("/showui /productid:[id] /licensemanagermode:[mode]");
            Console.WriteLine("  [id]    Specifies product id which should be selected automatically");
            Console.WriteLine("          after launching product center.");
            Console.WriteLine("  [mode]  Specifies 'preselectproduct' or 'activateorevaluateproduct'.");
            Console.WriteLine("          When specifies 'preselectproduct', the specified product");
            Console.WriteLine("          will be selected automatically after launching product center.");
            Console.WriteLine("          When spcifiles 'activateorevaluateproduct', the specified product");
            Console.WriteLine("          will be selected automatically after launching product center,");
            Console.WriteLine("          then the selected product will be activated automatically.");
            Console.WriteLine();

			Console.WriteLine("Show a list with product name and id.");
			Console.WriteLine("/getproductnames");
			Console.WriteLine();

            Console.WriteLine("Activate product.");
            Console.WriteLine("/activate /username:[name] /password:[password] /productid:[id]");
            Console.WriteLine("  [name]      Specifies user name.");
            Console.WriteLine("  [password]  Specifies user password.");
            Console.WriteLine("  [id]        Specifies product id.");
            Console.WriteLine();

            Console.WriteLine("Deactivate product.");
            Console.WriteLine("/deactivate /username:[name] /password:[password] /productid:[id]");
            Console.WriteLine("  [name]      Specifies user name.");
            Console.WriteLine("  [password]  Specifies user password.");
            Console.WriteLine("  [id]        Specifies product id.");
            Console.WriteLine();

            Console.WriteLine("Generate product runtime license.");
            Console.WriteLine("/generateruntimelicense /username:[name] /password:[password] /productid:[id] /applicationname:[application name] /outputpath:[output path]");
            Console.WriteLine("  [name]              Specifies user name.");
            Console.WriteLine("  [password]          Specifies user password.");
            Console.WriteLine("  [id]                Specifies product id.");
            Console.WriteLine("  [application name]  Specifies application name.");
            Console.WriteLine("  [output path]       Specifies output path for license file.");
        }

        /// <summary>
        /// Lists the products held by the product center form, without any login. Each row pads the
        /// id so that the line is 70 characters long: a 17-character name gets its 36-character id
        /// padded to 53. The header is Name followed by Id padded to 32, which makes a 36-character
        /// line.
        /// </summary>
        private void ExecuteGetproductNames()
        {
			Console.WriteLine("Name" + "Id".PadLeft(32, ' '));
			foreach(var item in GlobalSettings.Instance.ProductCenterForm.MapSuiteProducts)
			{
				Console.WriteLine(item.Name + item.Id.ToString().PadLeft(70 - item.Name.Length, ' '));
			}
		}

        /// <summary>
        /// Opens the license UI for one product. The mode is compared exactly, so any value other
        /// than the two lowercase names, such as ActivateOrEvaluateProduct, falls back to
        /// PreselectProduct.
        /// </summary>
        private void ExecuteShowUI(List<string> args)
        {
            Guid productId = Guid.Empty;
            Guid.TryParse(GetCommandValue(args, "/productid"), out productId);
            string licenseManagerMode = GetCommandValue(args, "/licensemanagermode");
            
            if (productId == Guid.Empty || string.IsNullOrEmpty(licenseManagerMode))
            {
                Console.WriteLine("No product id or license manager mode.");
                return;
            }

            LicenseManagerMode mode = LicenseManagerMode.PreselectProduct;
            if (licenseManagerMode == "preselectproduct")
            {
                mode = LicenseManagerMode.PreselectProduct;
            }
            else if (licenseManagerMode == "activateorevaluateproduct")
            {
                mode = LicenseManagerMode.ActivateOrEvaluateProduct;
            }
            // The DialogResult returned by ShowUI isn't used here.
            LicenseManager.ShowUI(productId, mode);
        }

        /// <summary>
        /// Returns the value of the first argument that starts with the key. The split stops at the
        /// first colon, so a value that contains colons survives: /outputpath:C:\out gives C:\out.
        /// Because matching is by prefix, /productid would also match /productidx:1. An argument
        /// without a colon is returned whole, and a missing key returns an empty string, which the
        /// callers treat as absent.
        /// </summary>
        private string GetCommandValue(List<string> args, string command)
        {
            foreach (string item in args)
            {
                if (item.StartsWith(command))
                {
                    return item.Split(new[] { ':' }, 2).Last();
                }
            }

            return string.Empty;
        }
    }
}
