using System.Collections.Generic;

namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// The outcome of processing an order: the line items that could not be handled in full, each with
    /// what was found.
    /// </summary>
    public class OrderProcessingResult
    {
        /// <summary>
        /// Gets the line items that could not be handled in full, with their issues.
        /// </summary>
        public IDictionary<ILineItem, IList<ValidationIssue>> Result { get; } = new Dictionary<ILineItem, IList<ValidationIssue>>();
    }
}
