using System;

namespace Mediachase.Commerce.BackgroundTasks
{
    /// <summary>
    /// A background task message emitted by a processing task with level four, i.e. success messages
    /// </summary>
    public class TaskSuccessMessage : BackgroundTaskMessage
    {
        /// <summary>
        /// Always reports the last stage as finished: index is stageCount - 1 and progress equals
        /// the total.
        /// </summary>
        public TaskSuccessMessage(string message,
            string stageName,
            int stageCount,
            int stageTotalProgress) : base(DateTime.UtcNow, BackgroundTaskMessageType.Success, message, stageName, stageCount - 1, stageCount, stageTotalProgress, stageTotalProgress, null, null, null)
        { }
    }
}
