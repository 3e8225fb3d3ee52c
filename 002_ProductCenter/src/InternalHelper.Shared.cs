/*
 * Static helpers shared by the product center. They extract zip archives into a folder, tell
 * Windows, Linux and macOS apart (macOS through a native uname call), and expand the AppData,
 * Documents and Temp prefixes of path templates into real folders with a version filled in. They
 * also hold a table of product entries that can be looked up by Id. Decompress uses
 * GetRootDirectoryInZipArchive to strip a shared top folder, GetCurrentOperationSystem uses
 * IsRunningMacOS, and the product table is rebuilt on every call.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using DalreNia.ProductCenter;

namespace DalreNia.MapSuite.ProductCenter
{
    internal static partial class InternalHelper
    {
        /// <summary>
        /// Binds the C library's uname. Where no libc can be loaded the call throws, and
        /// IsRunningMacOS catches that.
        /// </summary>
        [DllImport("libc", EntryPoint = "uname")]
        private static extern int uname(IntPtr buf);

        /// <summary>
        /// Returns true when the loop finishes and false on any exception. Entries extracted before
        /// a failure stay on disk, and existing files with the same path are overwritten.
        /// </summary>
        public static bool Decompress(string zipFilePath, string extractFolder, bool removeZipArchiveRootDirectory = false)
        {
            try
            {
                if (!Directory.Exists(extractFolder))
                {
                    Directory.CreateDirectory(extractFolder);
                }

                // The trailing separator makes the prefix test below compare whole folder names,
                // so a sibling folder such as "out2" never counts as inside "out".
                string extractRoot = Path.GetFullPath(extractFolder);
                if (!extractRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    extractRoot += Path.DirectorySeparatorChar;
                }

                using (ZipArchive archive = ZipFile.OpenRead(zipFilePath))
                {
                    // With stripping on, a shared top folder such as "pkg/" is cut from each entry
                    // name, so "pkg/a/b.txt" lands at extractFolder/a/b.txt. Otherwise nothing is
                    // removed.
                    string rootDirectory = removeZipArchiveRootDirectory ? GetRootDirectoryInZipArchive(archive) : string.Empty;
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        // GetFullPath normalises the combined path, resolving any ".." segments,
                        // before the prefix check sees it.
                        string extractPath = Path.GetFullPath(System.IO.Path.Combine(extractFolder, entry.FullName.Remove(0, rootDirectory.Length)));
                        // Entries that resolve outside the extract folder are skipped rather than
                        // failing the whole extraction. The stripped root entry resolves to the
                        // folder itself, so it is skipped here too when extractFolder has no
                        // trailing separator.
                        if (!extractPath.StartsWith(extractRoot, StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }

                        // An empty Name marks a directory entry, whose FullName ends in a slash,
                        // and such an entry only needs its folder created.
                        if (string.IsNullOrEmpty(entry.Name))
                        {
                            Directory.CreateDirectory(extractPath);
                        }
                        else
                        {
                            // Parent folders are created before each file because an archive need
                            // not list a file's directories before the file itself.
                            Directory.CreateDirectory(Path.GetDirectoryName(extractPath));
                            entry.ExtractToFile(extractPath, true);
                        }
                    }
                }
                return true;
            }
            catch
            {

                return false;
            }
        }
        /// <summary>
        /// Works from the platform enum's name. Any name containing "win" (Win32NT, Win32Windows,
        /// Win32S, WinCE) is Windows, and Unix is split into macOS or Linux by uname. Any other
        /// value, such as MacOSX, is treated as macOS.
        /// </summary>
        public static ProductOperationSystem GetCurrentOperationSystem()
        {
            PlatformID platformID = Environment.OSVersion.Platform;
            string operationSystemString = platformID.ToString();
            if (operationSystemString.ToLowerInvariant().Contains("win"))
            {
                return ProductOperationSystem.Windows;
            }
            else if (operationSystemString.ToLowerInvariant().Contains("unix"))
            {
                if (IsRunningMacOS())
                {
                    return ProductOperationSystem.MacOSX;
                }
                return ProductOperationSystem.Linux;
            }
            return ProductOperationSystem.MacOSX;
        }
        public static string GetMachineInfo()
        {
            // Joins the three values with '|', giving a string such as "HOST|user|Microsoft
            // Windows NT ...".
            return string.Format("{0}|{1}|{2}", Environment.MachineName, Environment.UserName, Environment.OSVersion);
        }

        /// <summary>
        /// Replace path with systematic path.
        /// </summary>
        /// <param name="path">data path</param>
        /// <param name="version">the version that replaces {version}</param>
        /// <returns>systematic path</returns>
        public static string GetPathBySystem(string path, string version)
        {
            // Only three prefixes are rewritten. The prefix is cut off, {version} becomes a format
            // placeholder, and the backslash-separated rest is split and recombined with the
            // current platform's separator. The result is then placed under LocalApplicationData,
            // the Personal folder or the temp path. A path with any other prefix comes back
            // unchanged, {version} included.
            if (path.StartsWith(@"AppData\Local\"))
            {
                // 14 is the length of "AppData\Local\", so the remainder has no leading separator.
                path = path.Remove(0, 14);
                path = path.Replace("{version}", "{0}");
                // The whole remainder is used as a format string, so any brace other than
                // {version} in the template makes string.Format throw.
                path = string.Format(path, version);
                path = Path.Combine(path.Split('\\'));
                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), path);
            }
            else if (path.StartsWith(@"Documents"))
            {
                // Only the 9 characters of "Documents" are removed, so the remainder starts with a
                // backslash. Splitting then yields an empty first segment, which Path.Combine
                // skips. Example: "Documents\DalreNia\Map Suite {version}\ProductCenter.log" with
                // version "10.3" becomes Personal/DalreNia/Map Suite 10.3/ProductCenter.log.
                path = path.Remove(0, 9);
                path = path.Replace("{version}", "{0}");
                path = string.Format(path, version);
                path = Path.Combine(path.Split('\\'));
                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), path);
            }
            else if (path.StartsWith(@"Temp"))
            {
                // 5 is the length of "Temp\", so the remainder again has no leading separator.
                path = path.Remove(0, 5);
                path = path.Replace("{version}", "{0}");
                path = string.Format(path, version);
                path = Path.Combine(path.Split('\\'));
                path = Path.Combine(Path.GetTempPath(), path);
            }

            return path;
        }

        /// <summary>
        /// Returns the first table entry with this Id. Because it uses First, it throws
        /// InvalidOperationException when no entry matches.
        /// </summary>
        public static MapSuiteRegistryEncryptor GetMapSuiteRegistryEncryptorById(Guid productId)
        {
            return GetMapSuiteProduct(item => item.Id == productId);
        }
        public static Collection<MapSuiteRegistryEncryptor> GetProductFactors()
        {
            // A new collection is built on each call, so changes made by one caller do not reach
            // later lookups. Order matters, because lookups take the first match.
            var infos = new Collection<MapSuiteRegistryEncryptor>();

            // Each entry sets an Id, the two factor strings and the product names used for the
            // registry and for validation. The first three entries leave ValidateProductName
            // empty.
            var info = new MapSuiteRegistryEncryptor();
            info.Id = new Guid("3CB310C5-1C63-426A-A777-622F73F86857");
            info.LeftFactor = "LEFT_FACTOR_PLACEHOLDER_01";
            info.RightFactor = "RIGHT_FACTOR_PLACEHOLDER_01";
            info.RegistryProductName = "Map Suite";
            info.ValidateProductName = "";
            infos.Add(info);


            var iosInfo = new MapSuiteRegistryEncryptor();
            iosInfo.Id = new Guid("39D3EC7A-009E-4E0E-A98C-3F33DA7F2523");
            iosInfo.LeftFactor = "LEFT_FACTOR_PLACEHOLDER_02";
            iosInfo.RightFactor = "RIGHT_FACTOR_PLACEHOLDER_02";
            iosInfo.RegistryProductName = "Map Suite(iOS)";
            iosInfo.ValidateProductName = "";
            infos.Add(iosInfo);

            var AndroidInfo = new MapSuiteRegistryEncryptor();
            AndroidInfo.Id = new Guid("14D8D38A-4F59-482F-B2FA-55B9203D2534");
            AndroidInfo.LeftFactor = "LEFT_FACTOR_PLACEHOLDER_03";
            AndroidInfo.RightFactor = "RIGHT_FACTOR_PLACEHOLDER_03";
            AndroidInfo.RegistryProductName = "Map Suite(Android)";
            AndroidInfo.ValidateProductName = "";
            infos.Add(AndroidInfo);



            var info2 = new MapSuiteRegistryEncryptor();
            info2.Id = new Guid("17543762-422F-4C19-A39E-F89F710AD206");
            info2.LeftFactor = "LEFT_FACTOR_PLACEHOLDER_04";
            info2.RightFactor = "RIGHT_FACTOR_PLACEHOLDER_04";
            info2.RegistryProductName = "Map Suite Services Edition";
            info2.ValidateProductName = "MapSuiteServicesEdition";
            infos.Add(info2);

            var infoWeb = new MapSuiteRegistryEncryptor();
            infoWeb.Id = new Guid("3CC6DEBA-4A52-43B3-84E1-BE258483E2AE");
            infoWeb.LeftFactor = "LEFT_FACTOR_PLACEHOLDER_05";
            infoWeb.RightFactor = "RIGHT_FACTOR_PLACEHOLDER_05";
            infoWeb.RegistryProductName = "Map Suite Web Edition";
            infoWeb.ValidateProductName = "MapSuiteWebEdition";
            infos.Add(infoWeb);



            var infoMvc = new MapSuiteRegistryEncryptor();
            infoMvc.Id = new Guid("0DDDB90B-1361-4E71-8284-DD91E1BB0749");
            infoMvc.LeftFactor = "LEFT_FACTOR_PLACEHOLDER_06";
            infoMvc.RightFactor = "RIGHT_FACTOR_PLACEHOLDER_06";
            infoMvc.RegistryProductName = "Map Suite Mvc Edition";
            infoMvc.ValidateProductName = "MapSuiteMvcEdition";
            infos.Add(infoMvc);

            var infoWP = new MapSuiteRegistryEncryptor();
            infoWP.Id = new Guid("1095371A-B7CC-4C51-8B25-8CBE1AFE0947");
            infoWP.LeftFactor = "LEFT_FACTOR_PLACEHOLDER_07";
            infoWP.RightFactor = "RIGHT_FACTOR_PLACEHOLDER_07";
            infoWP.RegistryProductName = "Map Suite Wpf Desktop Edition";
            infoWP.ValidateProductName = "MapSuiteWpfDesktopEdition";
            infos.Add(infoWP);

            var infoWMS = new MapSuiteRegistryEncryptor();
            infoWMS.Id = new Guid("B7170F08-2F08-4353-B13E-638B24FC9588");
            infoWMS.LeftFactor = "LEFT_FACTOR_PLACEHOLDER_08";
            infoWMS.RightFactor = "RIGHT_FACTOR_PLACEHOLDER_08";
            infoWMS.RegistryProductName = "Map Suite WMS Server Edition";
            infoWMS.ValidateProductName = "WmsServerEdition";
            infos.Add(infoWMS);
            var infoWdfseP = new MapSuiteRegistryEncryptor();
            infoWdfseP.Id = new Guid("C45FAF90-1F20-4440-9D19-7A448198D2FE");
            infoWdfseP.LeftFactor = "LEFT_FACTOR_PLACEHOLDER_09";
            infoWdfseP.RightFactor = "RIGHT_FACTOR_PLACEHOLDER_09";
            infoWdfseP.RegistryProductName = "Map Suite Desktop Edition";
            infoWdfseP.ValidateProductName = "MapSuiteDesktopEdition";
            infos.Add(infoWdfseP);
            var infoWTdfsd = new MapSuiteRegistryEncryptor();
            infoWTdfsd.Id = new Guid("61206EBA-88F2-4314-8BDF-1E79A5A67834");
            infoWTdfsd.LeftFactor = "LEFT_FACTOR_PLACEHOLDER_10";
            infoWTdfsd.RightFactor = "RIGHT_FACTOR_PLACEHOLDER_10";
            infoWTdfsd.RegistryProductName = "Map Suite Routing";
            infoWTdfsd.ValidateProductName = "MapSuiteRouting";
            infos.Add(infoWTdfsd);

            var infoWTT = new MapSuiteRegistryEncryptor();
            infoWTT.Id = new Guid("E27EFACD-F4D1-47EF-9646-4CFBA48AF994");
            infoWTT.LeftFactor = "LEFT_FACTOR_PLACEHOLDER_11";
            infoWTT.RightFactor = "RIGHT_FACTOR_PLACEHOLDER_11";
            infoWTT.RegistryProductName = "Map Suite GeoCoder";
            infoWTT.ValidateProductName = "MapSuiteGeoCoder";
            infos.Add(infoWTT);

            var infoWWSQE = new MapSuiteRegistryEncryptor();
            infoWWSQE.Id = new Guid("E6A5B92E-C41D-4DE5-A488-1FE2B18215F8");
            infoWWSQE.LeftFactor = "LEFT_FACTOR_PLACEHOLDER_12";
            infoWWSQE.RightFactor = "RIGHT_FACTOR_PLACEHOLDER_12";
            infoWWSQE.RegistryProductName = "Map Suite Web Edition Server";
            infoWWSQE.ValidateProductName = "MapSuiteWebEditionServer";
            infos.Add(infoWWSQE);
            var infoWETT = new MapSuiteRegistryEncryptor();
            infoWETT.Id = new Guid("E1D73228-8AA3-46A5-88EA-011A2364B6E0");
            infoWETT.LeftFactor = "LEFT_FACTOR_PLACEHOLDER_13";
            infoWETT.RightFactor = "RIGHT_FACTOR_PLACEHOLDER_13";
            infoWETT.RegistryProductName = "Map Suite Mvc Edition Server";
            infoWETT.ValidateProductName = "MapSuiteMvcEditionServer";
            infos.Add(infoWETT);

            var infoWMSWET = new MapSuiteRegistryEncryptor();
            infoWMSWET.Id = new Guid("6AC8DB04-914B-47E2-823E-4842BCA39594");
            infoWMSWET.LeftFactor = "LEFT_FACTOR_PLACEHOLDER_14";
            infoWMSWET.RightFactor = "RIGHT_FACTOR_PLACEHOLDER_14";
            infoWMSWET.RegistryProductName = "Map Suite WMS Server Edition Server";
            infoWMSWET.ValidateProductName = "WmsServerEditionServer";
            infos.Add(infoWMSWET);

            var infoWdsfE = new MapSuiteRegistryEncryptor();
            infoWdsfE.Id = new Guid("6AC8DB04-914B-47E2-823E-4842BCA39594");
            infoWdsfE.LeftFactor = "LEFT_FACTOR_PLACEHOLDER_14";
            infoWdsfE.RightFactor = "RIGHT_FACTOR_PLACEHOLDER_14";
            infoWdsfE.RegistryProductName = "Map Suite WMS Server Edition Server";
            infoWdsfE.ValidateProductName = "WmsServerEditionServer";
            infos.Add(infoWdsfE);


            var infoSST = new MapSuiteRegistryEncryptor();
            infoSST.Id = new Guid("F4D1F27E-761E-4ADA-82D7-53E7B20D2C2E");
            infoSST.LeftFactor = "LEFT_FACTOR_PLACEHOLDER_15";
            infoSST.RightFactor = "RIGHT_FACTOR_PLACEHOLDER_15";
            infoSST.RegistryProductName = "Map Suite WebAPI Edition";
            infoSST.ValidateProductName = "MapSuiteWebAPIEdition";
            infos.Add(infoSST);

            var infoWdsTTT = new MapSuiteRegistryEncryptor();
            infoWdsTTT.Id = new Guid("3152F98F-71AB-4673-9785-B887BF7804C2");
            infoWdsTTT.LeftFactor = "LEFT_FACTOR_PLACEHOLDER_16";
            infoWdsTTT.RightFactor = "RIGHT_FACTOR_PLACEHOLDER_16";
            infoWdsTTT.RegistryProductName = "Map Suite WebAPI Edition Server";
            infoWdsTTT.ValidateProductName = "MapSuiteWebAPIEditionServer";
            infos.Add(infoWdsTTT);

            var infoMahSuite = new MapSuiteRegistryEncryptor();
            infoMahSuite.Id = new Guid("1A3EB3AB-7C12-4563-B03C-CBF03E69927A");
            infoMahSuite.LeftFactor = "LEFT_FACTOR_PLACEHOLDER_17";
            infoMahSuite.RightFactor = "RIGHT_FACTOR_PLACEHOLDER_17";
            infoMahSuite.RegistryProductName = "Map Suite for Android";
            infoMahSuite.ValidateProductName = "MapSuiteforAndroid";
            infos.Add(infoMahSuite);

            var infoIOS = new MapSuiteRegistryEncryptor();
            infoIOS.Id = new Guid("BBC38F9C-F216-4E9C-98EF-2C92A9EDB1FF");
            infoIOS.LeftFactor = "LEFT_FACTOR_PLACEHOLDER_18";
            infoIOS.RightFactor = "RIGHT_FACTOR_PLACEHOLDER_18";
            infoIOS.RegistryProductName = "Map Suite for iOS";
            infoIOS.ValidateProductName = "MapSuiteforiOS";
            infos.Add(infoIOS);

            var infoWorld = new MapSuiteRegistryEncryptor();
            infoWorld.Id = new Guid("E8765643-FDFC-4574-85C7-01DD1F33C341");
            infoWorld.LeftFactor = "LEFT_FACTOR_PLACEHOLDER_19";
            infoWorld.RightFactor = "RIGHT_FACTOR_PLACEHOLDER_19";
            infoWorld.RegistryProductName = "Map Suite World Map Kit SDK";
            infoWorld.ValidateProductName = "MapSuiteWorldMapKitSDK";
            infos.Add(infoWorld);

            return infos;
        }
        public static bool IsRunningMacOS()
        {
            // The buffer starts at Zero so the finally block can tell whether there is anything to
            // free.
            IntPtr buf = IntPtr.Zero;

            try
            {
                buf = Marshal.AllocHGlobal(8192);
                // uname fills a struct whose first field is the system name, so reading the buffer
                // as an ANSI string up to its first NUL yields that name, "Darwin" on macOS. 8192
                // bytes leaves room for the whole struct on common Unix systems.
                if (uname(buf) == 0)
                {
                    if (Marshal.PtrToStringAnsi(buf) == "Darwin")
                    {
                        return true;
                    }
                }
            }
            catch { }
            finally
            {
                // The buffer is freed whether uname succeeded, failed or threw.
                if (buf != IntPtr.Zero)
                    Marshal.FreeHGlobal(buf);
            }
            // Any failure, including libc not being found on Windows, ends up here as false.
            return false;
        }
        private static MapSuiteRegistryEncryptor GetMapSuiteProduct(Func<MapSuiteRegistryEncryptor, bool> predicate)
        {
            return GetProductFactors().First(predicate);
        }
        /// <summary>
        /// Returns the first entry's name when that entry is a directory and every entry's full
        /// name starts with it; otherwise returns empty. Example: "pkg/", "pkg/a.txt" gives "pkg/",
        /// while "a.txt" first, or a later "other/x", gives empty.
        /// </summary>
        private static string GetRootDirectoryInZipArchive(ZipArchive zipArchive)
        {
            string rootDirectory = string.Empty;



            foreach (ZipArchiveEntry entry in zipArchive.Entries)
            {
                // Only the first entry can set the root. If that entry is a file, rootDirectory
                // stays empty and the next test stops the loop.
                if (string.IsNullOrEmpty(rootDirectory)
                    && string.IsNullOrEmpty(entry.Name))
                {
                    rootDirectory = entry.FullName;
                }
                if (string.IsNullOrEmpty(rootDirectory) || !entry.FullName.StartsWith(rootDirectory))
                {
                    rootDirectory = string.Empty;
                    break;
                }
            }

            return rootDirectory;
        }
    }
}
