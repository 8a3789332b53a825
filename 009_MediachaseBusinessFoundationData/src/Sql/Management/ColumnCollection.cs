using System;

using Mediachase.Data.Provider.Internal;

namespace Mediachase.BusinessFoundation.Data.Sql.Management {
	/// <summary>
	/// A strongly-typed collection of <see cref="Column"/> instances.
	/// </summary>
	[Serializable]
	public class ColumnCollection : IndexedCollectionBase<Column> {
		/// <summary>
		/// Items are indexed by Column.Name.
		/// </summary>
		public ColumnCollection()
			: base( delegate( Column x ) { return x.Name; } ) {
		}

		/// <summary>
		/// Index of the column with the same name, or -1.
		/// </summary>
		public int IndexOf( Column column ) {
			return column == null ? -1 : this.IndexOf( column.Name );
		}

		// do not inline
		internal void AddInternal( Column column ) {
			this.AddItem( column );
		}

		// do not inline
		internal void RemoveInternal( Column column ) {
			this.RemoveItem( column );
		}
	}
}
