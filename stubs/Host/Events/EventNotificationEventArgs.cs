// Stands in for the CMS host framework: what a handler of a raised event gets.
using System;

namespace EPiServer.Events
{
    public class EventNotificationEventArgs : EventArgs
    {
        public EventNotificationEventArgs(Guid eventId, Guid raiserId, object param)
        {
            EventId = eventId;
            RaiserId = raiserId;
            Param = param;
        }

        /// <summary>Gets the id of the event raised.</summary>
        public Guid EventId { get; }

        /// <summary>Gets the id of whoever raised it.</summary>
        public Guid RaiserId { get; }

        /// <summary>Gets the data raised with it.</summary>
        public object Param { get; }
    }
}
