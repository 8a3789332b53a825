using Mediachase.Commerce.Catalog.Impl;

namespace Mediachase.Commerce.Catalog.WebServices
{
	/// <summary>
	/// Publishes the catalog proxy implementation as a web service with no added behaviour.
	/// </summary>
	public class CatalogWebService : CatalogContextProxyImpl
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CatalogWebService"/> class.
		/// </summary>
		public CatalogWebService()
		{
		}
	}
}
