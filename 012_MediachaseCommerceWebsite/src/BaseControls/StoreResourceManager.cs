using System;
using System.Web;
using System.Resources;
using System.Threading;

namespace Mediachase.Commerce.Website.BaseControls
{
	/// <summary>
	/// Resource manager for Store web site
	/// </summary>
	public class StoreResourceManager
	{

		/// <summary>
		/// Gets the string using the current thread language setting.
		/// </summary>
		/// <param name="name">The resource key.</param>
		/// <returns>String in retrieved language for specified key.</returns>
		public string GetString(string name)
		{
			string retVal = "";
			try
			{
				// A null result throws on ToString, which, like any lookup failure here, falls
				// through to the default-culture lookup.
				retVal = HttpContext.GetGlobalResourceObject("StoreResources", name, Thread.CurrentThread.CurrentUICulture).ToString();
			}
			catch
			{
				try
				{
					object s = HttpContext.GetGlobalResourceObject("StoreResources", name);
					if (s == null)
					{
						// A key absent in every culture surfaces as
						// MissingManifestResourceException instead of an empty string.
						throw new MissingManifestResourceException(string.Format("Resource for key {0} was not found.", name));
					}
					retVal = s.ToString();
				}
				catch (MissingManifestResourceException ex)
				{
					throw new MissingManifestResourceException(string.Format("Resource for key {0} was not found.", name), ex);
				}
			}

			return retVal;
		}
	}
}
