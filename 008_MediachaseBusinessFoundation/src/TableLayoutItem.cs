using System;
using System.Web.UI;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// The container of one section of a table layout; section header templates are instantiated in it.
	/// </summary>
	public class TableLayoutItem : Control, IDataItemContainer, INamingContainer
	{
		private int _itemIndex;
		private Guid _uid;
		private object _dataItem;
		private string _title = string.Empty;

		/// <summary>
		/// Initializes a new instance of the <see cref="TableLayoutItem"/> class.
		/// </summary>
		public TableLayoutItem(int itemIndex, Guid uid, string title)
		{
			_itemIndex = itemIndex;
			_uid = uid;
			_title = title;
		}

		public virtual int ItemIndex
		{
			get { return _itemIndex; }
		}

		public Guid Uid
		{
			get { return _uid; }
		}

		public string Title
		{
			get { return _title; }
		}

		public virtual object DataItem
		{
			get { return _dataItem; }
			set { _dataItem = value; }
		}

		int IDataItemContainer.DataItemIndex
		{
			get { return ItemIndex; }
		}

		int IDataItemContainer.DisplayIndex
		{
			get { return ItemIndex; }
		}
	}
}
