using System;
using Mediachase.Data.Provider.Internal;

namespace Mediachase.BusinessFoundation.Data.Sql.Management
{
	[Serializable]
	public class TableCollection : IndexedCollectionBase<Table>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TableCollection"/> class.
		/// </summary>
		public TableCollection()
			: base(x => x.Name)
		{ }


		// Non-public methods
		/// <summary>
		/// Adds the internal.
		/// </summary>
		/// <param name="table">The table.</param>
		internal void AddInternal(Table table)
		{
			base.AddItem(table);
		}

		/// <summary>
		/// Removes the internal.
		/// </summary>
		/// <param name="table">The table.</param>
		internal void RemoveInternal(Table table)
		{
			// Affects only this in-memory collection; the table in the database is not touched.
			base.RemoveItem(table);
		}
	}
}
