using System;
using System.Collections.Generic;
using System.Reflection;
using Mediachase.Commerce.Extensions;
using Mediachase.Commerce.Inventory;
using Mediachase.Commerce.Orders;

namespace Mediachase.Commerce.Engine
{
    /// <summary>
    /// An abstract class that provides all the steps and logic for a workflow such as a checkout flow.
    /// Not used in the current version of Mediachase.Commerce. Kept for compatibility.
    /// </summary>
    [Obsolete("This class is no longer used. Will be removed in the next major version.")]
    public abstract class ActivityFlow
    {
        /// <summary>
        /// Construct this activity, chain many activities with input/output data and return the last activity of the chain.
        /// </summary>
        /// <param name="activityFlow">The activity flow instance.</param>
        /// <returns>The last of activity chains.</returns>
        public abstract ActivityFlowRunner Configure(ActivityFlowRunner activityFlow);

        /// <summary>
        /// Context for the pickup order
        /// </summary>
        [ActivityFlowContextProperty]
        public virtual Dictionary<int, IWarehouse> PickupWarehouseInShipment { get; set; }

        /// <summary>
        /// Should ignore adjust the available quantity of an item.
        /// </summary>
        [ActivityFlowContextProperty]
        public virtual bool ShouldIgnoreAdjustInventory { get; set; }

        /// <summary>
        /// Make sure there's no double-capture issue for authorize/finalize.
        /// </summary>
        [ActivityFlowContextProperty]
        public virtual bool IsIgnoreProcessPayment
        {
            // Alias of PreventProcessPayment; both names read and write the same value.
            get => PreventProcessPayment;
            set => PreventProcessPayment = value;
        }

        /// <summary>
        /// The prevents process payment.
        /// </summary>
        [ActivityFlowContextProperty]
        public virtual bool PreventProcessPayment { get; set; }

        /// <summary>
        /// Should ignore recalculate order.
        /// </summary>
        [ActivityFlowContextProperty]
        public virtual bool ShouldIgnoreRecalculate { get; set; }

        /// <summary>
        /// Shoulds the check instore inventory.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the inventory instore should be check; otherwise <c>false</c>.
        /// </returns>
        protected virtual bool ShouldCheckInstoreInventory()
        {
            // In-store checks apply only when at least one shipment maps to a pickup warehouse.
            return PickupWarehouseInShipment != null && PickupWarehouseInShipment.Count > 0;
        }

        /// <summary>
        /// Determines whether should adjust inventory quantity or not.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if should adjust inventory quantity; otherwise, <c>false</c>.
        /// </returns>
        protected virtual bool ShouldAdjustInventory()
        {
            return !ShouldIgnoreAdjustInventory;
        }

        /// <summary>
        /// Determines whether [should process payment].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [should process payment]; otherwise, <c>false</c>.
        /// </returns>
        protected virtual bool ShouldProcessPayment()
        {
            return !PreventProcessPayment;
        }

        /// <summary>
        /// Should recalculate order.
        /// </summary>
        /// <returns><c>true</c> if should recalculate order, <c>false</c> otherwise.</returns>
        protected virtual bool ShouldRecalculateOrder()
        {
            return !ShouldIgnoreRecalculate;
        }

        /// <summary>
        /// Initializes this activity and its properties with the context.
        /// </summary>
        /// <param name="context">The context.</param>
        public virtual void Initialize(ActivityFlowContext context)
        {
            // Empty implementation. It's not meant to be abstract on purpose.
        }

        /// <summary>
        /// Creates the execution.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>A executable activity flow.</returns>
        public virtual ActivityFlowRunner CreateExecution(ActivityFlowContext context)
        {
            // Properties are registered first so Initialize sees them in the context, and the
            // inventory flag is ensured before Configure builds the steps.
            this.RegisterProperties(context);
            Initialize(context);
            EnsureIngoreAdjustInventoryParam(context);

            return Configure(new ActivityFlowRunner(context));
        }

        private void EnsureIngoreAdjustInventoryParam(ActivityFlowContext context)
        {
            // Adds a false default only when the key is absent, so a value the caller supplied is
            // kept.
            if (GetType().GetProperty("ShouldIgnoreAdjustInventory") != null && !context.Properties.ContainsKey("ShouldIgnoreAdjustInventory"))
            {
                context.Properties.Add("ShouldIgnoreAdjustInventory", false);
            }
        }
    }
}
