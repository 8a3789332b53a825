/*
 * Builds the closing message for a background task that ends without reporting its own outcome,
 * based on the last message the task emitted. Each method returns null when that message already
 * reports the outcome, so the caller adds nothing. A null last message is replaced by a one-stage
 * default, so the closing message still carries a stage name and counts. The class is registered
 * as transient with the service locator, and its methods are virtual so they can be overridden.
 */
using System;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.BackgroundTasks
{
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Transient)]
    public class BackgroundTaskMessageFactory
    {
        /// <summary>
        /// With no prior message, a success message comes out as stage "Execute", index 0 of 1,
        /// progress 1 of 1.
        /// </summary>
        private static readonly IBackgroundTaskMessage _defaultMostRecentMessage = new BackgroundTaskMessage(
            timestampUtc: default,
            messageType: BackgroundTaskMessageType.Progress,
            message: null,
            stageName: "Execute",
            stageIndex: 0,
            stageCount: 1,
            stageProgress: 0,
            stageTotalProgress: 1,
            exception: null,
            exceptionMessage: null,
            exceptionStackTrace: null
            );

        public virtual IBackgroundTaskMessage CreateSuccessMessage(IBackgroundTaskMessage mostRecentMessage)
        {
            mostRecentMessage = mostRecentMessage ?? _defaultMostRecentMessage;
            return mostRecentMessage.MessageType == BackgroundTaskMessageType.Success
                ? null
                : new TaskSuccessMessage("Task complete.", mostRecentMessage.StageName, mostRecentMessage.StageCount, mostRecentMessage.StageTotalProgress);
        }

        public virtual IBackgroundTaskMessage CreateFailureMessage(IBackgroundTaskMessage mostRecentMessage)
        {
            mostRecentMessage = mostRecentMessage ?? _defaultMostRecentMessage;
            // Reports the task's final stage at full progress, with the index set to StageCount -
            // 1.
            return mostRecentMessage.MessageType == BackgroundTaskMessageType.Error
                ? null
                : new TaskErrorMessage("Task interrupted.", mostRecentMessage.StageName, mostRecentMessage.StageCount - 1, mostRecentMessage.StageCount, mostRecentMessage.StageTotalProgress, mostRecentMessage.StageTotalProgress, null);
        }

        public virtual IBackgroundTaskMessage CreateExceptionMessage(IBackgroundTaskMessage mostRecentMessage, Exception exception)
        {
            mostRecentMessage = mostRecentMessage ?? _defaultMostRecentMessage;
            // Returns null only when the last message is already an error for this same exception
            // object, so a different exception still gets its own message; a cancellation
            // exception is reported as interrupted.
            return mostRecentMessage.MessageType == BackgroundTaskMessageType.Error && object.ReferenceEquals(mostRecentMessage.Exception, exception)
                ? null
                : new TaskErrorMessage(exception is OperationCanceledException ? "Task interrupted." : "Task failed with exception.", mostRecentMessage.StageName, mostRecentMessage.StageCount - 1, mostRecentMessage.StageCount, mostRecentMessage.StageTotalProgress, mostRecentMessage.StageTotalProgress, exception);
        }
    }
}
