using System;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Summary description for SmartTableLayoutDataItem.
	/// </summary>
	[Serializable]
	public class SmartTableLayoutDataItem
	{
		#region Uid

		private Guid _uid;

		/// <summary>
		/// Gets or sets the uid.
		/// </summary>
		/// <value>The uid.</value>
		public Guid Uid
		{
			get { return _uid; }
			set { _uid = value; }
		}

		#endregion

		#region Title

		/// <summary>
		/// Starts empty rather than null; the layout calls ToString on the title, which would throw
		/// on null.
		/// </summary>
		private string _title = string.Empty;

		/// <summary>
		/// Gets or sets the title.
		/// </summary>
		/// <value>The title.</value>
		public string Title
		{
			get { return _title; }
			set { _title = value; }
		}
		#endregion

		#region ItemIndex

		private int _itemIndex;

		/// <summary>
		/// Gets or sets the index of the item.
		/// </summary>
		/// <value>The index of the item.</value>
		public int ItemIndex
		{
			get { return _itemIndex; }
			set { _itemIndex = value; }
		}

		#endregion

		#region RowIndex

		private int _rowIndex;

		/// <summary>
		/// Gets or sets the index of the row.
		/// </summary>
		/// <value>The index of the row.</value>
		public int RowIndex
		{
			get { return _rowIndex; }
			set { _rowIndex = value; }
		}

		#endregion

		#region RowSpan

		private int _rowSpan;

		/// <summary>
		/// Gets or sets the row span.
		/// </summary>
		/// <value>The row span.</value>
		public int RowSpan
		{
			get { return _rowSpan; }
			set { _rowSpan = value; }
		}

		#endregion

		#region ColSpan

		private int _colSpan;

		/// <summary>
		/// Gets or sets the col span.
		/// </summary>
		/// <value>The col span.</value>
		public int ColSpan
		{
			get { return _colSpan; }
			set { _colSpan = value; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="SmartTableLayoutDataItem"/> class.
		/// </summary>
		public SmartTableLayoutDataItem()
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="SmartTableLayoutDataItem"/> class.
		/// </summary>
		/// <param name="rowIndex">Index of the row.</param>
		/// <param name="itemIndex">Index of the item.</param>
		/// <param name="rowSpan">The row span.</param>
		/// <param name="colSpan">The col span.</param>
		public SmartTableLayoutDataItem(int rowIndex, int itemIndex, int rowSpan, int colSpan)
		{
			// Each positioned instance gets a new Uid. The parameterless constructor leaves
			// Guid.Empty, which the layout matrices read as a free cell.
			_uid = Guid.NewGuid();
			_rowIndex = rowIndex;
			_itemIndex = itemIndex;
			_rowSpan = rowSpan;
			_colSpan = colSpan;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SmartTableLayoutDataItem"/> class.
		/// </summary>
		/// <param name="rowIndex">Index of the row.</param>
		/// <param name="itemIndex">Index of the item.</param>
		/// <param name="rowSpan">The row span.</param>
		/// <param name="colSpan">The col span.</param>
		/// <param name="title">The title.</param>
		public SmartTableLayoutDataItem(int rowIndex, int itemIndex, int rowSpan, int colSpan, string title)
		{
			_uid = Guid.NewGuid();
			_rowIndex = rowIndex;
			_itemIndex = itemIndex;
			_rowSpan = rowSpan;
			_colSpan = colSpan;
			_title = title;
		}
	}
}
