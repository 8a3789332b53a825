using System;
using System.Data;
using System.Runtime.Serialization;
using EPiServer.Commerce.Order;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// A payment plan: an order group that is placed again every cycle, from its start until it ends or has run
    /// its number of cycles.
    /// </summary>
    [Serializable]
    public class PaymentPlan : OrderGroup, IPaymentPlan
    {
        private const string CycleModeField = "CycleMode";
        private const string CycleLengthField = "CycleLength";
        private const string MaxCyclesCountField = "MaxCyclesCount";
        private const string CompletedCyclesCountField = "CompletedCyclesCount";
        private const string StartDateField = "StartDate";
        private const string EndDateField = "EndDate";
        private const string LastTransactionDateField = "LastTransactionDate";
        private const string IsActiveField = "IsActive";

        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentPlan"/> class for the customer.
        /// </summary>
        /// <param name="customerId">The customer id.</param>
        public PaymentPlan(Guid customerId) : base(customerId, OrderContext.Current.PaymentPlanMetaClass)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentPlan"/> class, to be loaded or filled in.
        /// </summary>
        protected PaymentPlan() : base(OrderContext.Current.PaymentPlanMetaClass, (Func<string, object>)null)
        {
        }

        /// <summary>
        /// Loads a payment plan from a data reader row.
        /// </summary>
        public PaymentPlan(IDataReader reader) : base(OrderContext.Current.PaymentPlanMetaClass, reader)
        {
        }

        protected PaymentPlan(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Gets or sets the unit of a cycle.
        /// </summary>
        public PaymentPlanCycle CycleMode
        {
            get { return (PaymentPlanCycle)GetInt(CycleModeField); }
            set { this[CycleModeField] = (int)value; }
        }

        /// <summary>
        /// Gets or sets the length of a cycle in units of the cycle mode.
        /// </summary>
        public int CycleLength
        {
            get { return GetInt(CycleLengthField); }
            set { this[CycleLengthField] = value; }
        }

        /// <summary>
        /// Gets or sets the number of cycles to run, 0 for no limit.
        /// </summary>
        public int MaxCyclesCount
        {
            get { return GetInt(MaxCyclesCountField); }
            set { this[MaxCyclesCountField] = value; }
        }

        /// <summary>
        /// Gets or sets the number of cycles run.
        /// </summary>
        public int CompletedCyclesCount
        {
            get { return GetInt(CompletedCyclesCountField); }
            set { this[CompletedCyclesCountField] = value; }
        }

        /// <summary>
        /// Gets or sets the start date.
        /// </summary>
        public DateTime StartDate
        {
            get { return GetDateTime(StartDateField); }
            set { this[StartDateField] = value; }
        }

        /// <summary>
        /// Gets or sets the end date, or null.
        /// </summary>
        public DateTime? EndDate
        {
            get { return GetNullableDateTime(EndDateField); }
            set { this[EndDateField] = value; }
        }

        /// <summary>
        /// Gets or sets the date of the last transaction, or null.
        /// </summary>
        public DateTime? LastTransactionDate
        {
            get { return GetNullableDateTime(LastTransactionDateField); }
            set { this[LastTransactionDateField] = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the plan is active.
        /// </summary>
        public bool IsActive
        {
            get { return GetBool(IsActiveField); }
            set { this[IsActiveField] = value; }
        }

        /// <summary>
        /// Makes a purchase order of the plan through the order repository and saves it; the plan stays as it is.
        /// </summary>
        /// <returns>The saved purchase order, which points back to the plan.</returns>
        public PurchaseOrder SaveAsPurchaseOrder()
        {
            var orderLink = EPiServer.ServiceLocation.ServiceLocator.Current.GetInstance<IOrderRepository>().SaveAsPurchaseOrder(this);
            return OrderContext.Current.Get<PurchaseOrder>(orderLink.OrderGroupId);
        }
    }
}
