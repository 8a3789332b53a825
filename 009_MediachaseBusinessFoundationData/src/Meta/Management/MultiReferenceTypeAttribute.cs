namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	/// <summary>
	/// Defines MultiReference data type attribute constants.
	/// </summary>
	public static class MultiReferenceTypeAttribute
	{
		/// <summary>
		/// Defines Items attribute name (list of references).
		/// </summary>
		public const string Items = "Items";
	}
}
