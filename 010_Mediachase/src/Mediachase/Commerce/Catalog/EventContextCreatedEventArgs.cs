using System;

namespace Mediachase.Commerce.Catalog
{
    /// <summary>
    /// Provides data for the event raised when an <see cref="EventContext"/> instance has been created.
    /// </summary>
    public class EventContextCreatedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EventContextCreatedEventArgs" /> class.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <exception cref="System.ArgumentNullException">if <paramref name="instance"/> is null</exception>
        public EventContextCreatedEventArgs(EventContext instance)
        {
            // Rejecting null here lets handlers read Instance without a null check, since the
            // property is set only in this constructor.
            if (instance == null)
            {
                throw new ArgumentNullException(nameof(instance));
            }
            Instance = instance;
        }

        /// <summary>
        /// Gets the event context that was created.
        /// </summary>
        public EventContext Instance { get; }
    }
}
