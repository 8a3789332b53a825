/*
 * Records changed catalog entry ids for the ODP delta export as they are reported through the
 * catalog change handler base, saving each batch with one shared UTC timestamp. Recording is
 * switched off when delta export is disabled. It is also off when the ODP options lack a market
 * key or any required key or S3 setting.
 */
using Mediachase.Commerce;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Options;
using EPiServer.ServiceLocation;

namespace EPiServer.Commerce.ODP.Internal
{
    [ServiceConfiguration(typeof(CatalogItemChangeHandlerBase), Lifecycle = ServiceInstanceScope.Transient)]
    public class CatalogItemChangeForODP : CatalogItemChangeHandlerBase
    {
        private readonly CatalogEntryChangeForODPDatabase _catalogEntryChangeDatabase;
        private readonly bool _disableDeltaExport;

        public CatalogItemChangeForODP(CatalogEntryChangeForODPDatabase catalogEntryChangeDatabase, IOptions<ODPJobOptions> options)
        {
            _catalogEntryChangeDatabase = catalogEntryChangeDatabase;
            // Decided once per instance; the service is transient, so each new instance reads the
            // options again.
            _disableDeltaExport = options.Value.DisableDeltaExport || ODPJobOptionsIsInValid(options.Value);
        }

        public override void InsertChanges(IEnumerable<int> changes)
        {
			if (!_disableDeltaExport)
			{
				var now = DateTime.UtcNow;
				// Every id in one call gets the same timestamp: ids 5 and 9 both get the same
				// current UTC time. The Select is lazy and runs when the database class builds its
				// table.
				var changedModels = changes.Select(c => new CatalogEntryChangeModel { EntryId = c, Modified = now });
				_catalogEntryChangeDatabase.SaveCatalogEntryChanges(changedModels);
			}
        }

        /// <summary>
        /// Returns true when there are no market keys. It also returns true when any key has no S3
        /// options or a blank access key, endpoint URL, tracking id, S3 access key id, secret key
        /// or bucket name. Region, service URL and site id are not checked.
        /// </summary>
        private bool ODPJobOptionsIsInValid(ODPJobOptions options)
        {
            if (!options.MarketKeys.Any())
            {
                return true;
            }

            foreach (var marketKey in options.MarketKeys)
            {
                if (marketKey.S3Options == null)
                {
                    return true;
                }

                var elements = new List<string>();
                elements.Add(marketKey.AccessKey);
                elements.Add(marketKey.EndpointUrl);
                elements.Add(marketKey.TrackingId);
                elements.Add(marketKey.S3Options.AccessKeyId);
                elements.Add(marketKey.S3Options.SecretAccessKey);
                elements.Add(marketKey.S3Options.BucketName);

                foreach (var element in elements)
                {
                    if (string.IsNullOrWhiteSpace(element))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
