using System;

namespace Mediachase.BusinessFoundation.Data.Sql.Management
{
	/// <summary>
	/// A column of a joined table, selected under an alias.
	/// </summary>
	[Serializable]
	public class JoinedColumn
	{
		private string _name;
		private string _alias;

		public JoinedColumn()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="JoinedColumn"/> class.
		/// </summary>
		/// <param name="name">The column name in the joined table.</param>
		/// <param name="alias">The alias in the result.</param>
		public JoinedColumn(string name, string alias)
		{
			_name = name;
			_alias = alias;
		}

		/// <summary>
		/// Gets or sets the column name in the joined table.
		/// </summary>
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// Gets or sets the alias in the result.
		/// </summary>
		public string Alias
		{
			get { return _alias; }
			set { _alias = value; }
		}
	}
}
