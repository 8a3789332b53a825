/*
 * Bit flags for catalog event kinds, one bit each, from 1 through 1024.
 */
using System;

namespace Mediachase.Commerce.Catalog
{
	/// <summary>
	/// Describes event level.
	/// </summary>
	[Flags]
	public enum CatalogEventLevel
	{
		None = 0,
		EntryUpdated = 1,
		EntryDeleted = 2,
		NodeUpdated = 4,
		NodeDeleted = 8,
		CatalogUpdated = 16,
		CatalogDeleted = 32,
		CatalogLanguageUpdated = 64,
		AssociationUpdated = 128,
		AssociationDeleted = 256,
		RelationUpdated = 512,
		RelationDeleted = 1024,
		/// <summary>
		/// ~0 is -1 with every bit set, so All matches any combination.
		/// </summary>
		All = ~None
	}
}
