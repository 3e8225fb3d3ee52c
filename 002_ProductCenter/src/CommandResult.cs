namespace DalreNia.MapSuite.ProductCenter
{
    /// <summary>
    /// Enum that specifies the result of a command executed by the host
    /// </summary>
    public enum CommandResult
    {
        /// <summary>
        /// No result is specified
        /// </summary>
        None,
        /// <summary>
        /// The command succeeded
        /// </summary>
        Success,
        /// <summary>
        /// The command failed
        /// </summary>
        Fail,
    }
}
