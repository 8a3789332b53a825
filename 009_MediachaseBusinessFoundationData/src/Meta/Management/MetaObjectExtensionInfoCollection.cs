/*
 * Collection of extension infos that tracks whether it has changed. Every insert, replace, removal
 * or clear sets a flag that only AcceptChanges resets.
 */
namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	[System.Serializable]
	public class MetaObjectExtensionInfoCollection : Collection<MetaObjectExtensionInfo>, IChangeTracking
	{
		private bool _isChanged;

		public MetaObjectExtensionInfoCollection()
		{ }

		/// <summary>Gets whether extensions were added, replaced or removed since the last <see cref="AcceptChanges"/>.</summary>
		public bool IsChanged { get { return _isChanged; } }

		public void AcceptChanges() { _isChanged = false; }

		protected override void InsertItem(int index, MetaObjectExtensionInfo item) { base.InsertItem(index, item); _isChanged = true; }

		protected override void SetItem(int index, MetaObjectExtensionInfo item) { base.SetItem(index, item); _isChanged = true; }

		protected override void RemoveItem(int index) { base.RemoveItem(index); _isChanged = true; }

		protected override void ClearItems() { base.ClearItems(); _isChanged = true; }

		public void Remove(string name)
		{
			// Walks backward so each RemoveAt leaves unvisited positions intact and every match is
			// removed. With names [a, b, a], removing 'a' drops index 2, then index 0, leaving
			// [b].
			for (int i = Count - 1; i >= 0; i--)
				if (this[i].Name == name)
					RemoveAt(i);
		}
	}
}
