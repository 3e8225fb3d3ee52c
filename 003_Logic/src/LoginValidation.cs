namespace DalreNia.ProductCenter
{
    /// <summary>
    /// Provides members for validating the username and password.
    /// </summary>
    internal class LoginValidation
    {
        /// <summary>
        /// Gets or sets the login validation message.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the login validation was suceessful.
        /// </summary>
        public bool Succeed { get; set; }
    }
}
