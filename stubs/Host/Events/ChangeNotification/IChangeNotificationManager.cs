// Stands in for the CMS host framework: the service that processes queued change notifications.
using System;

namespace EPiServer.Events.ChangeNotification
{
    public interface IChangeNotificationManager
    {
        /// <summary>Starts processing.</summary>
        void Start();

        /// <summary>Stops processing, waiting at most <paramref name="timeout"/>.</summary>
        void Stop(TimeSpan timeout);
    }
}
