using System;
using System.Collections.Generic;

namespace Mediachase.Commerce.BackgroundTasks
{
    /// <summary>
    /// Describes a service that is responsible for running background tasks.
    /// </summary>
    public interface IBackgroundTaskManager
    {
        /// <summary>
        /// Submits <paramref name="task"/> for execution. 
        /// </summary>
        /// <param name="task">An item of <see cref="IBackgroundTask"/> type.</param>
        /// <returns>Unique idenifier of a task that was created from <paramref name="task"/> argument. This value should be stored somewhere, e.g. in cookies or passed back to the client.</returns>
        Guid AddTask(IBackgroundTask task);
        /// <summary>
        /// Returns a collection of progress messages for a specified <paramref name="taskId" />.
        /// </summary>
        /// <param name="taskId">Task ID.</param>
        IList<IBackgroundTaskMessage> GetMessages(Guid taskId);
        /// <summary>
        /// Returns a collection of progress messages for a specified <paramref name="taskId"/>.
        /// </summary>
        /// <param name="taskId">Task ID.</param>
        /// <param name="offset">Offset to retrieve the records from. Pass <c>0</c> to retrieve the latest message.</param>
        /// <param name="count">The count of messages to retrieve.</param>
        /// <param name="totalCount">The total count of messages in database, filtered by <paramref name="messageTypeFilter"/> if appliable.</param>
        /// <param name="messageTypeFilter">A filter by <see cref="IBackgroundTaskMessage.MessageType"/> property. Pass <c>null</c> or <see cref="Enumerable.Empty{TResult}()"/> to receive messages of all types.</param>
        IList<IBackgroundTaskMessage> GetMessages(Guid taskId, int offset, int count, out int totalCount, IEnumerable<BackgroundTaskMessageType> messageTypeFilter = null);
        /// <summary>
        /// Returns the latest progress message for a specified <paramref name="taskId"/>.
        /// </summary>
        /// <param name="taskId">Task ID.</param>
        IBackgroundTaskMessage GetProgress(Guid taskId);
        /// <summary>
        /// Queries tasks by specified criteria.
        /// </summary>
        /// <param name="taskIds">A filter by Task IDs. Pass <c>null</c> or <see cref="Enumerable.Empty{TResult}()"/> value to retrieve all tasks.</param>
        /// <param name="taskTypes">A filter by <see cref="Type"/> of a task implementing <see cref="IBackgroundTask"/> interface. Pass <c>null</c> or <see cref="Enumerable.Empty{TResult}()"/> to retrieve all tasks.</param>
        /// <param name="taskStatuses">A filter by <see cref="IBackgroundTaskState.Status"/> property. Pass <c>null</c> or <see cref="Enumerable.Empty{TResult}()"/> to retrieve tasks with any statuses.</param>
        IList<BackgroundTaskState> QueryTasks(IEnumerable<Guid> taskIds = null, IEnumerable<Type> taskTypes = null, IEnumerable<BackgroundTaskStatus> taskStatuses = null);
    }
}
