using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	/// <summary>
	/// Allows custom assignment of WebControl's properties.
	/// </summary>
	public delegate void ControlPropertyDelegate(MetaObjectProperty property);
}
