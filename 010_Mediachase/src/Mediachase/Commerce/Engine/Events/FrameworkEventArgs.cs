namespace Mediachase.Commerce.Engine.Events;

using System;

/// <summary>
/// Arguments passed to event handlers
/// </summary>
public class FrameworkEventArgs : EventArgs
{
    /// <summary>
    /// Gets the event name.
    /// </summary>
    /// <value>The event name.</value>
    public string EventName { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="FrameworkEventArgs"/> class.
    /// </summary>
    public FrameworkEventArgs(string eventName)
    {
        // Stored as given, including null.
        EventName = eventName;
    }
}
