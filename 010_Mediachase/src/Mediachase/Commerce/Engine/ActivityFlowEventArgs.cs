using System;
using Mediachase.Commerce.Engine.Internal;

namespace Mediachase.Commerce.Engine
{
    /// <summary>
    /// Event arguments for activity flow. Not used in the current version of Mediachase.Commerce. Kept for compatibility.
    /// </summary>
    [Obsolete("This class is no longer used. Will be removed in the next major version.")]
    public class ActivityFlowEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the execution activity flow.
        /// </summary>
        /// <value>The execution activity flow.</value>
        public ActivityFlowRunner ExecutionActivityFlow { get; internal set; }

        /// <summary>
        /// Gets the activity flow model.
        /// </summary>
        /// <value>The activity flow model.</value>
        public ActivityFlowModel ActivityFlowModel { get; internal set; }

        /// <summary>
        /// Gets the activity flow instance.
        /// </summary>
        /// <value>The activity flow instance.</value>
        // ReSharper disable once InconsistentNaming
        public ActivityFlow ActivityFlowInstance { get; internal set; }

        /// <summary>
        /// Gets a value indicating the result of the event.
        /// </summary>
        public WorkflowResults Result { get; internal set; }
    }
}
