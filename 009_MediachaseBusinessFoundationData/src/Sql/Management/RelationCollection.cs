using System;
using Mediachase.Data.Provider.Internal;

namespace Mediachase.BusinessFoundation.Data.Sql.Management
{
	/// <summary>
	/// Represents a collection of <see cref="Relationship"/> objects that are mapping between <see cref="Table"/> and <see cref="View"/>
	/// </summary>
	public class RelationCollection : IndexedCollectionBase<Relationship>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RelationCollection"/> class.
		/// </summary>
		public RelationCollection() : base(x => x.ForeignKeyName, StringComparer.OrdinalIgnoreCase)
		{}

		#region Non-public methods
		/// <summary>
		/// Adds the internal.
		/// </summary>
		/// <param name="relation">The relation.</param>
		internal void AddInternal(Relationship relation)
		{
			base.AddItem(relation);
		}

		/// <summary>
		/// Removes the internal.
		/// </summary>
		/// <param name="relation">The relation.</param>
		internal void RemoveInternal(Relationship relation)
		{
			base.RemoveItem(relation);
		}
		#endregion

		/// <summary>
		/// Gets the specified pk table.
		/// </summary>
		/// <param name="pkTable">The pk table.</param>
		/// <param name="pkColumn">The pk column.</param>
		/// <param name="fkTable">The fk table.</param>
		/// <param name="fkColumn">The fk column.</param>
		/// <returns></returns>
		public Relationship Get(string pkTable, string pkColumn, string fkTable, string fkColumn)
		{
			foreach (Relationship relation in this)
			{
				// Matches only single-column relationships, and compares table and column names
				// with ordinal, case-sensitive equality, unlike the case-insensitive key used by
				// the collection itself.
				if (relation.PrimaryKeyTable == pkTable && relation.ForeignKeyTable == fkTable
					&& relation.PrimaryKeyColumns.Length == 1 && relation.ForeignKeyColumns.Length == 1
					&& relation.PrimaryKeyColumns[0] == pkColumn && relation.ForeignKeyColumns[0] == fkColumn)
				{
					return relation;
				}
			}
			// Returns null rather than throwing when no single-column relationship matches.
			return null;
		}

	}
}
