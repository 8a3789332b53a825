using System;

namespace Mediachase.Commerce.BackgroundTasks
{
    /// <summary>
    /// Describes a message that was logged via <see cref="IBackgroundTask.Execute(Action{IBackgroundTaskMessage}, System.Threading.CancellationToken)"/> method. 
    /// </summary>
    public interface IBackgroundTaskMessage
    {
        /// <summary>
        /// Time (UTC) when this message was recorded in the system. 
        /// </summary>
        DateTime TimestampUtc { get; }
        /// <summary>
        /// Message type
        /// </summary>
        BackgroundTaskMessageType MessageType { get; }
        /// <summary>
        /// Message text logged with this message.
        /// </summary>
        string Message { get; }
        /// <summary>
        /// Task stage name. By default, equals to <see cref="IBackgroundTask.BackgroundTaskType"/> name.
        /// </summary>
        string StageName { get; }
        /// <summary>
        /// Zero-based index of the task stage. NOTE: index at leas  1 is meant to separate important sections in processing, while 0 is reserved for basic and debug messages.
        /// </summary>
        int StageIndex { get; }
        /// <summary>
        /// Total number of steps this tasks consists of. This value is used to display a progress bar at the UI.
        /// </summary>
        int StageCount { get; }
        /// <summary>
        /// Consecutive (cumulative) progress counter. This value is used to display a progress bar at the UI. 
        /// </summary>
        int StageProgress { get; }
        /// <summary>
        /// A number of total steps this task consists of. This value is used to display a progress bar at the UI.
        /// </summary>
        int StageTotalProgress { get; }
        /// <summary>
        /// The exception that has caused a task to fail.
        /// </summary>
        Exception Exception { get; }
        /// <summary>
        /// Error message taken from the exception. Mostly, used in administrative UI.
        /// </summary>
        string ExceptionMessage { get; }
        /// <summary>
        /// Stack trace reference taken from the exception. Mostly, used in administrative UI.
        /// </summary>
        string ExceptionStackTrace { get; }
    }
}
