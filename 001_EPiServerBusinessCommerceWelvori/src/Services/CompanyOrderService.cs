using System.ServiceModel.Activation;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Objects;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    /// <summary>
    /// The orders of the current contact's company.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class CompanyOrderService : ServiceBase, ICompanyOrderService
    {
        public CompanyOrderResult GetCompanyOrders(int startingRecord, int recordsToRetrieve)
        {
            return new CompanyOrderController().GetCompanyOrders(startingRecord, recordsToRetrieve);
        }
    }
}
