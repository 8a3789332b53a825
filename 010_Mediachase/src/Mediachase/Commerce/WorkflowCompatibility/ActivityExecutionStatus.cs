using System;

namespace Mediachase.Commerce.WorkflowCompatibility
{
    /// <summary>
    /// The status an <see cref="Activity"/> returns from its execution; only <see cref="Closed"/> counts as success.
    /// </summary>
    [Obsolete("This class is no longer used. Will be removed in the next major version.")]
    public enum ActivityExecutionStatus
    {
        /// <summary>
        /// The activity is still executing.
        /// </summary>
        Executing,
        /// <summary>
        /// The activity has completed its work.
        /// </summary>
        Closed,
        /// <summary>
        /// The activity has failed.
        /// </summary>
        Faulting
    }
}
