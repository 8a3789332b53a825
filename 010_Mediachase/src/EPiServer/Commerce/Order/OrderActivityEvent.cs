/*
 * Order group, shipment, return, payment and promotion events, valued from 0 in declared order, so
 * inserting or reordering members changes their numbers.
 */
namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// Describe the Order Group change event
    /// </summary>
    public enum OrderActivityEvent
    {
        OrderGroupCreated,

        OrderGroupOnHold,

        OrderGroupCompleted,

        OrderGroupInProgress,

        OrderGroupCancelled,

        ShipmentAwaitingInventory,

        ShipmentCancelled,

        ShipmentPacking,

        ShipmentReleased,

        ShipmentShipped,

        ReturnCreated,

        PaymentAdded,

        CreatingRefund,

        ReturnReceiptItems,

        PromotionAddCoupon,

        PromotionManualDiscount,

        PromotionRemoveCoupon,

        /// <summary>
        /// None is declared last and so has the value 17, while the enum's default value 0 is
        /// OrderGroupCreated.
        /// </summary>
        None
    }
}
