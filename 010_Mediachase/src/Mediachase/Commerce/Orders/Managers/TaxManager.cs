using System;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Storage;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Orders.Managers
{
    /// <summary>
    /// Reads and saves the taxes, with their names by language and their rates by jurisdiction group.
    /// </summary>
    public static class TaxManager
    {
        private static readonly string[] TaxTables = { "Tax", "TaxLanguage", "TaxValue" };
        private static Injected<OrderOptions> _orderOptions;

        /// <summary>
        /// Gets the tax with the id.
        /// </summary>
        /// <param name="taxId">The tax id.</param>
        public static TaxDto GetTax(int taxId)
        {
            return OrderCache.ReadThrough(OrderCache.CreateCacheKey("tax", taxId.ToString()), null, _orderOptions.Service.Cache.TaxCacheExpiration, delegate
            {
                var command = OrderDataHelper.CreateConfigDataCommand();
                command.CommandText = "[calretec_Tax_TaxId]";
                command.Parameters = new DataParameters();
                command.Parameters.Add(new DataParameter("TaxId", taxId, DataParameterType.Int));
                command.DataSet = new TaxDto();
                command.TableMapping = DataHelper.MapTables(TaxTables);
                return (TaxDto)DataService.LoadDataSet(command).DataSet;
            });
        }

        /// <summary>
        /// Saves the added, changed and deleted rows of the taxes, and clears the cached ones.
        /// </summary>
        /// <param name="dto">The taxes.</param>
        public static void SaveTax(TaxDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            using (var scope = new TransactionScope())
            {
                DataHelper.SaveDataSetSimple(OrderDataHelper.CreateConfigDataCommand(), dto, TaxTables);
                scope.Complete();
            }
            OrderCache.Clear();
        }
    }
}
