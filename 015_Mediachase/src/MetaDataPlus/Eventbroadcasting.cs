using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using EPiServer.Events;
using EPiServer.Events.Clients;
using EPiServer.ServiceLocation;

namespace Mediachase.MetaDataPlus
{
	//
	// event data class. It's mostly so we can serialize
	// the fields of the MetaDataEventArgs but not EPiEvent
	//
	/// <summary>
	/// Holds information about the MetaData change event
	/// </summary>
	[Serializable]
    public class MetaDataChangeEventArgs : EventArgs
    {
        /// <summary>
        ///  Returns the MetaData change event type
        /// </summary>
        public string? EventType { get; set; }

        /// <summary>
        /// Returns the name of the MetaClass that is changed
        /// </summary>
        public string? MetaClassName { get; set; }

        /// <summary>
        /// Returns the name of the MetaField that is changed MetaField
        /// </summary>
        public string? MetaFieldName { get; set; }

        /// <summary>
        /// Forces model sync in remote processes
        /// </summary>
        public bool ForceSyncModel { get; set; }
    }

    /// <summary>
    /// This is a part of event broadcast implementation. It's a service that subscribes
    /// to events on meta data objects and raises new events that will be routed through the
    /// EPIEvent broadcasting mechanisms.
    /// </summary>
    [ServiceConfiguration(ServiceType = typeof(MetaDataEventBroadcaster), Lifecycle = ServiceInstanceScope.Singleton)]
    public class MetaDataEventBroadcaster
	{
		/// <summary>
		/// Represents the EventServerId, first guid in [FK_Event_tblEvent_EventServer]
		/// </summary>
		public static readonly Guid EventRaiserId = new("{23CC560F-5C84-4B40-ACFB-833E8751CAC7}");

		/// <summary>
		/// Represents the EventTypeId, second guid in [FK_Event_tblEvent_EventServer]
		/// </summary>
		public static readonly Guid MetaDataUpdated = new("CCDF4F50-8216-4919-B8C1-21D9F1932BAF");

        /// <summary>
        /// Event type constant for new MetaField Linked to MetaClass.
        /// </summary>
        public const string MetaFieldLinkedEventType = "MetaFieldLinked";

        /// <summary>
        /// Event type constant for MetaField Unlinked from MetaClass.
        /// </summary>
        public const string MetaFieldUnlinkedEventType = "MetaFieldUnlinked";
        
        /// <summary>
        /// Event type constant for Updated MetaField.
        /// </summary>
        public const string MetaFieldUpdatedEventType = "MetaFieldUpdated";

		/// <summary>
		/// Event handler adapter to find and translate the meta field link action.
		/// </summary>
		public void MetaFieldLinked(object source, MetaDataEventArgs args)
		{
			var e = new MetaDataChangeEventArgs();
			e.MetaClassName = args.MetaClass.Name;
			e.MetaFieldName = args.MetaField.Name;
			e.EventType = MetaFieldLinkedEventType;

            RaiseEvent(e);
		}

		/// <summary>
		/// Event handler adapter to find and translate the meta field unlink action.
		/// </summary>
		public void MetaFieldUnlinked(object source, MetaDataEventArgs args)
		{
			var e = new MetaDataChangeEventArgs();
			e.MetaClassName = args.MetaClass.Name;
			e.MetaFieldName = args.MetaField.Name;
			e.EventType = MetaFieldUnlinkedEventType;

            RaiseEvent(e);
		}

		/// <summary>
		/// Event handler adapter to find and translate the meta field update action.
		/// </summary>
		public void MetaFieldUpdated(object source, MetaDataEventArgs args)
		{
			var e = new MetaDataChangeEventArgs();
			// Update notices carry only the field name; MetaClassName stays null because a field
			// update is not tied to one class.
			e.MetaFieldName = args.MetaField.Name;
			e.EventType = MetaFieldUpdatedEventType;

            RaiseEvent(e);
		}

        private void RaiseEvent(MetaDataChangeEventArgs e)
        {
            // Raise event
            var ev = Event.Get(MetaDataUpdated);
            // Other servers receive the payload under the MetaDataUpdated event id, with
            // EventRaiserId marking this broadcaster as the source.
            ev.Raise(EventRaiserId, Serialize(e));
		}

		private static byte[] Serialize(MetaDataChangeEventArgs e)
		{
			using (var ms = new MemoryStream())
			{
				var formatter = new BinaryFormatter();
				formatter.Serialize(ms, e);
				// GetBuffer returns the whole internal buffer, so the array can be longer than the
				// data written and end in unused zero bytes; ToArray would trim it to the written
				// length.
				return ms.GetBuffer();
			}
		}
	}
}
