using System;
using System.Collections;
using System.Collections.Generic;

namespace Mediachase.Commerce.Manager.Core.MetaData
{
	/// <summary>
	/// The meta field values that an edit tab gathered with no meta object to write them into, by language, for its
	/// caller to write into the edited object.
	/// </summary>
	[Serializable]
	public class MetaObjectSerialized
	{
		private readonly Dictionary<string, Hashtable> _values = new Dictionary<string, Hashtable>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Gets the values of the language by meta field name (empty when none were gathered).
		/// </summary>
		public Hashtable GetValues(string language)
		{
			Hashtable values;
			if (!_values.TryGetValue(language, out values))
			{
				values = new Hashtable(StringComparer.OrdinalIgnoreCase);
				_values[language] = values;
			}
			return values;
		}
	}
}
