using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using EPiServer.Framework.Initialization;
using Mediachase.Commerce.BackgroundTasks;
using Xunit;

namespace Commerce.Tests.Part010
{
    [Collection("ServiceLocator")]
    public class BackgroundTaskQueueTests
    {
        /// <summary>A task that reports progress and ends the way it is told to.</summary>
        private class TestTask : IBackgroundTask
        {
            public Func<CancellationToken, bool> Body = token => true;
            public readonly List<string> Log;

            public TestTask(List<string> log, string name)
            {
                Log = log;
                TaskArguments = new Dictionary<string, string> { { "Name", name } };
            }

            public Type BackgroundTaskType => typeof(TestTask);

            public IDictionary<string, string> TaskArguments { get; }

            public bool Execute(Action<IBackgroundTaskMessage> addMessage, CancellationToken cancellationToken)
            {
                lock (Log)
                {
                    Log.Add(TaskArguments["Name"]);
                }
                addMessage(new TaskProgressMessage("half", "Stage", 1, 2, 1, 2));
                addMessage(new TaskProgressMessage("all", "Stage", 1, 2, 2, 2));
                return Body(cancellationToken);
            }
        }

        private static void WaitFor(IBackgroundTaskManager manager, params Guid[] ids)
        {
            var end = DateTime.UtcNow.AddSeconds(20);
            while (manager.QueryTasks(ids).Any(t => t.TaskStatus == BackgroundTaskStatus.Queued || t.TaskStatus == BackgroundTaskStatus.Running))
            {
                Assert.True(DateTime.UtcNow < end, "The queue did not finish in time.");
                Thread.Sleep(10);
            }
        }

        [Fact]
        public void Tasks_run_in_order_and_end_with_their_status_and_messages()
        {
            var manager = new BackgroundTaskManager();
            var log = new List<string>();
            var ok = new TestTask(log, "ok");
            var interrupted = new TestTask(log, "false") { Body = token => false };
            var crashed = new TestTask(log, "throws") { Body = token => throw new InvalidOperationException("boom") };
            var cancelled = new TestTask(log, "cancelled") { Body = token => throw new OperationCanceledException() };

            var ids = new[] { ok, interrupted, crashed, cancelled }.Select(manager.AddTask).ToArray();
            WaitFor(manager, ids);

            Assert.Equal(new[] { "ok", "false", "throws", "cancelled" }, log);
            var states = manager.QueryTasks(ids).ToDictionary(t => t.TaskId, t => t.TaskStatus);
            Assert.Equal(BackgroundTaskStatus.Succeeded, states[ids[0]]);
            Assert.Equal(BackgroundTaskStatus.Interrupted, states[ids[1]]);
            Assert.Equal(BackgroundTaskStatus.Failed, states[ids[2]]);
            Assert.Equal(BackgroundTaskStatus.Interrupted, states[ids[3]]);

            // Each message replaces a progress message before it, so the task's two progress reports and the
            // closing success message leave one message, built from the last report.
            var messages = manager.GetMessages(ids[0]);
            Assert.Equal(BackgroundTaskMessageType.Success, Assert.Single(messages).MessageType);
            Assert.Equal(2, messages[0].StageTotalProgress);
            Assert.Equal(BackgroundTaskMessageType.Error, manager.GetProgress(ids[2]).MessageType);
            Assert.Equal("Task interrupted.", manager.GetProgress(ids[1]).Message);
            Assert.Equal("Task interrupted.", manager.GetProgress(ids[3]).Message);

            int total;
            Assert.Empty(manager.GetMessages(ids[0], 0, 5, out total, new[] { BackgroundTaskMessageType.Progress }));
            Assert.Equal(0, total);

            Assert.Equal(new[] { ids[1], ids[3] }, manager.QueryTasks(taskStatuses: new[] { BackgroundTaskStatus.Interrupted }).Select(t => t.TaskId));
            Assert.Empty(manager.QueryTasks(taskTypes: new[] { typeof(string) }));
        }

        [Fact]
        public void Unknown_task_id_is_rejected()
        {
            var manager = new BackgroundTaskManager();

            Assert.Throws<ArgumentException>(() => manager.GetProgress(Guid.NewGuid()));
            Assert.Throws<ArgumentException>(() => manager.GetMessages(Guid.NewGuid()));
        }

        [Fact]
        public void Shutdown_cancels_the_running_task()
        {
            var engine = new InitializationEngine(new[] { Assembly.GetExecutingAssembly() });
            engine.Initialize();
            try
            {
                var manager = engine.Locate.Advanced.GetInstance<IBackgroundTaskManager>();
                var started = new ManualResetEventSlim();
                var task = new TestTask(new List<string>(), "waits")
                {
                    Body = token =>
                    {
                        started.Set();
                        token.WaitHandle.WaitOne(TimeSpan.FromSeconds(20));
                        token.ThrowIfCancellationRequested();
                        return true;
                    }
                };
                var id = manager.AddTask(task);
                Assert.True(started.Wait(TimeSpan.FromSeconds(20)));

                // What the engine does for the module on shutdown.
                new BackgroundTaskManager().Uninitialize(engine);

                WaitFor(manager, id);
                Assert.Equal(BackgroundTaskStatus.Interrupted, manager.QueryTasks(new[] { id }).Single().TaskStatus);
            }
            finally
            {
                engine.Uninitialize();
            }
        }
    }
}
