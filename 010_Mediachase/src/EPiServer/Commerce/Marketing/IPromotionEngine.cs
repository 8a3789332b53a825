using EPiServer.Commerce.Order;

namespace EPiServer.Commerce.Marketing
{
    /// <summary>
    /// Works out the discounts of an order group and writes them onto its line items and shipments.
    /// </summary>
    public interface IPromotionEngine
    {
        /// <summary>
        /// Applies the order group's promotions to it afresh.
        /// </summary>
        void Run(IOrderGroup orderGroup, PromotionEngineSettings settings);
    }
}
