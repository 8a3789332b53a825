using Mediachase.Commerce.Orders.Managers;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// The part of <see cref="Cart"/> that turns it into a purchase order; kept apart so the cart builds before the purchase order does.
    /// </summary>
    public partial class Cart
    {
        /// <summary>
        /// Makes a purchase order of the cart and saves it in one transaction with the deletion of the cart.
        /// </summary>
        /// <returns>The saved purchase order.</returns>
        public PurchaseOrder SaveAsPurchaseOrder()
        {
            PurchaseOrder purchaseOrder = PurchaseOrderManager.GetNewPurchaseOrderFromCart(this);
            using (TransactionScope scope = new TransactionScope())
            {
                purchaseOrder.AcceptChanges();
                Delete();
                AcceptChanges();
                scope.Complete();
            }
            return purchaseOrder;
        }
    }
}
