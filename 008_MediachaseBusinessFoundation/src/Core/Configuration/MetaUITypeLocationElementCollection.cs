using System;
using System.Configuration;

namespace Mediachase.BusinessFoundation.Core.Configuration
{
	/// <summary>
	/// The meta UI types per meta class name pattern, checked in configuration order.
	/// </summary>
	[ConfigurationCollection(typeof(MetaUITypeLocationElement), AddItemName = "location")]
	public class MetaUITypeLocationElementCollection : ConfigurationElementCollection
	{
		protected override ConfigurationElement CreateNewElement()
		{
			return new MetaUITypeLocationElement();
		}

		protected override Object GetElementKey(ConfigurationElement element)
		{
			return ((MetaUITypeLocationElement)element).MetaClassName;
		}
	}
}
