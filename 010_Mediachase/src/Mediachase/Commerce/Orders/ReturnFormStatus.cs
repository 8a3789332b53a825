using System;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// The states of a return form, as flags so that a status can be tested against a set of them.
    /// A return form keeps the member name as its Status text.
    /// </summary>
    [Flags]
    public enum ReturnFormStatus
    {
        /// <summary>
        /// The returned items are not received yet.
        /// </summary>
        AwaitingStockReturn = 1,

        /// <summary>
        /// The items are received and the return waits to be completed.
        /// </summary>
        AwaitingCompletion = 2,

        /// <summary>
        /// The return is completed.
        /// </summary>
        Complete = 4,

        /// <summary>
        /// The return is canceled.
        /// </summary>
        Canceled = 8
    }
}
