using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Inventory;
using Mediachase.Commerce.InventoryService;

namespace Mediachase.ConsoleManager.Apps.Catalog
{
	/// <summary>
	/// A service that is responsible for all catalog lookups and associations
	/// </summary>
    [Obsolete("This will be removed when we remove order management in Commerce Manager")]
	[ServiceConfiguration]
	internal class CatalogService
	{
		private readonly ICatalogSystem _catalogSystem;
		private readonly IWarehouseRepository _warehouseRepository;
        private readonly IInventoryService _inventoryService;

		/// <summary>
		/// Initializes a new instance of the <see cref="CatalogService"/> class.
		/// </summary>
		/// <param name="catalogSystem">The catalog system.</param>
		/// <param name="warehouseRepository">The warehouse repository.</param>
		/// <param name="inventoryService">The inventory service.</param>
		public CatalogService(ICatalogSystem catalogSystem, IWarehouseRepository warehouseRepository, IInventoryService inventoryService)
		{
            // Dependencies are stored as given with no null check. The two inventory services are
            // passed into every Entry this class builds.
            _catalogSystem = catalogSystem;
            _warehouseRepository = warehouseRepository;
            _inventoryService = inventoryService;
		}

		/// <summary>
		/// Gets the entry.
		/// </summary>
		/// <param name="catalogEntryId">The catalog entry id.</param>
		/// <param name="responseGroup">The response group.</param>
		/// <returns></returns>
		public Entry GetCatalogEntry(int catalogEntryId, CatalogEntryResponseGroup responseGroup)
		{
			CatalogEntryDto entryDto = _catalogSystem.GetCatalogEntryDto(catalogEntryId, responseGroup);

            Entry entry = null;
			// Returns null when no row matches the id; only the first row is used if more come
			// back.
			if (entryDto.CatalogEntry.Count > 0)
				entry = this.GetCatalogEntry(entryDto.CatalogEntry[0], responseGroup);

			return entry;
		}

		/// <summary>
		/// Gets the catalog entry by code
		/// </summary>
		/// <param name="code">The code.</param>
		/// <param name="responseGroup">The response group.</param>
		/// <returns></returns>
		public Entry GetCatalogEntry(String code, CatalogEntryResponseGroup responseGroup)
		{
			CatalogEntryDto entryDto = _catalogSystem.GetCatalogEntryDto(code, responseGroup);

            Entry entry = null;
			// Returns null when no entry has this code.
			if (entryDto.CatalogEntry.Count > 0)
				entry = this.GetCatalogEntry(entryDto.CatalogEntry[0], responseGroup);

			return entry;
		}

		/// <summary>
		/// Gets the entry.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <param name="responseGroup">The response group.</param>
		/// <returns></returns>
        public Entry GetCatalogEntry(CatalogEntryDto.CatalogEntryRow row, CatalogEntryResponseGroup responseGroup)
		{
			// Checked here because the flags below read responseGroup before the worker's own
			// check.
			if (responseGroup == null)
				throw new ArgumentNullException("responseGroup");

			// The Catalog group implies associations at every depth. Coupons or Associations alone
			// load associations only on the top entry and its direct children.
			bool loadAssociationsRecursively = responseGroup.ContainsGroup(CatalogEntryResponseGroup.ResponseGroup.Catalog);

			bool loadAssociations = loadAssociationsRecursively || responseGroup.ContainsGroup(CatalogEntryResponseGroup.ResponseGroup.Coupons) || responseGroup.ContainsGroup(CatalogEntryResponseGroup.ResponseGroup.Associations);
			// The Coupons group also turns on children as well as associations.
			bool loadChildren = responseGroup.ContainsGroup(CatalogEntryResponseGroup.ResponseGroup.Coupons) || responseGroup.ContainsGroup(CatalogEntryResponseGroup.ResponseGroup.Children);

			HashSet<string> parentEntries = new HashSet<string>();
			HashSet<int> associationEntries = new HashSet<int>();
			Dictionary<int, Entry> entryCache = new Dictionary<int, Entry>();

			return this.LoadEntryWorker(row, responseGroup, loadAssociations, loadAssociationsRecursively, loadChildren, parentEntries, entryCache, associationEntries);
		}

		/// <summary>
		/// Loads the entry.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <param name="responseGroup">The response group.</param>
		/// <param name="loadAssociations">if set to <c>true</c> [load associations].</param>
		/// <param name="loadAssociationsRecursively">if set to <c>true</c> [load associations recursively].</param>
		/// <param name="loadChildren">if set to <c>true</c> [load children].</param>
		/// <param name="parentEntries">The parent entries.</param>
		/// <param name="entryCache">The entry cache.</param>
		/// <param name="associationEntries">The association entries.</param>
		/// <returns></returns>
        private Entry LoadEntryWorker(
            CatalogEntryDto.CatalogEntryRow row, 
            CatalogEntryResponseGroup responseGroup, 
            bool loadAssociations, 
            bool loadAssociationsRecursively, 
            bool loadChildren, 
            HashSet<string> parentEntries,
            Dictionary<int, Entry> entryCache,
            HashSet<int> associationEntries)
		{
            Entry entry = null;
			if (responseGroup == null)
				throw new ArgumentNullException("responseGroup");

			if (row != null)
			{
				// The cache hands back the same Entry instance when a row id repeats. Changes made
				// later to one occurrence, such as ParentEntry, show on every occurrence.
				if (!entryCache.ContainsKey(row.CatalogEntryId))
				{
					entry = new Entry(_warehouseRepository, _inventoryService, row, responseGroup.ResponseGroups);
					entryCache.Add(row.CatalogEntryId, entry);
				}
				else
					entry = entryCache[row.CatalogEntryId];

				CatalogEntryResponseGroup childResponseGroup = responseGroup;

				// Without the Catalog group, associated and child lookups use an empty response
				// group. Only the full Catalog request passes the caller's groups down to
				// association queries.
				if ((responseGroup.ResponseGroups & CatalogEntryResponseGroup.ResponseGroup.Catalog) != CatalogEntryResponseGroup.ResponseGroup.Catalog)
					childResponseGroup = new CatalogEntryResponseGroup();

				// associationEntries is never cleared during a load, so an entry reached again by
				// another path keeps the associations from its first visit and is not queried
				// twice.
				if (loadAssociations && !associationEntries.Contains(entry.CatalogEntryId))
				{
					// The code is added to parentEntries only while this entry's associations are
					// being walked and is removed afterwards. It marks the current ancestor chain,
					// so an associated entry that points back up the chain loads without
					// associations.
					parentEntries.Add(row.Code);
					associationEntries.Add(entry.CatalogEntryId);

					if (entry.Associations != null)
					{
						// Load all associations for this entry, and then load all associated entries
						CatalogAssociationDto assocDto = _catalogSystem.GetCatalogAssociationDtoByEntryId(row.CatalogEntryId);

						if (assocDto.CatalogEntryAssociation.Count > 0)
						{
                            foreach (Association association in entry.Associations)
							{
                                // Association rows are matched by name with an ordinal,
                                // case-sensitive Equals; only the first match is used.
                                CatalogAssociationDto.CatalogAssociationRow assocRow = (from a in assocDto.CatalogAssociation where a.AssociationName.Equals(association.Name) select a).FirstOrDefault();

								if (assocRow != null)
								{
                                    List<EntryAssociation> parentEntryAssoc = new List<EntryAssociation>();

									// get associated entries
									CatalogEntryDto loadedAssociatedEntries = _catalogSystem.GetAssociatedCatalogEntriesDto(row.CatalogEntryId, association.Name, childResponseGroup);

                                    foreach (CatalogEntryDto.CatalogEntryRow associatedEntryRow in loadedAssociatedEntries.CatalogEntry)
									{
                                        EntryAssociation embAssociatedEntry = new EntryAssociation();
										CatalogAssociationDto.CatalogEntryAssociationRow assocEntryRow = assocDto.CatalogEntryAssociation.FindByCatalogAssociationIdCatalogEntryId(assocRow.CatalogAssociationId,
                                            associatedEntryRow.CatalogEntryId);

										// When no link row matches, SortOrder, type and
										// description stay at their defaults, but the associated
										// entry is still added.
										if (assocEntryRow != null)
										{
											embAssociatedEntry.SortOrder = assocEntryRow.SortOrder;
											embAssociatedEntry.AssociationType = assocEntryRow.AssociationTypeId;
											embAssociatedEntry.AssociationDesc = assocEntryRow.AssociationTypeRow.Description;
										}

										// If we need to load associations for children, load them, but don't load any of the children's children's associations, as 
										// that creates an exponential increase in the number of associations loaded (so if recursively loaded all distincy sets of associations
										// are actually loaded UP to an including the one that was asked for
										bool shouldLoadAssociations = loadAssociationsRecursively && !parentEntries.Contains(associatedEntryRow.Code);

										// Recursion shares one parentEntries, entryCache and
										// associationEntries set across the whole load. Each entry
										// is therefore built once per top-level call, and a cycle
										// of associations stops where an entry's associations were
										// already loaded.
										Entry embeddedEntry = LoadEntryWorker(associatedEntryRow, responseGroup, shouldLoadAssociations, shouldLoadAssociations, loadChildren, parentEntries, entryCache, associationEntries);

										// Null out the parent entry on children as the parent association is embedded within EntryAssociation
										embeddedEntry.ParentEntry = null;
				
                                        embAssociatedEntry.Entry = embeddedEntry;

                                        parentEntryAssoc.Add(embAssociatedEntry);
									}

									association.EntryAssociations = new EntryAssociations();
                                    association.EntryAssociations.Association = parentEntryAssoc.ToArray(); 
								}
							}
						}
					}
		
					parentEntries.Remove(row.Code);
				}

				// Variation entries are treated as leaves; the comparison ignores case, so
				// "variation" also matches.
				if (loadChildren && !String.Equals(entry.EntryType, "Variation", StringComparison.OrdinalIgnoreCase))
				{
					CatalogEntryDto entryDto = _catalogSystem.GetCatalogEntriesDto(row.CatalogEntryId, string.Empty, string.Empty, responseGroup);

					// Load child entries
					var entriesList = new List<Entry>(entryDto.CatalogEntry.Count);
					foreach (CatalogEntryDto.CatalogEntryRow childRow in entryDto.CatalogEntry)
					{
						// Children load with loadChildren false, so only one level of variants is
						// fetched. Associations still follow the caller's flags.
						Entry child = LoadEntryWorker(childRow, responseGroup, loadAssociations, loadAssociationsRecursively, false, parentEntries, entryCache, associationEntries);
						// Set parent entry
						if (child != null)
						{
							child.ParentEntry = entry;
							entriesList.Add(child);

						}
					}

                    // All children arrive in one query, so the result is always one page and
                    // TotalResults equals the row count, even when a child came back null and was
                    // skipped.
                    entry.Entries = new Entries
                    {
                        Entry = entriesList.ToArray(),
                        TotalResults = entryDto.CatalogEntry.Count,
                        TotalPages = 1
                    };
				}
			}

			// This writes back the instance already stored under the id, so the cache is not
			// changed.
			if (row != null && entryCache.ContainsKey(row.CatalogEntryId))
				entryCache[row.CatalogEntryId] = entry;

			return entry;
		}
	}
}
