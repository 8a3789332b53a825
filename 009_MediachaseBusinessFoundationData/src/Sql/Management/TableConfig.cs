using System;
using System.Collections.Generic;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.BusinessFoundation.Data.Sql.Management
{
	/// <summary>
	/// Describes where the rows of a record type are stored: the primary table, extended tables
	/// that share its key, joined tables, computed columns and sub-table configs (cards,
	/// aggregations).
	/// </summary>
	public class TableConfig
	{
		private MetaClass _owner;
		private Table _primary;
		private List<Table> _extended = new List<Table>();
		private List<JoinedTable> _joined = new List<JoinedTable>();
		private List<ComputedColumn> _computedColumns = new List<ComputedColumn>();
		private List<SubTableConfig> _subConfigs = new List<SubTableConfig>();

		/// <summary>
		/// Initializes a new instance of the <see cref="TableConfig"/> class.
		/// </summary>
		public TableConfig()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TableConfig"/> class for one table.
		/// </summary>
		/// <param name="primary">The primary table.</param>
		public TableConfig(Table primary)
		{
			if (primary == null)
				throw new ArgumentNullException("primary");
			_primary = primary;
		}

		/// <summary>
		/// Gets or sets the meta class the config was built for; null for a plain table.
		/// </summary>
		public MetaClass Owner
		{
			get { return _owner; }
			set { _owner = value; }
		}

		/// <summary>
		/// Gets or sets the primary table.
		/// </summary>
		public Table Primary
		{
			get { return _primary; }
			set { _primary = value; }
		}

		/// <summary>
		/// Gets the extended tables.
		/// </summary>
		public List<Table> Extended
		{
			get { return _extended; }
		}

		/// <summary>
		/// Gets the joined tables.
		/// </summary>
		public List<JoinedTable> Joined
		{
			get { return _joined; }
		}

		/// <summary>
		/// Gets the computed columns.
		/// </summary>
		public List<ComputedColumn> ComputedColumns
		{
			get { return _computedColumns; }
		}

		/// <summary>
		/// Gets the sub-table configs.
		/// </summary>
		public List<SubTableConfig> SubConfigs
		{
			get { return _subConfigs; }
		}
	}
}
