using System;
using System.Web.UI;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Layout entry placed by row, cell and a one-based position within that cell; the
	/// parameterless constructor leaves Uid as Guid.Empty, so callers that look items up by uid
	/// must set it.
	/// </summary>
	[Serializable]
	public class TableLayoutDataItem
	{
		private Guid _uid;
		private string _title = String.Empty;
		private int _itemIndex;
		private int _rowIndex;
		private int _cellIndex;

		public Guid Uid
		{
			get
			{
				return _uid;
			}
			set
			{
				_uid = value;
			}
		}

		/// <summary>
		/// Gets or sets the title.
		/// </summary>
		/// <value>The title.</value>
		public string Title
		{
			get
			{
				return _title;
			}
			set
			{
				_title = value;
			}
		}

		/// <summary>
		/// Gets or sets the index of the item.
		/// </summary>
		/// <value>The index of the item.</value>
		public int ItemIndex
		{
			get
			{
				return _itemIndex;
			}
			set
			{
				_itemIndex = value;
			}
		}
			
		/// <summary>
		/// Gets or sets the index of the row.
		/// </summary>
		/// <value>The index of the row.</value>
		public int RowIndex
		{
			get
			{
				return _rowIndex;
			}
			set
			{
				_rowIndex = value;
			}
		}

		/// <summary>
		/// Gets or sets the index of the cell.
		/// </summary>
		/// <value>The index of the cell.</value>
		public int CellIndex
		{
			get
			{
				return _cellIndex;
			}
			set
			{
				_cellIndex = value;
			}
		}

		#region Constructors

		public TableLayoutDataItem()
		{
		}

		/// <summary>
		/// Gives the item a fresh Uid, which TableLayoutManager uses as the only key for finding,
		/// moving and removing it.
		/// </summary>
		public TableLayoutDataItem(int rowIndex, int cellIndex, int itemIndex)
		{
			_uid = Guid.NewGuid();
			_rowIndex = rowIndex;
			_cellIndex = cellIndex;
			_itemIndex = itemIndex;
		}
		
		public TableLayoutDataItem(int rowIndex, int cellIndex, int itemIndex, string title)
		{
			_uid = Guid.NewGuid();
			_title = title;
			_rowIndex = rowIndex;
			_cellIndex = cellIndex;
			_itemIndex = itemIndex;
		}

		#endregion
	}

	/// <summary>
	/// Placeholder template that adds no controls to the container.
	/// </summary>
	public class TableLayoutDefaultTemplate : ITemplate
	{
		#region ITemplate Members

		public TableLayoutDefaultTemplate()
		{
		}

		/// <summary>
		/// When implemented by a class, defines the <see cref="T:System.Web.UI.Control"></see> object that child controls and templates belong to. These child controls are in turn defined within an inline template.
		/// </summary>
		/// <param name="container">The <see cref="T:System.Web.UI.Control"></see> object to contain the instances of controls from the inline template.</param>
		public void InstantiateIn(Control container)
		{
		}

		#endregion
	}

	/// <summary>
	/// Carries a TableLayoutItem to handlers of layout item events.
	/// </summary>
	public class TableLayoutItemEventArgs : EventArgs
	{
		private TableLayoutItem _item;

		#region Event Args

		/// <summary>
		/// Gets the item.
		/// </summary>
		/// <value>The item.</value>
		public TableLayoutItem Item
		{
			get
			{
				return _item;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TableLayoutItemEventArgs"/> class.
		/// </summary>
		/// <param name="item">The item.</param>
		public TableLayoutItemEventArgs(TableLayoutItem item)
		{
			this._item = item;
		}

		#endregion
	}
}
