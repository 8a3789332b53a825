using System;
using System.Collections.Generic;

namespace Mediachase.BusinessFoundation.Data.Sql.Management
{
	/// <summary>
	/// A table joined (LEFT JOIN) to the primary table of a <see cref="TableConfig"/>. The
	/// relation's primary key table is the joined table; its foreign key table is the primary or an
	/// extended table.
	/// </summary>
	[Serializable]
	public class JoinedTable
	{
		private Relationship _relation;
		private List<JoinedColumn> _columns = new List<JoinedColumn>();

		/// <summary>
		/// Initializes a new instance of the <see cref="JoinedTable"/> class.
		/// </summary>
		/// <param name="relation">The relation.</param>
		public JoinedTable(Relationship relation)
		{
			if (relation == null)
				throw new ArgumentNullException("relation");
			_relation = relation;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="JoinedTable"/> class.
		/// </summary>
		/// <param name="relation">The relation.</param>
		/// <param name="columns">The selected columns.</param>
		public JoinedTable(Relationship relation, JoinedColumn[] columns)
			: this(relation)
		{
			if (columns == null)
				throw new ArgumentNullException("columns");
			_columns.AddRange(columns);
		}

		/// <summary>
		/// Gets the relation.
		/// </summary>
		public Relationship Relation
		{
			get { return _relation; }
		}

		/// <summary>
		/// Gets the selected columns.
		/// </summary>
		public List<JoinedColumn> Columns
		{
			get { return _columns; }
		}
	}
}
