using System;
using System.Collections.Generic;

namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// Loads, creates, saves and deletes order groups: carts, purchase orders and payment plans.
    /// </summary>
    public interface IOrderRepository
    {
        /// <summary>
        /// Loads the order group with the given id, or null when there is none of type <typeparamref name="TOrderGroup"/>.
        /// </summary>
        TOrderGroup Load<TOrderGroup>(int orderGroupId) where TOrderGroup : class, IOrderGroup;

        /// <summary>
        /// Loads the customer's order groups of type <typeparamref name="TOrderGroup"/> with the given name;
        /// a null name gives them all.
        /// </summary>
        IEnumerable<TOrderGroup> Load<TOrderGroup>(Guid customerId, string name) where TOrderGroup : class, IOrderGroup;

        /// <summary>
        /// Creates a new, unsaved order group for the customer.
        /// </summary>
        TOrderGroup Create<TOrderGroup>(Guid customerId, string name) where TOrderGroup : class, IOrderGroup;

        /// <summary>
        /// Saves the order group.
        /// </summary>
        /// <returns>The reference of the saved order group.</returns>
        OrderReference Save(IOrderGroup order);

        /// <summary>
        /// Saves a copy of the order group as a purchase order.
        /// </summary>
        /// <returns>The reference of the new purchase order.</returns>
        OrderReference SaveAsPurchaseOrder(IOrderGroup cart);

        /// <summary>
        /// Saves a copy of the order group as a payment plan.
        /// </summary>
        /// <returns>The reference of the new payment plan.</returns>
        OrderReference SaveAsPaymentPlan(IOrderGroup cart);

        /// <summary>
        /// Deletes the order group.
        /// </summary>
        void Delete(OrderReference orderLink);
    }
}
