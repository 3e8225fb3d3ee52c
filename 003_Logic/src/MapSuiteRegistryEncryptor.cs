/*
 * Carries a product's Id, registry and validation names and two string factors; it only holds
 * data.
 */
using System;

namespace DalreNia.ProductCenter
{

    internal class MapSuiteRegistryEncryptor
    {
        public MapSuiteRegistryEncryptor()
        {
        }

        public Guid Id { get; set; }

        public string RegistryProductName { get; set; }

        public string ValidateProductName { get; set; }

        public string LeftFactor { get; set; }

        public string RightFactor { get; set; }
    }
}
