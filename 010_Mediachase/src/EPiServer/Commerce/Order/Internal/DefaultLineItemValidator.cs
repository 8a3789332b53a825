using System;
using System.Linq;
using EPiServer.ServiceLocation;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog;

namespace EPiServer.Commerce.Order.Internal
{
    /// <summary>
    /// A line item stays while it has a code, a positive quantity and an active catalog entry of that code.
    /// </summary>
    [ServiceConfiguration(typeof(ILineItemValidator), Lifecycle = ServiceInstanceScope.Singleton)]
    public class DefaultLineItemValidator : ILineItemValidator
    {
        /// <inheritdoc />
        public bool Validate(ILineItem lineItem, MarketId marketId, Action<ILineItem, ValidationIssue> onValidationError)
        {
            if (string.IsNullOrEmpty(lineItem.Code))
            {
                onValidationError(lineItem, ValidationIssue.RemovedDueToCodeMissing);
                return false;
            }

            var entryDto = CatalogContext.Current.GetCatalogEntryDto(lineItem.Code);
            var entry = entryDto == null ? null : entryDto.CatalogEntry.FirstOrDefault();
            if (entry == null || !entry.IsActive)
            {
                onValidationError(lineItem, ValidationIssue.RemovedDueToUnavailableItem);
                return false;
            }

            if (lineItem.Quantity <= 0)
            {
                onValidationError(lineItem, ValidationIssue.RemovedDueToInvalidMaxQuantitySetting);
                return false;
            }
            return true;
        }
    }
}
