using System.ServiceModel;
using EPiServer.Business.Commerce.Welvoria.Objects;
using System.ServiceModel.Web;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    /// <summary>
    /// Service providing operations to get company orders.
    /// </summary>
    [ServiceContract]
    public interface ICompanyOrderService
    {
        /// <summary>
        /// Gets the orders belonging this company. <see cref="GetCompanyOrders"/> 
        /// </summary>
        /// <param name="startingRecord">The starting record.</param>
        /// <param name="recordsToRetrieve">The records to retrieve.</param>
        /// <returns>
        /// A <see cref="CompanyOrderResult"/> object.
        /// </returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        CompanyOrderResult GetCompanyOrders(int startingRecord, int recordsToRetrieve);
    }
}
