using System.Collections.Generic;
using System.Linq;

namespace Mediachase.Commerce.InventoryService.Storage
{
	internal partial class InventoryServiceCacheBase
	{
		/// <summary>
		/// Locks every record against changes and returns them in a read-only list, so a list kept
		/// in the cache cannot be changed through a caller's reference.
		/// </summary>
		protected static IList<InventoryRecord> GetReadOnlyList(IEnumerable<InventoryRecord> records)
		{
			var list = records.ToList();
			foreach (var record in list)
			{
				record.MakeReadOnly();
			}
			return list.AsReadOnly();
		}
	}
}
