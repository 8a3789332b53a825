using Mediachase.Web.Console.BaseClasses;

namespace Mediachase.Commerce.Manager.Core.MetaData.Admin
{
	/// <summary>
	/// The meta-class list that the catalog and order admin pages embed; the host page points it at its
	/// meta-data context (<see cref="BaseUserControl.MDContext"/>) during init.
	/// </summary>
	public class MetaClassesControl : CoreBaseUserControl
	{
	}
}
