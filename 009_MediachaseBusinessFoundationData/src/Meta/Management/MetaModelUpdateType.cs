namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	/// <summary>
	/// Represents event source type of changes.
	/// </summary>
	public enum MetaModelUpdateType
	{
		/// <summary>
		/// No changes.
		/// </summary>
		Empty = 0,
		/// <summary>
		/// Element data inserted.
		/// </summary>
		Insert = 1,
		/// <summary>
		/// Element data updated.
		/// </summary>
		Update = 2,
		/// <summary>
		/// Element data deleted.
		/// </summary>
		Delete = 3
	}
}
