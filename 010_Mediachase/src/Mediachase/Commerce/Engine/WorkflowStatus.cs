namespace Mediachase.Commerce.Engine
{
    /// <summary>
    /// Represents the workflow instance status.
    /// </summary>
    /// <remarks>This enum is deprecated and not used anymore.</remarks>
    [System.Obsolete("This class is no longer used. Will be removed in the next major version.")]
    public enum WorkflowStatus
    {
        /// <summary>
        /// Activity executed successfully and workflow has been completed.
        /// </summary>
        /// <remarks>No further actions on this instance are possible.</remarks>
        Completed,
        /// <summary>
        /// Terminated.
        /// </summary>
        Terminated,
        /// <summary>
        /// Aborted.
        /// </summary>
        /// <remarks>No further actions on this instance are possible.</remarks>
        Aborted,
        /// <summary>
        /// Workflow instance is still running.
        /// </summary>
        Running
    }
}
