using System;
using System.Data;

namespace Mediachase.Commerce.Catalog.Managers
{
	/// <summary>
	/// The version info of a catalog node or entry row: its catalog, code and content guid.
	/// </summary>
	internal abstract class CatalogItemRowVersionInfo<TRow> : OnCommitUpdatedRowVersionInfo<TRow>
		where TRow : DataRow
	{
		/// <summary>
		/// Gets the id of the catalog.
		/// </summary>
		public int CatalogId { get; protected set; }

		/// <summary>
		/// Gets the code.
		/// </summary>
		public string Code { get; protected set; }

		/// <summary>
		/// Gets the content guid.
		/// </summary>
		public Guid ContentGuid { get; protected set; }
	}
}
