using System;

namespace Mediachase.Commerce.BackgroundTasks
{
    /// <summary>
    /// A background task message emitted by a processing task with level two, i.e. progress messages
    /// </summary>
    public class TaskProgressMessage : BackgroundTaskMessage
    {
        /// <summary>
        /// Replaced by the next message whenever that message is stored directly after it, so only
        /// the latest progress survives.
        /// </summary>
        public TaskProgressMessage(string message,
            string stageName,
            int stageIndex,
            int stageCount,
            int stageProgress,
            int stageTotalProgress) : base(DateTime.UtcNow, BackgroundTaskMessageType.Progress, message, stageName, stageIndex, stageCount, stageProgress, stageTotalProgress, null, null, null)
        { }
    }
}
