using Mediachase.Commerce.Orders;
using EPiServer.Commerce.Storage;

namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// Represents an order form for return and exchange order.
    /// </summary>
    public interface IReturnOrderForm : IOrderForm
    {
        /// <summary>
        /// Gets the reference for the original <see cref="IOrderForm"/> from purchase order.
        /// </summary>
        /// <value>The original order form id.</value>
        int? OriginalOrderFormId { get; }

        /// <summary>
        /// Gets or sets the id of exchange order form.
        /// </summary>
        /// <value>The exchange order form.</value>
        int? ExchangeOrderGroupId { get; set; }

        /// <summary>
        /// Gets the return authorization code.
        /// </summary>
        /// <value>The return authorization code.</value>
        string ReturnAuthCode { get; }

        /// <summary>
        /// Gets the return merchandise authorization.
        /// </summary>
        /// <value>The return merchandise authorization.</value>
        string RMANumber { get; }

        /// <summary>
        /// Gets the type of the return.
        /// </summary>
        /// <value>The type of the return.</value>
        string ReturnType { get; }

        /// <summary>
        /// Gets or sets the return comment.
        /// </summary>
        /// <value>The return comment.</value>
        string ReturnComment { get; set; }

        /// <summary>
        /// Gets or sets the status of return order form.
        /// </summary>
        /// <value>The status.</value>
        ReturnFormStatus Status { get; set; }
    }
}
