using Mediachase.Commerce.Orders.Managers;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// What may be done with a return form in its status, as <see cref="ReturnFormStatusManager"/> reads it.
    /// </summary>
    public static class ReturnFormExtensions
    {
        /// <summary>
        /// The returned items have not been received yet.
        /// </summary>
        public static bool IsAwaitingStockReturn(this OrderForm returnForm)
        {
            return ReturnFormStatusManager.GetReturnFormStatus(returnForm) == ReturnFormStatus.AwaitingStockReturn;
        }

        /// <summary>
        /// The returned items are received and the return waits to be completed.
        /// </summary>
        public static bool IsAwaitingCompletion(this OrderForm returnForm)
        {
            return ReturnFormStatusManager.GetReturnFormStatus(returnForm) == ReturnFormStatus.AwaitingCompletion;
        }

        /// <summary>
        /// A return that is neither complete nor cancelled can be cancelled.
        /// </summary>
        public static bool IsCancellable(this OrderForm returnForm)
        {
            return returnForm.IsAwaitingStockReturn() || returnForm.IsAwaitingCompletion();
        }

        /// <summary>
        /// The lines of a return can be changed until its items are received.
        /// </summary>
        public static bool IsEditable(this OrderForm returnForm)
        {
            return returnForm.IsAwaitingStockReturn();
        }

        /// <summary>
        /// An open return without an exchange order can get one.
        /// </summary>
        public static bool CanCreateExchangeOrder(this OrderForm returnForm)
        {
            return returnForm.IsCancellable() && ReturnExchangeManager.GetExchangeOrderForReturnForm(returnForm) == null;
        }

        /// <summary>
        /// The returned items are received and the return waits to be completed.
        /// </summary>
        public static bool IsAwaitingCompletion(this EPiServer.Commerce.Order.IReturnOrderForm returnForm)
        {
            return returnForm.Status == ReturnFormStatus.AwaitingCompletion;
        }
    }
}
