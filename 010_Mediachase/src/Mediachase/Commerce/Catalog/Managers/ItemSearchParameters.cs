using System;
using System.Runtime.Serialization;

namespace Mediachase.Commerce.Catalog.Managers
{
	/// <summary>
	/// Defines paramters to pass when searching for items.
	/// </summary>
	[DataContract]
	public class ItemSearchParameters
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ItemSearchParameters"/> class.
		/// </summary>
		public ItemSearchParameters()
		{
			// By default the search asks for records 1 through 20 and requests the total count.
			StartingRecord = 1;
			RecordsToRetrieve = 20;
			ReturnTotalCount = true;
			// The sort clause defaults to an empty string rather than null. MarketId is left null,
			// ReturnInactive is false, and CatalogId and ParentNodeId are 0 unless they are set.
			OrderByClause = String.Empty;
		}

		/// <summary>
		/// Gets or sets the catalog id.
		/// </summary>
		/// <value>The catalog id.</value>
		public int CatalogId { get; set; }

		/// <summary>
		/// Gets or sets the node id.
		/// </summary>
		/// <value>The node id.</value>
		public int ParentNodeId { get; set; }

		/// <summary>
		/// Gets or sets the market id.
		/// </summary>
		/// <value>The market id.</value>
		public string MarketId { get; set; }

	    /// <summary>
		/// Gets or sets the order by clause.
		/// </summary>
		/// <value>The order by clause.</value>
		public string OrderByClause { get; set; }

		/// <summary>
		/// Gets or sets the starting record.
		/// </summary>
		/// <value>The starting record.</value>
		public int StartingRecord { get; set; }

		/// <summary>
		/// Gets or sets the records to retrieve.
		/// </summary>
		/// <value>The records to retrieve.</value>
		public int RecordsToRetrieve { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [return total count].
		/// </summary>
		/// <value><c>true</c> if [return total count]; otherwise, <c>false</c>.</value>
		public bool ReturnTotalCount { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [return inactive items].
		/// </summary>
		/// <value><c>true</c> if [return inactive items]; otherwise, <c>false</c>.</value>
		public bool ReturnInactive { get; set; }
	}
}
