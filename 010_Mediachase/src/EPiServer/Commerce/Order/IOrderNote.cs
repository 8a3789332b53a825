using System;

namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// Represents the note on purchase ordre.
    /// </summary>
    public interface IOrderNote
    {
        /// <summary>
        /// Gets or sets the order note id.
        /// </summary>
        /// <value>The order note id.</value>
        int? OrderNoteId { get; set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        string Title { get; set; }

        /// <summary>
        /// Gets or sets the detail.
        /// </summary>
        /// <value>The detail.</value>
        string Detail { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        string Type { get; set; }

        /// <summary>
        /// Gets or sets the line item id.
        /// </summary>
        /// <value>The line item id.</value>
        int? LineItemId { get; set; }

        /// <summary>
        /// Gets or sets the customer id.
        /// </summary>
        /// <value>The customer id.</value>
        Guid CustomerId { get; set; }

        /// <summary>
        /// Gets or sets the created date.
        /// </summary>
        /// <value>The created date.</value>
        DateTime Created { get; set; }
    }
}
