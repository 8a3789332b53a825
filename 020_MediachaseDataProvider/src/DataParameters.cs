using System;
using System.Collections.ObjectModel;

namespace Mediachase.Data.Provider
{
	/// <summary>
	/// The parameters of a <see cref="DataCommand"/>, in the order they were added.
	/// </summary>
	public class DataParameters : Collection<DataParameter>
	{
		/// <summary>
		/// Gets the parameter with the given name (case ignored), or null when there is none.
		/// </summary>
		/// <param name="name">The name, without the leading "@".</param>
		public DataParameter this[string name]
		{
			get
			{
				foreach (DataParameter parameter in this)
				{
					if (string.Equals(parameter.Name, name, StringComparison.OrdinalIgnoreCase))
					{
						return parameter;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Copies the parameters to a new array.
		/// </summary>
		public DataParameter[] ToArray()
		{
			var array = new DataParameter[Count];
			CopyTo(array, 0);
			return array;
		}
	}
}
