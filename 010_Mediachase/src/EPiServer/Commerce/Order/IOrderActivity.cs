namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// Contains order activity data.
    /// </summary>  
    public interface IOrderActivity : IOrderNote
    {
        /// <summary>
        /// Gets or sets the event type.
        /// </summary>
        /// <value>The event type.</value>
        OrderActivityEvent EventType { get; set; }

        /// <summary>
        /// Gets or sets the channel where order is created.
        /// </summary>
        /// <value>The channel.</value>
        string Channel { get; set; }
    }
}
