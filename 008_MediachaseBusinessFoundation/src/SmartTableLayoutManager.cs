/*
 * Keeps a list of layout data items placed on a 1-based grid by RowIndex, ItemIndex (the column),
 * RowSpan and ColSpan, and edits their positions in place to move or remove one item. Each move
 * first rebuilds a Guid matrix of rows by columns from the current items, where a cell holds the
 * Uid of the item covering it and Guid.Empty marks a free cell. The move logic then reads that
 * snapshot while changing RowIndex and ItemIndex on the selected item and its neighbours. Every
 * move and every removal ends with RemoveEmptyStringsFromTableLayout, which pulls items up over
 * rows no item covers. The left, right and full-width checks read only the first two matrix
 * columns.
 */
using System;
using System.Collections.Generic;
using Mediachase.BusinessFoundation;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Manager of Smart Table Layot Data Items Collections
	/// </summary>
	public class SmartTableLayoutManager
	{
		#region DataItems

		/// <summary>
		/// Held by reference: moves change the caller's item objects and removal changes the
		/// caller's list.
		/// </summary>
		private List<SmartTableLayoutDataItem> _dataItems;

		/// <summary>
		/// Gets or sets the data items.
		/// </summary>
		/// <value>The data items.</value>
		public List<SmartTableLayoutDataItem> DataItems
		{
			get { return _dataItems; }
			set { _dataItems = value; }
		}
		#endregion

		#region ColumnsCount

		/// <summary>
		/// Width of the position matrix; every item must satisfy ItemIndex + ColSpan - 1 &lt;= this
		/// value, or building the matrix throws an index error.
		/// </summary>
		private int _columnsCount;

		/// <summary>
		/// Gets or sets the columns count.
		/// </summary>
		/// <value>The columns count.</value>
		public int ColumnsCount
		{
			get { return _columnsCount; }
			set { _columnsCount = value; }
		}
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="SmartTableLayoutManager"/> class.
		/// </summary>
		/// <param name="dataItems">The data items.</param>
		/// <param name="columnsCount">The columns count.</param>
		public SmartTableLayoutManager(List<SmartTableLayoutDataItem> dataItems, int columnsCount)
		{
			_dataItems = dataItems;
			_columnsCount = columnsCount;
		}

		/// <summary>
		/// Gets the table item.
		/// </summary>
		/// <param name="uid">The uid.</param>
		/// <returns></returns>
		public SmartTableLayoutDataItem GetTableItem(Guid uid)
		{
			// Linear scan with no early exit, so if several items share a uid the last one wins;
			// returns null when nothing matches.
			SmartTableLayoutDataItem selectedDataItem = null;
			foreach (SmartTableLayoutDataItem dataItem in _dataItems)
			{
				if (dataItem.Uid == uid)
					selectedDataItem = dataItem;
			}

			return selectedDataItem;
		}

		/// <summary>
		/// Gets the rows count.
		/// </summary>
		/// <returns></returns>
		public int GetRowsCount()
		{
			// The row count is the lowest row any item reaches, e.g. an item at row 3 with RowSpan
			// 2 gives 4; an empty list gives 0.
			int rowsCounter = 0;

			foreach (SmartTableLayoutDataItem dataItem in _dataItems)
			{
				if (dataItem.RowIndex + dataItem.RowSpan - 1 > rowsCounter)
					rowsCounter = dataItem.RowIndex + dataItem.RowSpan - 1;
			}

			return rowsCounter;
		}

		/// <summary>
		/// Moves smart table layout item left.
		/// </summary>
		/// <param name="uid">The uid.</param>
		public void MoveSmartTableLayoutItemLeft(Guid uid)
		{
			MoveSmartTableLayoutItem(uid, "left");
		}

		/// <summary>
		/// Moves smart table layout item right.
		/// </summary>
		/// <param name="uid">The uid.</param>
		public void MoveSmartTableLayoutItemRight(Guid uid)
		{
			MoveSmartTableLayoutItem(uid, "right");
		}

		/// <summary>
		/// Moves smart table layout item up.
		/// </summary>
		/// <param name="uid">The uid.</param>
		public void MoveSmartTableLayoutItemUp(Guid uid)
		{
			MoveSmartTableLayoutItem(uid, "up");
		}

		/// <summary>
		/// Moves the table item down.
		/// </summary>
		/// <param name="uid">The uid.</param>
		public void MoveTableItemDown(Guid uid)
		{
			MoveSmartTableLayoutItem(uid, "down");
		}

		/// <summary>
		/// Moves the smart table layout item.
		/// </summary>
		/// <param name="uid">The uid.</param>
		/// <param name="direction">The direction.</param>
		private void MoveSmartTableLayoutItem(Guid uid, string direction)
		{
			// The original position is copied out before any change, and the matrix below is built
			// from positions before the move, so later reads see the old layout even after
			// RowIndex values have been changed.
			SmartTableLayoutDataItem selectedDataItem = GetTableItem(uid);
			int itemIndex = selectedDataItem.ItemIndex;
			int rowIndex = selectedDataItem.RowIndex;
			int colSpan = selectedDataItem.ColSpan;
			int rowSpan = selectedDataItem.RowSpan;

			int rowsCount = GetRowsCount();
			Guid[,] objectMatrix = new Guid[rowsCount, _columnsCount];

			foreach (SmartTableLayoutDataItem dataItem in _dataItems)
			{
				for (int i = dataItem.RowIndex; i < dataItem.RowIndex + dataItem.RowSpan; i++)
				{
					for (int j = dataItem.ItemIndex; j < dataItem.ItemIndex + dataItem.ColSpan; j++)
					{
						objectMatrix[i - 1, j - 1] = dataItem.Uid;
					}
				}
			}

			// Only the four public wrappers call this, so direction is always one of these four
			// strings.
			switch (direction)
			{
				case "right":
					{
						// Moving right applies only to a single-column item in the first column,
						// and only when a second column exists.
						if (itemIndex == 1 && colSpan == 1 && _columnsCount > 1)
						{
							int fromRow = rowIndex;
							int toRow = rowIndex + rowSpan - 1;

							bool fullBlock = true;

							// The item's rows form a full block unless the item in column 2 at the
							// top row also covers the row above, or the one at the bottom row also
							// covers the row below. Example: item in rows 2-3 of column 1, item X
							// in rows 1-2 of column 2; matrix[1,1] and matrix[0,1] are both X, so
							// fullBlock becomes false.
							if ((fromRow > 1) && (objectMatrix[fromRow - 1, 1] != Guid.Empty))
							{
								if (objectMatrix[fromRow - 1, 1] == objectMatrix[fromRow - 2, 1])
								{
									fullBlock = false;
								}
							}

							if ((toRow < rowsCount) && (objectMatrix[toRow - 1, 1] != Guid.Empty))
							{
								if (objectMatrix[toRow - 1, 1] == objectMatrix[toRow, 1])
								{
									fullBlock = false;
								}
							}

							// Something in column 2 crosses the item's edges, so the item moves
							// alone into column 2 and goes just below column 2's lowest occupied
							// row.
							if (!fullBlock)
							{
								// change item index only
								selectedDataItem.ItemIndex++;
								selectedDataItem.RowIndex = MaxMatrixRow(objectMatrix, 2, rowsCount);
							}
							else
							{
								// Full block: the two columns swap over these rows, and each item
								// in column 2 moves to column 1. movedItems keeps an item that
								// covers several of these rows from being shifted more than once.
								selectedDataItem.ItemIndex++;

								// to replace col

								List<Guid> movedItems = new List<Guid>();

								for (int i = fromRow; i <= toRow; i++)
								{
									Guid cellGuid = objectMatrix[i - 1, 1];

									if (cellGuid != Guid.Empty && !movedItems.Contains(cellGuid))
									{
										movedItems.Add(cellGuid);

										SmartTableLayoutDataItem replacedItem = GetTableItem(cellGuid);
										replacedItem.ItemIndex--;
									}
								}
							}
						}
						break;
					}

				case "left":
					{
						// Mirror of the right move: a single-column item in column 2 moves to
						// column 1, and the checks read matrix column 0.
						if (itemIndex == 2 && colSpan == 1)
						{
							int fromRow = rowIndex;
							int toRow = rowIndex + rowSpan - 1;

							bool fullBlock = true;

							if ((fromRow > 1) && (objectMatrix[fromRow - 1, 0] != Guid.Empty))
							{
								if (objectMatrix[fromRow - 1, 0] == objectMatrix[fromRow - 2, 0])
								{
									fullBlock = false;
								}
							}

							if ((toRow < rowsCount) && (objectMatrix[toRow - 1, 0] != Guid.Empty))
							{
								if (objectMatrix[toRow - 1, 0] == objectMatrix[toRow, 0])
								{
									fullBlock = false;
								}
							}

							if (!fullBlock)
							{
								// change item index only
								selectedDataItem.ItemIndex--;
								selectedDataItem.RowIndex = MaxMatrixRow(objectMatrix, 1, rowsCount);
							}
							else
							{
								selectedDataItem.ItemIndex--;

								// to replace col

								List<Guid> movedItems = new List<Guid>();

								for (int i = fromRow; i <= toRow; i++)
								{
									Guid cellGuid = objectMatrix[i - 1, 0];

									if (cellGuid != Guid.Empty && !movedItems.Contains(cellGuid))
									{
										movedItems.Add(cellGuid);

										SmartTableLayoutDataItem replacedItem = GetTableItem(cellGuid);
										replacedItem.ItemIndex++;
									}
								}
							}
						}
						break;
					}

				case "down":
					{
						// Moving down is possible only when the item's bottom row is above the
						// last row.
						if (rowIndex + rowSpan - 1 < rowsCount)	// not to the border
						{
							if (colSpan == 1)
							{
								// The cell directly below the item's bottom row, in the item's own
								// column.
								Guid nextItemUid = objectMatrix[rowIndex + rowSpan - 1, itemIndex - 1];

								if (nextItemUid != Guid.Empty)
								{
									SmartTableLayoutDataItem nextItem = GetTableItem(nextItemUid);

									if (nextItem.ColSpan == 1)
									{
										// Both items are one column wide, so they swap rows.
										// Example: selected in rows 2-3, next at row 4 with span 1
										// gives selected row 3 and next row 2.
										selectedDataItem.RowIndex = rowIndex + nextItem.RowSpan;		// swap rows
										nextItem.RowIndex = rowIndex;
									}
									else
									{
										// check can be moved down, fast metod
										bool canFullMove = true;
										// The next item spans columns. The move can be a plain
										// swap only if the other column (column 2 for an item in
										// column 1, else column 1) is empty across all of the
										// selected item's rows.
										for (int i = rowIndex; i < rowIndex + rowSpan; i++)
										{
											if (objectMatrix[i - 1, itemIndex == 1 ? 1 : 0] != Guid.Empty)
											{
												canFullMove = false;
												break;
											}
										}

										// can be fully moved
										if (canFullMove)
										{
											selectedDataItem.RowIndex = rowIndex + nextItem.RowSpan;
											nextItem.RowIndex = rowIndex;
										}
										else
										{
											// find free space
											int freeSpaceLength = 0;
											// Counts free rows in the item's column directly below
											// the next item, stopping at the first occupied cell.
											for (int i = nextItem.RowIndex + nextItem.RowSpan; i <= rowsCount; i++)
											{
												if (objectMatrix[i - 1, selectedDataItem.ItemIndex - 1] == Guid.Empty)
													freeSpaceLength++;
												else
													break;
											}

											if (freeSpaceLength >= rowSpan)
											{
												selectedDataItem.RowIndex = nextItem.RowIndex + nextItem.RowSpan;
											}
											else
											{
												// Too little free space: every item starting at or
												// below the next item's bottom is pushed down by the
												// shortfall, e.g. RowSpan 3 with 1 free row pushes
												// them down 2 rows.
												int extensionOfNextRow = rowSpan - freeSpaceLength;

												foreach (SmartTableLayoutDataItem dataItem in _dataItems)
												{
													if (dataItem.RowIndex >= nextItem.RowIndex + nextItem.RowSpan)
														dataItem.RowIndex += extensionOfNextRow;
												}

												selectedDataItem.RowIndex = nextItem.RowIndex + nextItem.RowSpan;
											}

											// resize current item
											for (int i = rowIndex + rowSpan - 1; i >= rowIndex; i--)
											{
												// For each old row of the item where the other
												// column was empty, items below that row move up
												// one, closing the gap the item leaves behind.
												if (objectMatrix[i - 1, itemIndex == 1 ? 1 : 0] == Guid.Empty)
												{
													foreach (SmartTableLayoutDataItem dataItem in _dataItems)
													{
														if (dataItem.RowIndex > i)
															dataItem.RowIndex--;
													}
												}
											}
										}
									}
								}
								else
								{
									// The cell below is free, so the item moves down one row.
									selectedDataItem.RowIndex++;

									// GetUpperBound(1) == 1 means the matrix has exactly two
									// columns; then, if the other column was empty at the item's
									// old top row, every item starting below that row moves up
									// one.
									if (objectMatrix.GetUpperBound(1) == 1)
									{
										if (objectMatrix[rowIndex - 1, itemIndex == 1 ? 1 : 0] == Guid.Empty)
										{
											foreach (SmartTableLayoutDataItem dataItem in _dataItems)
											{
												if (dataItem.RowIndex > rowIndex)
													dataItem.RowIndex--;
											}
										}
									}
								}
							}
							else
							{
								// A multi-column item moves down past the nearest group of rows
								// below it whose edges no item crosses (IsFullBlock); if none is
								// found, the group is just the next row. Example: item at row 2
								// with span 1, rows 3-4 form a block: the item goes to 2 + (4 - 3
								// + 1) = 4 and the items at rows 3 and 4 go to 2 and 3.
								int fromRow = rowIndex + rowSpan;
								int toRow = rowIndex + rowSpan;

								for (int i = toRow; i <= rowsCount; i++)
								{
									if (IsFullBlock(objectMatrix, fromRow, i))
									{
										toRow = i;
										break;
									}
								}

								foreach (SmartTableLayoutDataItem dataItem in _dataItems)
								{
									if (dataItem.Uid == selectedDataItem.Uid)
										dataItem.RowIndex = rowIndex + (toRow - fromRow + 1);
									else if (dataItem.RowIndex >= fromRow && dataItem.RowIndex <= toRow)
										dataItem.RowIndex = rowIndex + (dataItem.RowIndex - fromRow);
								}
							}
						}
						break;
					}

				case "up":
					{
						// Moving up is possible only when the item is not in the first row.
						if (rowIndex > 1)
						{
							if (colSpan == 1)
							{
								// The cell directly above the item's top row, in the item's own
								// column.
								Guid nextItemUid = objectMatrix[rowIndex - 2, itemIndex - 1];

								if (nextItemUid != Guid.Empty)
								{
									SmartTableLayoutDataItem nextItem = GetTableItem(nextItemUid);

									if (nextItem.ColSpan == 1)
									{
										// Swap: the selected item takes the next item's top row,
										// and the next item moves down by the selected item's
										// height.
										selectedDataItem.RowIndex = nextItem.RowIndex;					// swap rows
										nextItem.RowIndex = nextItem.RowIndex + rowSpan;
									}
									else
									{
										// check can be moved up, fast metod
										bool canFullMove = true;
										// 1-based index of the column next to the item's column.
										int freeCell = itemIndex == 1 ? 2 : 1;
										for (int i = rowIndex; i < rowIndex + rowSpan; i++)
										{
											if (objectMatrix[i - 1, freeCell - 1] != Guid.Empty)
											{
												canFullMove = false;
												break;
											}
										}

										// can be fully moved
										if (canFullMove)
										{
											selectedDataItem.RowIndex = nextItem.RowIndex;
											nextItem.RowIndex = nextItem.RowIndex + rowSpan;
										}
										else
										{
											// find free space
											int freeSpaceLength = 0;
											// Counts free rows in the item's column directly above
											// the next item, stopping at the first occupied cell.
											for (int i = nextItem.RowIndex - 1; i >= 1; i--)
											{
												if (objectMatrix[i - 1, selectedDataItem.ItemIndex - 1] == Guid.Empty)
													freeSpaceLength++;
												else
													break;
											}

											// Shortfall of free rows, clamped to zero when there
											// is enough space.
											int extensionOfNextRow = Math.Max(0, rowSpan - freeSpaceLength);

											if (freeSpaceLength >= rowSpan)
											{
												selectedDataItem.RowIndex = nextItem.RowIndex - selectedDataItem.RowSpan;
											}
											else
											{
												foreach (SmartTableLayoutDataItem dataItem in _dataItems)
												{
													// Items starting at or below the next item's top
													// move down by the shortfall, making room for the
													// selected item above it.
													if (dataItem.RowIndex >= nextItem.RowIndex)
														dataItem.RowIndex += extensionOfNextRow;
												}

												selectedDataItem.RowIndex = nextItem.RowIndex - selectedDataItem.RowSpan;
											}

											// resize current item
											for (int i = rowIndex + rowSpan - 1; i >= rowIndex; i--)
											{
												if (objectMatrix[i - 1, itemIndex == 1 ? 1 : 0] == Guid.Empty)
												{
													foreach (SmartTableLayoutDataItem dataItem in _dataItems)
													{
														// The threshold is raised by the shortfall because
														// rows at or below the next item have already been
														// pushed down.
														if (dataItem.RowIndex > i + extensionOfNextRow)
															dataItem.RowIndex--;
													}
												}
											}
										}
									}
								}
								else
								{
									// The cell above is free, so the item moves up one row.
									selectedDataItem.RowIndex--;

									if (objectMatrix.GetUpperBound(1) == 1)
									{
										if (objectMatrix[rowIndex - 1, itemIndex == 1 ? 1 : 0] == Guid.Empty)
										{
											foreach (SmartTableLayoutDataItem dataItem in _dataItems)
											{
												if (dataItem.RowIndex > rowIndex)
													dataItem.RowIndex--;
											}
										}
									}
								}
							}
							else
							{
								// A multi-column item moves above the nearest group of rows ending
								// just above it whose edges no item crosses. Example: item at row
								// 4, rows 2-3 form a block: the item goes to 2 and the items at
								// rows 2 and 3 move down by its RowSpan to 3 and 4.
								int fromRow = rowIndex - 1;
								int toRow = rowIndex - 1;

								for (int i = fromRow; i >= 1; i--)
								{
									if (IsFullBlock(objectMatrix, i, toRow))
									{
										fromRow = i;
										break;
									}
								}

								foreach (SmartTableLayoutDataItem dataItem in _dataItems)
								{
									if (dataItem.Uid == selectedDataItem.Uid)
										dataItem.RowIndex = fromRow;
									else if (dataItem.RowIndex >= fromRow && dataItem.RowIndex <= toRow)
										dataItem.RowIndex = dataItem.RowIndex + selectedDataItem.RowSpan;
								}
							}
						}

						break;
					}
			}

			// Runs after every direction, including when no branch changed anything.
			RemoveEmptyStringsFromTableLayout();
		}

		/// <summary>
		/// Maxes the matrix row.
		/// </summary>
		/// <param name="matrix">The matrix.</param>
		/// <param name="col">The col.</param>
		/// <param name="maxRow">The max row.</param>
		/// <returns></returns>
		private static int MaxMatrixRow(Guid[,] matrix, int col, int maxRow)
		{
			// Scans the column upward and returns the row just below its lowest occupied cell,
			// e.g. maxRow 4 with column occupied down to row 2 gives 3; an empty column or maxRow
			// 0 gives 1.
			int maxRowIndex = maxRow + 1;

			for (int i = maxRow; i > 0; i--)
			{
				if (matrix[i - 1, col - 1] != Guid.Empty)
				{
					maxRowIndex = i + 1;
					break;
				}
				else
					if (i == 1)
						maxRowIndex = i;
			}

			return maxRowIndex;
		}

		/// <summary>
		/// Determines whether [is full block] [the specified matrix].
		/// </summary>
		/// <param name="matrix">The matrix.</param>
		/// <param name="row1">The row1.</param>
		/// <param name="row2">The row2.</param>
		/// <returns>
		/// 	<c>true</c> if [is full block] [the specified matrix]; otherwise, <c>false</c>.
		/// </returns>
		private static bool IsFullBlock(Guid[,] matrix, int row1, int row2)
		{
			// Rows row1..row2 form a block unless an item in column 1 or 2 crosses the top or
			// bottom edge. Two Guid.Empty cells on either side of an edge are equal, so free cells
			// on both sides also count as crossing.
			bool fullBlock = true;

			if ((row1 > 1))
			{
				if ((matrix[row1 - 1, 0] == matrix[row1 - 2, 0]) || (matrix[row1 - 1, 1] == matrix[row1 - 2, 1]))
				{
					fullBlock = false;
				}
			}

			// GetUpperBound(0) + 1 is the row count, so the bottom edge check is skipped when row2
			// is the last row.
			if ((row2 < matrix.GetUpperBound(0) + 1))
			{
				if ((matrix[row2 - 1, 0] == matrix[row2, 0]) || (matrix[row2 - 1, 1] == matrix[row2, 1]))
				{
					fullBlock = false;
				}
			}

			return fullBlock;
		}

		/// <summary>
		/// Removes the smart table layout item.
		/// </summary>
		/// <param name="uid">The uid.</param>
		public void RemoveSmartTableLayoutItem(Guid uid)
		{
			// Removes the matching item, then compacts rows the removed item leaves empty.
			SmartTableLayoutDataItem selectedItem = GetTableItem(uid);
			_dataItems.Remove(selectedItem);

			RemoveEmptyStringsFromTableLayout();

		}

		/// <summary>
		/// Removes the empty strings from table layout.
		/// </summary>
		private void RemoveEmptyStringsFromTableLayout()
		{
			int rowsCount = GetRowsCount();
			Guid[,] objectMatrix = new Guid[rowsCount, _columnsCount];

			foreach (SmartTableLayoutDataItem dataItem in _dataItems)
			{
				for (int i = dataItem.RowIndex; i < dataItem.RowIndex + dataItem.RowSpan; i++)
				{
					for (int j = dataItem.ItemIndex; j < dataItem.ItemIndex + dataItem.ColSpan; j++)
					{
						objectMatrix[i - 1, j - 1] = dataItem.Uid;
					}
				}
			}

			// For each row with no covering item, every item starting at or below it moves up one,
			// e.g. items at rows 1 and 3 with row 2 empty leave the second item at row 2. Every
			// check reads the matrix built before any shift.
			for (int i = 1; i <= rowsCount; i++)
			{
				bool isReb = true;
				for (int j = 1; j <= _columnsCount; j++)
				{
					if (objectMatrix[i - 1, j - 1] != Guid.Empty)
						isReb = false;
				}

				if (isReb)
				{
					foreach (SmartTableLayoutDataItem dataItem in _dataItems)
					{
						if (dataItem.RowIndex >= i)
							dataItem.RowIndex--;
					}
				}
			}
		}
	}
}
