using System;
using System.Collections.ObjectModel;

namespace Mediachase.BusinessFoundation.Data.Modules
{
	/// <summary>
	/// The names of the modules a module depends on.
	/// </summary>
	[Serializable()]
	public class ManifestModuleDependencyCollection : Collection<string>
	{
	}
}
