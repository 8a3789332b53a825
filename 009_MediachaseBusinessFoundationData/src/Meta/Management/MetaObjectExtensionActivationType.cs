namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	/// <summary>
	/// Defines activation type of extension.
	/// </summary>
	public enum MetaObjectExtensionActivationType
	{
		/// <summary>
		/// Default, Activates extension explicitly in code.
		/// </summary>
		Default = 0,
		/// <summary>
		/// Activates extension explicitly in code.
		/// </summary>
		ByRequest = 0,
		/// <summary>
		/// Activates extension after class MetaObject is saved.
		/// </summary>
		OnSave = 1,
		/// <summary>
		/// Activates extension after MetaObject is loaded.
		/// </summary>
		OnLoad = 2
	}
}
