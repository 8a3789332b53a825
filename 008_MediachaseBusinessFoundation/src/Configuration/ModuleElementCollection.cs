using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;

namespace Mediachase.BusinessFoundation.Configuration
{
	/// <summary>
	/// The file resolver modules, keyed by name, in configuration order.
	/// </summary>
	[ConfigurationCollection(typeof(ModuleElement))]
	public class ModuleElementCollection : ConfigurationElementCollection, IEnumerable<ModuleElement>
	{
		protected override ConfigurationElement CreateNewElement()
		{
			return new ModuleElement();
		}

		protected override Object GetElementKey(ConfigurationElement element)
		{
			return (element as ModuleElement).Name;
		}

		public new IEnumerator<ModuleElement> GetEnumerator()
		{
			for (int i = 0; i < this.Count; i++)
				yield return BaseGet(i) as ModuleElement;
		}
	}
}
