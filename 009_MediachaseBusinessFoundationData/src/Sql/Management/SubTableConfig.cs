namespace Mediachase.BusinessFoundation.Data.Sql.Management
{
	/// <summary>
	/// Ties a joined table's configuration to the relationship used for the join, with a prefix and
	/// an optional extra condition for that join.
	/// </summary>
	public class SubTableConfig
	{
		private TableConfig _mcTableConfig;
		private string _prefix;
		private Relationship _relationship;
		/// <summary>
		/// Null means no extra condition is attached to the join.
		/// </summary>
		private string _additionalJoinCondition = null;


		/// <summary>
		/// Initializes a new instance of the <see cref="SubTableConfig"/> class.
		/// </summary>
		public SubTableConfig() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="SubTableConfig"/> class.
		/// </summary>
		/// <param name="prefix">The prefix.</param>
		/// <param name="config">The config.</param>
		/// <param name="relationship">The relationship.</param>
		public SubTableConfig(string prefix, TableConfig config, Relationship relationship)
		{
			_mcTableConfig = config;
			_prefix = prefix;
			_relationship = relationship;
		}

		/// <summary>
		/// Gets or sets the table config.
		/// </summary>
		/// <value>The table config.</value>
		public TableConfig TableConfig
		{
			get { return _mcTableConfig; }
			set { _mcTableConfig = value; }
		}

		/// <summary>
		/// Gets or sets the prefix.
		/// </summary>
		/// <value>The prefix.</value>
		public string Prefix
		{
			get { return _prefix; }
			set { _prefix = value; }
		}

		/// <summary>
		/// Gets or sets the relationship.
		/// </summary>
		/// <value>The relationship.</value>
		public Relationship Relationship
		{
			get { return _relationship; }
			set { _relationship = value; }
		}

		/// <summary>
		/// Gets or sets the additional join condition.
		/// </summary>
		/// <value>The additional join condition.</value>
		public string AdditionalJoinCondition
		{
			get { return _additionalJoinCondition; }
			set { _additionalJoinCondition = value; }
		}
	}
}
