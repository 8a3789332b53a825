using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Mediachase.Commerce.Catalog.Dto;
using InternalDataHelper = Mediachase.Commerce.Catalog.Internal.CatalogDataHelper;
using Mediachase.Commerce.Storage;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Catalog.Data
{
    /// <summary>
    /// Reads the codes and ids of catalog entries and saves the merchants of a
    /// <see cref="CatalogEntryDto"/>.
    /// </summary>
    public class CatalogEntryAdmin
    {
        /// <summary>
        /// Gets the data set the admin works on.
        /// </summary>
        public CatalogEntryDto CurrentDto { get; } = new CatalogEntryDto();

        /// <summary>
        /// Saves the added, changed and deleted merchants of <see cref="CurrentDto"/>.
        /// </summary>
        public void SaveMerchants()
        {
            using (var scope = new TransactionScope())
            {
                DataHelper.SaveDataSetSimple(InternalDataHelper.CreateDataCommand(), CurrentDto, "Merchant");
                scope.Complete();
            }
        }

        /// <summary>
        /// Gets the ids of the entries with the given codes; unknown codes are left out.
        /// </summary>
        internal static IDictionary<string, int> GetEntryIdsByCodes(IEnumerable<string> codes)
        {
            return ReadPairs("calretec_CatalogEntry_GetIdsByCodes", InternalDataHelper.CreateCatalogCodeIdTable(codes.Select(code => new CatalogCodeId(code))),
                reader => reader.GetString(1), reader => reader.GetInt32(0), StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Gets the codes of the entries with the given ids; unknown ids are left out.
        /// </summary>
        internal static IDictionary<int, string> GetCodesByEntryIds(IEnumerable<int> ids)
        {
            return ReadPairs("calretec_CatalogEntry_GetCodesByIds", InternalDataHelper.CreateCatalogCodeIdTable(ids.Select(id => new CatalogCodeId(id))),
                reader => reader.GetInt32(0), reader => reader.GetString(1), EqualityComparer<int>.Default);
        }

        /// <summary>
        /// Gets the codes of the entries with the given content guids; unknown guids are left out.
        /// </summary>
        internal static IDictionary<Guid, string> GetCodesByEntryGuids(IEnumerable<Guid> guids)
        {
            return ReadPairs("calretec_CatalogEntry_GetCodesByContentGuids", InternalDataHelper.CreateCatalogContentGuidIdTable(guids),
                reader => reader.GetGuid(0), reader => reader.GetString(1), EqualityComparer<Guid>.Default);
        }

        /// <summary>
        /// Runs a procedure that takes a table of keys and returns one key and value per row.
        /// </summary>
        internal static IDictionary<TKey, TValue> ReadPairs<TKey, TValue>(string storedProcedure, DataTable keys, Func<IDataReader, TKey> readKey, Func<IDataReader, TValue> readValue, IEqualityComparer<TKey> comparer)
        {
            var result = new Dictionary<TKey, TValue>(comparer);
            if (keys.Rows.Count == 0)
            {
                return result;
            }

            var command = InternalDataHelper.CreateDataCommand();
            command.CommandType = CommandType.StoredProcedure;
            command.CommandText = storedProcedure;
            command.Parameters.Add(new DataParameter("Keys", keys));

            using (var reader = DataService.LoadReader(command).DataReader)
            {
                while (reader.Read())
                {
                    result[readKey(reader)] = readValue(reader);
                }
            }

            return result;
        }
    }
}
