using System;
using Microsoft.Data.SqlClient;

namespace Mediachase.BusinessFoundation.Data.Sql.Management
{
	/// <summary>
	/// Represents a relationship between <see cref="Table"/>
	/// </summary>
	/// <remarks>
	/// Used to describe relationships between tables.
	/// </remarks>
	[Serializable]
	public class Relationship
	{
		private string _pkTable;
		private string _pkName;
		private string[] _pkColumns;
		private string _fkTable;
		private string _fkName;
		private string[] _fkColumns;
		private bool _cascadeDelete;



		/// <summary>
		/// Initializes a new instance of the <see cref="Relationship"/> class.
		/// </summary>
		public Relationship() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="Relationship"/> class.
		/// </summary>
		/// <param name="pkTable">The pk table.</param>
		/// <param name="pkName">Name of the pk.</param>
		/// <param name="pkColumns">The pk columns.</param>
		/// <param name="fkTable">The fk table.</param>
		/// <param name="fkName">Name of the fk.</param>
		/// <param name="fkColumns">The fk columns.</param>
		/// <param name="cascadeDelete">Whether the delete of the pk row causes a delete of the fk.</param>
		public Relationship(string pkTable, string pkName, string[] pkColumns, string fkTable, string fkName, string[] fkColumns, bool cascadeDelete)
		{
			_pkTable = pkTable;
			_pkName = pkName;
			// The arrays are kept by reference, so later changes made by the caller show through
			// the properties.
			_pkColumns = pkColumns;
			_fkTable = fkTable;
			_fkName = fkName;
			_fkColumns = fkColumns;
			_cascadeDelete = cascadeDelete;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Relationship"/> class.
		/// </summary>
		/// <param name="pkTable">The pk table.</param>
		/// <param name="pkName">Name of the pk.</param>
		/// <param name="pkColumn">The pk column.</param>
		/// <param name="fkTable">The fk table.</param>
		/// <param name="fkName">Name of the fk.</param>
		/// <param name="fkColumn">The fk column.</param>
		/// <param name="cascadeDelete">Whether the delete of the pk row causes a delete of the fk.</param>
		public Relationship(string pkTable, string pkName, string pkColumn, string fkTable, string fkName, string fkColumn, bool cascadeDelete)
		{
			_pkTable = pkTable;
			_pkName = pkName;
			// Wraps the single column in a one-element array so that callers can always index the
			// column lists, including the single-column lookup in the relation collection.
			_pkColumns = new string[] { pkColumn };
			_fkTable = fkTable;
			_fkName = fkName;
			_fkColumns = new string[] {fkColumn};
			_cascadeDelete = cascadeDelete;
		}

		/// <summary>
		/// Gets the pk table.
		/// </summary>
		/// <value>The pk table.</value>
		public string PrimaryKeyTable
		{
			get { return _pkTable; }
		}

		/// <summary>
		/// Gets the name of the pk.
		/// </summary>
		/// <value>The name of the pk.</value>
		public string PrimaryKeyName
		{
			get { return _pkName; }
		}

		/// <summary>
		/// Gets the pk columns.
		/// </summary>
		/// <value>The pk columns.</value>
		public string[] PrimaryKeyColumns
		{
			get
			{
				return _pkColumns;
			}
			set
			{
				// Setting the columns does not change the key names or tables, so the primary and
				// foreign key column arrays must be kept in step by the caller.
				_pkColumns = value;
			}
		}

		/// <summary>
		/// Gets the fk table.
		/// </summary>
		/// <value>The fk table.</value>
		public string ForeignKeyTable
		{
			get { return _fkTable; }
		}

		/// <summary>
		/// Gets the name of the fk.
		/// </summary>
		/// <value>The name of the fk.</value>
		public string ForeignKeyName
		{
			get { return _fkName; }
		}

		/// <summary>
		/// Gets the fk columns.
		/// </summary>
		/// <value>The fk columns.</value>
		public string[] ForeignKeyColumns
		{
			get
			{
				return _fkColumns;
			}
			set
			{
				// Must keep the same length and order as the primary key columns, since columns
				// are paired by position.
				_fkColumns = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether [cascade delete].
		/// </summary>
		public bool CascadeDelete
		{
			get { return _cascadeDelete; }
		}
	}
}
