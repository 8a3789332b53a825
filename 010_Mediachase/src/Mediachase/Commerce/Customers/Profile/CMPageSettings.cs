using System;
using System.Collections.Generic;

namespace Mediachase.Commerce.Customers.Profile
{
	/// <summary>
	/// The page settings of the commerce manager kept in a customer profile under "PageSettings": the per-user values
	/// that the profile defines no property for (such as a grid's page size and sorting), by name.
	/// </summary>
	[Serializable]
	public class CMPageSettings
	{
		private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		/// <summary>
		/// Gets or sets the value kept under the name; null when none is kept.
		/// </summary>
		public object this[string name]
		{
			get
			{
				object value;
				return _values.TryGetValue(name, out value) ? value : null;
			}
			set { _values[name] = value; }
		}
	}
}
