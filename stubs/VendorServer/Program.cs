// Starts the stand-in for the vendor's servers: VendorServer.exe [port] [ProductCenter.xml] [site folder]
using System;

namespace DalreNia.Stubs.VendorServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            var catalogue = args.Length > 1 ? args[1] : "002_ProductCenter/App_Data/ProductCenter.xml";
            var site = args.Length > 2 ? args[2] : "stubs/VendorServer/site";
            using (var server = new VendorSite(port, catalogue, site))
            {
                server.Start();
                Console.WriteLine("Vendor stand-in listening on port {0}. Press Ctrl+C to stop.", port);
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
        }
    }
}
