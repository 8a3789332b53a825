namespace Mediachase.MetaDataPlus.Configurator
{
	/// <summary>
	/// The kind of catalog object a meta object holds the values of; the number is the ObjectTypeId
	/// kept with the values.
	/// </summary>
	public enum CatalogMetaObjectType
	{
		CatalogEntry = 0,
		Node = 1
	}
}
