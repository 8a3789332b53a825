/*
 * Settable implementation of IBackgroundTaskMessage that carries a message's time, type, text,
 * stage position and progress, plus any exception with its text and stack trace. The full
 * constructor sets every field. The copy constructor passes the source's values to the full
 * constructor, copying references, so the copy shares the source's Exception object. The
 * Task*Message subclasses call the full constructor with a fixed message type and the current UTC
 * time.
 */
using System;

namespace Mediachase.Commerce.BackgroundTasks
{
    /// <summary>
    /// A message emitted by a background task 
    /// </summary>
    public class BackgroundTaskMessage : IBackgroundTaskMessage
    {
        public DateTime TimestampUtc { get; set; }
        public BackgroundTaskMessageType MessageType { get; set; }
        public string Message { get; set; }
        public string StageName { get; set; }

        /// <summary>
        /// Zero-based index of the current stage
        /// </summary>
        public int StageIndex { get; set; }
        /// <summary>
        /// Number of stages; since StageIndex is zero-based, the last stage is StageCount - 1,
        /// which the success and failure messages use.
        /// </summary>
        public int StageCount { get; set; }

        /// <summary>
        /// Progres toward completion of the current stage
        /// </summary>
        public int StageProgress { get; set; }
        /// <summary>
        /// The progress value that completes the current stage; messages that mark completion set
        /// StageProgress equal to it.
        /// </summary>
        public int StageTotalProgress { get; set; }
        public Exception Exception { get; set; }
        /// <summary>
        /// Filled from the exception by the error and warning subclasses, and null when there is no
        /// exception.
        /// </summary>
        public string ExceptionMessage { get; set; }
        public string ExceptionStackTrace { get; set; }

        /// <summary>
        /// Leaves every field at its default so the values can be set through the properties.
        /// </summary>
        public BackgroundTaskMessage() { }

        public BackgroundTaskMessage(DateTime timestampUtc,
            BackgroundTaskMessageType messageType,
            string message,
            string stageName,
            int stageIndex,
            int stageCount,
            int stageProgress,
            int stageTotalProgress,
            Exception exception,
            string exceptionMessage,
            string exceptionStackTrace)
        {
            this.TimestampUtc = timestampUtc;
            this.MessageType = messageType;
            this.Message = message;
            this.StageIndex = stageIndex;
            this.StageCount = stageCount;
            this.StageName = stageName;
            this.StageProgress = stageProgress;
            this.StageTotalProgress = stageTotalProgress;
            this.Exception = exception;
            this.ExceptionMessage = exceptionMessage;
            this.ExceptionStackTrace = exceptionStackTrace;
        }

        public BackgroundTaskMessage(IBackgroundTaskMessage source) : this(
            source.TimestampUtc,
            source.MessageType,
            source.Message,
            source.StageName,
            source.StageIndex,
            source.StageCount,
            source.StageProgress,
            source.StageTotalProgress,
            source.Exception,
            source.ExceptionMessage,
            source.ExceptionStackTrace)
        { }
    }
}
