/*
 * Fills in asset keys for imported mappings by looking up image content in the CMS database, then
 * hands the mappings on to be associated with catalog entries and nodes. DoImport reads every
 * ImageFile name with its content GUID and sets AssetKey on each mapping whose AssetName matches.
 * It then registers every mapping under its product code with MappingEntryHelper and asks that
 * helper to associate assets first with products and then with catalog nodes. UpdateAssetType runs
 * the same query the other way round, from GUID to name, and passes the result to the helper's
 * asset-type updates. Both reads share one query routine and differ only in the callback that
 * fills the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Mediachase.Data.Provider;
using Microsoft.Data.SqlClient;
using Mediachase.Commerce.Shared;

namespace Mediachase.Commerce.Assets.Import
{
    public class CmsContentMapping : ImportBase
    {
        private readonly IConnectionStringHandler _connectionHandler;

        public CmsContentMapping(IConnectionStringHandler connectionHandler)
            : base(string.Empty)
        {
            _connectionHandler = connectionHandler;
        }

        public override void DoImport(IEnumerable<AssetMapping> entries)
        {
            // Without a messenger from the caller, progress text goes to the console.
            var progressMessenger = new ConsoleProgressMessenger();
            DoImport(entries, progressMessenger);
        }

        public void DoImport(IEnumerable<AssetMapping> entries, IProgressMessenger progressMessenger)
        {
            progressMessenger.AddProgressMessageText("Getting content infomation... ", false, 0);
            var contentAssetMap = GetContentAssetList();

            progressMessenger.AddProgressMessageText("Mapping content with entry... ", false, 0);
            // Matching is on the exact, case-sensitive name; a mapping with no matching content
            // keeps its AssetKey unchanged.
            foreach (var entry in entries)
            {
                string key;
                if (contentAssetMap.TryGetValue(entry.AssetName, out key))
                    entry.AssetKey = key;
            }

            progressMessenger.AddProgressMessageText("Association asset with entry... ", false, 0);
            // entries is enumerated a second time here, so the keys set above carry over only if
            // the sequence yields the same objects each time, as a list does.
            foreach (var entry in entries)
                MappingEntryHelper.AddMapping(entry.ProductCode, entry);


            MappingEntryHelper.AssociateAssetsWithProduct(progressMessenger);

            MappingEntryHelper.AssociateAssetsWithCatalogNode(progressMessenger);
        }

        public void UpdateAssetType(IProgressMessenger progressMessenger)
        {
            var assetMappings = GetAssetMappings();
            MappingEntryHelper.UpdateAssetTypeForEntries(progressMessenger, assetMappings);
            MappingEntryHelper.UpdateAssetTypeForNodes(progressMessenger, assetMappings);
        }

        private Dictionary<string, string> GetContentAssetList()
        {
            var data = new Dictionary<string, string>();
            Action<Dictionary<string, string>, SqlDataReader> action = (dic, reader) =>
            {
                // When two images share a name, the row read last wins, because the indexer
                // overwrites the earlier value.
                dic[reader["Name"].ToString()] = reader["ContentGUID"].ToString();
            };
            GetAssetMappings(data, action);

            return data;
        }

        private Dictionary<string, string> GetAssetMappings()
        {
            var data = new Dictionary<string, string>();

            Action<Dictionary<string, string>, SqlDataReader> action = (dic, reader) =>
            {
                // The reverse map, keyed by content GUID and giving the name.
                dic[reader["ContentGUID"].ToString()] = reader["Name"].ToString();
            };
            GetAssetMappings(data, action);

            return data;
        }

        private void GetAssetMappings(Dictionary<string, string> assetMappings, System.Action<Dictionary<string, string>, SqlDataReader> action)
        {
            var connectionString = _connectionHandler.Cms.ConnectionString;
            // The inner joins let through only content whose content type is named ImageFile.
            var sqlString = "select w.Name as [Name],c.ContentGUID as [ContentGUID] from dbo.tblWorkContent w "
                + "join  dbo.tblContent c on w.fkContentID=c.pkID "
                + "join dbo.tblContentType t on c.fkContentTypeID = t.pkID "
                + "AND t.Name = 'ImageFile'";

            using (var scope = new TransactionScope())
            {
                using (var cmd = new SqlCommand { CommandText = sqlString, CommandType = CommandType.Text })
                {
                    // The connection is disposed in the finally block only when OpenConnection
                    // returned true.
                    bool fOpened = TransactionScope.OpenConnection(cmd, connectionString, () => new SqlConnection());

                    try
                    {
                        using (SqlDataReader dataReader = cmd.ExecuteReader())
                        {
                            while (dataReader.Read())
                            {
                                action(assetMappings, dataReader);
                            }
                        }

                        // Complete is reached only after every row has been read; an exception
                        // while reading skips it.
                        scope.Complete();
                    }
                    finally
                    {
                        if (fOpened)
                            cmd.Connection.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Writes only the message text; the error flag and the percent are ignored.
        /// </summary>
        private class ConsoleProgressMessenger : IProgressMessenger
        {
            public void AddProgressMessageText(string message, bool error, int percent)
            {
                System.Console.WriteLine(message);
            }
        }
    }
}
