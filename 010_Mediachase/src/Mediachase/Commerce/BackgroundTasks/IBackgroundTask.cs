using System;
using System.Collections.Generic;
using System.Threading;

namespace Mediachase.Commerce.BackgroundTasks
{
    /// <summary>
    /// Describes a task that can be submitted via <see cref="IBackgroundTaskManager.AddTask(IBackgroundTask)" /> method.
    /// </summary>
    /// <remarks>Task arguments are returned by <see cref="TaskArguments" /> method.</remarks>
    public interface IBackgroundTask
    {
        /// <summary>
        /// Returns <see cref="Type"/> implementing this interface.
        /// </summary>
        Type BackgroundTaskType { get; }

        /// <summary>
        /// Returns custom task arguments as key-value pairs ready to be serialized. Note that some well-known keys, that may be present in here
        /// will override corresponding properties within <see cref="IBackgroundTaskState"/> returned by <see cref="IBackgroundTaskManager.QueryTasks(System.Collections.Generic.IEnumerable{System.Guid}, System.Collections.Generic.IEnumerable{System.Type}, System.Collections.Generic.IEnumerable{BackgroundTaskStatus})" /> method.
        /// </summary>
        IDictionary<string, string> TaskArguments { get; }
        /// <summary>
        /// Executes the task and returns <c>true</c> if task has been successfully completed; <c>false</c> - task did not fail, but was interrupted.
        /// </summary>
        /// <param name="addMessage">Call this action to record the progress message.</param>
        /// <param name="cancellationToken">Respond to this while performing a cancellable operation (e.g. pass it to HttpClient.GetAsync() or Task.Delay() method):
        /// <list type="bullet">
        ///   <item>
        ///     <description>Example 1: <code>await Task.Delay(15 * 1000, cancellationToken);</code></description>
        ///   </item>
        ///   <item>
        ///     <description>Example 2: <code><![CDATA[await httpClient.GetAsync(uri, cancellationToken);]]></code></description>
        ///   </item>
        ///   <item>
        ///     <description>Example 3: <code>cancellationToken.ThrowIfCancellationRequested();</code></description>
        ///   </item>
        /// </list>
        /// </param>
        /// <returns><c>true</c> for success or <c>false</c> if task has been interrupted (due to lost database connection, for example).</returns>
        /// <exception cref="OperationCanceledException">Task has been cancelled. Once recovered via <see cref="IBackgroundTaskManager.QueryTasks(IEnumerable{Guid}, IEnumerable{Type}, IEnumerable{BackgroundTaskStatus})" /> method, this exception will be stored in <see cref="IBackgroundTaskState.Exception" /> property.</exception>
        /// <exception cref="Exception">Task has failed due to an uncaught exception. Once recovered via <see cref="IBackgroundTaskManager.QueryTasks(IEnumerable{Guid}, IEnumerable{Type}, IEnumerable{BackgroundTaskStatus})" /> method, this exception will be stored in <see cref="IBackgroundTaskState.Exception" /> property.</exception>
        bool Execute(Action<IBackgroundTaskMessage> addMessage, CancellationToken cancellationToken);
    }
}
