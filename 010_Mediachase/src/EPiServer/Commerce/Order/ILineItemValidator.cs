using System;
using Mediachase.Commerce;

namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// Checks that a line item can still be sold in a market.
    /// </summary>
    public interface ILineItemValidator
    {
        /// <summary>
        /// Validates the line item; each issue found is handed to <paramref name="onValidationError"/>.
        /// </summary>
        /// <returns>False when the line item can not stay in the order.</returns>
        bool Validate(ILineItem lineItem, MarketId marketId, Action<ILineItem, ValidationIssue> onValidationError);
    }
}
