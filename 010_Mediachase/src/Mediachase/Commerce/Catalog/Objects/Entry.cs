using System;
using System.Collections.Generic;
using System.Linq;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Inventory;
using Mediachase.Commerce.InventoryService;

namespace Mediachase.Commerce.Catalog.Objects
{
	/// <summary>
	/// A catalog entry of the object model, with the parts its response group asked for.
	/// </summary>
	[Serializable]
    [Obsolete("This class is no longer used. Use content types instead. Will remain at least until February 2019.")]
	public class Entry
	{
		/// <summary>
		/// Gets or sets the code of the entry.
		/// </summary>
		public string ID { get; set; }

		/// <summary>
		/// Gets or sets the id of the entry.
		/// </summary>
		public int CatalogEntryId { get; set; }

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the kind of entry ("Product", "Variation", "Package", "Bundle").
		/// </summary>
		public string EntryType { get; set; }

		/// <summary>
		/// Gets or sets the meta class of the entry.
		/// </summary>
		public int MetaClassId { get; set; }

		/// <summary>
		/// Gets or sets whether the entry is active.
		/// </summary>
		public bool IsActive { get; set; }

		/// <summary>
		/// Gets or sets when the entry becomes available.
		/// </summary>
		public DateTime StartDate { get; set; }

		/// <summary>
		/// Gets or sets when the entry stops being available.
		/// </summary>
		public DateTime EndDate { get; set; }

		/// <summary>
		/// Gets or sets the attributes (variation data and meta fields) of the entry.
		/// </summary>
		public ItemAttributes ItemAttributes { get; set; }

		/// <summary>
		/// Gets or sets the nodes the entry is in.
		/// </summary>
		public CatalogNodes Nodes { get; set; }

		/// <summary>
		/// Gets or sets the prices of the entry.
		/// </summary>
		public PriceValues PriceValues { get; set; }

		/// <summary>
		/// Gets or sets how the entry relates to its parent entry.
		/// </summary>
		public RelationInfo RelationInfo { get; set; }

		/// <summary>
		/// Gets or sets the inventory of the entry in each warehouse.
		/// </summary>
		public IEnumerable<InventoryRecord> InventoryRecords { get; set; }

		/// <summary>
		/// Gets or sets whether inventory is tracked for the entry.
		/// </summary>
		public InventoryTrackingStatus InventoryStatus { get; set; }

		/// <summary>
		/// Gets or sets the associations of the entry.
		/// </summary>
		public Association[] Associations { get; set; }

		/// <summary>
		/// Gets or sets the child entries.
		/// </summary>
		public Entries Entries { get; set; }

		/// <summary>
		/// Gets or sets the entry this entry is a child of.
		/// </summary>
		public Entry ParentEntry { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="Entry"/> class.
		/// </summary>
		public Entry()
		{
		}

		/// <summary>
		/// Initializes an entry from its row; the variation data and the inventory are read when
		/// the response group asks for them.
		/// </summary>
		/// <param name="warehouseRepository">The warehouses, whose active ones count for the inventory.</param>
		/// <param name="inventoryService">The inventory.</param>
		/// <param name="row">The row of the entry.</param>
		/// <param name="responseGroup">The parts to read.</param>
		public Entry(IWarehouseRepository warehouseRepository, IInventoryService inventoryService, CatalogEntryDto.CatalogEntryRow row, CatalogEntryResponseGroup.ResponseGroup responseGroup)
		{
			ID = row.Code;
			CatalogEntryId = row.CatalogEntryId;
			Name = row.Name;
			EntryType = row.ClassTypeId;
			MetaClassId = row.MetaClassId;
			IsActive = row.IsActive;
			StartDate = row.StartDate;
			EndDate = row.EndDate;

			var group = new CatalogEntryResponseGroup(responseGroup);
			if (group.ContainsGroup(CatalogEntryResponseGroup.ResponseGroup.Variations))
			{
				var variation = row.GetVariationRows().FirstOrDefault();
				ItemAttributes = variation == null ? new ItemAttributes() : new ItemAttributes(variation);
			}

			if (group.ContainsGroup(CatalogEntryResponseGroup.ResponseGroup.Inventory))
			{
				var activeWarehouses = new HashSet<string>(warehouseRepository.List().Where(w => w.IsActive).Select(w => w.Code), StringComparer.OrdinalIgnoreCase);
				InventoryRecords = inventoryService.QueryByEntry(new[] { row.Code }).Where(r => activeWarehouses.Contains(r.WarehouseCode)).ToList();
				InventoryStatus = InventoryRecords.Any(r => r.IsTracked) ? InventoryTrackingStatus.Enabled : InventoryTrackingStatus.Disabled;
			}

			// The entry's named associations, in their sort order; the associated entries are filled in
			// by whoever loads them.
			if (group.ContainsGroup(CatalogEntryResponseGroup.ResponseGroup.Associations))
			{
				Associations = row.GetCatalogAssociationRows().OrderBy(a => a.SortOrder)
					.Select(a => new Association { Name = a.AssociationName, Description = a.AssociationDescription, SortOrder = a.SortOrder }).ToArray();
			}
		}
	}
}
