using System;
using System.Collections.Generic;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Moves and removes the items of a table layout, keeping the item indexes in order.
	/// </summary>
	public class TableLayoutManager
	{
		/// <summary>
		/// Shared with the caller, not copied, so every move or removal changes the caller's list
		/// in place.
		/// </summary>
		private List<TableLayoutDataItem> _dataItems;

		public List<TableLayoutDataItem> DataItems
		{
			get
			{
				return _dataItems;
			}
			set
			{
				_dataItems = value;
			}
		}

		#region Constructors

		public TableLayoutManager(List<TableLayoutDataItem> dataItems)
		{
			_dataItems = dataItems;
		}

		#endregion

		#region Actions

		/// <summary>
		/// Gets the table item.
		/// </summary>
		/// <param name="uid">The uid.</param>
		/// <returns></returns>
		public TableLayoutDataItem GetTableItem(Guid uid)
		{
			TableLayoutDataItem foundItem = null;

			foreach (TableLayoutDataItem item in _dataItems)
			{
				if (item.Uid == uid)
				{
					foundItem = item;
				}
			}

			return foundItem;
		}

		/// <summary>
		/// Gets the highest item index in a cell
		/// </summary> 
		/// <param name="rowIndex"></param>
		/// <param name="cellIndex"></param>
		/// <returns></returns>
		private int MaxCellItemNumber(int rowIndex, int cellIndex)
		{
			int maxItemIndex = 0;

			if (_dataItems != null)
			{
				foreach (TableLayoutDataItem item in _dataItems)
				{
					if (item.RowIndex == rowIndex && item.CellIndex == cellIndex && item.ItemIndex > maxItemIndex)
					{
						maxItemIndex = item.ItemIndex;
					}
				}
			}

			return maxItemIndex;
		}
		
		/// <summary>
		/// Moves the table layout item left.
		/// </summary>
		/// <param name="uid">The uid.</param>
		public void MoveTableLayoutItemLeft(Guid uid)
		{
			MoveTableLayoutItem(uid, "left");
		}

		/// <summary>
		/// Moves the table layout item right.
		/// </summary>
		/// <param name="uid">The uid.</param>
		public void MoveTableLayoutItemRight(Guid uid)
		{
			MoveTableLayoutItem(uid, "right");
		}

		/// <summary>
		/// Moves the table layout item up.
		/// </summary>
		/// <param name="uid">The uid.</param>
		public void MoveTableLayoutItemUp(Guid uid)
		{
			MoveTableLayoutItem(uid, "up");
		}

		/// <summary>
		/// Moves the table layout item down.
		/// </summary>
		/// <param name="uid">The uid.</param>
		public void MoveTableLayoutItemDown(Guid uid)
		{
			MoveTableLayoutItem(uid, "down");
		}
		
		/// <summary>
		/// Moves the table layout item.
		/// </summary>
		/// <param name="uid">The uid.</param>
		/// <param name="direction">The direction.</param>
		private void MoveTableLayoutItem(Guid uid, string direction)
		{
			TableLayoutDataItem foundItem = GetTableItem(uid);

			// Captured before the loop, because the loop may change the found item's own
			// ItemIndex.
			int itemI = foundItem.ItemIndex;
			int cellI = foundItem.CellIndex;
			int rowI = foundItem.RowIndex;

			// Computed before anything is renumbered; "down" compares against it to decide whether
			// the item leaves its cell.
			int maxItemI = MaxCellItemNumber(rowI, cellI);

			bool needToOffset = false;
			bool needToIncrementAllGlobally = false;

			
			#region increment and decrement item index

			/***************************************************
			 * 
			 * Increment and decrement item index
			 * 
			 ***************************************************/
			foreach (TableLayoutDataItem loopItem in _dataItems)
			{
				switch (direction)
				{
					case "right":

						// Closes the gap left in cell 2,1 by shifting later items back by one; the
						// moved item is then appended after the last item of cell 2,2.
						if (rowI == 2 && cellI == 1)
						{
							needToOffset = true;

							if (loopItem.RowIndex == 2 && loopItem.CellIndex == 1 && loopItem.ItemIndex > itemI)
							{
								loopItem.ItemIndex--;
							}
						}

						break;

					case "left":
						if (rowI == 2 && cellI == 2)
						{
							needToOffset = true;

							if (loopItem.RowIndex == 2 && loopItem.CellIndex == 2 && loopItem.ItemIndex > itemI)
							{
								loopItem.ItemIndex--;
							}
						}

						break;

					case "down":
						
						// The last item in its cell moves to the top of cell 1 of the next row, so
						// every item already there shifts down by one. Example: moving from row 1
						// makes items 1,2 of cell 2,1 become 2,3 and puts the moved item at 1.
						if (itemI == maxItemI)
						{
							if (rowI < 3)
							{
								needToIncrementAllGlobally = true;
								needToOffset = true;

								int r = rowI + 1;
								int c = 1;

								if (loopItem.RowIndex == r && loopItem.CellIndex == c)
								{
									loopItem.ItemIndex++;
								}
							}
						}
						else
						{
							// Swap with the next item: the neighbour takes the old index here, and
							// the moved item gets itemI + 1 below.
							if (loopItem.RowIndex == rowI && loopItem.CellIndex == cellI && loopItem.ItemIndex == itemI + 1)
							{
								loopItem.ItemIndex = itemI;
								needToOffset = true;
							}
						}

						break;
						
					case "up":

						// The first item in its cell goes to the end of cell 1 of the row above,
						// and the items left behind, including itself for now, shift up by one to
						// fill index 1.
						if (itemI == 1)
						{
							if (rowI > 1)
							{
								needToOffset = true;
								needToIncrementAllGlobally = true;

								if (loopItem.RowIndex == rowI && loopItem.CellIndex == cellI)
								{
									loopItem.ItemIndex--;
								}
							}
						}
						else
						{
							// Swap with the previous item: the neighbour takes the old index here,
							// and the moved item gets itemI - 1 below.
							if (loopItem.RowIndex == rowI && loopItem.CellIndex == cellI && loopItem.ItemIndex == itemI - 1)
							{
								loopItem.ItemIndex = itemI;
								needToOffset = true;
							}
						}

						break;
				}
			}

			#endregion



			/*******************************************************
			 * 
			 * Increment row and cell index
			 * 
			 *******************************************************/
			if (needToOffset)
			{
				switch (direction)
				{
					case "right":
						foundItem.ItemIndex = MaxCellItemNumber(2, 2) + 1;
						foundItem.RowIndex = 2;
						foundItem.CellIndex = 2;

						break;

					case "left":
						foundItem.ItemIndex = MaxCellItemNumber(2, 1) + 1;
						foundItem.RowIndex = 2;
						foundItem.CellIndex = 1;

						break;

					case "down":
						if (needToIncrementAllGlobally)
						{
							if (rowI == 2) 
							{
								foundItem.RowIndex = 3;
								foundItem.CellIndex = 1;
							}
							else if (rowI == 1)
							{
								foundItem.RowIndex = 2;
								foundItem.CellIndex = 1;
							}

							foundItem.ItemIndex = 1;
						}
						else
						{
							foundItem.ItemIndex = itemI + 1;
						}

						break;
						
					case "up":

						if (needToIncrementAllGlobally)
						{
							if (rowI == 2)
							{
								// MaxCellItemNumber reads the target cell after the loop, which
								// did not touch it, so the item lands one past its current last
								// item.
								foundItem.ItemIndex = MaxCellItemNumber(1, 1) + 1;
								foundItem.RowIndex = 1;
								foundItem.CellIndex = 1;
							}
							else if (rowI == 3)
							{
								foundItem.ItemIndex = MaxCellItemNumber(2, 1) + 1;
								foundItem.RowIndex = 2;
								foundItem.CellIndex = 1;
							}
						}
						else
						{
							foundItem.ItemIndex = itemI - 1;
						}

						break;
				}
			}//end if (needToOffset)
		}

		/// <summary>
		/// Removes the table layout item.
		/// </summary>
		/// <param name="uid">The uid.</param>
		public void RemoveTableLayoutItem(Guid uid)
		{
			// Throws if the uid is not found. Later items in the same cell move back by one so
			// indexes stay gapless; example: removing index 2 of 1,2,3,4 leaves 1,2,3.
			TableLayoutDataItem item = GetTableItem(uid);

			//Find all items in the same cell with higher item index and decrement their index
			foreach (TableLayoutDataItem loopItem in _dataItems)
			{
				if (loopItem.RowIndex == item.RowIndex && loopItem.CellIndex == item.CellIndex && loopItem.ItemIndex > item.ItemIndex)
				{
					loopItem.ItemIndex--;
				}
			}

			//Remove
			_dataItems.Remove(item);
		}

		#endregion
	}
}
