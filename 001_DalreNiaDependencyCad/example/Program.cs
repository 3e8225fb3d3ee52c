/*
 * Console entry point: given exactly one path argument, prints each name GetInnerLayerNames
 * returns, one per line, and exits 0; any other argument count prints usage and exits 1.
 */
using System;

namespace DalreNia.Core.Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("Usage: DalreNia.Dependency.Cad.Example.exe drawing.dxf");
                return 1;
            }

            foreach (var layerName in new DwgDxfCadDumper(args[0]).GetInnerLayerNames())
            {
                Console.WriteLine(layerName);
            }

            return 0;
        }
    }
}
