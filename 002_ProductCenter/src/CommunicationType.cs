namespace DalreNia.MapSuite.ProductCenter
{
    /// <summary>
    /// Enum that specifies which communication type to use with the contained host (communication between Product Center and the Host)
    /// </summary>
    public enum CommunicationType
    {
        /// <summary>
        /// No communication type is specified
        /// </summary>
        None,
        /// <summary>
        /// Communication type is "Wcf Named Pipe"
        /// </summary>
        WcfNamedPipe,
        /// <summary>
        /// Communication type is "Socket"
        /// </summary>
        Socket
    }
}
