using System;
using System.Collections.Generic;
using EPiServer.Commerce.Storage;

namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// Represents an order group for purchase order.
    /// </summary>
    public interface IPurchaseOrder : IOrderGroup
    {
        /// <summary>
        /// Gets or sets the order number.
        /// </summary>
        /// <value>The order number.</value>
        string OrderNumber { get; set; }

        /// <summary>
        /// Gets or sets the expiration date.
        /// </summary>
        /// <value>The expiration date.</value>
        DateTime? ExpirationDate { get; set; }

        /// <summary>
        /// Gets the return and exchange order forms.
        /// </summary>
        /// <value>The return and exchange order forms.</value>
        ICollection<IReturnOrderForm> ReturnForms { get; }
    }
}
