/*
 * Stores and reads promotion-information rows for one order group through named stored procedures.
 * Each public method gets its command from GetDataCommand, which carries only the order group id.
 * Save adds a table built by CreatePromotionInformationDataTable and runs it. Load turns each
 * reader row into a PromotionInformation. Delete runs its command with no other parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog.Data;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Orders
{
    [ServiceConfiguration]
    public class PromotionInformationRepository
    {
        /// <summary>
        /// All items go to the database in one call as a single table parameter, so an empty
        /// sequence still runs the procedure with zero rows.
        /// </summary>
        public void Save(IEnumerable<PromotionInformation> promotionInformations, int orderGroupId)
        {
            var dc = GetDataCommand("PromotionsInformationSave", orderGroupId);
            var dt = CreatePromotionInformationDataTable(promotionInformations);

            dc.Parameters.Add(new DataParameter(@"PromotionsInformation", dt));

            DataService.Run(dc);
        }

        public IEnumerable<PromotionInformation> Load(IOrderGroup orderGroup)
        {
            var promotionsInformation = new List<PromotionInformation>();
            // A missing group or order link returns an empty list without touching the database.
            if (orderGroup == null || orderGroup.OrderLink == null)
            {
                return promotionsInformation;
            }
            var dc = GetDataCommand("PromotionsInformationList", orderGroup.OrderLink.OrderGroupId);
            var ds = DataService.LoadReader(dc);
            using (var dr = ds.DataReader)
            {
                while (dr.Read())
                {
                    // The id constructor keeps the stored id, so a later Save can send it back.
                    // IsActive comes from the column rather than the constructor.
                    var promotionInformation = new PromotionInformation(Convert.ToInt32(dr["PromotionInformationId"]))
                    {
                        ContentLink = new EPiServer.Core.ContentReference(dr["ContentReference"].ToString()),
                        SavedAmount = Convert.ToDecimal(dr["SavedAmount"]),
                        Description = dr["Description"].ToString(),
                        IsActive = Convert.ToBoolean(dr["IsActive"])
                    };
                    promotionsInformation.Add(promotionInformation);
                }
            }

            return promotionsInformation;
        }

        public void Delete(int orderGroupId)
        {
            var dc = GetDataCommand("PromotionsInformationDelete", orderGroupId);

            DataService.Run(dc);
        }

        private static DataCommand GetDataCommand(string storeProcedureName, int orderGroupId)
        {
            var dc = CatalogDataHelper.CreateDataCommand();
            dc.CommandText = storeProcedureName;

            // This replaces whatever parameters the helper created, leaving OrderGroupId as the
            // only one until a caller adds more.
            dc.Parameters = new DataParameters { new DataParameter("OrderGroupId", orderGroupId, DataParameterType.Int) };

            return dc;
        }

        private static DataTable CreatePromotionInformationDataTable(IEnumerable<PromotionInformation> promotionsInformation)
        {
            var dataTable = new DataTable();

            dataTable.Columns.Add("PromotionInformationId", typeof(Int32));
            dataTable.Columns.Add("ContentReference", typeof(String));
            dataTable.Columns.Add("SavedAmount", typeof(Decimal));
            dataTable.Columns.Add("Description", typeof(String));
            dataTable.Columns.Add("IsActive", typeof(Boolean));

            foreach (var promotionInformation in promotionsInformation)
            {
                DataRow dataRow = dataTable.NewRow();
                // Items made with the parameterless constructor, including clones, have no id, so
                // their column stays DBNull.
                if (promotionInformation.PromotionInformationId.HasValue)
                {
                    dataRow["PromotionInformationId"] = promotionInformation.PromotionInformationId;
                }
                // Each item needs a non-null ContentLink, since its string form is stored and
                // parsed back by Load.
                dataRow["ContentReference"] = promotionInformation.ContentLink.ToString();
                dataRow["SavedAmount"] = promotionInformation.SavedAmount;
                dataRow["Description"] = promotionInformation.Description;
                dataRow["IsActive"] = promotionInformation.IsActive;
                dataTable.Rows.Add(dataRow);
            }

            return dataTable;
        }
    }
}
