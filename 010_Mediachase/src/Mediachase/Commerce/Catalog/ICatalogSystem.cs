using System;
using System.Collections.Generic;
using System.Data;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Catalog.Search;

namespace Mediachase.Commerce.Catalog
{
	/// <summary>
	/// Defines operations that can be performed on the catalogs, catalog nodes and catalog entries.
	/// </summary>
	public interface ICatalogSystem
	{
		#region Catalog Methods

		/// <summary>
		/// Gets the catalog DTO.
		/// </summary>
	    CatalogDto GetCatalogDto();

		/// <summary>
		/// Gets the catalog DTO.
		/// </summary>
	    CatalogDto GetCatalogDto(int catalogId, CatalogResponseGroup responseGroup);

		/// <summary>
		/// Gets the catalog DTO.
		/// </summary>
		CatalogDto GetCatalogDto(int catalogId);

		/// <summary>
		/// Gets the catalogs of the site.
		/// </summary>
		CatalogDto GetCatalogDto(Guid siteId);

		/// <summary>
		/// Saves the catalog.
		/// </summary>
		void SaveCatalog(CatalogDto dto);

		/// <summary>
		/// Deletes the catalog.
		/// </summary>
		void DeleteCatalog(int catalogId);

		#endregion

		#region Search Methods

		/// <summary>
		/// Finds the catalog items DTO.
		/// </summary>
		/// <param name="options">The paging options for the search.</param>
		/// <param name="recordsCount">The count of records total for the search.</param>
        CatalogEntryDto FindItemsDto(CatalogSearchParameters parameters, CatalogSearchOptions options, ref int recordsCount);

		/// <summary>
		/// Starts the incremental retrieval of catalog entries for indexing purposes.
		/// </summary>
		/// <returns>The number of total number of hits.</returns>
		int StartFindItemsForIndexing(Guid searchSetId, int catalogId, bool isIncremental, DateTime? earliestModifiedDate, DateTime? latestModifiedDate);

		/// <summary>
		/// Continues the incremental retrieval of catalog entries for indexing purposes.
		/// </summary>
		CatalogEntryDto ContinueFindItemsForIndexing(Guid searchSetId, int firstResultIndex, int maxResultCount);

		/// <summary>
		/// Finds the catalog items DTO
		/// </summary>
		/// <param name="options">The paging options for the search.</param>
		/// <param name="recordsCount">The count of records total for the search.</param>
        CatalogEntryDto FindItemsDto(CatalogSearchParameters parameters, CatalogSearchOptions options, ref int recordsCount, CatalogEntryResponseGroup responseGroup);

		/// <summary>
		/// Finds the catalog nodes DTO.
		/// </summary>
		/// <param name="options">The paging options for the search.</param>
		/// <param name="recordsCount">The count of records total for the search.</param>
        CatalogNodeDto FindNodesDto(CatalogSearchParameters parameters, CatalogSearchOptions options, ref int recordsCount);

		/// <summary>
		/// Finds the catalog items DTO.
		/// </summary>
		/// <param name="options">The paging options for the search.</param>
		/// <param name="recordsCount">The count of records total for the search.</param>
        CatalogNodeDto FindNodesDto(CatalogSearchParameters parameters, CatalogSearchOptions options, ref int recordsCount, CatalogNodeResponseGroup responseGroup);

		/// <summary>
		/// Finds the catalog items (catalog entries and catalog nodes) based on the parameters combined into a <see cref="DataTable"/>.
		/// </summary>
		/// <remarks>
		/// The returned data will contain only the following columns: CatalogId (int), CatalogEntryId (int), CatalogNodeId (int), Name (string), ItemType (string), ClassTypeId (int), NodeExists (int), Updated (DateTime), Code (string), Uri (string).
		/// </remarks>
		DataTable FindCatalogItemsTable(ItemSearchParameters parameters);

		/// <summary>
		/// Finds the catalog items (catalog entries and catalog nodes) based on the parameters combined into a <see cref="DataTable"/>.
		/// </summary>
		/// <remarks>
		/// The returned data will contain only the following columns: CatalogId (int), CatalogEntryId (int), CatalogNodeId (int), Name (string), ItemType (string), ClassTypeId (int), NodeExists (int), Updated (DateTime), Code (string), Uri (string).
		/// </remarks>
		DataTable FindCatalogItemsTable(ItemSearchParameters parameters, CatalogNodeResponseGroup responseGroup);

		#endregion

		#region Catalog Node Methods

		/// <summary>
		/// Gets the catalog nodes DTO.
		/// </summary>
	    CatalogNodeDto GetCatalogNodesDto(int catalogId, int parentNodeId);

		/// <summary>
		/// Gets the catalog nodes DTO.
		/// </summary>
		CatalogNodeDto GetCatalogNodesDto(int catalogId);

		/// <summary>
		/// Gets the catalog nodes DTO.
		/// </summary>
		CatalogNodeDto GetCatalogNodesDto(int catalogId, CatalogNodeResponseGroup responseGroup);

		/// <summary>
		/// Gets the catalog nodes DTO.
		/// </summary>
		/// <param name="catalogName">Name of the catalog.</param>
		CatalogNodeDto GetCatalogNodesDto(string catalogName);

		/// <summary>
		/// Gets the catalog nodes DTO.
		/// </summary>
		/// <param name="catalogName">Name of the catalog.</param>
		CatalogNodeDto GetCatalogNodesDto(string catalogName, CatalogNodeResponseGroup responseGroup);

        /// <summary>
        /// Gets the catalog nodes DTO.
        /// </summary>
        CatalogNodeDto GetCatalogNodeDto(int catalogNodeId);

        /// <summary>
        /// Gets the catalog nodes DTO.
        /// </summary>
        CatalogNodeDto GetCatalogNodeDto(int catalogNodeId, CatalogNodeResponseGroup responseGroup);

        /// <summary>
        /// Gets the catalog nodes DTO.
        /// </summary>
		CatalogNodeDto GetCatalogNodeDto(string code);

		/// <summary>
		/// Gets the catalog nodes DTO.
		/// </summary>
		CatalogNodeDto GetCatalogNodeDto(string code, CatalogNodeResponseGroup responseGroup);

		/// <summary>
		/// Gets the catalog nodes DTO.
		/// </summary>
		/// <param name="catalogName">Name of the catalog.</param>
		/// <param name="parentNodeCode">The parent node code.</param>
		CatalogNodeDto GetCatalogNodesDto(string catalogName, string parentNodeCode);

		/// <summary>
		/// Gets the catalog nodes DTO.
		/// </summary>
		/// <param name="catalogName">Name of the catalog.</param>
		/// <param name="parentNodeCode">The parent node code.</param>
		CatalogNodeDto GetCatalogNodesDto(string catalogName, string parentNodeCode, CatalogNodeResponseGroup responseGroup);

		/// <summary>
		/// Gets the catalog nodes DTO.
		/// </summary>
		CatalogNodeDto GetCatalogNodeDto(string uri, string languageCode);

		/// <summary>
		/// Gets the catalog nodes DTO.
		/// </summary>
		CatalogNodeDto GetCatalogNodeDto(string uri, string languageCode, CatalogNodeResponseGroup responseGroup);

        /// <summary>
        /// Saves the catalog node DTO.
        /// </summary>
        void SaveCatalogNode(CatalogNodeDto dto);

		/// <summary>
		/// Deletes the catalog node.
		/// </summary>
		void DeleteCatalogNode(int catalogNodeId, int catalogId);

        /// <summary>
        /// Deletes the catalog node.
        /// </summary>
        void DeleteCatalogNode(int catalogNodeId);

        /// <summary>
        /// Deletes the catalog node and all of its sub-nodes and entries.
        /// </summary>
        void DeleteCatalogNodeAndEntries(int catalogNodeId);

        /// <summary>
        /// Batch form of DeleteCatalogNodeAndEntries for several nodes in one call.
        /// </summary>
        void DeleteCatalogNodesAndEntries(IEnumerable<int> catalogNodeIds);

        /// <summary>
        /// Deletes the catalog node and all of its sub-nodes and entries.
        /// </summary>
        void DeleteCatalogNodeAndEntries(int catalogNodeId, int catalogId);

		#endregion

		#region Catalog Entry Methods

		/// <summary>
		/// Gets the catalog entries DTO.
		/// </summary>
        CatalogEntryDto GetCatalogEntriesDto(int catalogId, int parentNodeId, CatalogEntryResponseGroup responseGroup);

		/// <summary>
		/// Gets the catalog entries DTO.
		/// </summary>
		CatalogEntryDto GetCatalogEntriesDto(int catalogId, int parentNodeId);

	    /// <summary>
	    /// Gets the catalog entries DTO.
	    /// </summary>
        CatalogEntryDto GetCatalogEntriesDto(string catalogName, CatalogEntryResponseGroup responseGroup);

		/// <summary>
		/// Gets the catalog entries DTO.
		/// </summary>
		CatalogEntryDto GetCatalogEntriesDto(string catalogName);

	    /// <summary>
	    /// Gets the catalog entries DTO.
	    /// </summary>
		CatalogEntryDto GetCatalogEntriesDto(string catalogName, int parentNodeId, CatalogEntryResponseGroup responseGroup);

		/// <summary>
		/// Gets the catalog entries DTO.
		/// </summary>
		CatalogEntryDto GetCatalogEntriesDto(string catalogName, int parentNodeId);

	    /// <summary>
	    /// Gets the catalog entries DTO.
	    /// </summary>
		CatalogEntryDto GetCatalogEntriesByNodeDto(string catalogName, string parentNodeCode, CatalogEntryResponseGroup responseGroup);

		/// <summary>
		/// Gets the catalog entries DTO.
		/// </summary>
		CatalogEntryDto GetCatalogEntriesByNodeDto(string catalogName, string parentNodeCode);

	    /// <summary>
	    /// Gets the catalog entries DTO.
	    /// </summary>
		CatalogEntryDto GetCatalogEntriesDto(int catalogId, CatalogEntryResponseGroup responseGroup);

		/// <summary>
		/// Gets the catalog entries DTO.
		/// </summary>
		CatalogEntryDto GetCatalogEntriesDto(int catalogId);

		/// <summary>
		/// Gets the catalog entries DTO.
		/// </summary>
		[Obsolete("This method is no longer used. Use content API instead. Will remain at least until February 2020.")]
        CatalogEntryDto GetCatalogEntriesDto(int parentEntryId, string entryType, string relationType, CatalogEntryResponseGroup responseGroup);

		/// <summary>
		/// Gets the catalog entries DTO.
		/// </summary>
		[Obsolete("This method is no longer used. Use content API instead. Will remain at least until February 2020.")]
		CatalogEntryDto GetCatalogEntriesDto(int parentEntryId, string entryType, string relationType);

		/// <summary>
		/// Gets the catalog entries DTO.
		/// </summary>
		[Obsolete("This method is no longer used. Use content API instead. Will remain at least until February 2020.")]
		CatalogEntryDto GetCatalogEntriesDto(string name, string entryType);

		/// <summary>
		/// Gets the catalog entries DTO.
		/// </summary>
		[Obsolete("This method is no longer used. Use content API instead. Will remain at least until February 2020.")]
		CatalogEntryDto GetCatalogEntriesDto(string name, string entryType, CatalogEntryResponseGroup responseGroup);

		/// <summary>
		/// Gets the catalog entries DTO.
		/// </summary>
		CatalogEntryDto GetCatalogEntriesDto(int[] catalogEntries, bool cacheResults, TimeSpan cacheTimeout);
		/// <summary>
		/// Gets the catalog entries DTO.
		/// </summary>
		CatalogEntryDto GetCatalogEntriesDto(int[] catalogEntries, bool cacheResults, TimeSpan cacheTimeout, CatalogEntryResponseGroup responseGroup);

		/// <summary>
		/// Gets the catalog entries DTO.
		/// </summary>
		CatalogEntryDto GetCatalogEntriesDto(int[] catalogEntries);
	    /// <summary>
	    /// Gets the catalog entries DTO.
	    /// </summary>
		CatalogEntryDto GetCatalogEntriesDto(int[] catalogEntries, CatalogEntryResponseGroup responseGroup);

	    /// <summary>
	    /// Gets the associated catalog entries DTO.
	    /// </summary>
		CatalogEntryDto GetAssociatedCatalogEntriesDto(int parentEntryId, string associationName);

	    /// <summary>
	    /// Gets the associated catalog entries DTO.
	    /// </summary>
		CatalogEntryDto GetAssociatedCatalogEntriesDto(int parentEntryId, string associationName, CatalogEntryResponseGroup responseGroup);

        /// <summary>
        /// Gets the associated catalog entries DTO.
        /// </summary>
		CatalogEntryDto GetAssociatedCatalogEntriesDto(string parentEntryCode, string associationName);

        /// <summary>
        /// Gets the associated catalog entries DTO.
        /// </summary>
		CatalogEntryDto GetAssociatedCatalogEntriesDto(string parentEntryCode, string associationName, CatalogEntryResponseGroup responseGroup);

        /// <summary>
        /// Gets the catalog entry DTO.
        /// </summary>
		CatalogEntryDto GetCatalogEntryDto(int catalogEntryId);

		/// <summary>
		/// Gets the catalog entry DTO.
		/// </summary>
		CatalogEntryDto GetCatalogEntryDto(int catalogEntryId, CatalogEntryResponseGroup responseGroup);

		/// <summary>
		/// Saves the catalog entry DTO.
		/// </summary>
		void SaveCatalogEntry(CatalogEntryDto dto);

		/// <summary>
		/// Deletes the catalog entry.
		/// </summary>
		void DeleteCatalogEntry(int entryId, bool recursive);

        /// <summary>
        /// Batch form of entry deletion for several entries.
        /// </summary>
        void DeleteCatalogEntries(IEnumerable<int> catalogEntryIds);

        /// <summary>
        /// Gets the catalog entry DTO.
        /// </summary>
		CatalogEntryDto GetCatalogEntryDto(string catalogEntryCode);

		/// <summary>
		/// Gets the catalog entry DTO.
		/// </summary>
		CatalogEntryDto GetCatalogEntryDto(string catalogEntryCode, CatalogEntryResponseGroup responseGroup);

		/// <summary>
		/// Gets the catalog entry DTO.
		/// </summary>
		CatalogEntryDto GetCatalogEntryByUriDto(string uri, string languageCode);

		/// <summary>
		/// Gets the catalog entry DTO.
		/// </summary>
		CatalogEntryDto GetCatalogEntryByUriDto(string uri, string languageCode, CatalogEntryResponseGroup responseGroup);
        #endregion

		#region Catalog Relationship Methods

		/// <summary>
		/// Gets the catalog relation DTO.
		/// </summary>
        CatalogRelationDto GetCatalogRelationDto(int catalogId, int catalogNodeId, int catalogEntryId, string groupName, CatalogRelationResponseGroup responseGroup);

        /// <summary>
        /// Gets the catalog relation DTO.
        /// </summary>
        /// <param name="assetKey">The assets object id and type</param>
        CatalogRelationDto GetCatalogRelationDto(string assetKey);

        /// <summary>
        /// Gets the catalog relation DTO.
        /// </summary>
        CatalogRelationDto GetCatalogRelationDto(int childEntryId);

        /// <summary>
        /// Saves the catalog relation.
        /// </summary>
        void SaveCatalogRelationDto(CatalogRelationDto dto);

		#endregion

		#region Catalog Association Methods

		/// <summary>
		/// Gets the catalog association DTO.
		/// </summary>
        CatalogAssociationDto GetCatalogAssociationDto(int catalogAssociationId);

		/// <summary>
		/// Gets the catalog association DTO.
		/// </summary>
        CatalogAssociationDto GetCatalogAssociationDto(string catalogAssociationName);

		/// <summary>
		/// Gets the catalog association DTO by entry id.
		/// </summary>
        CatalogAssociationDto GetCatalogAssociationDtoByEntryId(int catalogEntryId);

		/// <summary>
		/// Gets the catalog association DTO by entry code.
		/// </summary>
        CatalogAssociationDto GetCatalogAssociationDtoByEntryCode(int catalogId, string catalogEntryCode);

        /// <summary>
        /// Saves the catalog association.
        /// </summary>
		void SaveCatalogAssociation(CatalogAssociationDto dto);

		/// <summary>
		/// Saves the association type.
		/// </summary>
		void SaveAssociationType(CatalogAssociationDto dto);

		#endregion

		#region Merchants
		/// <summary>
		/// Gets the merchants DTO.
		/// </summary>
		CatalogEntryDto GetMerchantsDto();

		#endregion

		#region Currency

		/// <summary>
		/// Gets the currency DTO.
		/// </summary>
		CurrencyDto GetCurrencyDto();

		/// <summary>
		/// Saves the currency.
		/// </summary>
		void SaveCurrency(CurrencyDto dto);
        
		#endregion

		#region Objects

		/// <summary>
		/// Gets all nodes of the catalog, each with its parent node's id.
		/// </summary>
		CatalogNodes GetCatalogNodes(int catalogId);

		/// <summary>
		/// Gets the nodes of the catalog under the parent node.
		/// </summary>
		CatalogNodes GetCatalogNodes(int catalogId, int parentNodeId);

		/// <summary>
		/// Gets the node with the id, or null.
		/// </summary>
		CatalogNode GetCatalogNode(int catalogNodeId);

		/// <summary>
		/// Gets the node with the code, or null.
		/// </summary>
		CatalogNode GetCatalogNode(string code);

		/// <summary>
		/// Gets the entry with the id, or null.
		/// </summary>
		Entry GetCatalogEntry(int catalogEntryId);

		/// <summary>
		/// Gets the entry with the id and the parts the response group asks for, or null.
		/// </summary>
		Entry GetCatalogEntry(int catalogEntryId, CatalogEntryResponseGroup responseGroup);

		/// <summary>
		/// Gets the entry with the code, or null.
		/// </summary>
		Entry GetCatalogEntry(string code);

		/// <summary>
		/// Gets the entry with the code and the parts the response group asks for, or null.
		/// </summary>
		Entry GetCatalogEntry(string code, CatalogEntryResponseGroup responseGroup);

		#endregion
	}
}
