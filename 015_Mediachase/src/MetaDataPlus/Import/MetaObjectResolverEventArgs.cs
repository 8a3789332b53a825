using System;

namespace Mediachase.MetaDataPlus.Import
{
	/// <summary>
	/// Carries the value an import handler turns into a file or dictionary item.
	/// </summary>
	public class MetaObjectResolverEventArgs : EventArgs
	{
	}
}
