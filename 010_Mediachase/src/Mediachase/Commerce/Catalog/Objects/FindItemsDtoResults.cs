/*
 * Pairs a catalog entry dataset with a total record count. Both are fixed at construction, and the
 * count is stored as given, not derived from the rows.
 */
using System.Diagnostics.CodeAnalysis;
using Mediachase.Commerce.Catalog.Dto;

namespace Mediachase.Commerce.Catalog.Objects
{
	[SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
	internal class FindItemsDtoResults
	{
		internal FindItemsDtoResults(CatalogEntryDto resultDto, int totalResults)
		{
			ResultDto = resultDto;
			TotalRecordsCount = totalResults;
		}


		internal int TotalRecordsCount { get; }

		internal CatalogEntryDto ResultDto { get; }
	}
}
