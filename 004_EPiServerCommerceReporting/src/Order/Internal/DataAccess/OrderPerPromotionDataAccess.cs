using EPiServer.ServiceLocation;
using Mediachase.Commerce.Orders;
using Mediachase.Data.Provider;
using System.Collections.Generic;
using System.Data;

namespace EPiServer.Commerce.Reporting.Order.Internal.DataAccess
{
    /// <summary>
    /// Provide data access to the number of order per promotion data
    /// </summary>
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Singleton)]
    public class OrderPerPromotionDataAccess
    {
        private readonly int _orderPerPromotionReportDataTimeout;

        public OrderPerPromotionDataAccess(ReportingOptions reportingOptions)
        {
            _orderPerPromotionReportDataTimeout = reportingOptions.OrderPerPromotionReportDataTimeout;
        }

        /// <summary>
        /// Upsert the report data of the given promotions using a stored procedure
        /// </summary>
        public void UpdateReportData(IEnumerable<System.Guid> promotionGuids, System.Guid campaignGuid)
        {
            var cmd = OrderDataHelper.CreateTranDataCommand();
            cmd.CommandText = "OrderPerPromotionReportData_Upsert";
            // The promotion list is sent as a single table-valued parameter; an empty list sends
            // an empty table rather than omitting the parameter.
            cmd.Parameters.Add(new DataParameter("PromotionGuids", CreatePromotionGuidTable(promotionGuids)));
            cmd.Parameters.Add(new DataParameter("CampaignGuid", campaignGuid));
            // The timeout comes from options because the upsert can run longer than the default
            // command timeout.
            cmd.CommandTimeout = _orderPerPromotionReportDataTimeout;
            DataService.Run(cmd);
        }

        /// <summary>
        /// Composer datatable of promotion guid
        /// </summary>
        /// <returns>datatable of promotion guid</returns>
        private DataTable CreatePromotionGuidTable(IEnumerable<System.Guid> promotionGuids)
        {
            var table = new DataTable();
            // Only the column order matters here: rows are filled by index 0, so this column must
            // remain first.
            table.Columns.Add("PromotionGuid", typeof(System.Guid));
            foreach (var promotionGuid in promotionGuids)
            {
                var row = table.NewRow();
                row[0] = promotionGuid;
                table.Rows.Add(row);
            }

            return table;
        }
    }
}
