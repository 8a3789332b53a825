using System;

namespace Mediachase.Commerce.BackgroundTasks
{
    /// <summary>
    /// A background task message emitted by a processing task with level three, i.e. error messages
    /// </summary>
    public class TaskErrorMessage : BackgroundTaskMessage
    {
        /// <summary>
        /// Exception may be null; the message and stack trace are then null too.
        /// </summary>
        public TaskErrorMessage(string message, 
            string stageName,
            int stageIndex,
            int stageCount,
            int stageProgress,
            int stageTotalProgress,
            Exception exception) : base(DateTime.UtcNow, BackgroundTaskMessageType.Error, message, stageName, stageIndex, stageCount, stageProgress, stageTotalProgress, exception, exception?.Message, exception?.StackTrace)
        { }
    }
}
