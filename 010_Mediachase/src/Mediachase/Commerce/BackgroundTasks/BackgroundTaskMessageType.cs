namespace Mediachase.Commerce.BackgroundTasks
{
    /// <summary>
    /// Describes the <see cref="IBackgroundTaskMessage" /> type.
    /// </summary>
    public enum BackgroundTaskMessageType
    {
        /// <summary>
        /// Progress message
        /// </summary>
        Progress,
        /// <summary>
        /// Debug message
        /// </summary>
        Debug,
        /// <summary>
        /// Informational message
        /// </summary>
        Info,
        /// <summary>
        /// Warning message
        /// </summary>
        Warning,
        /// <summary>
        /// Success message
        /// </summary>
        Success,
        /// <summary>
        /// Error message
        /// </summary>
        Error
    }
}
