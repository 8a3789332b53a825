/*
 * Returns no extra values for a line item of an order group; the method is virtual so a subclass
 * can supply some.
 */
using EPiServer.ServiceLocation;

namespace EPiServer.Commerce.Reporting.Order
{
    [ServiceConfiguration(ServiceType = typeof(ReportingAdditionalDataHandler), Lifecycle = ServiceInstanceScope.Transient)]
    public class ReportingAdditionalDataHandler
    {
        public virtual IEnumerable<string> GetAdditionalData(int lineItemId, int orderGroupId)
        {
            return Enumerable.Empty<string>();
        }
    }
}
