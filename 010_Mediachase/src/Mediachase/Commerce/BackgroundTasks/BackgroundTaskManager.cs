using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EPiServer.Framework;
using EPiServer.Framework.Initialization;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.BackgroundTasks
{
    /// <summary>
    /// This is a simple serial background task queue.
    /// 
    /// Tasks added to this queue will execute in the order they are added, and subsequent tasks will not begin execution until previous tasks have been completed.
    /// </summary>
    /// <remarks>
    /// Since .NET background execution in ASP.NET is not reliable, the next time a task is added to this queue, the queue is examined and if for some reason the queue has been dormant
    /// (because of an appdomain recycle or other reason), the queue execution will be restarted.
    /// </remarks>
    [ServiceConfiguration(ServiceType = typeof(IBackgroundTaskManager), Lifecycle = ServiceInstanceScope.Singleton)]
    [InitializableModule]
    public class BackgroundTaskManager : IBackgroundTaskManager, IInitializableModule
    {
        /// <summary>
        /// All queue state is guarded by _lock. _nextTaskIndex points at the first wrapper not yet
        /// started, and finished wrappers stay in the list so they can still be queried.
        /// </summary>
        private readonly BackgroundTaskMessageFactory _defaultMessageFactory;
        private readonly object _lock = new object();
        private readonly List<BackgroundTaskState> _taskWrappers;
        private readonly Dictionary<Guid, BackgroundTaskState> _taskWrappersById;
        private int _nextTaskIndex;
        private CancellationTokenSource _cancellationTokenSource;
        private CancellationTokenSource _stopWaiterCancellationTokenSource;
        private readonly TaskFactory _taskFactory;
        private Task _currentTask;

        /// <summary>
        /// Initializes a new instance of the <see cref="BackgroundTaskManager"/> class.
        /// </summary>
        public BackgroundTaskManager()
        {
            _defaultMessageFactory = new BackgroundTaskMessageFactory();
            _taskWrappers = new List<BackgroundTaskState>();
            _taskWrappersById = new Dictionary<Guid, BackgroundTaskState>();
            _nextTaskIndex = 0;
            _cancellationTokenSource = new CancellationTokenSource();

            // The factory is bound to the token that exists at construction. LongRunning asks the
            // default scheduler for a dedicated thread, so the queue loop does not hold a pool
            // thread.
            _taskFactory = new TaskFactory(
                _cancellationTokenSource.Token,
                TaskCreationOptions.LongRunning,
                TaskContinuationOptions.LongRunning,
                TaskScheduler.Default);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BackgroundTaskManager" /> class.
        /// </summary>
        /// <param name="defaultMessageFactory">The default message factory used when generating messages for new task states.</param>
        public BackgroundTaskManager(BackgroundTaskMessageFactory defaultMessageFactory)
        {
            _defaultMessageFactory = defaultMessageFactory;
            _taskWrappers = new List<BackgroundTaskState>();
            _taskWrappersById = new Dictionary<Guid, BackgroundTaskState>();
            _nextTaskIndex = 0;
            _cancellationTokenSource = new CancellationTokenSource();

            _taskFactory = new TaskFactory(
                _cancellationTokenSource.Token,
                TaskCreationOptions.LongRunning,
                TaskContinuationOptions.LongRunning,
                TaskScheduler.Default);
        }

        /// <summary>
        /// Adds a task to the queue and starts executing it, if possible.
        /// </summary>
        /// <param name="task">The task to execute.</param>
        public virtual Guid AddTask(IBackgroundTask task)
        {
            // Create the task status wrapper
            var wrapper = new BackgroundTaskState(task, _defaultMessageFactory, false);

            // Registering and starting happen under one lock, so Execute cannot miss a newly added
            // wrapper between its empty check and clearing _currentTask.
            lock (_lock)
            {
                // Add it to the queue
                _taskWrappersById.Add(wrapper.TaskId, wrapper);
                _taskWrappers.Add(wrapper);

                // And start the task if appropriate
                TryStartExecution();
            }

            return wrapper.TaskId;
        }

        /// <summary>
        /// Queries the task queue for tasks with the specified filter values.
        /// 
        /// E.g. specifying only taskIds like {1, 3} will return only tasks 1 and 3 whereas the default behavior is to return all tasks.
        /// </summary>
        /// <param name="taskIds">An optional list of IDs of tasks to return. Defaults to all IDs if not specified or specified as null.</param>
        /// <param name="taskTypes">An optional list of types of tasks to return. Defaults to all types if not specified or specified as null.</param>
        public virtual IList<BackgroundTaskState> QueryTasks(
            IEnumerable<Guid> taskIds = null, IEnumerable<Type> taskTypes = null, IEnumerable<BackgroundTaskStatus> taskStatuses = null)
        {
            // Filters are copied to sets before the lock so that caller enumeration does not run
            // while _lock is held. A null filter matches everything, but an empty one matches
            // nothing.
            var taskIdFilter = taskIds == null ? null : new HashSet<Guid>(taskIds);
            var taskTypeFilter = taskTypes == null ? null : new HashSet<Type>(taskTypes);
            var taskStatusFilter = taskStatuses == null ? null : new HashSet<BackgroundTaskStatus>(taskStatuses);

            lock (_lock)
            {
                var filteredStatuses = _taskWrappers.Where(x =>
                    (taskIdFilter == null || taskIdFilter.Contains(x.TaskId)) &&
                    (taskTypeFilter == null || taskTypeFilter.Contains(x.BackgroundTaskType)) &&
                    (taskStatusFilter == null || taskStatusFilter.Contains(x.TaskStatus)));

                // The list is materialized inside the lock so callers get a snapshot.
                return filteredStatuses.ToList();
            }
        }

        /// <summary>
        /// Retrieves a message that represents the most current progress state of the specified task.
        /// </summary>
        /// <param name="taskId">The unique id/key of the task for which to retrieve progress information./</param>
        /// <returns>An IBackgroundTaskMessage instance that represents the task's most current progress state.</returns>
        public virtual IBackgroundTaskMessage GetProgress(Guid taskId)
        {
            BackgroundTaskState taskState;
            // Lookups here read the dictionary under _lock.
            if (!TryGetTaskState(taskId, out taskState))
            {
                throw new ArgumentException("The specified task was not found.", "taskId");
            }

            return taskState.GetProgress();
        }

        /// <summary>
        /// Returns a list of messages generated by that task.
        /// </summary>
        /// <param name="taskId">The unique id/key of the task for which to retrieve messages.</param>
        /// <returns>A list of the messages generated by that task.</returns>
        public virtual IList<IBackgroundTaskMessage> GetMessages(Guid taskId)
        {
            BackgroundTaskState taskState;
            if (!TryGetTaskState(taskId, out taskState))
            {
                throw new ArgumentException("The specified task was not found.", "taskId");
            }

            return taskState.GetMessages().ToList();
        }

        /// <summary>
        /// Returns all messages in the current collection - used for bulk retrieval of value remotely.
        /// </summary>
        /// <param name="offset">The offset from the start of the queue retrieve from.</param>
        /// <param name="count">The number to retrieve</param>
        /// <param name="totalCount">The total number in the collection</param>
        /// <returns>All of the objects in the collection.</returns>
        public virtual IList<IBackgroundTaskMessage> GetMessages(Guid taskId, int offset, int count, out int totalCount, IEnumerable<BackgroundTaskMessageType> messageTypeFilter = null)
        {
            BackgroundTaskState taskState;
            if (!TryGetTaskState(taskId, out taskState))
            {
                throw new ArgumentException("The specified task was not found.", "taskId");
            }

            var enumerable = taskState.GetMessages(messageTypeFilter);
            // totalCount counts after the type filter and before paging. For example, 25 matches
            // with offset 20 and count 10 give 5 items and a total of 25.
            totalCount = enumerable.Count();
            return enumerable.Skip(offset).Take(count).ToList();
        }

        /// <summary>
        /// An immediate stop cancels the running and queued tasks and any pending graceful wait
        /// without blocking.
        /// </summary>
        private void Stop(bool immediate)
        {
            // Handle immediate stop requests differently since we're not going to block until the last task executes.
            // This is useful for situations where the thread is about to be torn down (e.g. on web request end) and you don't have time to wait for a task to complete.
            if (immediate)
            {
                _cancellationTokenSource.Cancel();
                if (_stopWaiterCancellationTokenSource != null)
                {
                    _stopWaiterCancellationTokenSource.Cancel();
                }

                return;
            }

            // Try to handle gracefully. Block in the stop waiter until we're finished or the stop waiter timeout occurs.
            Action stopWaiter = null;

            lock (_lock)
            {
                if (_currentTask != null)
                {
                    // The waiter is built under the lock but run outside it, because the running
                    // Execute loop needs _lock to finish.
                    _stopWaiterCancellationTokenSource = new CancellationTokenSource();
                    // The field is cleared below, so the waiter keeps the running task itself.
                    var runningTask = _currentTask;
                    stopWaiter = () =>
                    {
                        try
                        {
                            runningTask.Wait(_stopWaiterCancellationTokenSource.Token);
                        }
                        catch
                        {
                            // This is not an exceptional circumstance necessarily.
                            // The stopWaiter may have exited due to a cancellation request.
                        }
                    };

                    // Cancelling makes the token seen by later Execute calls cancelled.
                    _cancellationTokenSource.Cancel();
                    _currentTask = null;
                }
            }

            // Call the waiter outside of the lock on _lock; with no running task there is nothing to wait for.
            stopWaiter?.Invoke();
        }

        private bool TryGetTaskState(Guid taskId, out BackgroundTaskState taskState)
        {
            lock (_lock)
            {
                return _taskWrappersById.TryGetValue(taskId, out taskState);
            }
        }

        private void TryStartExecution()
        {
            lock (_lock)
            {
                // See if we have anything to execute, and whether or not a task is already executing
                if (_currentTask == null && _taskWrappers.Count > _nextTaskIndex)
                {
                    // Since we haven't yet run _nextTask, this next step executes the queue, including _nextTask
                    _currentTask = _taskFactory.StartNew(Execute, this);
                }
            }
        }

        /// <summary>
        /// Drains the queue in order on one thread. It ends only when it finds no work while
        /// holding the lock, and clears _currentTask in that same lock so AddTask can start a fresh
        /// loop.
        /// </summary>
        private static void Execute(object state)
        {
            var me = (BackgroundTaskManager)state;
            BackgroundTaskState nextTask;

            do
            {
                lock (me._lock)
                {
                    if (me._taskWrappers.Count > me._nextTaskIndex)
                    {
                        // The index advances before the task runs, so a task that throws is not
                        // retried.
                        nextTask = me._taskWrappers[me._nextTaskIndex++];
                    }
                    else
                    {
                        nextTask = null;
                        me._currentTask = null;
                    }
                }

                if (nextTask != null)
                {
                    // The task runs outside the lock so other callers can add and query tasks
                    // meanwhile.
                    nextTask.Execute(me._cancellationTokenSource.Token);
                }
            }
            while (nextTask != null);
        }

        public void Initialize(InitializationEngine context)
        {
        }

        /// <summary>
        /// Shutdown uses the immediate stop, so it never blocks waiting for the running task.
        /// </summary>
        public void Uninitialize(InitializationEngine context)
        {
            ((BackgroundTaskManager)context.Locate.Advanced.GetInstance<IBackgroundTaskManager>()).Stop(true);
        }
    }
}
