using EPiServer.Commerce.Order.Internal;

namespace EPiServer.Commerce.Bolt
{
    /// <summary>
    /// A payment made through the checkout wallet, held in memory until the order saves it.
    /// </summary>
    public class BoltPayment : InMemoryPayment
    {
    }
}
