/*
 * Delegate that takes no arguments and returns an ICatalogSystem when invoked.
 */
namespace Mediachase.Commerce.Catalog.Internal
{
	public delegate ICatalogSystem ReducedCacheCatalogSystemAccessor();
}
