using System.Data;

namespace Mediachase.Commerce.Catalog.Managers
{
	/// <summary>
	/// Defines the available versions of a relation row.
	/// </summary>
	internal abstract class RelationRowVersionInfo<TRow> : RowVersionInfo<TRow>
		where TRow : DataRow
	{
		/// <summary>
		/// Gets the child id.
		/// </summary>
		/// <value>The child id.</value>
		public int ChildId { get; protected set; }

		/// <summary>
		/// Gets the catalog id.
		/// </summary>
		/// <value>The catalog id.</value>
		public int CatalogId { get; protected set; }
	}
}
