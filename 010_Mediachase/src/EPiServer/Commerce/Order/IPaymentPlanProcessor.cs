namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// Handles the cycles of a payment plan. The plan is not saved.
    /// </summary>
    public interface IPaymentPlanProcessor
    {
        /// <summary>
        /// Cancels the payment plan, so no further cycle is made from it.
        /// </summary>
        void CancelPaymentPlan(IPaymentPlan paymentPlan);
    }
}
