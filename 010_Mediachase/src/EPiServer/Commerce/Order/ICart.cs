namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// An order group the customer is still shopping with, before it becomes a purchase order.
    /// </summary>
    public interface ICart : IOrderGroup
    {
    }
}
