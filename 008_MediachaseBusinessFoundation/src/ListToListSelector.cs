using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Two lists side by side: the items that are selected stand in the target list, the others in
	/// the source list. The items and their selection are kept in view state across postbacks.
	/// </summary>
	public class ListToListSelector : Control
	{
		private ListItemCollection _items;

		/// <summary>
		/// Gets all items of both lists; an item is in the target list when it is selected.
		/// </summary>
		public ListItemCollection Items
		{
			get
			{
				if (_items == null)
				{
					_items = new ListItemCollection();
					if (IsTrackingViewState)
						((IStateManager)_items).TrackViewState();
				}
				return _items;
			}
		}

		/// <summary>
		/// Gets the items in the target list.
		/// </summary>
		public List<ListItem> GetSelectedItems()
		{
			List<ListItem> result = new List<ListItem>();
			foreach (ListItem item in Items)
			{
				if (item.Selected)
					result.Add(item);
			}
			return result;
		}

		/// <summary>
		/// Removes the items of the source list, keeping those in the target list.
		/// </summary>
		public void ClearSourceItems()
		{
			for (int i = Items.Count - 1; i >= 0; i--)
			{
				if (!Items[i].Selected)
					Items.RemoveAt(i);
			}
		}

		protected override void TrackViewState()
		{
			base.TrackViewState();
			if (_items != null)
				((IStateManager)_items).TrackViewState();
		}

		protected override object SaveViewState()
		{
			return new Pair(base.SaveViewState(), _items == null ? null : ((IStateManager)_items).SaveViewState());
		}

		protected override void LoadViewState(object savedState)
		{
			Pair state = savedState as Pair;
			if (state == null)
			{
				base.LoadViewState(savedState);
				return;
			}
			base.LoadViewState(state.First);
			if (state.Second != null)
				((IStateManager)Items).LoadViewState(state.Second);
		}
	}
}
