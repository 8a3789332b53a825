// Stands in for the CMS host framework: the change notification manager, which here only keeps its running state.
using System;

namespace EPiServer.Events.ChangeNotification.Implementation
{
    public class ChangeNotificationManager : IChangeNotificationManager
    {
        public ChangeNotificationManager(IChangeNotificationQueueFactory queueFactory)
        {
            QueueFactory = queueFactory;
        }

        /// <summary>Gets the factory of the queues.</summary>
        public IChangeNotificationQueueFactory QueueFactory { get; }

        /// <summary>Gets whether the manager is started.</summary>
        public bool IsStarted { get; private set; }

        public void Start()
        {
            IsStarted = true;
        }

        public void Stop(TimeSpan timeout)
        {
            IsStarted = false;
        }
    }
}
