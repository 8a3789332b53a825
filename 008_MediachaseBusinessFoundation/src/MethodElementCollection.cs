using System;
using System.Collections.ObjectModel;

namespace Mediachase.BusinessFoundation
{
	[Serializable]
	public class MethodElementCollection : Collection<MethodElement>
	{
		/// <summary>
		/// Gets the method with the specified key, or null when there is none.
		/// </summary>
		public MethodElement this[string key]
		{
			get
			{
				foreach (MethodElement item in this)
				{
					if (item.Key == key)
						return item;
				}
				return null;
			}
		}
	}
}
