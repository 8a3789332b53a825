using System;
using System.Web;
using System.Web.UI;


namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Item of Smart Table Layout
	/// </summary>
	public class SmartTableLayoutItem : Control, IDataItemContainer, INamingContainer
	{
		#region ItemIndex

		/// <summary>
		/// This is the order in which the block was created during the layout pass, not its column.
		/// </summary>
		private int _itemIndex;

		/// <summary>
		/// Gets the index of the item.
		/// </summary>
		/// <value>The index of the item.</value>
		public virtual int ItemIndex
		{

			get { return _itemIndex; }
		}

		#endregion

		#region Uid

		private Guid _uid;

		/// <summary>
		/// Gets the uid.
		/// </summary>
		/// <value>The uid.</value>
		public Guid Uid
		{
			get { return _uid; }
		}

		#endregion

		#region DataItem

		private object _dataItem;

		/// <summary>
		/// Gets or sets the data item.
		/// </summary>
		/// <value>The data item.</value>
		public virtual object DataItem
		{
			get { return _dataItem; }
			set { _dataItem = value; }
		}

		#endregion

		#region Title

		private string _title = string.Empty;

		/// <summary>
		/// Gets the title.
		/// </summary>
		/// <value>The title.</value>
		public string Title
		{
			get { return _title; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="SmartTableLayoutItem"/> class.
		/// </summary>
		/// <param name="itemIndex">Index of the item.</param>
		public SmartTableLayoutItem(int itemIndex, Guid uid)
		{
			_itemIndex = itemIndex;
			_uid = uid;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SmartTableLayoutItem"/> class.
		/// </summary>
		/// <param name="itemIndex">Index of the item.</param>
		/// <param name="title">The title.</param>
		public SmartTableLayoutItem(int itemIndex, Guid uid, string title)
		{
			_itemIndex = itemIndex;
			_uid = uid;
			_title = title;
		}

		#region IDataItemContainer Members

		/// <summary>
		/// Both the data and display index report the creation order, since the layout does no
		/// paging.
		/// </summary>
		int IDataItemContainer.DataItemIndex
		{
			get { return ItemIndex; }
		}

		int IDataItemContainer.DisplayIndex
		{
			get { return ItemIndex; }
		}

		#endregion

	}
}
