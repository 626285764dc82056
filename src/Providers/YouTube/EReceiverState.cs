namespace Providers.YouTube
{
    /// <summary>
    /// State of receiver.
    /// </summary>
    public enum EReceiverState
    {
        /// <summary>
        /// First call.
        /// </summary>
        First,
        /// <summary>
        /// Process call.
        /// </summary>
        Process,
        /// <summary>
        /// Last call.
        /// </summary>
        Last,
    }
}
