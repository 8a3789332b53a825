namespace Mediachase.Commerce.BackgroundTasks
{
    /// <summary>
    /// Describes the <see cref="IBackgroundTask" /> status.
    /// </summary>
    public enum BackgroundTaskStatus
    {
        /// <summary>
        /// The task is queued
        /// </summary>
        Queued,
        /// <summary>
        /// The task is running
        /// </summary>
        Running,
        /// <summary>
        /// The task successfully completed
        /// </summary>
        Succeeded,
        /// <summary>
        /// The task was interrupted
        /// </summary>
        Interrupted,
        /// <summary>
        /// The task failed to complete (usually, due to an uncaught exception)
        /// </summary>
        Failed
    }
}
