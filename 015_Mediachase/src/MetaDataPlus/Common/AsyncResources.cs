using System;
using System.Globalization;
using System.Resources;

namespace Mediachase.MetaDataPlus.Common
{
	/// <summary>
	/// Gives the names of the stored procedures of the metadata layer by key, from the resource
	/// AsyncResources.resx.
	/// </summary>
	internal static class AsyncResources
	{
		private static readonly ResourceManager _resources = new ResourceManager(typeof(AsyncResources));

		/// <summary>
		/// Gets the value kept under the key.
		/// </summary>
		/// <param name="key">The key, e.g. "SP_LoadMetaClassById".</param>
		/// <exception cref="ArgumentException">No value is kept under the key.</exception>
		public static string GetConstantValue(string key)
		{
			string value = _resources.GetString(key, CultureInfo.InvariantCulture);
			if (value == null)
			{
				throw new ArgumentException(string.Format("No constant is defined for the key '{0}'.", key), nameof(key));
			}
			return value;
		}
	}
}
