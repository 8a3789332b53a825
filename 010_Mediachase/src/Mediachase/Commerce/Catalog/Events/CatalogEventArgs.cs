using System.Collections.Generic;
using System.Linq;

namespace Mediachase.Commerce.Catalog.Events
{
	/// <summary>
	/// Event arguments that give access to catalog information.
	/// </summary>
	public class CatalogEventArgs : CatalogSystemEventArgs
	{
		public CatalogEventArgs(string eventName, IEnumerable<CatalogChange> catalogChanges) : base(eventName)
		{
			// Null becomes an empty sequence, so the broadcaster's filtering and Any checks never
			// see null.
			CatalogChanges = catalogChanges ?? Enumerable.Empty<CatalogChange>();
		}

		public IEnumerable<CatalogChange> CatalogChanges { get; }

		/// <summary>
		/// Indicates that is need to sync Draft Catalog after native api call
		/// </summary>
		internal static readonly string NeedToSyncDraft = "NeedToSyncDraft";
	}
}
