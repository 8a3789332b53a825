/*
 * Reads return reasons through the order cache and writes them back to the database. Each of the
 * three lookups builds a cache key from its argument and passes a delegate that creates a config
 * data command, sets one typed parameter and loads the rows into the ReturnReasonDictionary table
 * of a new ReturnReasonsDto. Saving writes that same table inside a transaction scope and then
 * clears the order cache, so later lookups go back to the database instead of returning DTOs
 * cached before the save.
 */
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Data.Provider;
using System;
using Microsoft.Extensions.DependencyInjection;
using Mediachase.Commerce.Storage;

namespace Mediachase.Commerce.Orders.Managers
{
    /// <summary>
    ///  class <c>ReturnReasonsManager</c> is used to obtain return reasons related data from the database
    /// </summary>
    public static class ReturnReasonsManager
    {
        /// <summary>
        /// Resolved through the service locator; its status cache expiration sets how long each of
        /// the three cached lookups is kept.
        /// </summary>
        private static Injected<OrderOptions> _orderOptions;

        /// <summary>
        /// Gets the return reasons.
        /// </summary>
        /// <param name="returnInactive">if set to <c>true</c> then return inactive return reasons.</param>
        /// <returns>Return reasons as a DTO</returns>
        public static ReturnReasonsDto GetReturnReasonsDto(bool returnInactive)
        {
            // The boolean is part of the key ("True" or "False"), so the list with inactive
            // reasons and the list without them are cached as separate entries.
            return OrderCache.ReadThrough<ReturnReasonsDto>(
                OrderCache.CreateCacheKey("order-returnreasons", returnInactive.ToString()),
                null,
                _orderOptions.Service.Cache.StatusCacheExpiration,
                delegate
                {
                    var command = OrderDataHelper.CreateConfigDataCommand();
                    command.CommandText = "[calretec_Order_ReturnReasonsDictionary]";
                    command.Parameters = new DataParameters();
                    // The flag goes to the database as a bit, so inactive reasons are filtered by
                    // the query, not in this class.
                    command.Parameters.Add(new DataParameter("ReturnInactive", returnInactive, DataParameterType.Bit));

                    command.DataSet = new ReturnReasonsDto();
                    // Maps the loaded result onto the DTO's ReturnReasonDictionary table; the save
                    // method writes back through the same table name.
                    command.TableMapping = DataHelper.MapTables(new string[] { "ReturnReasonDictionary" });
                    return (ReturnReasonsDto)DataService.LoadDataSet(command).DataSet;
                });
        }

        /// <summary>
        /// Gets the return reason by unique identifier.
        /// </summary>
        /// <param name="returnReasonId">The Return Reason Id.</param>
        /// <returns>Return Reason as DTO</returns>
        public static ReturnReasonsDto GetReturnReasonById(int returnReasonId)
        {
            // Each id gets its own cache entry, keyed by the id's string form, so for example 7
            // becomes "7".
            return OrderCache.ReadThrough<ReturnReasonsDto>(
                OrderCache.CreateCacheKey("order-returnreason-", returnReasonId.ToString()),
                null,
                _orderOptions.Service.Cache.StatusCacheExpiration,
                delegate
                {
                    var command = OrderDataHelper.CreateConfigDataCommand();
                    command.CommandText = "[calretec_Order_ReturnReasonsDictionaryId]";
                    command.Parameters = new DataParameters();
                    command.Parameters.Add(new DataParameter("ReturnReasonId", returnReasonId, DataParameterType.Int));

                    command.DataSet = new ReturnReasonsDto();
                    command.TableMapping = DataHelper.MapTables(new string[] { "ReturnReasonDictionary" });
                    return (ReturnReasonsDto)DataService.LoadDataSet(command).DataSet;
                });
        }

        /// <summary>
        /// Gets the return reason by name.
        /// </summary>
        /// <param name="returnReasonName">Name of the return reason.</param>
        /// <returns>Return Reason as DTO</returns>
        public static ReturnReasonsDto GetReturnReasonByName(string returnReasonName)
        {
            return OrderCache.ReadThrough<ReturnReasonsDto>(
                OrderCache.CreateCacheKey("order-returnreason-", returnReasonName),
                null,
                _orderOptions.Service.Cache.StatusCacheExpiration,
                delegate
                {
                    var command = OrderDataHelper.CreateConfigDataCommand();
                    command.CommandText = "[calretec_Order_ReturnReasonsDictionaryName]";
                    command.Parameters = new DataParameters();
                    // The name is sent unchanged as NVarChar and is also the unchanged suffix of
                    // the cache key.
                    command.Parameters.Add(new DataParameter("ReturnReasonName", returnReasonName, DataParameterType.NVarChar));

                    command.DataSet = new ReturnReasonsDto();
                    command.TableMapping = DataHelper.MapTables(new string[] { "ReturnReasonDictionary" });
                    return (ReturnReasonsDto)DataService.LoadDataSet(command).DataSet;
                });
        }

        /// <summary>
        /// Saves the specified return reason DTO.
        /// </summary>
        /// <param name="dto">The return reason DTO.</param>
        public static void SaveReturnReason(ReturnReasonsDto dto)
        {
            if (dto == null)
            {
                // Checked before any command is created, so a null DTO never opens a transaction.
                throw new ArgumentNullException(nameof(dto), "ReturnReasonsDto can not be null");
            }

            var command = OrderDataHelper.CreateConfigDataCommand();

            using (var t = new TransactionScope())
            {
                DataHelper.SaveDataSetSimple(command, dto, new string[] { "ReturnReasonDictionary" });
                // Reached only when the save returns without throwing.
                t.Complete();
            }

            // Runs after the scope is disposed and only when the save succeeded; without it the
            // cached lookups above would keep serving DTOs from before the save until their
            // expiration.
            OrderCache.Clear();
        }
    }
}
