/*
 * Entry point that passes all command-line arguments to ConsoleManager.ExecuteCommand.
 */
using System.ServiceModel;

namespace DalreNia.ProductCenter
{
    class Program
    {
        static void Main(string[] args)
        {
            ConsoleManager.ExecuteCommand(args);
        }
    }
}
