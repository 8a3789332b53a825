namespace Mediachase.Commerce.Orders.Managers
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    using Mediachase.Commerce.Orders.Dto;
    using Mediachase.Commerce.Storage;
    using Mediachase.Data.Provider;

    /// <summary>
    /// Manager to keep track of pick list. It is capable to invalidate the cache after any changes made.
    /// </summary>
    public static class PickListManager
    {
        /// <summary>
        /// Static initialisers run in textual order, but const fields are compile-time values, so
        /// the prefixes declared below are already set here.
        /// </summary>
        private static readonly string DtoMasterKey    = OrderCache.CreateCacheKey(DtoCachePrefix   , "*");
        private static readonly string ShipmentsMasterKey = OrderCache.CreateCacheKey(ShipmentsCachePrefix, "*");

        private const string DtoCachePrefix = "pick-list-dto-";
        private const string ShipmentsCachePrefix = "pick-list-shipments-";
        private static EPiServer.ServiceLocation.Injected<OrderOptions> _orderOptions;

        /// <summary>
        /// Gets a dto.
        /// </summary>
        /// <returns></returns>
        public static PickListDto GetDto()
        {
            // The DTO key and the shipments key have different prefixes, so the two caches are
            // held and invalidated independently.
            string key = OrderCache.CreateCacheKey(DtoCachePrefix);
            PickListDto dto = OrderCache.Get(key) as PickListDto;

            if (dto == null)
            {
                DataCommand command = OrderDataHelper.CreateConfigDataCommand();
                command.CommandText = "[calretec_PickList]";
                command.Parameters = new DataParameters();
                // The stored procedure receives the enum name of OrderShipmentStatus.Packing, so
                // the stored status values must use that same text.
                command.Parameters.Add(new DataParameter("ShipmentPackingStatus", OrderShipmentStatus.Packing.ToString(), DataParameterType.NVarChar, 64));
                command.DataSet = new PickListDto();
                command.TableMapping = DataHelper.MapTables("PickList");

                dto = DataService.LoadDataSet(command).DataSet as PickListDto;

                // The entry depends on DtoMasterKey, so ClearDtoCache evicts it; otherwise it
                // lives for PickListCacheExpiration.
                OrderCache.Insert(key, dto, new[] { DtoMasterKey }, _orderOptions.Service.Cache.PickListCacheExpiration);
            }

            return dto;
        }

        /// <summary>
        /// Gets the pick list by id.
        /// </summary>
        /// <param name="dto">The dto.</param>
        /// <param name="pickListId">The pick list id.</param>
        /// <returns></returns>
        public static PickListDto.PickListRow GetPickListById(PickListDto dto, int pickListId)
        {
            PickListDto.PickListRow row = null;
            if (dto != null)
            {
                // SingleOrDefault throws InvalidOperationException if two rows share the id; a
                // missing id or null dto returns null.
                row = dto.PickList.SingleOrDefault(pl => pl.PickListId == pickListId);
            }

            return row;
        }

        /// <summary>
        /// Gets the picklist by warehouse.
        /// </summary>
        /// <param name="dto">The pick list dto.</param>
        /// <param name="warehouseCode">The warehouse code.</param>
        /// <param name="returnAll">If true - response will include picklists not related to specified warehouse.</param>
        /// <returns></returns>
        public static IEnumerable<PickListDto.PickListRow> GetPickListsByWarehouse(PickListDto dto, string warehouseCode, bool returnAll)
        {
            IEnumerable<PickListDto.PickListRow> result = null;
            if (dto != null)
            {
                // A null code is compared as empty, matching rows whose WarehouseCode is an empty
                // string.
                if (warehouseCode == null)
                    warehouseCode = string.Empty;
                // Deferred query: rows are filtered when enumerated, so later changes to the dto
                // are reflected. A null dto returns null, not an empty sequence.
                result = dto.PickList.Where(pl =>
                    {
                        return returnAll || pl.WarehouseCode == warehouseCode;
                    });
            }

            return result;
        }

        /// <summary>
        /// Saves the dto.
        /// </summary>
        /// <param name="dto">The dto.</param>
        public static void SaveDto(PickListDto dto)
        {
            if (dto == null)
                throw new ArgumentNullException("dto", "PickListDto can not be null");
            DataCommand command = OrderDataHelper.CreateConfigDataCommand();
            // Both caches are cleared only after the transaction completes; if saving throws, the
            // caches are left as they were.
            using (TransactionScope tran = new TransactionScope())
            {
                DataHelper.SaveDataSetSimple(command, dto, "PickList");
                tran.Complete();
            }
            ClearDtoCache();
            // Saving pick lists can change packing-shipment counts, so both caches are cleared.
            ClearPicklistCache();
        }

        /// <summary>
        /// Gets the packing shipments count for provided picking list
        /// </summary>
        /// <param name="pickListId"></param>
        /// <returns>The packing shipment count</returns>
        public static int GetPackingShipmentsCount(int pickListId)
        {
            int result = 0;
            var packingShipments = GetPackingShipments();
            // Pick lists with no packing shipments are absent from the dictionary and report 0.
            if (packingShipments.ContainsKey(pickListId))
            {
                result = packingShipments[pickListId];
            }

            return result;
        }

        /// <summary>
        /// Invalidates the DTO cache entities.
        /// </summary>
        public static void ClearDtoCache()
        {
            OrderCache.Remove(DtoMasterKey);
        }

        /// <summary>
        /// Invalidates the Picklist cache that contains Shipment entities in Packing status.
        /// </summary>
        public static void ClearPicklistCache()
        {
            OrderCache.Remove(ShipmentsMasterKey);
        }

        // Returns an int dictionary where Key: pick list id, Value: count of shipments in Packing status
        private static Dictionary<int,int> GetPackingShipments()
        {
            string key = OrderCache.CreateCacheKey(ShipmentsCachePrefix);
            Dictionary<int, int> result = OrderCache.Get(key) as Dictionary<int, int>;

            if (result == null)
            {
                result = new Dictionary<int, int>();
                DataCommand command = OrderDataHelper.CreateConfigDataCommand();
                command.CommandText = "[calretec_PickList]";
                command.Parameters = new DataParameters();
                command.Parameters.Add(new DataParameter("ShipmentPackingStatus", OrderShipmentStatus.Packing.ToString(), DataParameterType.NVarChar, 64));

                // Same procedure as GetDto, read here as a flat table; the first result table must
                // have PickListId and PackingShipments int columns.
                DataTable dt = DataService.LoadTable(command);
                foreach (DataRow dr in dt.Rows)
                {
                    // Add throws ArgumentException on a duplicate PickListId, and the casts throw
                    // if a column is DBNull.
                    result.Add((int)dr["PickListId"], (int)dr["PackingShipments"]);
                }
                OrderCache.Insert(key, result, new[] { ShipmentsMasterKey }, _orderOptions.Service.Cache.PickListCacheExpiration);
            }

            return result;
        }
    }
}
