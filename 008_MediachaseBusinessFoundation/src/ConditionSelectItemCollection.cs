using System;
using System.Collections.ObjectModel;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Describes collection of <link>Mediachase.BusinessFoundation.ConditionSelectItem</link>
	/// </summary>
	[Serializable]
	public class ConditionSelectItemCollection : Collection<ConditionSelectItem>
	{
	}
}
