namespace Mediachase.Commerce.Engine.Events;

using System;

using EPiServer.Events.Clients;
using EPiServer.Logging;
using EPiServer.ServiceLocation;

using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Serialization;

/// <summary>
/// Used for raising events and for notify the local callers of the events.
/// </summary>
[ServiceConfiguration(typeof(CatalogKeyEventBroadcaster), Lifecycle = ServiceInstanceScope.Transient)]
public class CatalogKeyEventBroadcaster
{
    /// <summary>
    /// Sent as the raiser id with every broadcast, so receivers can identify messages from this
    /// broadcaster.
    /// </summary>
    public static readonly Guid EventRaiserId = new Guid("{40D352B7-901F-45CF-A02B-E148D09DEAF2}");

    public static readonly Guid CatalogKeyEventGuid = new Guid("{A5D219F0-756B-4B09-B94F-AA6EF896AA5A}");

    private static readonly ILogger _log = LogManager.GetLogger(typeof(CatalogKeyEventBroadcaster));

    /// <summary>
    /// The cloner rebuilds plain CatalogKeyEventArgs from the name and keys, so subclass types and
    /// extra data such as inventory changes are not carried in the serialized form.
    /// </summary>
    private static readonly RemoteEventDataSerializer<CatalogKeyEventArgs, CatalogKey> RemoteEventDataSerializer =
        new RemoteEventDataSerializer<CatalogKeyEventArgs, CatalogKey>(new[] { new RemoteEventDataSerializer<CatalogKeyEventArgs,
            CatalogKey>.ItemCloner(x => x.CatalogKeys, (x, v) => new CatalogKeyEventArgs(x.Name, v)) });

    //// Price
    public event EventHandler<PriceUpdateEventArgs> PriceUpdated;

    /// <summary>
    /// Event handler for Inventory
    /// </summary>
    public event EventHandler<InventoryUpdateEventArgs> InventoryUpdated;

    /// <summary>
    /// Handles the global event
    /// </summary>
    public static event EventHandler<CatalogKeyEventArgs> CatalogMetaDataUpdated;

    /// <summary>
    /// Raises the event.
    /// </summary>
    /// <param name="e">The <see cref="CatalogKeyEventArgs"/> instance containing the event data.</param>
    public void RaiseEvent(CatalogKeyEventArgs e)
    {
        if (_log.IsDebugEnabled())
        {
            _log.Debug(e.ToString());
        }

        // Global catalog events
        CatalogMetaDataUpdated?.Invoke(typeof(CatalogKeyEventBroadcaster), e);

        // Raise Remote Event to Update Other AppDomains/Apps out in the NLB
        var evt = Event.Get(CatalogKeyEventGuid);
        var data = RemoteEventDataSerializer.Serialize(e);

        // send raw data objects, don't wrap in another object, the target serializer will carry the type info for us
        foreach (byte[] i in data)
        {
            evt.Raise(EventRaiserId, i);
        }
    }

    /// <summary>
    /// Called when [price updated].
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="args">The <see cref="PriceUpdateEventArgs"/> instance containing the event data.</param>
    public virtual void OnPriceUpdated(object source, PriceUpdateEventArgs args)
    {
        // Broadcasting comes before the instance handlers, so other servers are notified even if a
        // local PriceUpdated handler throws.
        this.RaiseEvent(args);
        PriceUpdated?.Invoke(source, args);
    }

    /// <summary>
    /// Called when [inventory updated].
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="args">The <see cref="InventoryUpdateEventArgs"/> instance containing the event data.</param>
    public virtual void OnInventoryUpdated(object source, InventoryUpdateEventArgs args)
    {
        this.RaiseEvent(args);
        InventoryUpdated?.Invoke(source, args);
    }
}
