using System;
using System.Collections;
using System.Collections.Specialized;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	/// <summary>
	/// Table filter usings tables mask.
	/// </summary>
	[Serializable]
	public class TableFilter
	{
		/// <summary>
		/// Matches table names against masks split on ';' or ','; empty entries are dropped, so
		/// "a*;;b" yields two masks.
		/// </summary>
		private TableFilterType _type;
		private StringCollection _tablesMask;

		/// <summary>
		/// Initializes a new instance of the TableFilter class.
		/// </summary>
		/// <param name="type">Filter type.</param>
		/// <param name="table">Tables mask.</param>
		public TableFilter(TableFilterType type, string table)
		{
			_type = type;
			_tablesMask = new StringCollection();
			// A null table string throws a NullReferenceException here.
			_tablesMask.AddRange(table.Split(new char[] {';',','}, StringSplitOptions.RemoveEmptyEntries));
		}

		/// <summary>
		/// Gets filter type.
		/// </summary>
		/// <value>Filter type.</value>
		public TableFilterType Type
		{
			get
			{
				return _type;
			}
		}

		/// <summary>
		/// Determines whether specified table is match any of masks in this filter.
		/// </summary>
		/// <param name="tableName">Name of the table.</param>
		/// <returns>
		/// 	<c>true</c> if the specified table name is match; otherwise, <c>false</c>.
		/// </returns>
		public bool IsMatch(string tableName)
		{
			// With no masks this always returns false.
			foreach (string mask in _tablesMask)
			{
				if (WildcardUtil.PatternMatch(tableName, mask))
					return true;
			}

			return false;
		}
	}

	/// <summary>
	/// Represents table filter collection.
	/// </summary>
	[Serializable]
	public class TableFilterCollection : CollectionBase
	{
		/// <summary>
		/// Initializes a new instance of the TableFilterCollection class.
		/// </summary>
		public TableFilterCollection() : base()
		{
		}

		/// <summary>
		/// Inserts a TableFilter at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which TableFilter should be inserted.</param>
		/// <param name="filter">TableFilter.</param>
		public void Insert(int index, TableFilter filter)
		{
			this.List.Insert(index, filter);
		}
		/// <summary>
		/// Adds a TableFilter to the end.
		/// </summary>
		/// <param name="filter">Table filter.</param>
		public int Add(TableFilter filter)
		{
			return this.List.Add(filter);
		}

		/// <summary>
		/// Removes a TableFilter.
		/// </summary>
		/// <param name="filter">TableFilter.</param>
		public void Remove(TableFilter filter)
		{
			this.List.Remove(filter);
		}

		/// <summary>
		/// Gets the TableFilter at the given index in this collection.
		/// </summary>
		public TableFilter this[int index]
		{
			get { return (TableFilter)this.List[index]; }
		}

		/// <summary>
		/// Determines the index of a specific TableFilter.
		/// </summary>
		/// <param name="filter">TableFilter.</param>
		/// <returns>The index of value if found in the list; otherwise, -1.</returns>
		public int IndexOf(TableFilter filter)
		{
			return this.List.IndexOf(filter);
		}

		/// <summary>
		/// Determines whether a TableFilter is in the collection.
		/// </summary>
		/// <param name="filter">TableFilter.</param>
		/// <returns>true if value is found in the
		/// collection; otherwise, false.</returns>
		public bool Contains(TableFilter filter)
		{
			return this.List.Contains(filter);
		}

		/// <summary>
		/// Determines whether specified table can be used.
		/// </summary>
		/// <param name="tableName">Name of the table.</param>
		/// <returns><c>true</c> if table is allow; otherwise, <c>false</c>.</returns>
		public bool Allow(string tableName)
		{
			// The first matching filter decides, so order matters: an earlier Deny hides a later
			// Allow for the same table.
			foreach (TableFilter filter in this)
			{
				if (filter.IsMatch(tableName))
				{
					if (filter.Type == TableFilterType.Allow)
						return true;
					return false;
				}
			}

			// If no filter matches, a table is allowed only when the collection is empty; any
			// filter at all turns the default into deny.
			return (this.Count == 0);
		}

		/// <summary>
		/// Determines whether specified table is forbidden for work.
		/// </summary>
		/// <param name="tableName">Name of the table.</param>
		/// <returns><c>true</c> if table is deny; otherwise, <c>false</c>.</returns>
		public bool Deny(string tableName)
		{
			// This is always the exact inverse of Allow, so it shares its first match rule and
			// empty default.
			return !Allow(tableName);
		}
	}
}
