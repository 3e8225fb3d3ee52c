/*
 * Pairs a product's installation status with the date of an action.
 */
using System;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class InstallationEntity
    {
        public ProductStatus Status { get; set; }

        public DateTime ActionDate { get; set; }
    }
}
