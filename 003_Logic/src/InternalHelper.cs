/*
 * Passes each call straight to the InternalHelper aliased as SharedHelper, so code in this
 * namespace can reach it by a short name. It adds no logic of its own: results and exceptions are
 * those of SharedHelper. The one exception is IsWindows, which compares the reported operating
 * system with Windows.
 */
using System;
using System.Collections.ObjectModel;
using SharedHelper = DalreNia.MapSuite.ProductCenter.InternalHelper;

namespace DalreNia.ProductCenter
{
    internal static class InternalHelper
    {
        public static Collection<MapSuiteRegistryEncryptor> ProductFactors
        {
            // Calls GetProductFactors on every read, so callers should keep the collection they
            // get rather than read the property in a loop.
            get { return SharedHelper.GetProductFactors(); }
        }

        public static bool IsWindows
        {
            get { return SharedHelper.GetCurrentOperationSystem() == ProductOperationSystem.Windows; }
        }

        public static MapSuiteRegistryEncryptor GetMapSuiteEncryptorById(Guid productId)
        {
            return SharedHelper.GetMapSuiteRegistryEncryptorById(productId);
        }

        public static bool Decompress(string zipFilePath, string extractFolder, bool removeZipArchiveRootDirectory)
        {
            return SharedHelper.Decompress(zipFilePath, extractFolder, removeZipArchiveRootDirectory);
        }

        public static string GetPathBySystem(string path, string version)
        {
            return SharedHelper.GetPathBySystem(path, version);
        }

        public static string GetMachineInfo()
        {
            return SharedHelper.GetMachineInfo();
        }
    }
}
