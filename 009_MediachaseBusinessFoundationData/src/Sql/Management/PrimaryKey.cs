using System;

namespace Mediachase.BusinessFoundation.Data.Sql.Management
{
	/// <summary>
	/// Represents a primary key database object.
	/// </summary>
	[Serializable]
	public class PrimaryKey
	{
		/// <summary>
		/// Holds one row of the primary key description; KeySeq is the column's position within a
		/// key that may span several columns.
		/// </summary>
		private Table _ownerTable;
		private string _columnName;
		private short _keySeq;
		private string _name;

		/// <summary>
		/// Initializes a new instance of the <see cref="PrimaryKey"/> class.
		/// </summary>
		/// <param name="ownerTable">The owner table.</param>
		/// <param name="columnName">Name of the column.</param>
		/// <param name="keySeq">The key seq.</param>
		/// <param name="name">The name.</param>
		public PrimaryKey(Table ownerTable, string columnName, short keySeq, string name)
		{
			_ownerTable = ownerTable;
			_columnName = columnName;
			// Stored as given; nothing here checks that the sequence starts at one or matches the
			// owner table's columns.
			_keySeq = keySeq;
			_name = name;
		}

		/// <summary>
		/// Gets the owner table.
		/// </summary>
		/// <value>The owner table.</value>
		public Table OwnerTable
		{
			get
			{
				return _ownerTable;
			}
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get
			{
				return _name;
			}
		}

		/// <summary>
		/// Gets the name of the column.
		/// </summary>
		/// <value>The name of the column.</value>
		public string ColumnName
		{
			get
			{
				return _columnName;
			}
		}

		/// <summary>
		/// Gets the key seq.
		/// </summary>
		/// <value>The key seq.</value>
		public short KeySeq
		{
			get
			{
				return _keySeq;
			}
		}
	}
}
