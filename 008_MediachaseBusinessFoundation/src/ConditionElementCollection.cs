using System;
using System.Collections.ObjectModel;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Describes collection of <link>Mediachase.BusinessFoundation.ConditionElement</link>
	/// </summary>
	[Serializable]
	public class ConditionElementCollection : Collection<ConditionElement>
	{
	}
}
