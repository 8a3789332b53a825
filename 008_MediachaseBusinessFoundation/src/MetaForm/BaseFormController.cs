namespace Mediachase.BusinessFoundation.MetaForm
{
	using System;
	using System.Collections.Generic;
	using System.Web.UI.WebControls;

	public class BaseFormController
	{
		#region consts
		/// <summary>
		/// The smart table layout type
		/// </summary>
		public const string SmartTableLayoutType = "SmartTableLayout";
		#endregion
	
		#region properties
		#region FDocument
		/// <summary>
		/// Stores the f document
		/// </summary>
		protected FormDocument p_fDocument;
		/// <summary>
		/// Gets or sets the FDocument.
		/// </summary>
		/// <value>The FDocument.</value>
		public FormDocument FDocument
		{
			get
			{
				return this.p_fDocument;
			}

			set
			{
				this.p_fDocument = value;
			}
		}
		#endregion

		#region FTable
		/// <summary>
		/// Gets the F table.
		/// </summary>
		/// <value>The F table.</value>
		public FormTable FTable
		{
			get
			{
				return this.p_fDocument.FormTable;
			}
		}
		#endregion
		#endregion
	
		#region .ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="BaseFormController"/> class.
		/// </summary>
		/// <param name="fDocument">The f document.</param>
		protected BaseFormController(FormDocument fDocument)
		{
			this.p_fDocument = fDocument;
		}
		#endregion

		#region public
		#region GetSectionByUid
		/// <summary>
		/// Gets the section by UID.
		/// </summary>
		/// <param name="uid">The UID.</param>
		/// <returns></returns>
		public FormSection GetSectionByUid(Guid uid)
		{
			FormSection retVal = null;

			foreach (FormRow row in this.FTable.Rows)
			{
				foreach (FormCell cell in row.Cells)
				{
					foreach (FormSection item in cell.Sections)
					{
						if (item.Uid.Equals(uid.ToString("N")))
							return item;
					}
				}
			}

			return retVal;
		}
		#endregion

		#region GetSTLItemByUid
		/// <summary>
		/// Gets the STL item by UID.
		/// </summary>
		/// <param name="uid">The UID.</param>
		/// <returns></returns>
		public FormItem GetSTLItemByUid(Guid uid)
		{
			FormItem retVal = null;

			foreach (FormRow row in this.FTable.Rows)
			{
				foreach (FormCell cell in row.Cells)
				{
					foreach (FormSection item in cell.Sections)
					{
						if (item.Control != null && item.Control.Type.Equals(BaseFormController.SmartTableLayoutType))
						{
							foreach (FormItem sItem in item.Control.Items)
							{
								if (sItem.Uid.Equals(uid.ToString("N")))
									return sItem;
							}
						}
					}
				}
			}

			return retVal;
		}

		/// <summary>
		/// Gets the STL item by UID.
		/// </summary>
		/// <param name="uid">The UID.</param>
		/// <param name="itemSection">The item section.</param>
		/// <returns></returns>
		protected FormItem GetSTLItemByUid(Guid uid, out FormSection itemSection)
		{
			FormItem retVal = null;
			itemSection = null;

			foreach (FormRow row in this.FTable.Rows)
			{
				foreach (FormCell cell in row.Cells)
				{
					foreach (FormSection item in cell.Sections)
					{
						if (item.Control != null && item.Control.Type.Equals(BaseFormController.SmartTableLayoutType))
						{
							foreach (FormItem sItem in item.Control.Items)
							{
								if (sItem.Uid.Equals(uid.ToString("N")))
								{
									itemSection = item;
									return sItem;
								}
							}
						}
					}
				}
			}

			return retVal;
		}
		#endregion

		#region GetTableLayoutDataSource
		/// <summary>
		/// Gets the table layout data source.
		/// </summary>
		/// <returns></returns>
		public List<TableLayoutDataItem> GetTableLayoutDataSource()
		{
			List<TableLayoutDataItem> retVal = new List<TableLayoutDataItem>();
			int rowIndex = 1, cellIndex;
			foreach (FormRow row in this.FTable.Rows)
			{
				cellIndex = 1;
				foreach (FormCell cell in row.Cells)
				{
					foreach (FormSection item in cell.Sections)
					{
						TableLayoutDataItem sItem = new TableLayoutDataItem();
						sItem.RowIndex = rowIndex;
						sItem.CellIndex = cellIndex;
						sItem.ItemIndex = item.ItemIndex;
						sItem.Uid = new Guid(item.Uid);
						if (item.ShowLabel && (item.Labels.Count > 0))
						{
							sItem.Title = Mediachase.BusinessFoundation.CHelper.GetResFileString(item.Labels[0].Title);
						}
						retVal.Add(sItem);
					}
					cellIndex++;
				}
				rowIndex++;
			}
			return retVal;
		}
		#endregion

		#region GetSmartTableLayoutDataSource
		/// <summary>
		/// Gets the smart table layout data source.
		/// </summary>
		/// <param name="secUid">The sec UID.</param>
		/// <returns></returns>
		public List<SmartTableLayoutDataItem> GetSmartTableLayoutDataSource(Guid secUid)
		{
			List<SmartTableLayoutDataItem> retVal = new List<SmartTableLayoutDataItem>();
			FormSection section = this.GetSectionByUid(secUid);
			foreach (FormItem stlItem in section.Control.Items)
			{
				SmartTableLayoutDataItem dItem = new SmartTableLayoutDataItem();
				dItem.RowIndex = stlItem.RowIndex;
				dItem.ItemIndex = stlItem.CellIndex;
				dItem.RowSpan = stlItem.RowSpan;
				dItem.ColSpan = stlItem.ColSpan;
				dItem.Uid = new Guid(stlItem.Uid);
				if (stlItem.ShowLabel && (stlItem.Labels.Count > 0))
				{
					dItem.Title = Mediachase.BusinessFoundation.CHelper.GetResFileString(stlItem.Labels[0].Title);
				}
				retVal.Add(dItem);
			}
			return retVal;
		}
		#endregion
		#endregion

		#region private
		#region GetSectionForFormItem
		/// <summary>
		/// Gets the section for form item.
		/// </summary>
		/// <param name="fItem">The f item.</param>
		/// <returns></returns>
		public FormSection GetSectionForFormItem(FormItem fItem)
		{
			FormSection retVal = null;
			foreach (FormRow row in this.FTable.Rows)
			{
				foreach (FormCell cell in row.Cells)
				{
					foreach (FormSection section in cell.Sections)
					{
						if (section.Control != null && section.Control.Type.Equals(SmartTableLayoutType))
						{
							foreach (FormItem item in section.Control.Items)
							{
								if (item == fItem)
									retVal = section;
							}
						}
					}
				}
			}
			return retVal;
		}
		#endregion

		#region GetMaxRowSpan
		/// <summary>
		/// Gets the max row span.
		/// </summary>
		/// <param name="fItem">The f item.</param>
		/// <returns></returns>
		public int GetMaxRowSpan(FormItem fItem)
		{
			// A one-based occupancy grid is built from each item's row, column and spans; cells
			// keep Guid.Empty where nothing sits. The column count is at least the number of
			// ';'-separated entries in Columns and grows with any item that reaches further right.
			FormControl c = this.GetSectionForFormItem(fItem).Control;
			int i;
			int j;
			int numRows = 0;
			// For example, Columns "50%;50%" gives 2 columns.
			int numCols = c.Columns.Split(new string[1] { ";" }, StringSplitOptions.RemoveEmptyEntries).Length;
			foreach (FormItem item in c.Items)
			{
				if (item.RowIndex + item.RowSpan - 1 > numRows)
					numRows = item.RowIndex + item.RowSpan - 1;
				if (item.CellIndex + item.ColSpan - 1 > numCols)
					numCols = item.CellIndex + item.ColSpan - 1;
			}
			Guid[,] arr = new Guid[numRows, numCols];
			foreach (FormItem item in c.Items)
			{
				for (i = item.RowIndex; i < item.RowIndex + item.RowSpan; i++)
				{
					for (j = item.CellIndex; j < item.CellIndex + item.ColSpan; j++)
					{
						// Indexes are one-based in the model and zero-based in the array, hence
						// the -1 on both.
						arr[i - 1, j - 1] = new Guid(item.Uid);
					}
				}
			}
			int maxRowSpan = fItem.RowSpan;
			// Counts free rows below the item across all of its columns and stops growing at the
			// first occupied one. When the free run reaches the last row, or the item already ends
			// on the last row, 2 more rows are allowed beyond the grid.
			if (numRows >= fItem.RowIndex + fItem.RowSpan)
			{
				for (i = fItem.RowIndex + fItem.RowSpan; i <= numRows; i++)
				{
					for (j = fItem.CellIndex; j < fItem.CellIndex + fItem.ColSpan; j++)
					{
						// Setting i to numRows before this break also ends the row loop, so the
						// count stops at the first occupied row.
						if (arr[i - 1, j - 1] != Guid.Empty)
						{
							i = numRows;
							break;
						}
						else if (j == fItem.CellIndex + fItem.ColSpan - 1)
						{
							maxRowSpan++;
							if (i == numRows)
								maxRowSpan += 2;
						}
					}
				}
			}
			else
				maxRowSpan += 2;
			return maxRowSpan;
		}

		/// <summary>
		/// Determines whether [can change colspan] [the specified f item].
		/// </summary>
		/// <param name="fItem">The f item.</param>
		/// <returns>
		/// 	<c>true</c> if [can change colspan] [the specified f item]; otherwise, <c>false</c>.
		/// </returns>
		public bool CanChangeColspan(FormItem fItem)
		{
			FormControl c = this.GetSectionForFormItem(fItem).Control;
			int i;
			int j;
			int numRows = 0;
			int numCols = c.Columns.Split(new string[1] { ";" }, StringSplitOptions.RemoveEmptyEntries).Length;
			foreach (FormItem item in c.Items)
			{
				if (item.RowIndex + item.RowSpan - 1 > numRows)
					numRows = item.RowIndex + item.RowSpan - 1;
				if (item.CellIndex + item.ColSpan - 1 > numCols)
					numCols = item.CellIndex + item.ColSpan - 1;
			}
			Guid[,] arr = new Guid[numRows, numCols];
			foreach (FormItem item in c.Items)
			{
				for (i = item.RowIndex; i < item.RowIndex + item.RowSpan; i++)
				{
					for (j = item.CellIndex; j < item.CellIndex + item.ColSpan; j++)
					{
						arr[i - 1, j - 1] = new Guid(item.Uid);
					}
				}
			}
			// isFirstColumn stays true only while column 2 is empty on every row the item covers,
			// which with the check below lets an item alone in column 1 widen to two columns.
			bool isFirstColumn = true;
			if (numCols == 1)
			{
				isFirstColumn = false;
			}
			else
			{
				for (i = fItem.RowIndex; i < fItem.RowIndex + fItem.RowSpan; i++)
				{
					// Index 1 is column 2, so this check assumes at least two columns, which the
					// numCols == 1 branch above guarantees.
					if (arr[i - 1, 1] != Guid.Empty)
					{
						isFirstColumn = false;
						break;
					}
				}
			}
			bool isEnabled = true;
			if (fItem.CellIndex == 1 && fItem.ColSpan == 1 && isFirstColumn)
			{
				isEnabled = false;
			}
			else if (fItem.ColSpan == 2)
			{
				isEnabled = false;
			}
			// The result is inverted: true is returned exactly when a change is blocked (a lone
			// narrow item in column 1 with column 2 free, or an item already spanning two
			// columns). Callers should check how they read it before relying on the method name.
			return !isEnabled;
		}
		#endregion

		#region AddSection
		/// <summary>
		/// Adds the section.
		/// </summary>
		/// <param name="sec">The sec.</param>
		public void AddSection(FormSection sec)
		{
			// Puts the section into the very first cell of the table and returns at once; nothing
			// happens when the table has no rows or no cells.
			foreach (FormRow row in this.FTable.Rows)
			{
				foreach (FormCell cell in row.Cells)
				{
					// Starts at 0, so the new ItemIndex is 1 in an empty cell.
					int itemIndex = 0;
					foreach (FormSection formsec in cell.Sections)
					{
						if (formsec.ItemIndex > itemIndex)
							itemIndex = formsec.ItemIndex;
					}
					sec.ItemIndex = itemIndex + 1;
					cell.Sections.Add(sec);
					return;
				}
			}
		}

		/// <summary>
		/// Adds the section.
		/// </summary>
		/// <param name="sec">The sec.</param>
		/// <param name="cellName">Name of the cell.</param>
		public void AddSection(FormSection sec, string cellName)
		{
			foreach (FormRow row in this.FTable.Rows)
			{
				foreach (FormCell cell in row.Cells)
				{
					if (cell.Name.Equals(cellName))
					{
						this.AddSection(sec, cell);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Adds the section.
		/// </summary>
		/// <param name="sec">The sec.</param>
		/// <param name="itemCell">The item cell.</param>
		protected void AddSection(FormSection sec, FormCell itemCell)
		{
			int itemIndex = 0;
			foreach (FormSection formsec in itemCell.Sections)
			{
				if (formsec.ItemIndex > itemIndex)
					itemIndex = formsec.ItemIndex;
			}
			sec.ItemIndex = itemIndex + 1;
			itemCell.Sections.Add(sec);
		}
		#endregion

		#region AddSectionBefore
		/// <summary>
		/// Adds the section before.
		/// </summary>
		/// <param name="sec">The sec.</param>
		/// <param name="itemBefore">The item before.</param>
		protected void AddSectionBefore(FormSection sec, FormSection itemBefore)
		{
			FormCell cell = null;
			foreach (FormRow row in this.FTable.Rows)
			{
				foreach (FormCell tCell in row.Cells)
				{
					foreach (FormSection section in tCell.Sections)
					{
						// The search does not stop at a match; if the same instance sat in two
						// cells, the last cell wins.
						if (section == itemBefore)
							cell = tCell;
					}
				}
			}
			if (cell != null)
			{
				// ItemIndex is one-based and is kept equal to list position + 1, so everything at
				// or after the target index moves down one before the insert at itemIndex - 1.
				int itemIndex = itemBefore.ItemIndex;
				foreach (FormSection section in cell.Sections)
				{
					if (section.ItemIndex >= itemIndex)
						section.ItemIndex = section.ItemIndex + 1;
				}
				sec.ItemIndex = itemIndex;
				cell.Sections.Insert(sec.ItemIndex - 1, sec);
			}
		}

		/// <summary>
		/// Adds the section before.
		/// </summary>
		/// <param name="sec">The sec.</param>
		/// <param name="itemUid">The item UID.</param>
		public void AddSectionBefore(FormSection sec, Guid itemUid)
		{
			FormSection itemBefore = this.GetSectionByUid(itemUid);
			this.AddSectionBefore(sec, itemBefore);
		}
		#endregion

		#region AddSectionAfter
		/// <summary>
		/// Adds the section after.
		/// </summary>
		/// <param name="sec">The sec.</param>
		/// <param name="itemUid">The item UID.</param>
		public void AddSectionAfter(FormSection sec, Guid itemUid)
		{
			FormCell cell = null;
			FormSection item = null;
			foreach (FormRow row in this.FTable.Rows)
			{
				foreach (FormCell tCell in row.Cells)
				{
					foreach (FormSection section in tCell.Sections)
					{
						// A Guid is compared by its "N" form (32 hex digits, no hyphens), the same
						// form in which every Uid is created in this class.
						if (section.Uid.Equals(itemUid.ToString("N")))
						{
							cell = tCell;
							item = section;
						}
					}
				}
			}
			if (cell != null && item != null)
			{
				// Inserts right after the found section and renumbers later sections to keep
				// ItemIndex equal to position + 1.
				int itemIndex = item.ItemIndex + 1;
				foreach (FormSection section in cell.Sections)
				{
					if (section.ItemIndex >= itemIndex)
						section.ItemIndex = section.ItemIndex + 1;
				}
				sec.ItemIndex = itemIndex;
				cell.Sections.Insert(sec.ItemIndex - 1, sec);
			}
		}
		#endregion

		#region RemoveSection
		/// <summary>
		/// Removes the section.
		/// </summary>
		/// <param name="itemUid">The item UID.</param>
		public void RemoveSection(Guid itemUid)
		{
			FormCell cell = null;
			FormSection item = null;
			foreach (FormRow row in this.FTable.Rows)
			{
				foreach (FormCell tCell in row.Cells)
				{
					foreach (FormSection section in tCell.Sections)
					{
						if (section.Uid.Equals(itemUid.ToString("N")))
						{
							cell = tCell;
							item = section;
						}
					}
				}
			}
			if (cell != null && item != null)
			{
				// Later sections close the gap by one so ItemIndex stays contiguous after the
				// removal.
				foreach (FormSection section in cell.Sections)
				{
					if (section.ItemIndex > item.ItemIndex)
						section.ItemIndex = section.ItemIndex - 1;
				}
				cell.Sections.Remove(item);
			}
		}

		/// <summary>
		/// Removes the section.
		/// </summary>
		/// <param name="itemSection">The item section.</param>
		protected void RemoveSection(FormSection itemSection)
		{
			FormCell cell = null;
			foreach (FormRow row in this.FTable.Rows)
			{
				foreach (FormCell tCell in row.Cells)
				{
					foreach (FormSection section in tCell.Sections)
					{
						if (section == itemSection)
							cell = tCell;
					}
				}
			}
			if (cell != null)
			{
				foreach (FormSection section in cell.Sections)
				{
					if (section.ItemIndex > itemSection.ItemIndex)
						section.ItemIndex = section.ItemIndex - 1;
				}
				cell.Sections.Remove(itemSection);
			}
		}
		#endregion

		#region MoveSection
		/// <summary>
		/// Moves the section to cell.
		/// </summary>
		/// <param name="itemSection">The item section.</param>
		/// <param name="newCell">The new cell.</param>
		protected void MoveSectionToCell(FormSection itemSection, FormCell newCell)
		{
			// A move is a remove followed by an add, so ItemIndex is renumbered in both the old
			// and the new cell and the section ends up last in the new cell.
			this.RemoveSection(itemSection);
			this.AddSection(itemSection, newCell);
		}

		/// <summary>
		/// Moves the section.
		/// </summary>
		/// <param name="itemUid">The item UID.</param>
		/// <param name="direction">The direction.</param>
		protected void MoveSection(Guid itemUid, string direction)
		{
			FormRow row = null;
			FormCell cell = null;
			FormSection item = null;
			foreach (FormRow tRow in this.FTable.Rows)
			{
				foreach (FormCell tCell in tRow.Cells)
				{
					foreach (FormSection section in tCell.Sections)
					{
						if (section.Uid.Equals(itemUid.ToString("N")))
						{
							item = section;
							cell = tCell;
							row = tRow;
						}
					}
				}
			}
			if (row != null && cell != null && item != null && direction != null)
			{
				switch (direction)
				{
					case "right":
						// Moves between neighbouring cells of the same row only; the first and
						// last cells do not wrap.
						if (row.Cells.IndexOf(cell) < row.Cells.Count - 1)
							this.MoveSectionToCell(item, row.Cells[row.Cells.IndexOf(cell) + 1]);
						break;
					case "left":
						if (row.Cells.IndexOf(cell) > 0)
							this.MoveSectionToCell(item, row.Cells[row.Cells.IndexOf(cell) - 1]);
						break;
					case "down":
						if (cell.Sections.IndexOf(item) < cell.Sections.Count - 1)
						{
							FormSection nextSection = cell.Sections[cell.Sections.IndexOf(item) + 1];
							// Swaps ItemIndex with the next section and then repositions the list
							// entry so the order matches the new indexes.
							int newIndex = nextSection.ItemIndex;
							nextSection.ItemIndex = item.ItemIndex;
							item.ItemIndex = newIndex;
							cell.Sections.Remove(item);
							cell.Sections.Insert(newIndex - 1, item);
						}
						else if (this.FTable.Rows.IndexOf(row) < this.FTable.Rows.Count - 1)
						{
							FormRow row2 = this.FTable.Rows[this.FTable.Rows.IndexOf(row) + 1];
							if (row2.Cells != null && row2.Cells.Count > 0)
							{
								FormCell cell2 = row2.Cells[0];
								this.RemoveSection(item);
								if (cell2.Sections != null && cell2.Sections.Count > 0)
									this.AddSectionBefore(item, cell2.Sections[0]);
								else
									this.AddSection(item, cell2);
							}
						}
						break;
					case "up":
						if (cell.Sections.IndexOf(item) > 0)
						{
							FormSection previousSection = cell.Sections[cell.Sections.IndexOf(item) - 1];
							int newIndex = previousSection.ItemIndex;
							previousSection.ItemIndex = item.ItemIndex;
							item.ItemIndex = newIndex;
							cell.Sections.Remove(item);
							cell.Sections.Insert(newIndex - 1, item);
						}
						else if (this.FTable.Rows.IndexOf(row) > 0)
						{
							FormRow row2 = this.FTable.Rows[this.FTable.Rows.IndexOf(row) - 1];
							if (row2.Cells != null && row2.Cells.Count > 0)
							{
								FormCell cell2 = row2.Cells[0];
								this.RemoveSection(item);
								this.AddSection(item, cell2);
							}
						}
						break;
				}
			}
		}

		/// <summary>
		/// Moves the section left.
		/// </summary>
		/// <param name="itemUid">The item UID.</param>
		public void MoveSectionLeft(Guid itemUid)
		{
			this.MoveSection(itemUid, "left");
		}

		/// <summary>
		/// Moves the section right.
		/// </summary>
		/// <param name="itemUid">The item UID.</param>
		public void MoveSectionRight(Guid itemUid)
		{
			this.MoveSection(itemUid, "right");
		}

		/// <summary>
		/// Moves the section up.
		/// </summary>
		/// <param name="itemUid">The item UID.</param>
		public void MoveSectionUp(Guid itemUid)
		{
			this.MoveSection(itemUid, "up");
		}

		/// <summary>
		/// Moves the section down.
		/// </summary>
		/// <param name="itemUid">The item UID.</param>
		public void MoveSectionDown(Guid itemUid)
		{
			this.MoveSection(itemUid, "down");
		}
		#endregion

		#region AddFormItem
		/// <summary>
		/// Adds the form item.
		/// </summary>
		/// <param name="fItem">The f item.</param>
		/// <param name="sectionUid">The section UID.</param>
		/// <returns></returns>
		public bool AddFormItem(FormItem fItem, Guid sectionUid)
		{
			bool retVal = false;
			FormSection section = this.GetSectionByUid(sectionUid);
			if (section != null)
				retVal = this.AddFormItem(fItem, section);
			else
			{
				// When the Uid belongs to a form item instead of a section, the new item is added
				// to the section that holds that item.
				FormItem sTLItem = this.GetSTLItemByUid(sectionUid, out section);
				if (sTLItem != null && section != null)
					retVal = this.AddFormItem(fItem, section);
			}
			return retVal;
		}

		/// <summary>
		/// Adds the form item.
		/// </summary>
		/// <param name="fItem">The f item.</param>
		/// <param name="sec">The sec.</param>
		/// <returns></returns>
		protected bool AddFormItem(FormItem fItem, FormSection sec)
		{
			bool retVal = false;
			FormControl c = sec.Control;
			if (c != null && c.Type.Equals(SmartTableLayoutType))
			{
				int numRows = 0;
				int numCols = c.Columns.Split(new string[1] { ";" }, StringSplitOptions.RemoveEmptyEntries).Length;
				foreach (FormItem item in c.Items)
				{
					if (item.RowIndex + item.RowSpan - 1 > numRows)
						numRows = item.RowIndex + item.RowSpan - 1;
					if (item.CellIndex + item.ColSpan - 1 > numCols)
						numCols = item.CellIndex + item.ColSpan - 1;
				}
				// A new item always starts on a new row below all existing ones in column 1, and
				// its column span is clipped to the known column count.
				fItem.RowIndex = numRows + 1;
				fItem.CellIndex = 1;
				// numCols > 0 keeps an item's span unchanged when the layout has neither Columns
				// entries nor items.
				if (numCols > 0 && fItem.ColSpan > numCols)
					fItem.ColSpan = numCols;
				c.Items.Add(fItem);
				retVal = true;
			}
			return retVal;
		}
		#endregion

		#region RemoveFormItem
		/// <summary>
		/// Removes the form item.
		/// </summary>
		/// <param name="itemUid">The item UID.</param>
		public void RemoveFormItem(Guid itemUid)
		{
			FormSection section = null;
			FormItem fItem = null;
			foreach (FormRow row in this.FTable.Rows)
			{
				foreach (FormCell cell in row.Cells)
				{
					foreach (FormSection tSection in cell.Sections)
					{
						if (tSection.Control != null && tSection.Control.Type.Equals(SmartTableLayoutType))
						{
							foreach (FormItem item in tSection.Control.Items)
							{
								if (item.Uid.Equals(itemUid.ToString("N")))
								{
									fItem = item;
									section = tSection;
								}
							}
						}
					}
				}
			}
			if (section != null && fItem != null)
				this.RemoveFormItemFromSection(fItem, section);
		}

		/// <summary>
		/// Removes the form item.
		/// </summary>
		/// <param name="formItem">The form item.</param>
		protected void RemoveFormItem(FormItem formItem)
		{
			FormSection section = null;
			foreach (FormRow row in this.FTable.Rows)
			{
				foreach (FormCell cell in row.Cells)
				{
					foreach (FormSection tSection in cell.Sections)
					{
						if (tSection.Control != null && tSection.Control.Type.Equals(SmartTableLayoutType))
						{
							foreach (FormItem item in tSection.Control.Items)
							{
								if (item == formItem)
								{
									section = tSection;
								}
							}
						}
					}
				}
			}
			if (section != null)
				this.RemoveFormItemFromSection(formItem, section);
		}

		/// <summary>
		/// Removes the form item from section.
		/// </summary>
		/// <param name="formItem">The form item.</param>
		/// <param name="itemSection">The item section.</param>
		protected void RemoveFormItemFromSection(FormItem formItem, FormSection itemSection)
		{
			itemSection.Control.Items.Remove(formItem);
			// Removing an item can leave whole rows blank, so they are closed up right away.
			this.RemoveEmptyStringsFromSmartTableLayout(itemSection);
		}

		/// <summary>
		/// Removes the empty strings from smart table layout.
		/// </summary>
		/// <param name="itemSection">The item section.</param>
		protected void RemoveEmptyStringsFromSmartTableLayout(FormSection itemSection)
		{
			FormControl c = itemSection.Control;
			if (c != null && c.Type.Equals(SmartTableLayoutType))
			{
				int i;
				int j;
				int numRows = 0;
				int numCols = c.Columns.Split(new string[1] { ";" }, StringSplitOptions.RemoveEmptyEntries).Length;
				foreach (FormItem item in c.Items)
				{
					if (item.RowIndex + item.RowSpan - 1 > numRows)
						numRows = item.RowIndex + item.RowSpan - 1;
					if (item.CellIndex + item.ColSpan - 1 > numCols)
						numCols = item.CellIndex + item.ColSpan - 1;
				}
				Guid[,] arr = new Guid[numRows, numCols];
				foreach (FormItem item in c.Items)
				{
					for (i = item.RowIndex; i < item.RowIndex + item.RowSpan; i++)
					{
						for (j = item.CellIndex; j < item.CellIndex + item.ColSpan; j++)
						{
							arr[i - 1, j - 1] = new Guid(item.Uid);
						}
					}
				}
				// Each blank row found decrements every item at or below it. The grid is not
				// rebuilt, so later row numbers in this loop still refer to the old layout.
				for (i = 1; i <= numRows; i++)
				{
					bool isEmptyRow = true;
					for (j = 1; j <= numCols; j++)
					{
						if (arr[i - 1, j - 1] != Guid.Empty)
						{
							isEmptyRow = false;
						}
					}
					if (isEmptyRow)
					{
						foreach (FormItem item in c.Items)
						{
							if (item.RowIndex >= i)
								item.RowIndex--;
						}
					}
				}
			}
		}
		#endregion

		#region MoveFormItem
		/// <summary>
		/// Moves the form item left.
		/// </summary>
		/// <param name="uid">The UID.</param>
		public void MoveFormItemLeft(Guid uid)
		{
			MoveFormItem(uid, "left");
		}

		/// <summary>
		/// Moves the form item right.
		/// </summary>
		/// <param name="uid">The UID.</param>
		public void MoveFormItemRight(Guid uid)
		{
			MoveFormItem(uid, "right");
		}

		/// <summary>
		/// Moves the form item up.
		/// </summary>
		/// <param name="uid">The UID.</param>
		public void MoveFormItemUp(Guid uid)
		{
			MoveFormItem(uid, "up");
		}

		/// <summary>
		/// Moves the form item down.
		/// </summary>
		/// <param name="uid">The UID.</param>
		public void MoveFormItemDown(Guid uid)
		{
			MoveFormItem(uid, "down");
		}

		/// <summary>
		/// Moves the form item.
		/// </summary>
		/// <param name="itemUid">The item UID.</param>
		/// <param name="direction">The direction.</param>
		protected void MoveFormItem(Guid itemUid, string direction)
		{
			FormSection section = null;
			FormItem fItem = null;
			foreach (FormRow row in this.FTable.Rows)
			{
				foreach (FormCell cell in row.Cells)
				{
					foreach (FormSection tSection in cell.Sections)
					{
						if (tSection.Control != null && tSection.Control.Type.Equals(SmartTableLayoutType))
						{
							foreach (FormItem item in tSection.Control.Items)
							{
								if (item.Uid.Equals(itemUid.ToString("N")))
								{
									fItem = item;
									section = tSection;
								}
							}
						}
					}
				}
			}
			if (section != null)
			{
				FormControl c = section.Control;

				if (c == null || !c.Type.Equals(SmartTableLayoutType))
					return;

				int cellIndex = fItem.CellIndex;
				int rowIndex = fItem.RowIndex;
				int colSpan = fItem.ColSpan;
				int rowSpan = fItem.RowSpan;
				int i;
				int j;
				int numRows = 0;
				int numCols = c.Columns.Split(new string[1] { ";" }, StringSplitOptions.RemoveEmptyEntries).Length;
				foreach (FormItem item in c.Items)
				{
					if (item.RowIndex + item.RowSpan - 1 > numRows)
						numRows = item.RowIndex + item.RowSpan - 1;
					if (item.CellIndex + item.ColSpan - 1 > numCols)
						numCols = item.CellIndex + item.ColSpan - 1;
				}
				Guid[,] arr = new Guid[numRows, numCols];
				foreach (FormItem item in c.Items)
				{
					for (i = item.RowIndex; i < item.RowIndex + item.RowSpan; i++)
					{
						for (j = item.CellIndex; j < item.CellIndex + item.ColSpan; j++)
						{
							arr[i - 1, j - 1] = new Guid(item.Uid);
						}
					}
				}
				// Every move below works on the occupancy grid built before any index changes, so
				// the grid does not reflect earlier steps of the same move; each case reads only
				// the cached values cellIndex, rowIndex, colSpan and rowSpan.
				switch (direction)
				{
					case "right":

						// Right moves only a one-column item standing in column 1 of a layout with
						// more than one column; anything else is left where it is.
						if (cellIndex == 1 && colSpan == 1 && numCols > 1)
						{
							int topRow = rowIndex;
							int bottomRow = rowIndex + rowSpan - 1;
							bool lineEnabled = true;
							// If the column-2 item beside the top row also occupies the row above,
							// it straddles the item's edge and cannot simply swap sides, so the
							// item is sent to the end of column 2 instead.
							if (topRow > 1 && arr[topRow - 1, 1] != Guid.Empty)
							{
								if (arr[topRow - 1, 1] == arr[topRow - 2, 1])
									lineEnabled = false;
							}
							if (bottomRow < numRows)
							{
								if (arr[bottomRow - 1, 1] != Guid.Empty)
								{
									if (arr[bottomRow - 1, 1] == arr[bottomRow, 1])
										lineEnabled = false;
								}
							}
							if (lineEnabled)
							{
								fItem.CellIndex++;
								List<Guid> moveUids = new List<Guid>();
								// Swap: every distinct item found in column 2 across the item's
								// rows moves to column 1. The list stops a tall neighbour from
								// being shifted once per covered row.
								for (int row = topRow; row <= bottomRow; row++)
								{
									Guid uid = arr[row - 1, 1];
									if (uid != Guid.Empty && !moveUids.Contains(uid))
									{
										moveUids.Add(uid);
										this.GetSTLItemByUid(uid).CellIndex--;
									}
								}
							}
							else
							{
								fItem.CellIndex++;
								// For example, with column 2 filled down to row 4 of 5,
								// MaxMatrixRow returns 5, so the item lands just below the last
								// filled cell of column 2.
								fItem.RowIndex = BaseFormController.MaxMatrixRow(arr, 2, numRows);
							}
						}
						break;
					case "left":

						// Left is the mirror of right: only a one-column item in column 2 moves,
						// swapping with whatever sits in column 1 on its rows.
						if (cellIndex == 2 && colSpan == 1)
						{
							int topRow = rowIndex;
							int bottomRow = rowIndex + rowSpan - 1;
							bool lineEnabled = true;
							if (topRow > 1 && arr[topRow - 1, 0] != Guid.Empty)
							{
								if (arr[topRow - 1, 0] == arr[topRow - 2, 0])
									lineEnabled = false;
							}
							if (bottomRow < numRows)
							{
								if (arr[bottomRow - 1, 0] != Guid.Empty)
								{
									if (arr[bottomRow - 1, 0] == arr[bottomRow, 0])
										lineEnabled = false;
								}
							}
							if (lineEnabled)
							{
								fItem.CellIndex--;
								List<Guid> moveUids = new List<Guid>();
								for (int row = topRow; row <= bottomRow; row++)
								{
									Guid uid = arr[row - 1, 0];
									if (uid != Guid.Empty && !moveUids.Contains(uid))
									{
										moveUids.Add(uid);
										this.GetSTLItemByUid(uid).CellIndex++;
									}
								}
							}
							else
							{
								fItem.CellIndex--;
								fItem.RowIndex = BaseFormController.MaxMatrixRow(arr, 1, numRows);
							}
						}
						break;
					case "down":

						// The item's bottom row is rowIndex + rowSpan - 1; a move down within the
						// grid is only possible when that row is above numRows.
						if (rowIndex + rowSpan - 1 < numRows)
						{
							if (colSpan == 1)
							{
								// The grid is zero-based, so index rowIndex + rowSpan - 1 is the row
								// just below the item's bottom row.
								Guid downUid = arr[rowIndex + rowSpan - 1, cellIndex - 1];
								if (downUid == Guid.Empty)
								{
									fItem.RowIndex++;
									// GetUpperBound(1) == 1 means the grid has exactly two
									// columns; if the other column of the row being left is empty,
									// the rows below are pulled up so no blank line remains.
									if (arr.GetUpperBound(1) == 1)
									{
										Guid[,] matrix = arr;
										int row = rowIndex - 1;
										int col;
										if (cellIndex == 1)
											col = 1;
										else
											col = 0;
										if (matrix[row, col] == Guid.Empty)
										{
											foreach (FormItem item in c.Items)
											{
												if (item.RowIndex > rowIndex)
													item.RowIndex--;
											}
										}
									}
								}
								else
								{
									FormItem downFItem = this.GetSTLItemByUid(downUid);
									// A one-column neighbour below simply swaps places: the
									// neighbour takes the item's top row and the item goes under
									// it.
									if (downFItem.ColSpan == 1)
									{
										fItem.RowIndex = rowIndex + downFItem.RowSpan;
										downFItem.RowIndex = rowIndex;
									}
									else
									{
										bool lineEnabled = true;
										for (i = rowIndex; i < rowIndex + rowSpan; i++)
										{
											// The neighbour below spans both columns; a plain swap
											// is only allowed when the other column beside the
											// item is empty on all of its rows.
											if (arr[i - 1, (cellIndex == 1) ? 1 : 0] != Guid.Empty)
											{
												lineEnabled = false;
												break;
											}
										}
										if (lineEnabled)
										{
											fItem.RowIndex = rowIndex + downFItem.RowSpan;
											downFItem.RowIndex = rowIndex;
										}
										else
										{
											// Otherwise the item is placed under the wide
											// neighbour, reusing empty cells there; e.g. a 3-row
											// item with only 1 free row below pushes later rows
											// down by 2.
											int emptyCount = 0;
											for (i = downFItem.RowIndex + downFItem.RowSpan; i <= numRows; i++)
											{
												if (arr[i - 1, fItem.CellIndex - 1] == Guid.Empty)
													emptyCount++;
												else
													break;
											}
											if (emptyCount >= rowSpan)
											{
												fItem.RowIndex = downFItem.RowIndex + downFItem.RowSpan;
											}
											else
											{
												int moveCount = rowSpan - emptyCount;
												int downRowIndex = downFItem.RowIndex + downFItem.RowSpan;
												foreach (FormItem item in c.Items)
												{
													if (item.RowIndex >= downRowIndex)
														item.RowIndex += moveCount;
												}
												fItem.RowIndex = downFItem.RowIndex + downFItem.RowSpan;
											}
											// Rows the item leaves behind that are blank in the
											// other column are closed up, working bottom to top so
											// the shifts do not disturb rows still to be checked.
											for (i = rowIndex + rowSpan - 1; i >= rowIndex; i--)
											{
												if (arr[i - 1, (cellIndex == 1) ? 1 : 0] == Guid.Empty)
												{
													foreach (FormItem item in c.Items)
													{
														if (item.RowIndex > i)
														{
															item.RowIndex--;
														}
													}
												}
											}
										}
									}
								}
							}
							else
							{
								// A wide item moving down swaps with the next block of rows that
								// no item crosses into from above or below; moveShift is that
								// block's height.
								int moveRowStart = rowIndex + rowSpan;
								int moveRowEnd = rowIndex + rowSpan;
								for (i = moveRowEnd; i <= numRows; i++)
								{
									if (IsFullBlock(arr, moveRowStart, i))
									{
										moveRowEnd = i;
										break;
									}
								}
								int moveShift = moveRowEnd - moveRowStart + 1;
								foreach (FormItem item in c.Items)
								{
									if (item.Uid == fItem.Uid)
										item.RowIndex = rowIndex + moveShift;
									else if (item.RowIndex >= moveRowStart && item.RowIndex <= moveRowEnd)
										item.RowIndex = rowIndex + item.RowIndex - moveRowStart;
								}
							}
						}
						else if (rowIndex + rowSpan - 1 == numRows)
						{
							fItem.RowIndex++;
						}
						break;
					case "up":

						// Up mirrors down, using the row above the item's top row (index rowIndex -
						// 2 in the zero-based grid).
						if (rowIndex > 1)
						{
							if (colSpan == 1)
							{
								Guid upUid = arr[rowIndex - 2, cellIndex - 1];
								if (upUid == Guid.Empty)
								{
									fItem.RowIndex--;
									if (arr.GetUpperBound(1) == 1)
									{
										Guid[,] matrix = arr;
										int row = rowIndex - 1;
										int col;
										if (cellIndex == 1)
											col = 1;
										else
											col = 0;
										if (matrix[row, col] == Guid.Empty)
										{
											foreach (FormItem item in c.Items)
											{
												if (item.RowIndex > rowIndex)
													item.RowIndex--;
											}
										}
									}
								}
								else
								{
									FormItem upFItem = this.GetSTLItemByUid(upUid);
									if (upFItem.ColSpan == 1)
									{
										fItem.RowIndex = upFItem.RowIndex;
										// The one-column neighbour above moves down by the item's
										// full row span so the two do not overlap.
										upFItem.RowIndex += rowSpan;
									}
									else
									{
										int emptyCellIndex = (fItem.CellIndex == 1) ? 2 : 1;
										bool lineEnabled = true;
										for (i = rowIndex; i < rowIndex + rowSpan; i++)
										{
											if (arr[i - 1, emptyCellIndex - 1] != Guid.Empty)
											{
												lineEnabled = false;
												break;
											}
										}
										if (lineEnabled)
										{
											fItem.RowIndex = upFItem.RowIndex;
											upFItem.RowIndex += rowSpan;
										}
										else
										{
											int emptyCount = 0;
											for (i = upFItem.RowIndex - 1; i >= 1; i--)
											{
												if (arr[i - 1, fItem.CellIndex - 1] == Guid.Empty)
													emptyCount++;
												else
													break;
											}
											// moveCount is how far rows from the neighbour's top
											// down must shift to make room; it is 0 when there
											// are enough free cells already.
											int moveCount = Math.Max(rowSpan - emptyCount, 0);
											if (emptyCount >= rowSpan)
											{
												fItem.RowIndex = upFItem.RowIndex - fItem.RowSpan;
											}
											else
											{
												int upRowIndex = upFItem.RowIndex;
												foreach (FormItem item in c.Items)
												{
													if (item.RowIndex >= upRowIndex)
														item.RowIndex += moveCount;
												}
												fItem.RowIndex = upFItem.RowIndex - fItem.RowSpan;
											}
											for (i = rowIndex + rowSpan - 1; i >= rowIndex; i--)
											{
												if (arr[i - 1, (cellIndex == 1) ? 1 : 0] == Guid.Empty)
												{
													foreach (FormItem item in c.Items)
													{
														// Closing up the vacated rows must account for the
														// rows just pushed down, so the threshold is moved
														// by moveCount.
														if (item.RowIndex > (i + moveCount))
														{
															item.RowIndex--;
														}
													}
												}
											}
										}
									}
								}
							}
							else
							{
								// A wide item moving up jumps above the nearest block of rows
								// ending just above it that no item crosses; the items in that
								// block drop by the item's row span.
								int upStart = rowIndex - 1;
								int upFinish = rowIndex - 1;
								for (i = upStart; i >= 1; i--)
								{
									if (IsFullBlock(arr, i, upFinish))
									{
										upStart = i;
										break;
									}
								}
								foreach (FormItem item in c.Items)
								{
									if (item.Uid == fItem.Uid)
										item.RowIndex = upStart;
									else if (item.RowIndex >= upStart && item.RowIndex <= upFinish)
										item.RowIndex = item.RowIndex + fItem.RowSpan;
								}
							}
						}
						else if (rowIndex == 1)
						{
							// An item already on row 1 stays put and every other item moves down
							// one row, which leaves the item alone on the top line.
							foreach (FormItem item in c.Items)
							{
								if (item.Uid != fItem.Uid)
									item.RowIndex++;
							}
						}
						break;
				}
				// Any row made fully empty by the move is removed afterwards.
				this.RemoveEmptyStringsFromSmartTableLayout(section);
			}
		}

		/// <summary>
		/// Maxes the matrix row.
		/// </summary>
		/// <param name="matrix">The matrix.</param>
		/// <param name="col">The col.</param>
		/// <param name="maxRow">The max row.</param>
		/// <returns></returns>
		protected static int MaxMatrixRow(Guid[,] matrix, int col, int maxRow)
		{
			// Returns the row just below the lowest filled cell in column col, 1 when the column
			// is empty, and maxRow + 1 when the bottom cell is filled.
			int endedRow = maxRow + 1;
			for (int row = maxRow; row > 0; row--)
			{
				if (matrix[row - 1, col - 1] != Guid.Empty)
				{
					endedRow = row + 1;
					break;
				}
				if (row == 1)
					endedRow = row;
			}
			return endedRow;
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
		protected static bool IsFullBlock(Guid[,] matrix, int row1, int row2)
		{
			bool retVal = true;
			if (row1 > 1)
			{
				// A block boundary is clean only when the same Guid does not continue across it in
				// either of the first two columns; two empty cells compare equal, so empty cells
				// also count as continuing across.
				if (matrix[row1 - 1, 0] == matrix[row1 - 2, 0] || matrix[row1 - 1, 1] == matrix[row1 - 2, 1])
					retVal = false;
			}
			// GetUpperBound(0) + 1 is the row count; the lower edge is not checked when row2 is
			// the last row.
			if (row2 < matrix.GetUpperBound(0) + 1)
			{
				if (matrix[row2 - 1, 0] == matrix[row2, 0] || matrix[row2 - 1, 1] == matrix[row2, 1])
					retVal = false;
			}
			return retVal;
		}
		#endregion

		#region CreateSectionSTL
		/// <summary>
		/// Creates the section STL.
		/// </summary>
		/// <param name="borderType">Type of the border.</param>
		/// <param name="showTitle">if set to <c>true</c> [show title].</param>
		/// <param name="title">The title.</param>
		/// <param name="width">The width.</param>
		/// <returns></returns>
		public static FormSection CreateSectionSTL(BorderType borderType, bool showTitle, string title, Unit width, string columns, int cellPadding)
		{
			// Labels created here take the current UI culture name as their code, and each section
			// and its control get new "N"-form Guids.
			FormSection retVal = new FormSection()
			{
				BorderType = (int)borderType,
				ShowLabel = showTitle,
				Uid = Guid.NewGuid().ToString("N"),
				Labels =
				{
					new FormLabel(title, System.Threading.Thread.CurrentThread.CurrentUICulture.Name)
				}
			};
			FormControl control = new FormControl(BaseFormController.SmartTableLayoutType);
			control.Width = width.ToString();
			control.Uid = Guid.NewGuid().ToString("N");
			control.Columns = columns;
			control.CellPadding = cellPadding;
			retVal.Control = control;
			return retVal;
		}
		#endregion

		#region CreateSectionCustom
		/// <summary>
		/// Creates the section custom.
		/// </summary>
		/// <param name="borderType">Type of the border.</param>
		/// <param name="showTitle">if set to <c>true</c> [show title].</param>
		/// <param name="title">The title.</param>
		/// <param name="controlType">Type of the control.</param>
		/// <param name="controlProperty">The control property.</param>
		/// <returns></returns>
		public static FormSection CreateSectionCustom(BorderType borderType, bool showTitle, string title, string controlType, string controlProperty)
		{
			FormSection retVal = new FormSection()
			{
				BorderType = (int)borderType,
				ShowLabel = showTitle,
				Uid = Guid.NewGuid().ToString("N"),
				Labels =
				{
					new FormLabel(title, System.Threading.Thread.CurrentThread.CurrentUICulture.Name)
				}
			};
			FormControl control = new FormControl(controlType);
			control.Uid = Guid.NewGuid().ToString("N");
			FormControlProperty fProperty = new FormControlProperty();
			fProperty.Data = controlProperty;
			control.Property = fProperty;
			retVal.Control = control;
			return retVal;
		}
		#endregion

		#region GetMaxSectionIndex
		/// <summary>
		/// Gets the max section index.
		/// </summary>
		/// <param name="cell">The cell.</param>
		/// <returns></returns>
		protected static int GetMaxSectionIndex(FormCell cell)
		{
			// Returns -1 for a cell with no sections.
			int retVal = -1;
			foreach (FormSection formsec in cell.Sections)
			{
				if (formsec.ItemIndex > retVal)
					retVal = formsec.ItemIndex;
			}
			return retVal;
		}
		#endregion

		#region CreateFormItemCustom
		/// <summary>
		/// Creates the form item custom.
		/// </summary>
		/// <param name="rowIndex">Index of the row.</param>
		/// <param name="cellIndex">Index of the cell.</param>
		/// <param name="rowSpan">The row span.</param>
		/// <param name="colSpan">The col span.</param>
		/// <param name="showTitle">if set to <c>true</c> [show title].</param>
		/// <param name="title">The title.</param>
		/// <param name="controlType">Type of the control.</param>
		/// <param name="controlProperty">The control property.</param>
		/// <returns></returns>
		public static FormItem CreateFormItemCustom(int rowIndex, int cellIndex, int rowSpan, int colSpan, bool showTitle, string title, Unit labelWidth, short tabIndex, string controlType, string controlProperty)
		{
			FormItem retVal = new FormItem()
			{
				RowIndex = rowIndex,
				CellIndex = cellIndex,
				RowSpan = rowSpan,
				ColSpan = colSpan,
				ShowLabel = showTitle,
				Uid = Guid.NewGuid().ToString("N"),
				Labels =
				{
					new FormLabel(title, System.Threading.Thread.CurrentThread.CurrentUICulture.Name)
				},
				LabelWidth = labelWidth.ToString(),
				TabIndex = tabIndex
			};
			FormControl control = new FormControl(controlType);
			FormControlProperty fProperty = new FormControlProperty();
			fProperty.Data = controlProperty;
			control.Property = fProperty;
			control.Uid = Guid.NewGuid().ToString("N");
			retVal.Control = control;
			return retVal;
		}

		/// <summary>
		/// Gets the current culture label.
		/// </summary>
		/// <param name="formItem">The form item.</param>
		/// <returns></returns>
		public static string GetCurrentCultureLabel(FormItem formItem)
		{
			string retVal = string.Empty;
			// An exact match on the UI culture name is looked for first, ignoring case; if nothing
			// matches, the last label with a non-empty title is used. The result is an empty
			// string when there are no labels.
			foreach (FormLabel label in formItem.Labels)
			{
				if (label.Code.Equals(System.Threading.Thread.CurrentThread.CurrentUICulture.Name, StringComparison.OrdinalIgnoreCase))
					retVal = label.Title;
			}
			if (String.IsNullOrEmpty(retVal))
			{
				foreach (FormLabel label in formItem.Labels)
				{
					if (!String.IsNullOrEmpty(label.Title))
						retVal = label.Title;
				}
			}
			return retVal;
		}
		#endregion
		#endregion
	}
}
