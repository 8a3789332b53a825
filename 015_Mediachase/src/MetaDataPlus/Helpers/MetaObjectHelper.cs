/*
 * Merges per-language dictionaries of meta objects into one batch keyed by dictionary key, then
 * hands it to the repository's UpdateBatch.
 */
using EPiServer.ServiceLocation;
using Mediachase.MetaDataPlus.Internal;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mediachase.MetaDataPlus.Helpers
{
	public static class MetaObjectHelper
	{
		private static Injected<CatalogMetaObjectRepository> _repository;

		[Obsolete("Use CatalogMetaObjectRepository.UpdateBatch() instead. Will remain at least until July 2018.")]
		public static void UpdateBatchOfMetaObject(MetaDataContext context, IEnumerable<Dictionary<string, MetaObject>> metaObjectsByLanguages)
		{
			// Example: {a:m1} and {a:m2, b:m3} become {a:[m1, m2], b:[m3]}, with values kept in
			// input order per key.
			var batch = metaObjectsByLanguages
				.SelectMany(x => x)
				.GroupBy(x => x.Key)
				.ToDictionary(x => x.Key, x => x.Select(y => y.Value));

			_repository.Service.UpdateBatch(batch);
		}
	}
}
