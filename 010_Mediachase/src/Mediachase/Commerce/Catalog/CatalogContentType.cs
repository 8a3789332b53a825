/*
 * Catalog content kinds, valued 0 to 3: entry, node, catalog and root.
 */
using Mediachase.Commerce.Catalog.Internal;

namespace Mediachase.Commerce.Catalog
{
	public enum CatalogContentType
	{
		CatalogEntry,
		CatalogNode,
		Catalog,
		Root
	}
}
