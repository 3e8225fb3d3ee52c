/*
 * Reads a license file into a MapSuiteFileLicense. The first two lines are RSA-decrypted into the
 * version and the machine name. Each further line is decrypted and, if it splits into eleven
 * pipe-separated fields for a known product, becomes a MapSuiteFileLicenseProduct. That product is
 * filed under evaluation or full products by its license type. Any exception during parsing makes
 * Load return the shared Empty instance instead of a partial result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using DalreNia.MapSuite.ProductCenter.AccountServices;

namespace DalreNia.ProductCenter
{
    internal class MapSuiteFileLicense
    {
        /// <summary>
        /// Number of pipe-separated fields a product line must have; lines with any other count are
        /// ignored.
        /// </summary>
        private const int dataPartsLength = 11;

        /// <summary>
        /// Shared instance that Load returns when parsing throws; its collections start empty.
        /// </summary>
        public static readonly MapSuiteFileLicense Empty = new MapSuiteFileLicense();

        /// <summary>
        /// Both product collections start empty so Load can add to them directly.
        /// </summary>
        public MapSuiteFileLicense()
        {
            EvalProducts = new Collection<MapSuiteFileLicenseProduct>();
            FullProducts = new Collection<MapSuiteFileLicenseProduct>();
        }

        public string MachineName { get; set; }

        public string Version { get; set; }

        public Collection<MapSuiteFileLicenseProduct> EvalProducts { get; set; }

        public Collection<MapSuiteFileLicenseProduct> FullProducts { get; set; }

        public static MapSuiteFileLicense Load(string licenseFilePathName)
        {
            // The file is opened outside the try, so a missing or unreadable file throws to the
            // caller instead of yielding Empty.
            using (Stream licenseStream = File.OpenRead(licenseFilePathName))
            using (var reader = new StreamReader(licenseStream))
            {
                try
                {
                    // Line order is fixed: the version comes first, the machine name second, and
                    // product lines follow until the loop stops.
                    string version = EncryptionHelper.RsaDecrypt(reader.ReadLine());
                    string pcName = EncryptionHelper.RsaDecrypt(reader.ReadLine());
                    var result = new MapSuiteFileLicense()
                    {
                        MachineName = pcName,
                        Version = version
                    };

                    var productList = InternalHelper.ProductFactors;
                    // Product lines whose first field equals one of these ids are skipped before
                    // any product lookup.
                    var newList = new List<string>()
                    {
                        "3CB310C5-1C63-426A-A777-622F73F86857",
                        "39D3EC7A-009E-4E0E-A98C-3F33DA7F2523",
                        "14D8D38A-4F59-482F-B2FA-55B9203D2534",
                        "F4D1F27E-761E-4ADA-82D7-53E7B20D2C2E"
                    };

                    // Each read line is decrypted, assigned and tested in the loop condition, so
                    // the loop stops at the first line whose decrypted text is null or empty.
                    for (string item = string.Empty; !string.IsNullOrEmpty(item = EncryptionHelper.RsaDecrypt(reader.ReadLine()));)
                    {
                        var parts = item.Split('|');
                        if (parts.Length == dataPartsLength && !newList.Contains(parts[0]))
                        {
                            // Guid.Parse throws on a malformed id field, which the outer catch
                            // turns into Empty for the whole file; well-formed ids not found in
                            // ProductFactors are skipped.
                            var product = productList.FirstOrDefault(p => Guid.Parse(parts[0]) == p.Id);
                            if (product != null)
                            {
                                // Fields by index are: 0 id, 1 version padded with ".0.0" (so "9"
                                // becomes 9.0.0), 2 license type number, 3 expiry, 4 encrypted
                                // text, 5 and 6 assembly names, 7 serial number, 8 and 9 Base64
                                // watermark and expiration message, and 10 optional software
                                // assurance date.
                                var mapSuiteLicenseProduct = new MapSuiteFileLicenseProduct()
                                {
                                    ProductId = new Guid(parts[0]),
                                    Version = new Version(parts[1] + ".0.0"),
                                    Type = (LicenseType)int.Parse(parts[2], CultureInfo.InvariantCulture),
                                    AssemblyEntryName = parts[5],
                                    AssemblyCallingName = parts[6],
                                    Product = product,
                                    ExpiredDate = EncryptionHelper.DeformatDate(parts[3]),
                                    Encrypted = parts[4],
                                    SerialNumber = parts[7],
                                    Watermark = EncryptionHelper.GetBase64Decoding(parts[8]),
                                    ExpirationExceptionMessage = EncryptionHelper.GetBase64Decoding(parts[9])
                                };

                                // Products of any other license type are built but added to
                                // neither collection.
                                if (mapSuiteLicenseProduct.Type == LicenseType.Evaluation)
                                {
                                    result.EvalProducts.Add(mapSuiteLicenseProduct);
                                }
                                else if (mapSuiteLicenseProduct.Type == LicenseType.FullPerpetual || mapSuiteLicenseProduct.Type == LicenseType.FullSubscription)
                                {
                                    result.FullProducts.Add(mapSuiteLicenseProduct);
                                    // The software assurance date is set only for full licenses
                                    // and only when field 10 is non-empty; otherwise it keeps its
                                    // default value.
                                    if (!string.IsNullOrEmpty(parts[10]))
                                    {
                                        mapSuiteLicenseProduct.SoftwareAssuranceExpirationDate = EncryptionHelper.DeformatDate(parts[10]);
                                    }
                                }
                            }
                        }
                    }

                    return result;
                }
                catch (Exception)
                {
                }

                // Reached only when parsing threw, so any products gathered before the failure are
                // discarded.
                return Empty;
            }
        }
    }
}
