using System;

namespace Mediachase.Commerce.BackgroundTasks
{
    /// <summary>
    /// A background task message emitted by a processing task with level two, i.e. warning messages
    /// </summary>
    public class TaskWarningMessage : BackgroundTaskMessage
    {
        /// <summary>
        /// Exception may be null; a warning doesn't end the task.
        /// </summary>
        public TaskWarningMessage(string message,
            string stageName,
            int stageIndex,
            int stageCount,
            int stageProgress,
            int stageTotalProgress,
            Exception exception) : base(DateTime.UtcNow, BackgroundTaskMessageType.Warning, message, stageName, stageIndex, stageCount, stageProgress, stageTotalProgress, exception, exception?.Message, exception?.StackTrace)
        { }
    }
}
