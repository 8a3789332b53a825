using System;

namespace Mediachase.Commerce.BackgroundTasks
{
    /// <summary>
    /// A background task message emitted by a processing task with level zero, i.e. debug messages
    /// </summary>
    public class TaskDebugMessage : BackgroundTaskMessage
    {
        /// <summary>
        /// Stored only when the owning state keeps debug messages.
        /// </summary>
        public TaskDebugMessage(string message,
            string stageName,
            int stageIndex,
            int stageCount,
            int stageProgress,
            int stageTotalProgress) : base(DateTime.UtcNow, BackgroundTaskMessageType.Debug, message, stageName, stageIndex, stageCount, stageProgress, stageTotalProgress, null, null, null)
        { }
    }
}
