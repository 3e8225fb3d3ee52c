/*
 * Entry point: when another instance of the same executable is running, it waits for that instance
 * to exit and then exits itself. Otherwise it sets up Windows Forms rendering and hands the
 * command-line arguments to ConsoleManager.
 */
using System;
using System.Windows.Forms;
using DalreNia.MapSuite.ProductCenter;
using System.Diagnostics;

namespace DalreNia.MapSuite.ProductCenter
{
    static class Program
    {
        [STAThread]
        internal static void Main(string[] args)
        {
            // Blocks until the other instance ends, then exits with code 1 without running any
            // command.
            var existingProductCenter = GetExistingProductCenterProcess();
            if (existingProductCenter != null)
            {
                existingProductCenter.WaitForExit();
                Environment.Exit(1);
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            //Initial the source. 
            ConsoleManager consoleManager = new ConsoleManager();
            //Execute the command.
            consoleManager.ExecuteCommand(args);
        }

        private static Process GetExistingProductCenterProcess()
        {
            // First narrows by process name. The loop then requires the same full executable path
            // (case-insensitive) and a different process id, so copies of the program run from
            // other folders do not count.
            var productCenterProcesses = Process.GetProcessesByName("DalreNia.MapSuite.ProductCenter");
            var productCenter = Application.ExecutablePath;
            foreach (var processor in productCenterProcesses)
            {
                try
                {
                    if (productCenter.Equals(processor.MainModule.FileName, StringComparison.InvariantCultureIgnoreCase)
                        && processor.Id != Process.GetCurrentProcess().Id)
                    {
                        return processor;
                    }
                }
                catch
                {
                    // Escalated privileges, which will cause us to be unable to access MainModule of that process.
                    // Ignore that exception and continue the check.
                }
            }
            // Null means no other instance was found.
            return null;
        }
    }
}
