/*
 * Tracks one run of a background task, holding its id, its status and the messages it emits, and
 * runs the task once. Execute moves the status from Queued to Running and passes AddMessage to the
 * task as its message callback. It then records the outcome as Succeeded, Interrupted or Failed,
 * adding a closing message from the factory when the task did not report one. AddMessage and
 * GetMessages share the message list under a lock on that list, so readers on other threads get
 * snapshot copies while the task runs. GetProgress gives a placeholder message before the task
 * starts or emits anything.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.Threading;

namespace Mediachase.Commerce.BackgroundTasks
{
    /// <summary>
    /// Contains the status and messages emitted by a background task
    /// </summary>
    public class BackgroundTaskState
    {
        /// <summary>
        /// A new random id for each state, set in the constructor.
        /// </summary>
        public Guid TaskId { get; }
        public Type BackgroundTaskType => Task.BackgroundTaskType;
        public IDictionary<string, string> TaskArguments => Task.TaskArguments;
        public BackgroundTaskStatus TaskStatus { get; private set; }

        internal IBackgroundTask Task { get; }

        private readonly BackgroundTaskMessageFactory _defaultMessageFactory;
        private readonly bool _keepDebugMessages;
        /// <summary>
        /// Also serves as the lock object for all locked access to the list.
        /// </summary>
        private readonly List<IBackgroundTaskMessage> _messages;

        internal BackgroundTaskState(IBackgroundTask task, BackgroundTaskMessageFactory defaultMessageFactory, bool keepDebugMessages)
        {
            this._defaultMessageFactory = defaultMessageFactory;
            this._keepDebugMessages = keepDebugMessages;
            this._messages = new List<IBackgroundTaskMessage>();

            this.TaskId = Guid.NewGuid();
            this.Task = task;
            this.TaskStatus = BackgroundTaskStatus.Queued;
        }

        internal void AddMessage(IBackgroundTaskMessage message)
        {
            // Debug messages are dropped before the lock is taken, unless this state keeps them.
            if (message.MessageType == BackgroundTaskMessageType.Debug && !_keepDebugMessages)
                return;

            lock (_messages)
            {
                // A trailing progress message is overwritten by the next message of any type, so
                // runs of progress updates do not pile up; e.g. [Info, Progress 1] plus Progress 2
                // gives [Info, Progress 2], and a following Info then gives [Info, Info].
                if (_messages.Count == 0 || _messages[_messages.Count - 1].MessageType != BackgroundTaskMessageType.Progress)
                    _messages.Add(message);
                else
                    _messages[_messages.Count - 1] = message;
            }
        }

        internal IBackgroundTaskMessage GetProgress()
        {
            // Queued status gives a queued placeholder and an empty list gives a started
            // placeholder; neither is stored, and otherwise the latest message is returned.
            return this.TaskStatus == BackgroundTaskStatus.Queued
                ? new TaskInfoMessage("The task is queued.", "Queued", 0, 1, 0, 0)
                : _messages.Count == 0
                ? new TaskInfoMessage("The task has started.", "Start", 0, 1, 0, 0)
                : _messages[_messages.Count - 1];
        }

        internal IEnumerable<IBackgroundTaskMessage> GetMessages()
        {
            lock (_messages)
                return _messages.Take(_messages.Count).ToList();
        }

        internal IEnumerable<IBackgroundTaskMessage> GetMessages(IEnumerable<BackgroundTaskMessageType> messageTypeFilter)
        {
            var filter = new HashSet<BackgroundTaskMessageType>(messageTypeFilter);
            lock (_messages)
                return _messages.Take(_messages.Count).ToList()
                    .Where(msg => filter.Contains(msg.MessageType));
        }

        internal void Execute(CancellationToken cancellationToken)
        {
            // A state runs only once; any second call throws, whatever the outcome of the first.
            if (this.TaskStatus != BackgroundTaskStatus.Queued)
                throw new InvalidOperationException("The task has already been executed.");
            this.TaskStatus = BackgroundTaskStatus.Running;

            try
            {
                var success = this.Task.Execute(addMessage: msg => AddMessage(msg), cancellationToken: cancellationToken);
                var mostRecentMessage = _messages.Count == 0 ? null : _messages[_messages.Count - 1];
                if (success)
                {
                    // If the task reported its own success message, no closing message is added;
                    // the factory may also return null, and then nothing is added.
                    if (mostRecentMessage == null || mostRecentMessage.MessageType != BackgroundTaskMessageType.Success)
                    {
                        var successMessage = _defaultMessageFactory.CreateSuccessMessage(mostRecentMessage);
                        if (successMessage != null)
                            AddMessage(successMessage);
                    }

                    this.TaskStatus = BackgroundTaskStatus.Succeeded;
                }
                else
                {
                    if (mostRecentMessage == null || mostRecentMessage.MessageType != BackgroundTaskMessageType.Error)
                    {
                        var failureMessage = _defaultMessageFactory.CreateFailureMessage(mostRecentMessage);
                        if (failureMessage != null)
                            AddMessage(failureMessage);
                    }

                    this.TaskStatus = BackgroundTaskStatus.Interrupted;
                }
            }
            catch (Exception ex)
            {
                // An AggregateException that wraps a cancellation is not itself an
                // OperationCanceledException, so it ends as Failed with the failed-with-exception
                // text.
                var mostRecentMessage = _messages.Count == 0 ? null : _messages[_messages.Count - 1];

                var exceptionMessage = _defaultMessageFactory.CreateExceptionMessage(mostRecentMessage, ex);
                if (exceptionMessage != null)
                    AddMessage(exceptionMessage);

                // Cancellation ends as Interrupted and any other exception as Failed; the
                // exception is not rethrown.
                this.TaskStatus = ex is OperationCanceledException ? BackgroundTaskStatus.Interrupted : BackgroundTaskStatus.Failed;

                // Handle with a predicate that is always true marks each inner exception as
                // handled, so nothing is rethrown.
                if (ex is AggregateException ae)
                {
                    // Prevents unobserved task exceptions in WaitAll, see https://stackoverflow.com/questions/9194056/waitall-throwing-unobservedtaskexception-if-there-are-two-tasks
                    ae.Handle(x => true);
                }
            }
        }
    }
}
