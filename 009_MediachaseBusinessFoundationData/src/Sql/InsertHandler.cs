using System;
using System.Collections.Generic;
using Mediachase.BusinessFoundation.Data.Sql.Management;

namespace Mediachase.BusinessFoundation.Data.Sql
{
	/// <summary>
	/// Gives the <see cref="InsertCommandBuilder"/> the value of each column from a dictionary of
	/// values by column name; a column without an entry gets null.
	/// </summary>
	public class InsertHandler
	{
		private Dictionary<string, object> _values;

		public InsertHandler(Dictionary<string, object> values)
		{
			if (values == null)
				throw new ArgumentNullException("values");
			_values = values;
		}

		/// <summary>
		/// Gets the value of the column.
		/// </summary>
		public object GetValue(Column column)
		{
			object value;
			_values.TryGetValue(column.Name, out value);
			return value;
		}
	}
}
