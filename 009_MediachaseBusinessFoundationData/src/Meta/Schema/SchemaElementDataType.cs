namespace Mediachase.BusinessFoundation.Data.Meta.Schema
{
	/// <summary>
	/// This enum defines data types that can be synchronized.
	/// </summary>
	public enum SchemaElementDataType
	{
		/// <summary>
		/// Identified straight text data type.
		/// </summary>
		Text,
		/// <summary>
		/// Identified XML data type.
		/// </summary>
		Xml
	}
}
