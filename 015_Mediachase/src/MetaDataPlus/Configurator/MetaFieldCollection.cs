using System;
using System.Collections.Generic;

namespace Mediachase.MetaDataPlus.Configurator
{
	/// <summary>
	/// The meta fields of a meta class, also found by name.
	/// </summary>
	public class MetaFieldCollection : List<MetaField>
	{
		/// <summary>
		/// Initializes a new collection of the fields.
		/// </summary>
		/// <param name="fields">The fields.</param>
		public MetaFieldCollection(IEnumerable<MetaField> fields)
			: base(fields)
		{
		}

		/// <summary>
		/// Gets the field with the name (case is ignored), or null.
		/// </summary>
		/// <param name="name">The field name.</param>
		public MetaField this[string name] => Find(field => string.Equals(field.Name, name, StringComparison.OrdinalIgnoreCase));
	}
}
