// Stands in for the CMS host framework: a named event that is raised to the handlers in this process.
using System;
using System.Collections.Concurrent;

namespace EPiServer.Events.Clients
{
    /// <summary>
    /// There are no other servers here, so raising an event calls the handlers of this process at once.
    /// </summary>
    public class Event
    {
        private static readonly ConcurrentDictionary<Guid, Event> Events = new ConcurrentDictionary<Guid, Event>();

        private Event(Guid id)
        {
            Id = id;
        }

        /// <summary>Occurs when the event is raised.</summary>
        public event EventNotificationHandler Raised;

        /// <summary>Gets the event's id.</summary>
        public Guid Id { get; }

        /// <summary>Gets the event with <paramref name="eventId"/>, made on first use.</summary>
        public static Event Get(Guid eventId)
        {
            return Events.GetOrAdd(eventId, id => new Event(id));
        }

        /// <summary>Calls the handlers with <paramref name="raiserId"/> and <paramref name="param"/>.</summary>
        public void Raise(Guid raiserId, object param)
        {
            Raised?.Invoke(this, new EventNotificationEventArgs(Id, raiserId, param));
        }
    }
}
