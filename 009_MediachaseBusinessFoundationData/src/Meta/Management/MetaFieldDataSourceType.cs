namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	/// <summary>
	/// This type defines source type for the field.
	/// </summary>
	public enum MetaFieldDataSourceType
	{
		/// <summary>
		/// Field source is not defined.
		/// </summary>
		NotSet,
		/// <summary>
		/// Field source is table in database.
		/// </summary>
		Table,
		/// <summary>
		/// Field source is reference to other metaclass.
		/// </summary>
		Reference,
		/// <summary>
		/// Not supported.
		/// </summary>
		DataProvider,
		/// <summary>
		/// Field source is back reference.
		/// </summary>
		BackReference,
		/// <summary>
		/// Field source is an expression; added last so earlier members keep their implicit values.
		/// </summary>
		Expression
	}
}
