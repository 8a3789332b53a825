using System;

namespace Mediachase.Commerce.BackgroundTasks
{
    /// <summary>
    /// A background task message emitted by a processing task with level one, i.e. status messages
    /// </summary>
    public class TaskInfoMessage : BackgroundTaskMessage
    {
        /// <summary>
        /// Unlike progress messages, these are never overwritten by the next message.
        /// </summary>
        public TaskInfoMessage(string message,
            string stageName,
            int stageIndex,
            int stageCount,
            int stageProgress,
            int stageTotalProgress) : base(DateTime.UtcNow, BackgroundTaskMessageType.Info, message, stageName, stageIndex, stageCount, stageProgress, stageTotalProgress, null, null, null)
        { }
    }
}
