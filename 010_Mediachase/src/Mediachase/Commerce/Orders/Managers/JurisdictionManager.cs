using System;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Storage;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Orders.Managers
{
    /// <summary>
    /// Reads and saves the jurisdictions that taxes and shipping are set for, and their groups.
    /// </summary>
    public static class JurisdictionManager
    {
        /// <summary>
        /// What a jurisdiction is used for. Each kind may be given by either of its two names.
        /// </summary>
        public enum JurisdictionType
        {
            /// <summary>Taxes.</summary>
            Tax = 1,
            /// <summary>Shipping.</summary>
            Shipping = 2,
            /// <summary>Taxes (the other name).</summary>
            TaxJurisdiction = Tax,
            /// <summary>Shipping (the other name).</summary>
            ShippingJurisdiction = Shipping
        }

        private static readonly string[] JurisdictionTables = { "Jurisdiction", "JurisdictionGroup" };
        private static Injected<OrderOptions> _orderOptions;

        /// <summary>
        /// Gets the jurisdiction with the id.
        /// </summary>
        /// <param name="jurisdictionId">The jurisdiction id.</param>
        public static JurisdictionDto GetJurisdiction(int jurisdictionId)
        {
            return Load(OrderCache.CreateCacheKey("jurisdiction", jurisdictionId.ToString()), "[calretec_Jurisdiction_JurisdictionId]",
                new DataParameter("JurisdictionId", jurisdictionId, DataParameterType.Int));
        }

        /// <summary>
        /// Gets the jurisdiction group with the id, with its jurisdictions.
        /// </summary>
        /// <param name="jurisdictionGroupId">The jurisdiction group id.</param>
        public static JurisdictionDto GetJurisdictionGroup(int jurisdictionGroupId)
        {
            return Load(OrderCache.CreateCacheKey("jurisdiction-group", jurisdictionGroupId.ToString()), "[calretec_JurisdictionGroup_JurisdictionGroupId]",
                new DataParameter("JurisdictionGroupId", jurisdictionGroupId, DataParameterType.Int));
        }

        /// <summary>
        /// Saves the added, changed and deleted jurisdictions and groups, and clears the cached ones.
        /// </summary>
        /// <param name="dto">The jurisdictions.</param>
        public static void SaveJurisdiction(JurisdictionDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            using (var scope = new TransactionScope())
            {
                DataHelper.SaveDataSetSimple(OrderDataHelper.CreateConfigDataCommand(), dto, JurisdictionTables);
                scope.Complete();
            }
            OrderCache.Clear();
        }

        private static JurisdictionDto Load(string cacheKey, string procedure, params DataParameter[] parameters)
        {
            return OrderCache.ReadThrough(cacheKey, null, _orderOptions.Service.Cache.JurisdictionCacheExpiration, delegate
            {
                var command = OrderDataHelper.CreateConfigDataCommand();
                command.CommandText = procedure;
                command.Parameters = new DataParameters();
                foreach (var parameter in parameters)
                {
                    command.Parameters.Add(parameter);
                }
                command.DataSet = new JurisdictionDto();
                command.TableMapping = DataHelper.MapTables(JurisdictionTables);
                return (JurisdictionDto)DataService.LoadDataSet(command).DataSet;
            });
        }
    }
}
