/*
 * Module install state; Uninstalled is zero and therefore the default.
 */
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.BusinessFoundation.Data.Modules
{
	public enum ModuleState
	{
		Uninstalled = 0,
		Installed = 1,
		Update = 2
	}
}
