namespace DalreNia.MapSuite.ProductCenter
{
    /// <summary>
    /// Specifies which mode DalreNia Product Center will open to, either pre-selected to a certain product, or for activation and evaluation of the products
    /// </summary>
    public enum LicenseManagerMode
    {
        /// <summary>
        /// Specifies that the DalreNia Product Center will be pre-selected to a certain product, and therefore should open on the activation page of this product
        /// </summary>
        PreselectProduct,
        /// <summary>
        /// Specifies that the DalreNia Product Center will open on the main activation and evaluation page of all the products
        /// </summary>
        ActivateOrEvaluateProduct
    }
}
