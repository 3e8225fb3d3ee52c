/*
 * Data holder pairing a ProductStatus with the DateTime of an action.
 */
using System;

namespace DalreNia.ProductCenter
{
    internal class InstallationEntity
    {
        public ProductStatus Status { get; set; }

        public DateTime ActionDate { get; set; }
    }
}
