using System;
using EPiServer.Commerce.Storage;
using Mediachase.Commerce.Orders;

namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// An order group that recurs on a cycle. CycleMode and CycleLength set the period,
    /// MaxCyclesCount caps the count of cycles, and CompletedCyclesCount records how many have run.
    /// For example, a plan with CycleLength 2, MaxCyclesCount 6 and CompletedCyclesCount 4 has two
    /// cycles left.
    /// </summary>
    public interface IPaymentPlan : IOrderGroup
    {
        /// <summary>
        /// Gets or sets The PaymentPlan's cycle.
        /// </summary>
        /// <value>The cycle mode.</value>
        PaymentPlanCycle CycleMode { get; set; }

        /// <summary>
        /// Gets or sets the length of the cycle.
        /// </summary>
        /// <value>The length of the cycle.</value>
        int CycleLength { get; set; }

        /// <summary>
        /// Gets or sets the max cycles count.
        /// </summary>
        /// <value>The max cycles count.</value>
        int MaxCyclesCount { get; set; }

        /// <summary>
        /// Gets or sets the completed cycles count.
        /// </summary>
        /// <value>The completed cycles count.</value>
        int CompletedCyclesCount { get; set; }

        /// <summary>
        /// Gets or sets the start date.
        /// </summary>
        /// <value>The start date.</value>
        DateTime StartDate { get; set; }

        /// <summary>
        /// Gets or sets the end date.
        /// </summary>
        /// <value>The end date.</value>
        DateTime? EndDate { get; set; }

        /// <summary>
        /// Gets or sets the last transaction date.
        /// </summary>
        /// <value>The last process date.</value>
        DateTime? LastTransactionDate { get; set; }

        /// <summary>
        /// Gets or sets the is active.
        /// </summary>
        /// <value>The is active.</value>
        bool IsActive { get; set; }
    }
}
