/*
 * Reads, edits and builds form layouts. A FormDocument holds a FormTable of rows and cells, and
 * each cell holds sections. A section whose control is a SmartTableLayout holds items placed on a
 * grid by 1-based RowIndex and CellIndex with RowSpan and ColSpan. Instance methods find sections
 * and items by walking rows, cells, sections and items, then renumber ItemIndex values or shift
 * grid positions, often after painting a Guid matrix of which item fills each grid cell. Static
 * methods build sections, items and whole documents from meta class fields, load or recreate
 * stored documents, and resolve fields and control paths. Init hooks meta class and meta field
 * deletion so stored documents drop the matching content.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using System.Xml.Serialization;

using System.Data.SqlClient;

using System.Threading;
using System.Runtime.CompilerServices;

using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;

using System.Xml.XPath;



using System.IO;

using System.ComponentModel;

using Mediachase;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Core;
using Mediachase.BusinessFoundation.Core.Layout;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Management;
using Mediachase.BusinessFoundation.Data.Search;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Exceptions;
using Mediachase.BusinessFoundation.Data.Meta;
using Mediachase.BusinessFoundation.Data.Meta.Editor;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Helper class cntaining static methods for development support
	/// </summary>
	public class FormController
	{
		/// <summary>
		/// Control.Type value that marks a section's control as an item grid. Every item search,
		/// grid edit and compaction below acts only on sections whose control has this type.
		/// </summary>
		public const string SmartTableLayoutType = "SmartTableLayout";
		public const string MetaPrimitiveControlType = "MetaPrimitive";
		public const string CustomControlType = "CustomControl";
		/// <summary>
		/// Label title given to new items and to sections created by AddMetaPrimitive, in place of
		/// a real caption.
		/// </summary>
		public const string DefaultLabelValue = "[MC_DefaultLabel]";
        /// <summary>
        /// These obsolete names hold the same strings as the matching *Type constants below, so
        /// comparisons against either give the same result.
        /// </summary>
        [Obsolete]
		public const string BaseFormName = "[MC_BaseForm]";
        [Obsolete]
        public const string CreateFormName = "[MC_CreateForm]";
        [Obsolete]
        public const string GeneralViewFormName = "[MC_GeneralViewForm]";
        [Obsolete]
        public const string ShortViewFormName = "[MC_ShortViewForm]";
        [Obsolete]
        public const string PublicEditForm = "[MC_PublicEditForm]";

		/// <summary>
		/// CreateFormDocument switches on these values to decide whether to fill a new document
		/// with fields. LoadFormDocument auto-creates only five of them: Create, Base, GeneralView,
		/// GeneralViewHistory and ShortView.
		/// </summary>
		public const string BaseFormType = "[MC_BaseForm]";
		public const string CreateFormType = "[MC_CreateForm]";
        public const string GeneralViewFormType = "[MC_GeneralViewForm]";
        public const string GeneralViewHistoryFormType = "[MC_GeneralViewForm_History]";
        public const string ShortViewFormType = "[MC_ShortViewForm]";
        public const string PublicEditFormType = "[MC_PublicEditForm]";
		/// <summary>
		/// No case in CreateFormDocument's switch matches this value, so a document of this type
		/// starts as the bare three-row table with no sections.
		/// </summary>
		public const string CustomFormType = "[MC_CustomForm]";

		#region FDocument
		/// <summary>
		/// The document that every instance method reads and changes. Saving it is left to the
		/// caller, as the static AddMetaPrimitive and the field-deleting handler do.
		/// </summary>
		private FormDocument _fDocument;
		
		/// <summary>
		/// Replacing the document here changes what all later searches and edits walk, because
		/// FTable reads through this field each time.
		/// </summary>
		public FormDocument FDocument
		{
			get { return this._fDocument; }
			set { this._fDocument = value; }
		}
		/// <summary>
		/// Reads through to the current document's table on every access, so a null document or
		/// table surfaces as a NullReferenceException on first use.
		/// </summary>
		public FormTable FTable
		{
			get { return this._fDocument.FormTable; }
		}
		#endregion

		/// <summary>
		/// Edits made through this controller go straight into the passed document.
		/// </summary>
		public FormController(FormDocument fDocument)
		{
			this._fDocument = fDocument;
		}

        #region Core
		/// <summary>
		/// Section Uids are compared with uid.ToString("N"), which is 32 lowercase hex digits
		/// without hyphens. Stored Uids must be in exactly that form, since string Equals is
		/// ordinal and case-sensitive. The first match in row, cell, section order is returned, and
		/// null is returned when nothing matches.
		/// </summary>
		public FormSection GetSectionByUid(Guid uid)
		{
			FormSection result = null;

			foreach (FormRow fRow in FTable.Rows)
			{
				foreach (FormCell fCell in fRow.Cells)
				{
					foreach (FormSection fSection in fCell.Sections)
					{
						if (fSection.Uid.Equals(uid.ToString("N")))
						{
							return fSection;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Looks only inside sections whose control is a SmartTableLayout and returns the first
		/// item whose Uid matches, or null. MoveFormItem uses this to turn Guids read from its
		/// matrix back into items, so item Uids are assumed unique across the whole document, not
		/// just one section.
		/// </summary>
		public FormItem GetSTLItemByUid(Guid uid)
		{
			FormItem result = null;

			foreach (FormRow fRow in FTable.Rows)
			{
				foreach (FormCell fCell in fRow.Cells)
				{
					foreach (FormSection fSection in fCell.Sections)
					{
						if (fSection.Control != null && fSection.Control.Type.Equals(SmartTableLayoutType))
						{
							foreach (FormItem fItem in fSection.Control.Items)
							{
								if (fItem.Uid.Equals(uid.ToString("N")))
									return fItem;
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Same search, but also hands back the section that holds the item. AddFormItem relies on
		/// it when the Uid it gets names an item rather than a section.
		/// </summary>
		private FormItem GetSTLItemByUid(Guid uid, out FormSection itemSection)
		{
			FormItem result = null;
			itemSection = null;

			foreach (FormRow fRow in FTable.Rows)
			{
				foreach (FormCell fCell in fRow.Cells)
				{
					foreach (FormSection fSection in fCell.Sections)
					{
						if (fSection.Control != null && fSection.Control.Type.Equals(SmartTableLayoutType))
						{
							foreach (FormItem fItem in fSection.Control.Items)
							{
								if (fItem.Uid.Equals(uid.ToString("N")))
								{
									itemSection = fSection;
									return fItem;
								}
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Returns TableLayout data source
		/// </summary>
		/// <returns></returns>
		public List<TableLayoutDataItem> GetTableLayoutDataSource()
		{
			// Flattens every section into one entry carrying 1-based row and cell positions.
			// cellIndex restarts at 1 for each row and advances once per cell, even for a cell
			// with no sections, so an entry's CellIndex is always its cell's position within the
			// row.
			List<TableLayoutDataItem> infoList = new List<TableLayoutDataItem>();
			int rowIndex = 1;
			int cellIndex;
			TableLayoutDataItem info;
			foreach (FormRow fRow in FTable.Rows)
			{
				cellIndex = 1;
				foreach (FormCell fCell in fRow.Cells)
				{
					foreach (FormSection fSection in fCell.Sections)
					{
						info = new TableLayoutDataItem();
						info.RowIndex = rowIndex;
						info.CellIndex = cellIndex;
						info.ItemIndex = fSection.ItemIndex;
						// The Guid string constructor throws FormatException if a section Uid is
						// not valid Guid text.
						info.Uid = new Guid(fSection.Uid);
						// Title stays unset unless ShowLabel is on and a label exists. Only the
						// first label is used, whatever its culture.
						if (fSection.ShowLabel && fSection.Labels.Count > 0)
							info.Title = CHelper.GetResFileString(fSection.Labels[0].Title);
						infoList.Add(info);
					}
					cellIndex++;
				}
				rowIndex++;
			}
			return infoList;
		}

		/// <summary>
		/// Returns SmartTableLayout Data Source
		/// </summary>
		/// <param name="secUid">Uid of STL Section</param>
		/// <returns></returns>
		public List<SmartTableLayoutDataItem> GetSmartTableLayoutDataSource(Guid secUid)
		{
			// One entry per item of a SmartTableLayout section, copying its grid position and
			// spans.
			List<SmartTableLayoutDataItem> infoList = new List<SmartTableLayoutDataItem>();
			// There is no null check. An unknown Uid, or a section with no control, throws
			// NullReferenceException at the Items loop below.
			FormSection fSection = GetSectionByUid(secUid);
			SmartTableLayoutDataItem info;
			foreach (FormItem item in fSection.Control.Items)
			{
				info = new SmartTableLayoutDataItem();
				info.RowIndex = item.RowIndex;
				// The item's CellIndex is reported in the ItemIndex property.
				info.ItemIndex = item.CellIndex;
				info.RowSpan = item.RowSpan;
				info.ColSpan = item.ColSpan;
				info.Uid = new Guid(item.Uid);
				if (item.ShowLabel && item.Labels.Count > 0)
					info.Title = CHelper.GetResFileString(item.Labels[0].Title);
				infoList.Add(info);
			}
			return infoList;
		}

        /// <summary>
        /// Matches by object reference, not by Uid. The loop does not stop at a match, so if the
        /// same item object were listed in two sections the last one would win. Returns null when
        /// no SmartTableLayout section holds the item.
        /// </summary>
        public FormSection GetSectionForFormItem(FormItem fItem)
        {
            FormSection result = null;

            foreach (FormRow fRow in FTable.Rows)
            {
                foreach (FormCell fCell in fRow.Cells)
                {
                    foreach (FormSection fSection in fCell.Sections)
                    {
                        if (fSection.Control != null && fSection.Control.Type.Equals(SmartTableLayoutType))
                        {
                            foreach (FormItem tmpFormItem in fSection.Control.Items)
                            {
                                // Reference equality is used, so an equal-looking copy of an item
                                // is never found.
                                if (tmpFormItem == fItem)
                                    result = fSection;
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Works out how tall an item may grow by counting free rows straight below it in its own
        /// columns. The section lookup is not null-checked, so the item must belong to a
        /// SmartTableLayout section of this document.
        /// </summary>
        public int GetMaxRowSpan(FormItem fItem)
        {
            FormSection fSection = GetSectionForFormItem(fItem);
            FormControl fControl = fSection.Control;
            int maxRow = 0;
            // The grid width starts at the number of column definitions, with empty parts dropped:
            // "50%;*" gives 2. It then widens if any item reaches further right.
            int maxColumn = fControl.Columns.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).Length;

            foreach (FormItem item in fControl.Items)
            {
                if (item.RowIndex + item.RowSpan - 1 > maxRow)
                    maxRow = item.RowIndex + item.RowSpan - 1;
                if (item.CellIndex + item.ColSpan - 1 > maxColumn)
                    maxColumn = item.CellIndex + item.ColSpan - 1;
            }

            // Rows and columns are 1-based in items and 0-based here, so every RowIndex and
            // CellIndex must be at least 1. Cells left at Guid.Empty are free. Where items
            // overlap, the later item in Items overwrites the cell.
            Guid[,] matrix = new Guid[maxRow, maxColumn];
            for (int i = 0; i < fControl.Items.Count; i++)
            {
                FormItem item = fControl.Items[i];
                for (int row = item.RowIndex; row < item.RowIndex + item.RowSpan; row++)
                {
                    for (int col = item.CellIndex; col < item.CellIndex + item.ColSpan; col++)
                    {
                        matrix[row - 1, col - 1] = new Guid(item.Uid);
                    }
                }
            }

            // Example: the item sits at row 1 of column 1 with span 1, and maxRow is 3. If rows 2
            // and 3 are free, row 2 gives 2, row 3 gives 3, and reaching the last row adds 2, for
            // 5. If row 2 is occupied, the result stays 1. An item that already ends on the last
            // row takes the else branch and gets its span plus 2.
            int maxRowSpan = fItem.RowSpan;
            if (maxRow >= fItem.RowIndex + fItem.RowSpan)
            {
                // A row counts as free only when the innermost loop reaches the item's last column
                // without hitting an occupied cell.
                for (int row = fItem.RowIndex + fItem.RowSpan; row <= maxRow; row++)
                {
                    for (int col = fItem.CellIndex; col < fItem.CellIndex + fItem.ColSpan; col++)
                    {
                        if (matrix[row - 1, col - 1] != Guid.Empty)
                        {
                            // Setting row to maxRow and breaking makes the outer loop's increment
                            // step past maxRow, which ends the scan at the first blocked row.
                            row = maxRow;
                            break;
                        }
                        else if (col == fItem.CellIndex + fItem.ColSpan - 1)
                        {
                            maxRowSpan++;
                            // Reaching the grid's bottom row grants 2 extra rows beyond the free
                            // ones counted.
                            if (row == maxRow)
                                maxRowSpan = maxRowSpan + 2;
                        }
                    }
                }
            }
            else
                maxRowSpan = maxRowSpan + 2;

            return maxRowSpan;

        }

        /// <summary>
        /// Builds the same occupancy matrix as GetMaxRowSpan and returns true in two cases. The
        /// first is an item in column 1 with ColSpan 1 whose rows are all free in column 2 of a
        /// grid wider than one column. The second is any item whose ColSpan is exactly 2.
        /// </summary>
        public bool CanChangeColspan(FormItem fItem)
        {
            FormSection fSection = GetSectionForFormItem(fItem);
            FormControl fControl = fSection.Control;
            int maxRow = 0;
            int maxColumn = fControl.Columns.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).Length;

            foreach (FormItem item in fControl.Items)
            {
                if (item.RowIndex + item.RowSpan - 1 > maxRow)
                    maxRow = item.RowIndex + item.RowSpan - 1;
                if (item.CellIndex + item.ColSpan - 1 > maxColumn)
                    maxColumn = item.CellIndex + item.ColSpan - 1;
            }

            Guid[,] matrix = new Guid[maxRow, maxColumn];
            for (int i = 0; i < fControl.Items.Count; i++)
            {
                FormItem item = fControl.Items[i];
                for (int row = item.RowIndex; row < item.RowIndex + item.RowSpan; row++)
                {
                    for (int col = item.CellIndex; col < item.CellIndex + item.ColSpan; col++)
                    {
                        matrix[row - 1, col - 1] = new Guid(item.Uid);
                    }
                }
            }

            // canChange is false for a one-column grid. Otherwise it is false if column 2, matrix
            // index 1, is filled in any row the item covers. An item that itself sits in column 2
            // fills that cell, so it always gets false here.
            bool canChange = true;
            if (maxColumn == 1)
                canChange = false;
            else
            {
                for (int row = fItem.RowIndex; row < fItem.RowIndex + fItem.RowSpan; row++)
                {
                    // Only the second column is inspected. The else branch guarantees maxColumn is
                    // at least 2, so index 1 is in range.
                    if (matrix[row - 1, 1] != Guid.Empty)
                    {
                        canChange = false;
                        break;
                    }
                }
            }

            // Example: an item at column 1 with ColSpan 1 over rows 1–2, with column 2 empty in
            // both rows and Columns "50%;*". canChange stays true, canBeBigger becomes false, and
            // the method returns true. The same item with column 2 taken gives canBeBigger true
            // and returns false.
            bool canBeBigger = true;
            if (fItem.CellIndex == 1 && fItem.ColSpan == 1 && canChange)
                canBeBigger = false;
            else if (fItem.ColSpan == 2)
                canBeBigger = false;

            return !canBeBigger;
        }
		#endregion

		#region Sections
		/// <summary>
		/// Adds new section into form document.
		/// </summary>
		/// <param name="sec"></param>
		public void AddSection(FormSection sec)
		{
			// Only the first cell met is used: the first cell of the first row that has any cells.
			// If the table has no cells at all, nothing is added.
			foreach (FormRow fRow in FTable.Rows)
			{
				foreach (FormCell fCell in fRow.Cells)
				{
					// maxIndex starts at 1, so the new section always gets at least 2. An empty
					// cell yields 2, and sections numbered 1, 2 and 3 yield 4.
					int maxIndex = 1;
					foreach (FormSection tmpSec in fCell.Sections)
					{
						if (tmpSec.ItemIndex > maxIndex)
							maxIndex = tmpSec.ItemIndex;
					}
					// The new section is numbered above the cell's highest ItemIndex and appended
					// at the end of the list.
					sec.ItemIndex = maxIndex + 1;
					fCell.Sections.Add(sec);
					// Returning here stops after the first cell, so sections never go into later
					// cells.
					return;
				}
			}
		}
		/// <summary>
		/// Adds new section into site table layout to appropriate cell.
		/// </summary>
		/// <param name="sec"></param>
		/// <param name="cellName"></param>
		public void AddSection(FormSection sec, string cellName)
		{
			// The cell name is matched with ordinal, case-sensitive Equals. If no cell has that
			// name, the section is silently not added.
			foreach (FormRow fRow in FTable.Rows)
			{
				foreach (FormCell fCell in fRow.Cells)
					if (fCell.Name.Equals(cellName))
					{
						AddSection(sec, fCell);
						return;
					}
			}
		}
		/// <summary>
		/// Adds new section into control cell.
		/// </summary>
		/// <param name="sec"></param>
		/// <param name="itemCell"></param>
		private void AddSection(FormSection sec, FormCell itemCell)
		{
			// Same numbering as the public overload. The highest existing ItemIndex plus one, with
			// a floor of 2, goes to a section appended at the list's end.
			int maxIndex = 1;
			foreach (FormSection tmpSec in itemCell.Sections)
			{
				if (tmpSec.ItemIndex > maxIndex)
					maxIndex = tmpSec.ItemIndex;
			}
			sec.ItemIndex = maxIndex + 1;
			itemCell.Sections.Add(sec);
		}
		/// <summary>
		/// Finds itemCell and adds new section before specified FormSection
		/// </summary>
		/// <param name="sec"></param>
		/// <param name="itemBefore"></param>
		private void AddSectionBefore(FormSection sec, FormSection itemBefore)
		{
			// Finds the cell by object reference. The scan does not stop, so the last cell listing
			// itemBefore is used.
			FormCell itemCell = null;
			foreach (FormRow fRow in FTable.Rows)
			{
				foreach (FormCell fCell in fRow.Cells)
				{
					foreach (FormSection tmpSec in fCell.Sections)
					{
						if (tmpSec == itemBefore)
							itemCell = fCell;
					}
				}
			}
			if (itemCell != null)
			{
				// Every section at or after the target moves one place back, and the new section
				// takes the target's old number. For example, with A(1), B(2) and C(3), inserting
				// before B gives B 3, C 4 and the new section 2, and it is placed at list position
				// 1.
				int IndexBefore = itemBefore.ItemIndex;
				foreach (FormSection tmpSection in itemCell.Sections)
				{
					if (tmpSection.ItemIndex >= IndexBefore)
					{
						tmpSection.ItemIndex++;
					}
				}
				sec.ItemIndex = IndexBefore;
				// The insert position is ItemIndex minus 1, which assumes ItemIndex values are
				// 1-based and match list order.
				itemCell.Sections.Insert(sec.ItemIndex - 1, sec);
			}
		}
		/// <summary>
		/// Adds new item before specified FormSection
		/// </summary>
		/// <param name="sec"></param>
		/// <param name="itemUid"></param>
		public void AddSectionBefore(FormSection sec, Guid itemUid)
		{
			// When the Uid matches no section, beforeSection is null and the private overload gets
			// null as its anchor.
			FormSection beforeSection = GetSectionByUid(itemUid);
			AddSectionBefore(sec, beforeSection);
		}
		/// <summary>
		/// Finds itemCell and adds new item after specified FormSection
		/// </summary>
		/// <param name="sec"></param>
		/// <param name="itemUid"></param>
		public void AddSectionAfter(FormSection sec, Guid itemUid)
		{
			// The scan does not stop at a match, so the last section with this Uid becomes the
			// anchor.
			FormCell itemCell = null;
			FormSection itemAfter = null;
			foreach (FormRow fRow in FTable.Rows)
			{
				foreach (FormCell fCell in fRow.Cells)
				{
					foreach (FormSection tmpSec in fCell.Sections)
					{
						if (tmpSec.Uid.Equals(itemUid.ToString("N")))
						{
							itemCell = fCell;
							itemAfter = tmpSec;
						}
					}
				}
			}
			if (itemCell != null && itemAfter != null)
			{
				// The new section takes the anchor's number plus one, and any section already at
				// or past that number moves back. For example, with A(1), B(2) and C(3), adding
				// after B gives C 4 and the new section 3, and it is inserted at list position 2.
				int IndexAfter = itemAfter.ItemIndex + 1;
				foreach (FormSection tmpSec in itemCell.Sections)
				{
					if (tmpSec.ItemIndex >= IndexAfter)
						tmpSec.ItemIndex++;
				}
				sec.ItemIndex = IndexAfter;
				// List position is ItemIndex minus 1, which relies on the cell's numbering running
				// 1, 2, 3… in list order.
				itemCell.Sections.Insert(sec.ItemIndex - 1, sec);
			}
		}

		/// <summary>
		/// Removes section from control and touch up ItemIndexes in control.
		/// </summary>
		/// <param name="itemUid"></param>
		public void RemoveSection(Guid itemUid)
		{
			// Sections numbered above the removed one move down by one, closing the gap. Removing
			// B from A(1), B(2), C(3) leaves A(1), C(2). A Uid that is not found changes nothing.
			FormCell itemCell = null;
			FormSection itemSection = null;
			foreach (FormRow fRow in FTable.Rows)
			{
				foreach (FormCell fCell in fRow.Cells)
				{
					foreach (FormSection tmpSec in fCell.Sections)
					{
						if (tmpSec.Uid.Equals(itemUid.ToString("N")))
						{
							itemCell = fCell;
							itemSection = tmpSec;
						}
					}
				}
			}
			// Renumbering happens before removal, and both steps use itemSection's own ItemIndex,
			// which the loop leaves unchanged.
			if (itemCell != null && itemSection != null)
			{
				foreach (FormSection tmpSec in itemCell.Sections)
				{
					if (tmpSec.ItemIndex > itemSection.ItemIndex)
						tmpSec.ItemIndex--;
				}
				itemCell.Sections.Remove(itemSection);
			}
		}
		/// <summary>
		/// Removes section from control and touch up ItemIndexes in control.
		/// </summary>
		/// <param name="itemSection"></param>
		private void RemoveSection(FormSection itemSection)
		{
			// Same renumber-then-remove as the Uid overload, but the section is matched by object
			// reference.
			FormCell itemCell = null;
			foreach (FormRow fRow in FTable.Rows)
			{
				foreach (FormCell fCell in fRow.Cells)
				{
					foreach (FormSection tmpSec in fCell.Sections)
					{
						if (tmpSec == itemSection)
							itemCell = fCell;
					}
				}
			}
			if (itemCell != null)
			{
				foreach (FormSection tmpSec in itemCell.Sections)
				{
					if (tmpSec.ItemIndex > itemSection.ItemIndex)
						tmpSec.ItemIndex--;
				}
				itemCell.Sections.Remove(itemSection);
			}
		}

		/// <summary>
		/// Moves FormSection to newCell and add at the end of cells section list.
		/// </summary>
		/// <param name="itemSection"></param>
		/// <param name="newCell"></param>
		private void MoveSectionToCell(FormSection itemSection, FormCell newCell)
		{
			// Removing first closes the numbering gap in the old cell. AddSection then numbers the
			// section after the new cell's highest ItemIndex and appends it at the end.
			RemoveSection(itemSection);
			AddSection(itemSection, newCell);
		}
		/// <summary>
		/// Moves FormSection to up, down, left or down position inside control.
		/// </summary>
		/// <param name="itemUid"></param>
		/// <param name="direction"></param>
		private void MoveSection(Guid itemUid, string direction)
		{
			// Direction is one of the exact strings "left", "right", "up" or "down". Any other
			// value, or a Uid that matches no section, does nothing. The search keeps the last
			// section whose Uid matches.
			FormRow itemRow = null;
			FormCell itemCell = null;
			FormSection itemSection = null;
			foreach (FormRow fRow in FTable.Rows)
			{
				foreach (FormCell fCell in fRow.Cells)
				{
					foreach (FormSection tmpSec in fCell.Sections)
					{
						if (tmpSec.Uid.Equals(itemUid.ToString("N")))
						{
							itemSection = tmpSec;
							itemCell = fCell;
							itemRow = fRow;
						}
					}
				}
			}
			if (itemRow != null && itemCell != null && itemSection != null)
			{
				// Left and right move the section to the neighbouring cell in the same row and
				// append it at the end. Nothing happens at the row's edge.
				switch (direction)
				{
					case "right":
						if (itemRow.Cells.IndexOf(itemCell) < itemRow.Cells.Count - 1)
							MoveSectionToCell(itemSection, itemRow.Cells[itemRow.Cells.IndexOf(itemCell) + 1]); //Move section to the nex cell in the row
						break;
					case "left":
						if (itemRow.Cells.IndexOf(itemCell) > 0)
							MoveSectionToCell(itemSection, itemRow.Cells[itemRow.Cells.IndexOf(itemCell) - 1]); //Move section to the previous cell in the row
						break;
					case "down":
                        // Within a cell, moving down swaps ItemIndex with the next section and
                        // reinserts at the new index minus 1. For example, with A(1) and B(2),
                        // moving A down sets B to 1 and A to 2. Removing A leaves [B], and
                        // inserting at position 1 gives [B, A].
                        if (itemCell.Sections.IndexOf(itemSection) < itemCell.Sections.Count - 1)
						{
                            FormSection nextSection = itemCell.Sections[itemCell.Sections.IndexOf(itemSection) + 1];
							int tmpIndex = nextSection.ItemIndex;
							nextSection.ItemIndex = itemSection.ItemIndex;
							itemSection.ItemIndex = tmpIndex;
                            itemCell.Sections.Remove(itemSection);
                            itemCell.Sections.Insert(tmpIndex - 1, itemSection);
						}
                        else if (FTable.Rows.IndexOf(itemRow) < FTable.Rows.Count - 1) //Firts Cell in next row must be Layout Table with cells !!!
						{
                            // From the bottom of a cell, the section jumps to the first cell of
                            // the next row. There it goes before that cell's first section, taking
                            // its number, or is appended if the cell is empty.
                            FormRow tmpRow = FTable.Rows[FTable.Rows.IndexOf(itemRow) + 1];
							if (tmpRow.Cells != null && tmpRow.Cells.Count > 0)
							{
								FormCell tmpCell = tmpRow.Cells[0];
								RemoveSection(itemSection);
								// Both null and empty section lists count as empty here and fall
								// back to appending.
								if (tmpCell.Sections != null && tmpCell.Sections.Count > 0)
									AddSectionBefore(itemSection, tmpCell.Sections[0]);
								else
									AddSection(itemSection, tmpCell);
							}
						}
						break;
					case "up":
                        // Within a cell, moving up mirrors the down case, swapping numbers with
                        // the previous section and reinserting at the new index minus 1.
                        if (itemCell.Sections.IndexOf(itemSection) > 0)
						{
                            FormSection previousSection = itemCell.Sections[itemCell.Sections.IndexOf(itemSection) - 1];
							int tmpIndex = previousSection.ItemIndex;
							previousSection.ItemIndex = itemSection.ItemIndex;
							itemSection.ItemIndex = tmpIndex;
                            itemCell.Sections.Remove(itemSection);
                            itemCell.Sections.Insert(tmpIndex - 1, itemSection);
						}
                        else if (FTable.Rows.IndexOf(itemRow) > 0) //Firts Cell in next row must be Layout Table with cells !!!
						{
                            // From the top of a cell, the section goes to the first cell of the
                            // previous row, whatever cell it came from. It is appended there as
                            // the last section, not placed first.
                            FormRow tmpRow = FTable.Rows[FTable.Rows.IndexOf(itemRow) - 1];
							if (tmpRow.Cells != null && tmpRow.Cells.Count > 0)
							{
								FormCell tmpCell = tmpRow.Cells[0];
								RemoveSection(itemSection);
								AddSection(itemSection, tmpCell);
							}
						}
						break;
				}
			}
		}

		/// <summary>
		/// These four wrappers pass the direction string that MoveSection's switch expects.
		/// </summary>
		public void MoveSectionLeft(Guid itemUid)
		{
			MoveSection(itemUid, "left");
		}
		public void MoveSectionRight(Guid itemUid)
		{
			MoveSection(itemUid, "right");
		}
		public void MoveSectionUp(Guid itemUid)
		{
			MoveSection(itemUid, "up");
		}
		public void MoveSectionDown(Guid itemUid)
		{
			MoveSection(itemUid, "down");
		}
		#endregion

		#region FormItems
		/// <summary>
		/// The Uid may name a section or an item. For an item, the new item goes into the
		/// SmartTableLayout section that holds it. Returns false when neither is found or the
		/// target section's control is not a SmartTableLayout.
		/// </summary>
		public bool AddFormItem(FormItem fItem, Guid sectionUid)
		{
			bool result = false;
			FormSection itemSection = GetSectionByUid(sectionUid);
			if (itemSection != null)
				result = AddFormItem(fItem, itemSection);
			else
			{
				FormSection itemSection2 = null;
				// The found item is not used itself; only its section matters.
				FormItem fItem2 = GetSTLItemByUid(sectionUid, out itemSection2);
				if (fItem2 != null && itemSection2 != null)
					result = AddFormItem(fItem, itemSection2);
			}

			return result;
		}
		/// <summary>
		/// Appends the item as a new row below everything else in the section, ignoring whatever
		/// RowIndex and CellIndex it came with.
		/// </summary>
		private bool AddFormItem(FormItem fItem, FormSection sec)
		{
			bool result = false;
			//Append to last row in STL and max column or STL
			FormControl fControl = sec.Control;
			if (fControl != null && fControl.Type.Equals(SmartTableLayoutType))
			{
				int maxRow = 0;
				// The grid width comes from the column definitions and widens for any item
				// reaching further right, as in the matrix methods.
				int maxColumn = fControl.Columns.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).Length;
				foreach (FormItem item in fControl.Items)
				{
					if (item.RowIndex + item.RowSpan - 1 > maxRow)
						maxRow = item.RowIndex + item.RowSpan - 1;
					if (item.CellIndex + item.ColSpan - 1 > maxColumn)
						maxColumn = item.CellIndex + item.ColSpan - 1;
				}

				// Example: items ending at row 4 in a "50%;*" grid put the new item at row 5,
				// column 1, and a ColSpan of 3 is cut to 2. RowSpan is kept as given.
				fItem.RowIndex = maxRow + 1;
                fItem.CellIndex = 1;
                // With no column definitions and no items, maxColumn is 0, and ColSpan is then
                // left untouched.
                if (maxColumn > 0 && fItem.ColSpan > maxColumn)
                    fItem.ColSpan = maxColumn;

				fControl.Items.Add(fItem);
				result = true;
			}

			return result;
		}

		/// <summary>
		/// Only items inside SmartTableLayout sections are searched. The last match wins, and an
		/// unknown Uid changes nothing.
		/// </summary>
		public void RemoveFormItem(Guid itemUid)
		{
			FormSection itemSection = null;
			FormItem itemToRemove = null;

			foreach (FormRow fRow in FTable.Rows)
			{
				foreach (FormCell fCell in fRow.Cells)
				{
					foreach (FormSection fSection in fCell.Sections)
					{
						if (fSection.Control != null && fSection.Control.Type.Equals(SmartTableLayoutType))
						{
							foreach (FormItem fItem in fSection.Control.Items)
							{
								if (fItem.Uid.Equals(itemUid.ToString("N")))
								{
									itemToRemove = fItem;
									itemSection = fSection;
								}
							}
						}
					}
				}
			}
			if (itemSection != null && itemToRemove != null)
				RemoveFormItemFromSection(itemToRemove, itemSection);
		}
		/// <summary>
		/// Finds the owning section by object reference and removes the item there. The
		/// field-deleting handler uses it on items it has already collected.
		/// </summary>
		private void RemoveFormItem(FormItem formItem)
		{
			FormSection itemSection = null;
			foreach (FormRow fRow in FTable.Rows)
			{
				foreach (FormCell fCell in fRow.Cells)
				{
					foreach (FormSection fSection in fCell.Sections)
					{
						if (fSection.Control != null && fSection.Control.Type.Equals(SmartTableLayoutType))
						{
							foreach (FormItem tmpFormItem in fSection.Control.Items)
							{
								if (tmpFormItem == formItem)
									itemSection = fSection;
							}
						}
					}
				}
			}
			if (itemSection != null)
				RemoveFormItemFromSection(formItem, itemSection);
		}
		/// <summary>
		/// After removal, rows left with no item are closed up so row numbers stay contiguous.
		/// </summary>
		private void RemoveFormItemFromSection(FormItem formItem, FormSection itemSection)
		{
			FormControl fControl = itemSection.Control;
			fControl.Items.Remove(formItem);
			// Compaction runs after every removal, so a later row can move up right away.
			RemoveEmptyStringsFromSmartTableLayout(itemSection);
		}

		/// <summary>
		/// Closes up rows that no item covers by moving every item at or below such a row up by
		/// one. With no items, maxRow is 0 and nothing happens.
		/// </summary>
		private void RemoveEmptyStringsFromSmartTableLayout(FormSection itemSection)
		{
			FormControl fControl = itemSection.Control;
			if (fControl != null && fControl.Type.Equals(SmartTableLayoutType))
			{
				int maxRow = 0;
				int maxColumn = fControl.Columns.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).Length;
				foreach (FormItem item in fControl.Items)
				{
					if (item.RowIndex + item.RowSpan - 1 > maxRow)
						maxRow = item.RowIndex + item.RowSpan - 1;
					if (item.CellIndex + item.ColSpan - 1 > maxColumn)
						maxColumn = item.CellIndex + item.ColSpan - 1;
				}

				// Occupancy is painted once and not rebuilt while rows are closed. The loop
				// therefore tests the original rows while item indexes shift.
				Guid[,] matrix = new Guid[maxRow, maxColumn];
				foreach (FormItem item in fControl.Items)
				{
					for (int row = item.RowIndex; row < item.RowIndex + item.RowSpan; row++)
					{
						for (int col = item.CellIndex; col < item.CellIndex + item.ColSpan; col++)
						{
							matrix[row - 1, col - 1] = new Guid(item.Uid);
						}
					}
				}
				// Example: with items at rows 1 and 4 and rows 2 and 3 empty, row 2 moves the item
				// from 4 to 3. Row 3, still empty in the original matrix, then moves it from 3 to
				// 2, leaving rows 1 and 2.
				for (int row = 1; row <= maxRow; row++)
				{
					bool rowisempty = true;
					for (int col = 1; col <= maxColumn; col++)
						if (matrix[row - 1, col - 1] != Guid.Empty)
							rowisempty = false;
					if (rowisempty)
					{
						// Testing RowIndex >= row is enough, because an item cannot start on a row
						// the matrix shows as empty.
						foreach (FormItem item in fControl.Items)
						{
							if (item.RowIndex >= row)
								item.RowIndex--;
						}
					}
				}
			}
		}
		#endregion

		#region Move Form Items
		/// <summary>
		/// These four wrappers pass the direction strings that MoveFormItem's switch compares
		/// against.
		/// </summary>
		public void MoveFormItemLeft(Guid uid)
		{
			MoveFormItem(uid, "left");
		}
		public void MoveFormItemRight(Guid uid)
		{
			MoveFormItem(uid, "right");
		}
		public void MoveFormItemUp(Guid uid)
		{
			MoveFormItem(uid, "up");
		}
		public void MoveFormItemDown(Guid uid)
		{
			MoveFormItem(uid, "down");
		}
		/// <summary>
		/// Moves a SmartTableLayout item one step in a grid treated as two columns: column indexes
		/// 0 and 1 are read directly. Neighbours are swapped or shifted to make room. The last
		/// match for the Uid is used, and an unknown Uid does nothing.
		/// </summary>
		private void MoveFormItem(Guid itemUid, string direction)
		{
			FormSection itemSection = null;
			FormItem itemToMove = null;
			foreach (FormRow fRow in FTable.Rows)
			{
				foreach (FormCell fCell in fRow.Cells)
				{
					foreach (FormSection fSection in fCell.Sections)
					{
						if (fSection.Control != null && fSection.Control.Type.Equals(SmartTableLayoutType))
						{
							foreach (FormItem fItem in fSection.Control.Items)
							{
								if (fItem.Uid.Equals(itemUid.ToString("N")))
								{
									itemToMove = fItem;
									itemSection = fSection;
								}
							}
						}
					}
				}
			}

			// itemToMove is set together with itemSection, so it is non-null inside this block.
			if (itemSection != null)
			{
				FormControl fControl = itemSection.Control;
				// The search already kept only SmartTableLayout sections, so this check repeats
				// that filter.
				if (fControl == null || !fControl.Type.Equals(SmartTableLayoutType))
					return;

				// The item's starting position is copied here because the branches below change
				// the item while still needing the old values.
				int col = itemToMove.CellIndex;
				int row = itemToMove.RowIndex;
				int colSpan = itemToMove.ColSpan;
				int rowSpan = itemToMove.RowSpan;
				int maxRow = 0;
				int maxColumn = fControl.Columns.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).Length;
				foreach (FormItem item in fControl.Items)
				{
					if (item.RowIndex + item.RowSpan - 1 > maxRow)
						maxRow = item.RowIndex + item.RowSpan - 1;
					if (item.CellIndex + item.ColSpan - 1 > maxColumn)
						maxColumn = item.CellIndex + item.ColSpan - 1;
				}

				// Built once from the positions before the move. Every branch decides using this
				// snapshot even after it changes RowIndex or CellIndex values.
				Guid[,] matrix = new Guid[maxRow, maxColumn];
				foreach (FormItem item in fControl.Items)
				{
					for (int i = item.RowIndex; i < item.RowIndex + item.RowSpan; i++)
					{
						for (int j = item.CellIndex; j < item.CellIndex + item.ColSpan; j++)
						{
							matrix[i - 1, j - 1] = new Guid(item.Uid);
						}
					}
				}

				// Every direction ends with the compaction call after the switch, which closes any
				// row the move left empty.
				switch (direction)
				{
					case "right":
						// Right applies only to a single-width item in column 1 of a grid with
						// more than one column. Every other case leaves the item where it is.
						if (col == 1 && colSpan == 1 && maxColumn > 1)
						{
						#region verticalmove
							// The block to swap is the item's own rows. It is "united" when no
							// column-2 item crosses into it from the row above or runs on into the
							// row below.
							int firstAbsentRow = row;
							int lastAbsentRow = row + rowSpan - 1;
							bool isUnitedBlock = true;

							// The top boundary fails when the column-2 cell in the first row is
							// filled by the same item as the cell above it.
							if (firstAbsentRow > 1)
							{
								if ((matrix[firstAbsentRow - 1, 1] != Guid.Empty) && (matrix[firstAbsentRow - 1, 1] == matrix[firstAbsentRow - 2, 1]))
									isUnitedBlock = false;
							}
							// The bottom boundary fails when the column-2 cell in the last row is
							// filled by the same item as the row below.
							if (lastAbsentRow < maxRow)
							{
								if ((matrix[lastAbsentRow - 1, 1] != Guid.Empty) && (matrix[lastAbsentRow - 1, 1] == matrix[lastAbsentRow, 1]))
									isUnitedBlock = false;
							}
							// If the block is not united, the item goes to column 2 just under the
							// lowest filled row of that column. For example, if column 2 is filled
							// down to row 2, the item lands at row 3.
							if (!isUnitedBlock)
							{
								itemToMove.CellIndex++;
								itemToMove.RowIndex = MaxMatrixRow(matrix, 2, maxRow);
							}
							else
							{
								// If the block is united, the item and every distinct column-2
								// item beside it trade columns. For example, A at row 1, column 1
								// and B at row 1, column 2 become A in column 2 and B in column 1.
								itemToMove.CellIndex++;
								List<Guid> fItems = new List<Guid>();
								// fItems keeps a multi-row neighbour from being shifted once for
								// each row it covers.
								for (int i = firstAbsentRow; i <= lastAbsentRow; i++)
								{
									Guid tmpUid = matrix[i - 1, 1];
									if ((tmpUid != Guid.Empty) && (!fItems.Contains(tmpUid)))
									{
										fItems.Add(tmpUid);
										// This looks the neighbour up across the whole document by
										// Uid.
										FormItem tmpItem = GetSTLItemByUid(tmpUid);
										tmpItem.CellIndex--;
									}
								}
							}
						#endregion
						}
						break;
					case "left":
						// Left mirrors right, for a single-width item in column 2, checking column
						// index 0 for items that cross the block's top or bottom edge.
						if (col == 2 && colSpan == 1)
						{
						#region vertical move
							int firstAbsentRow = row;
							int lastAbsentRow = row + rowSpan - 1;
							bool isUnitedBlock = true;

							if (firstAbsentRow > 1)
							{
								if ((matrix[firstAbsentRow - 1, 0] != Guid.Empty) && (matrix[firstAbsentRow - 1, 0] == matrix[firstAbsentRow - 2, 0]))
									isUnitedBlock = false;
							}
							if (lastAbsentRow < maxRow)
							{
								if ((matrix[lastAbsentRow - 1, 0] != Guid.Empty) && (matrix[lastAbsentRow - 1, 0] == matrix[lastAbsentRow, 0]))
									isUnitedBlock = false;
							}
							if (!isUnitedBlock)
							{
								itemToMove.CellIndex--;
								// If the block is not united, the item drops into column 1 below
								// that column's lowest filled row, or at row 1 if column 1 is
								// empty.
								itemToMove.RowIndex = MaxMatrixRow(matrix, 1, maxRow);
							}
							else
							{
								itemToMove.CellIndex--;
								List<Guid> fItems = new List<Guid>();
								for (int i = firstAbsentRow; i <= lastAbsentRow; i++)
								{
									Guid tmpUid = matrix[i - 1, 0];
									if ((tmpUid != Guid.Empty) && (!fItems.Contains(tmpUid)))
									{
										fItems.Add(tmpUid);
										FormItem tmpItem = GetSTLItemByUid(tmpUid);
										tmpItem.CellIndex++;
									}
								}
							}
						#endregion
						}
						break;
					case "down":
						// Down runs only when the item's bottom row is above the grid's last row.
						// An item already ending on the last row takes the else branch further
						// down.
						if (row + rowSpan - 1 < maxRow)
						{
							// A single-width item looks at the cell directly below its bottom row
							// in its own column.
							if (colSpan == 1)
							{
								// matrix index row + rowSpan - 1 is the 0-based index of the first
								// row below the item.
								Guid nextRowFirstCell = matrix[row + rowSpan - 1, col - 1];
								if (nextRowFirstCell != Guid.Empty)
								{
									#region item2 is narrow
									FormItem item2 = GetSTLItemByUid(nextRowFirstCell);
									// For a narrow neighbour, the two swap. For example, A at rows
									// 1–2 and B at row 3, both in column 1, become B at row 1 and
									// A at rows 2–3.
									if (item2.ColSpan == 1)
									{
										itemToMove.RowIndex = row + item2.RowSpan;
										item2.RowIndex = row;
									}
									else
									{
										#region // Item 2 diff
										// For a wide neighbour, the simple swap is allowed only
										// when the other column is empty beside every row of the
										// item. Index 1 or 0 is the other column's 0-based index.
										bool item2Clear = true;
										// Stops at the first occupied cell in the other column
										// beside the item.
										for (int i = row; i < row + rowSpan; i++)
											if (matrix[i - 1, col == 1 ? 1 : 0] != Guid.Empty)
											{
												item2Clear = false;
												break;
											}
										if (item2Clear)
										{
											itemToMove.RowIndex = row + item2.RowSpan;
											item2.RowIndex = row;
										}
										else
										{
											// Counts free rows in the item's column directly below
											// the wide neighbour, to see whether the item fits
											// there.
											int item2SpanToMove = 0;
											for (int i = item2.RowIndex + item2.RowSpan; i <= maxRow; i++)
											{
												if (matrix[i - 1, itemToMove.CellIndex - 1] == Guid.Empty)
													item2SpanToMove++;
												else
													break;
											}
											// If there is enough free space, the item goes
											// straight below the wide neighbour and no other item
											// moves.
											if (item2SpanToMove >= rowSpan)
											{
												itemToMove.RowIndex = item2.RowIndex + item2.RowSpan;
											}
											else
											{
												// If there is not enough, every item starting below
												// the wide neighbour is pushed down by the shortfall
												// before the item is placed. For example, with A at
												// row 1, column 1, C at row 1, column 2, and a wide
												// W at row 2, A moves to row 3 and C stays beside
												// the spot A left.
												int spanToPlus = rowSpan - item2SpanToMove;
												int startRow = item2.RowIndex + item2.RowSpan;
												for (int i = 0; i < fControl.Items.Count; i++)
													if (fControl.Items[i].RowIndex >= startRow)
														fControl.Items[i].RowIndex = fControl.Items[i].RowIndex + spanToPlus;
												// After this, the following loop pulls up the rows
												// below every original item row whose other column
												// was empty, closing the gaps the item left.
												itemToMove.RowIndex = item2.RowIndex + item2.RowSpan;
											}
											// Move item2 down if required
											for (int i = row + rowSpan - 1; i >= row; i--)
												if (matrix[i - 1, col == 1 ? 1 : 0] == Guid.Empty)
													for (int i2 = 0; i2 < fControl.Items.Count; i2++)
														if (fControl.Items[i2].RowIndex > i)
															fControl.Items[i2].RowIndex--;
										}
										#endregion
									}
									#endregion
								}
								else
								{
									// With nothing below, the item moves down one row.
									itemToMove.RowIndex++;
									// In a grid of exactly two columns, where the other column of
									// the item's old row is empty, every item starting after that
									// row moves up one, including the moved item. For example, A
									// at row 1, column 1 and B at row 2, column 2 end up side by
									// side on row 1.
									if (matrix.GetUpperBound(1) == 1 && matrix[row - 1, col == 1 ? 1 : 0] == Guid.Empty)
										for (int i2 = 0; i2 < fControl.Items.Count; i2++)
											if (fControl.Items[i2].RowIndex > row)
												fControl.Items[i2].RowIndex--;
								}
							}
							else
							{
								#region Colspan=2
								// For a wide item, the search starts at the row below it and
								// extends the range downward until the rows from firstAbsentRow to
								// unitedRow1 form a self-contained block. That block then trades
								// places with the item. If none is found, unitedRow stays at the
								// first row below.
								int firstAbsentRow = row + rowSpan;
								int unitedRow = row + rowSpan;
								// Two columns are guaranteed here, because a ColSpan above 1 makes
								// the matrix at least two wide, and IsFullBlock reads both of
								// them.
								for (int unitedRow1 = unitedRow; unitedRow1 <= maxRow; unitedRow1++)
									if (IsFullBlock(matrix, firstAbsentRow, unitedRow1))
									{
										unitedRow = unitedRow1;
										break;
									}
								// Example: a wide W at row 1 over A and B at row 2 gives a block
								// of just row 2. W moves to row 1 + 2 − 2 + 1 = 2, and A and B
								// move to row 1. Uid strings are compared with ==, which compares
								// their values.
								for (int i2 = 0; i2 < fControl.Items.Count; i2++)
									if (fControl.Items[i2].Uid == itemToMove.Uid)
										fControl.Items[i2].RowIndex = row + unitedRow - firstAbsentRow + 1;
									else if (fControl.Items[i2].RowIndex >= firstAbsentRow && fControl.Items[i2].RowIndex <= unitedRow)
										fControl.Items[i2].RowIndex = row + fControl.Items[i2].RowIndex - firstAbsentRow;
								#endregion
							}
						}
						else
							if (row + rowSpan - 1 == maxRow)
							{
								// An item already ending on the last row moves down one row. The
								// compaction afterwards closes the row this leaves empty if the
								// other column is empty there too.
								itemToMove.RowIndex++;
							}
						break;
					case "up":
						// Up mirrors down. From row 1, the else branch pushes every other item
						// down one row instead.
						if (row > 1)
						{
							if (colSpan == 1)
							{
								// matrix index row - 2 is the 0-based index of the row directly
								// above the item's top.
								Guid prevRowNextCell = matrix[row - 2, col - 1];
								if (prevRowNextCell != Guid.Empty)
								{
									#region item2 is narrow
									FormItem item2 = GetSTLItemByUid(prevRowNextCell);
									// For a narrow neighbour above, the two swap. For example, A
									// at row 3 and B at rows 1–2 in one column become A at row 1
									// and B at rows 2–3.
									if (item2.ColSpan == 1)
									{
										itemToMove.RowIndex = item2.RowIndex;
										item2.RowIndex += rowSpan;
									}
									else
									{
										#region item2 is wide - check spans
										#region // Item 2 diff
										// ttCol is the other column, 1-based. The simple swap
										// needs that column empty beside every row of the item.
										bool item2Clear = true;
										int ttCol = col == 1 ? 2 : 1;
										for (int ttIt = row; ttIt < row + rowSpan; ttIt++)
											if (matrix[ttIt - 1, ttCol - 1] != Guid.Empty)
											{
												item2Clear = false;
												break;
											}

										if (item2Clear)
										{
											itemToMove.RowIndex = item2.RowIndex;
											item2.RowIndex += rowSpan;
										}
										else
										{
											// Counts free rows in the item's column directly above
											// the wide neighbour.
											int item2SpanToMove = 0;
											for (int i = item2.RowIndex - 1; i >= 1; i--)
											{
												if (matrix[i - 1, itemToMove.CellIndex - 1] == Guid.Empty)
													item2SpanToMove++;
												else
													break;
											}
											// The shortfall can be zero or negative when there is
											// room. It is still used as an offset in the
											// gap-closing loop below.
											int spanToPlus = rowSpan - item2SpanToMove;
											// If there is room, the item is placed so that its
											// bottom row sits directly above the wide neighbour.
											if (item2SpanToMove >= rowSpan)
											{
												itemToMove.RowIndex = item2.RowIndex - itemToMove.RowSpan;
											}
											else
											{
												// Otherwise, everything from the wide neighbour's
												// row down, including the neighbour and the item,
												// moves down by the shortfall, and the item then
												// takes the freed rows. For example, with W at row 1
												// and A and B at row 2, W moves to 2, A ends at 1
												// and B at 3.
												int rowAfterWideItem = item2.RowIndex;
												for (int i = 0; i < fControl.Items.Count; i++)
													if (fControl.Items[i].RowIndex >= rowAfterWideItem)
														fControl.Items[i].RowIndex = fControl.Items[i].RowIndex + spanToPlus;
												// item2.RowIndex already includes the shift from the
												// loop above, so the item lands just above the wide
												// neighbour.
												itemToMove.RowIndex = item2.RowIndex - itemToMove.RowSpan;
											}
											// Move item2 up if required
											for (int i = row + rowSpan - 1; i >= row; i--)
												if (matrix[i - 1, col == 1 ? 1 : 0] == Guid.Empty)
													for (int i2 = 0; i2 < fControl.Items.Count; i2++)
														if (fControl.Items[i2].RowIndex > i + spanToPlus)
														{
															fControl.Items[i2].RowIndex = fControl.Items[i2].RowIndex - 1;
														}
										}
										#endregion
										#endregion
									}
									#endregion
								}
								else
								{
									#region item2 is not exist
									// With nothing above, the item moves up one row.
									itemToMove.RowIndex--;
									// In a two-column grid, where the other column is empty in the
									// item's old row, every item starting after that row also
									// moves up one.
									if (matrix.GetUpperBound(1) == 1 && matrix[row - 1, col == 1 ? 1 : 0] == Guid.Empty)
										for (int i2 = 0; i2 < fControl.Items.Count; i2++)
											if (fControl.Items[i2].RowIndex > row)
												fControl.Items[i2].RowIndex--;
									#endregion
								}
							}
							else
							{
								#region colspan = 2
								// For a wide item, the search runs upward from the row above it,
								// looking for the first range from unitedRow1 to the row above
								// that no item crosses. The item takes that range's top row.
								int firstAbsentRow = row - 1;
								int unitedRow = row - 1;
								// If no range qualifies, unitedRow stays at the row directly
								// above, and the swap is with that row alone.
								for (int unitedRow1 = unitedRow; unitedRow1 >= 1; unitedRow1--)
									if (IsFullBlock(matrix, unitedRow1, firstAbsentRow))
									{
										unitedRow = unitedRow1;
										break;
									}
								// Items starting inside the range move down by the wide item's
								// RowSpan to sit below it.
								for (int i2 = 0; i2 < fControl.Items.Count; i2++)
									if (fControl.Items[i2].Uid == itemToMove.Uid)
										fControl.Items[i2].RowIndex = unitedRow;
									else if (fControl.Items[i2].RowIndex >= unitedRow && fControl.Items[i2].RowIndex <= firstAbsentRow)
										fControl.Items[i2].RowIndex = fControl.Items[i2].RowIndex + itemToMove.RowSpan;
								#endregion
							}
						}
						else
						{
							// From row 1, every other item moves down one row, leaving the moved
							// item alone on the first row.
							if (row == 1)
							{
								// Uid strings are compared with != on their values, so only the
								// moving item stays in place.
								for (int i = 0; i < fControl.Items.Count; i++)
									if (fControl.Items[i].Uid != itemToMove.Uid)
										fControl.Items[i].RowIndex++;
							}
						}
						break;
				}
				// Compaction runs after every direction, closing any row a move emptied. This can
				// undo the move when the item ends up alone in a single-column grid.
				RemoveEmptyStringsFromSmartTableLayout(itemSection);
			}
		}

		/// <summary>
		/// Returns the row just below the lowest filled cell of 1-based column col, or 1 if the
		/// column is empty. For example, with column 2 filled in rows 1–2 and maxRow 4, the result
		/// is 3.
		/// </summary>
		private static int MaxMatrixRow(Guid[,] matrix, int col, int maxRow)
		{
			int i = maxRow + 1;
			for (int row = maxRow; row > 0; row--)
			{
				if (matrix[row - 1, col - 1] != Guid.Empty)
				{
					i = row + 1;
					break;
				}
				else
					if (row == 1)
						i = row;
			}
			return i;
		}

		/// <summary>
		/// True when no item crosses the top edge above row1 or the bottom edge below row2 in
		/// either of the first two columns. Two empty cells also compare equal, so an empty cell
		/// next to another empty cell across an edge fails the test.
		/// </summary>
		private static bool IsFullBlock(Guid[,] matrix, int row1, int row2)
		{
			bool res = true;
			// The top edge is checked only when there is a row above row1.
			if (row1 > 1)
			{
				if (matrix[row1 - 1, 0] == matrix[row1 - 2, 0] || matrix[row1 - 1, 1] == matrix[row1 - 2, 1])
					res = false;
			}
			// GetUpperBound(0) + 1 is the number of grid rows, so the bottom edge is checked only
			// when a row exists below row2.
			if (row2 < matrix.GetUpperBound(0) + 1)
			{
				if (matrix[row2 - 1, 0] == matrix[row2, 0] || matrix[row2 - 1, 1] == matrix[row2, 1])
					res = false;
			}

			return res;
		}

		#endregion

		#region Primitives
		/// <summary>
		/// Adds a field item to the first SmartTableLayout section found. If there is none, it
		/// creates a section, plus a first row and cell if needed, in the first cell of the first
		/// row.
		/// </summary>
		private void AddMetaPrimitive(string fieldName)
		{
			FormSection secSTL = null;
			foreach (FormRow fRow in FDocument.FormTable.Rows)
				foreach (FormCell fCell in fRow.Cells)
					foreach (FormSection tmpSec in fCell.Sections)
						if (secSTL == null && tmpSec.Control != null && tmpSec.Control.Type.Equals(SmartTableLayoutType))
							secSTL = tmpSec;
			// secSTL is only non-null here for a SmartTableLayout section, so the control check
			// below matters only for the newly created section.
			if (secSTL == null)
			{
				secSTL = new FormSection(Guid.NewGuid().ToString("N"), 0, false, 1);
                secSTL.Labels.Add(new FormLabel(FormController.DefaultLabelValue));
                // Only the first row is checked for cells. Other rows are not touched.
                if (FDocument.FormTable.Rows.Count == 0)
                    FDocument.FormTable.Rows.Add(new FormRow());
                if (FDocument.FormTable.Rows[0].Cells.Count == 0)
                    FDocument.FormTable.Rows[0].Cells.Add(new FormCell());
				FDocument.FormTable.Rows[0].Cells[0].Sections.Add(secSTL);
			}
			// A new section gets a full-width, one-column grid: "*" gives one column definition.
			if (secSTL.Control == null)
			{
				FormControl fControl = new FormControl(SmartTableLayoutType);
				fControl.Width = System.Web.UI.WebControls.Unit.Percentage(100).ToString();
				fControl.Uid = Guid.NewGuid().ToString("N");
				secSTL.Control = fControl;
				fControl.CellPadding = 5;
				fControl.Columns = "*";
			}
            // Multi-value enums and fields whose meta type is "LongText" or "Html" get 2 in the
            // rowSpan position, so they take two rows of one column.
            int colspan = 1;
            Mediachase.BusinessFoundation.Data.Meta.Management.MetaField mf = MetaDataWrapper.GetMetaFieldByName(FDocument.MetaClassName, fieldName);
            if (mf.IsMultivalueEnum || mf.GetMetaType().Name == "LongText" || mf.GetMetaType().Name == "Html")
            {
                colspan = 2;
            }
            // The row and cell given here are overwritten by AddFormItem, which places the item in
            // column 1 of a new row below everything else.
            FormItem fItem = CreateFormItemPrimitive(1, 1, colspan, 1, true, FormController.DefaultLabelValue, System.Web.UI.WebControls.Unit.Pixel(120), 0, mf.Name, mf.ReadOnly);
            AddFormItem(fItem, secSTL);
		}
		/// <summary>
		/// Loads the document, or creates it for the five standard form types, adds the field and
		/// saves. Any other form name relies on a stored document existing.
		/// </summary>
		public static void AddMetaPrimitive(string metaClassName, string formName, string fieldName)
		{
			FormDocument fDocument = FormController.LoadFormDocument(metaClassName, formName);
			FormController fController = new FormController(fDocument);
			fController.AddMetaPrimitive(fieldName);
			// Save is called on the local document.
			fDocument.Save();
		}
		#endregion

		#region Static
		/// <summary>
		/// Builds a detached section carrying a new SmartTableLayout control. The section and
		/// control get fresh Guids in "N" form, and the label is tagged with the current UI culture
		/// name.
		/// </summary>
		public static FormSection CreateSectionSTL(
			BorderType borderType,
			bool showTitle,
			string title,
			Unit width,
			string columns,
			int cellPadding)
		{
			FormSection fSection = new FormSection();
			fSection.BorderType = (int)borderType;
			fSection.ShowLabel = showTitle;
			fSection.Uid = Guid.NewGuid().ToString("N");
			fSection.Labels.Add(new FormLabel(title, Thread.CurrentThread.CurrentUICulture.Name));
			FormControl fControl = new FormControl(SmartTableLayoutType);
			fControl.Width = width.ToString();
			fControl.Uid = Guid.NewGuid().ToString("N");
			fControl.Columns = columns;
			fControl.CellPadding = cellPadding;
			fSection.Control = fControl;
			return fSection;
		}
		/// <summary>
		/// Same as CreateSectionSTL, but the control has the given type and carries the property
		/// string as its data. No grid columns are set.
		/// </summary>
		public static FormSection CreateSectionCustom(
			BorderType borderType,
			bool showTitle,
			string title,
			string controlType,
			string controlProperty)
		{
			FormSection fSection = new FormSection();
			fSection.BorderType = (int)borderType;
			fSection.ShowLabel = showTitle;
			fSection.Uid = Guid.NewGuid().ToString("N");
			fSection.Labels.Add(new FormLabel(title, Thread.CurrentThread.CurrentUICulture.Name));
			FormControl fControl = new FormControl(controlType);
			fControl.Uid = Guid.NewGuid().ToString("N");
			FormControlProperty fProperty = new FormControlProperty();
			fProperty.Data = controlProperty;
			fControl.Property = fProperty;
			fSection.Control = fControl;
			return fSection;
		}

		/// <summary>
		/// Returns the highest ItemIndex in the cell, or -1 when the cell has no sections.
		/// </summary>
		private static int GetMaxSectionIndex(FormCell cell)
		{
			int result = -1;
			foreach (FormSection tmpSec in cell.Sections)
			if (tmpSec.ItemIndex > result)
				result = tmpSec.ItemIndex;
			return result;
		}
		/// <summary>
		/// Builds a detached item holding a MetaPrimitive control whose Source is the field name,
		/// or an "aggregationField.childField" path as built by AutoCreateAggregation. Item and
		/// control each get a fresh "N"-form Guid.
		/// </summary>
		public static FormItem CreateFormItemPrimitive(
			int rowIndex,
			int cellIndex,
			int rowSpan,
			int colSpan,
			bool showTitle,
			string title,
			Unit labelWidth,
			short tabIndex,
			string sourceName,
			bool readOnly)
		{
			FormItem fItem = new FormItem();
			fItem.RowIndex = rowIndex;
			fItem.CellIndex = cellIndex;
			fItem.RowSpan = rowSpan;
			fItem.ColSpan = colSpan;
			fItem.ShowLabel = showTitle;
			fItem.Uid = Guid.NewGuid().ToString("N");
			fItem.Labels.Add(new FormLabel(title, Thread.CurrentThread.CurrentUICulture.Name));
			fItem.LabelWidth = labelWidth.ToString();
			fItem.TabIndex = tabIndex;
			// labelWidth is stored as its Unit string, for example "120px" for Unit.Pixel(120).
			FormControl fControl = new FormControl(MetaPrimitiveControlType);
			fControl.Source = sourceName;
			fControl.ReadOnly = readOnly;
			fControl.Uid = Guid.NewGuid().ToString("N");
			fItem.Control = fControl;
			return fItem;
		}
		public static FormItem CreateFormItemCustom(
			int rowIndex,
			int cellIndex,
			int rowSpan,
			int colSpan,
			bool showTitle,
			string title,
			Unit labelWidth,
			short tabIndex,
			string controlType,
			string controlProperty)
		{
			FormItem fItem = new FormItem();
			fItem.RowIndex = rowIndex;
			fItem.CellIndex = cellIndex;
			fItem.RowSpan = rowSpan;
			fItem.ColSpan = colSpan;
			fItem.ShowLabel = showTitle;
			fItem.Uid = Guid.NewGuid().ToString("N");
			fItem.Labels.Add(new FormLabel(title, Thread.CurrentThread.CurrentUICulture.Name));
			fItem.LabelWidth = labelWidth.ToString();
			fItem.TabIndex = tabIndex;
			FormControl fControl = new FormControl(controlType);
			FormControlProperty fProperty = new FormControlProperty();
			fProperty.Data = controlProperty;
			fControl.Property = fProperty;
			fControl.Uid = Guid.NewGuid().ToString("N");
			fItem.Control = fControl;
			return fItem;
		}
		/// <summary>
		/// Uses the form name as the UI type, two columns "50%;*", full width and padding 5.
		/// </summary>
		public static FormDocument CreateFormDocument(string metaClassName, string formName)
		{
            return CreateFormDocument(metaClassName, formName, formName, "50%;*", Unit.Percentage(100), 5);
		}

        public static FormDocument CreateFormDocument(string metaClassName, string formName, string metaUITypeId)
        {
            return CreateFormDocument(metaClassName, formName, metaUITypeId, "50%;*", Unit.Percentage(100), 5);
        }

		public static FormDocument CreateFormDocument(string metaClassName, string formName, string columns, Unit width, int cellPadding)
		{
            return CreateFormDocument(metaClassName, formName, formName, columns, width, cellPadding);
		}
        /// <summary>
        /// Builds a three-row table: a header cell spanning all columns named "cell_11", one cell
        /// per column in the middle row, and a footer cell named "cell_31". Only the standard form
        /// types get content.
        /// </summary>
        public static FormDocument CreateFormDocument(string metaClassName, string formName, string metaUITypeId, string columns, Unit width, int cellPadding)
        {
            FormDocument fDocument = new FormDocument();
            fDocument.MetaClassName = metaClassName;
            fDocument.Name = formName;
            fDocument.MetaUITypeId = metaUITypeId;
            FormTable fTable = new FormTable();
            fTable.Columns = columns;
            fTable.Width = width.ToString();
            fTable.CellPadding = cellPadding;
            // The column count is the number of non-empty ";"-separated parts. "50%;*" gives 2, so
            // the middle row has cells "cell_21" and "cell_22".
            int columnsCount = columns.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).Length;

            FormRow headerFRow = new FormRow();
            FormCell headerFCell = new FormCell();
            headerFCell.ColSpan = columnsCount;
            headerFCell.Name = "cell_11";
            headerFRow.Cells.Add(headerFCell);
            fTable.Rows.Add(headerFRow);

            FormRow elementsFRow = new FormRow();
            for (int i = 0; i < columnsCount; i++)
            {
                FormCell elementsFCell = new FormCell();
                elementsFCell.ColSpan = 1;
                elementsFCell.Name = "cell_2" + (i + 1).ToString();
                elementsFRow.Cells.Add(elementsFCell);
            }
            fTable.Rows.Add(elementsFRow);

            FormRow footerFRow = new FormRow();
            FormCell footerFCell = new FormCell();
            footerFCell.ColSpan = columnsCount;
            footerFCell.Name = "cell_31";
            footerFRow.Cells.Add(footerFCell);
            fTable.Rows.Add(footerFRow);

            // Custom and unknown UI types match no case and keep the empty three-row table.
            switch (metaUITypeId)
            {
                case BaseFormType:
                case CreateFormType:
                case GeneralViewHistoryFormType:
                case GeneralViewFormType:
                case ShortViewFormType:
                case PublicEditFormType:
                    MetaClass mc = MetaDataWrapper.GetMetaClassByName(metaClassName);
                    int count = 0;
                    // count is incremented before each section is created, so this header section
                    // gets 1 and each aggregation section after it gets the next number in that
                    // constructor argument.
                    FormSection sec11 = new FormSection(Guid.NewGuid().ToString("N"), 1, true, ++count);
                    // Short view sections show no label and have BorderType 0.
                    if (metaUITypeId == ShortViewFormType)
                    {
                        sec11.ShowLabel = false;
                        sec11.BorderType = 0;
                    }
                    if (mc != null)
                        sec11.Labels.Add(new FormLabel(mc.FriendlyName, Thread.CurrentThread.CurrentUICulture.Name));
                    else
                        sec11.Labels.Add(new FormLabel("Section 1", Thread.CurrentThread.CurrentUICulture.Name));
                    headerFCell.Sections.Add(sec11);

                    FormControl sLayout = new FormControl(SmartTableLayoutType);
                    sLayout.Width = Unit.Percentage(100).ToString();
                    sLayout.Uid = Guid.NewGuid().ToString("N");
                    sec11.Control = sLayout;
                    sLayout.CellPadding = 5;
                    sLayout.Columns = "*";

                    // rowIndex runs on through the fields of both the class and its card owner, so
                    // the owner's fields are listed below the class's own fields without overlap.
                    int rowIndex = 1;
                    List<FormItem> newFields = new List<FormItem>();
                    if (mc != null)
                    {
                        // Short views get only fields, with no aggregation sections.
                        AutoCreateFields(metaUITypeId, mc, ref rowIndex, newFields);
                        if (metaUITypeId != ShortViewFormType)
                            AutoCreateAggregation(metaUITypeId, headerFCell, mc, ref count);
                        //If metaloass is placed to cards
                        if (mc.IsCard)
                        {
                            // For a card class, the owner's fields and aggregations are added too,
                            // into the same grid and header cell.
                            mc = mc.CardOwner;
                            if (mc != null && mc.Fields != null)
                            {
                                AutoCreateFields(metaUITypeId, mc, ref rowIndex, newFields);
                                if (metaUITypeId != ShortViewFormType)
                                    AutoCreateAggregation(metaUITypeId, headerFCell, mc, ref count);
                            }
                        }
                    }
                    else
                    {
                        // When the meta class lookup returns null, a single placeholder custom
                        // item stands in for the fields.
                        FormItem item = CreateFormItemCustom(1, 1, 1, 1, true, "Item 1", Unit.Pixel(120), 0, CustomControlType, string.Empty);
                        newFields.Add(item);
                    }
                    // Items go in all at once after both field passes have set their rows.
                    sLayout.Items.AddRange(newFields);
                    break;
            }

            // The table is attached only after it has been fully built.
            fDocument.FormTable = fTable;

            return fDocument;
        }

		/// <summary>
		/// For each aggregation field, adds a section to the header cell whose one-column grid
		/// lists the aggregated class's fields. Each item's source is
		/// "aggregationField.childField".
		/// </summary>
		private static void AutoCreateAggregation(string metaUITypeId, FormCell cell11, MetaClass mc, ref int count)
		{
			foreach (MetaField mf in mc.Fields)
				if (mf.IsAggregation)
				{
					// The child class is named by the field's "MetaClassName" attribute.
					MetaClass childMC = MetaDataWrapper.GetMetaClassByName(mf.Attributes["MetaClassName"].ToString());
					FormSection sec12 = new FormSection(Guid.NewGuid().ToString("N"), 1, true, ++count);
					sec12.Labels.Add(new FormLabel(mf.FriendlyName, Thread.CurrentThread.CurrentUICulture.Name));
					cell11.Sections.Add(sec12);

					FormControl chSTL = new FormControl(SmartTableLayoutType);
					chSTL.Width = Unit.Percentage(100).ToString();
					chSTL.Uid = Guid.NewGuid().ToString("N");
					sec12.Control = chSTL;
					chSTL.CellPadding = 5;
					chSTL.Columns = "*";

					int chRowIndex = 1;
					List<FormItem> chNewFields = new List<FormItem>();
					foreach (MetaField chMf in childMC.Fields)
					{
                        // In short views only the title field gets past this test, because the
                        // empty block skips every other field. Aggregations, links, back
                        // references, referenced fields, multi-reference fields and names starting
                        // with "mc_" are skipped in every form type.
                        if (metaUITypeId == ShortViewFormType && chMf.Name != childMC.TitleFieldName)
                        { }
                        else if (chMf.IsAggregation ||
                            chMf.IsLink ||
                            chMf.IsBackReference ||
                            chMf.IsReferencedField ||
                            MultiReferenceType.IsMultiReferenceField(chMf))
                        {
                            continue;
                        }
						else if (chMf.Name.StartsWith("mc_"))
						{
							continue;
						}
						else
						{
                            int colspan = 1;
                            if (chMf.IsMultivalueEnum || chMf.GetMetaType().Name == "LongText" || chMf.GetMetaType().Name == "Html")
                            {
                                colspan = 2;
                            }
                            // As in AddMetaPrimitive, the two-unit size goes into the rowSpan
                            // position, giving tall items one column wide.
                            FormItem newItem = CreateFormItemPrimitive(chRowIndex, 1, colspan, 1, true, FormController.DefaultLabelValue, Unit.Pixel(120), 0, mf.Name + "." + chMf.Name, chMf.ReadOnly);
							chNewFields.Add(newItem);
							// Advancing by the item's row span keeps items from overlapping. For
							// example, a text field at row 1, then a LongText field at rows 2–3,
							// then the next field at row 4.
							chRowIndex += colspan;
						}
					}
					chSTL.Items.AddRange(chNewFields);
				}
		}

		/// <summary>
		/// Appends one item per eligible field of the class to newFields, using and advancing the
		/// caller's rowIndex so a second call continues below the first.
		/// </summary>
		private static void AutoCreateFields(string metaUITypeId, MetaClass mc, ref int rowIndex, List<FormItem> newFields)
		{
			foreach (MetaField mf in mc.Fields)
			{
                // Short views keep only the class's title field. The empty block lets every other
                // field fall through without adding anything.
                if (metaUITypeId == ShortViewFormType && mf.Name != mc.TitleFieldName)
                { }
                else if (
					mf.IsAggregation ||
					mf.IsLink ||
					mf.IsBackReference ||
					mf.IsReferencedField ||
					MultiReferenceType.IsMultiReferenceField(mf))
				{
					continue;
				}
				else if (mf.Name.StartsWith("mc_"))
				{
					continue;
				}
				else
				{
					// Multi-value enums and "LongText" or "Html" fields take two rows.
					int colspan = 1;
					if (mf.IsMultivalueEnum || mf.GetMetaType().Name == "LongText" || mf.GetMetaType().Name == "Html")
					{
						colspan = 2;
					}
					// Items are all placed in column 1, stacked one below another.
					FormItem newItem = CreateFormItemPrimitive(rowIndex, 1, colspan, 1, true, FormController.DefaultLabelValue, Unit.Pixel(120), 0, mf.Name, mf.ReadOnly);
					newFields.Add(newItem);
					// rowIndex moves past the rows this item covers.
					rowIndex = rowIndex + colspan;
				}
                
			}
		}
		#endregion

        /// <summary>
        /// Gets the control path.
        /// </summary>
        /// <param name="formType">Type of the form.</param>
        /// <param name="metaClassName">Name of the meta class.</param>
        /// <param name="mfName">Name of the mf.</param>
        /// <returns></returns>
		public static string GetControlPath(string formType, string metaClassName, string mfName)
		{
			return GetControlPath(formType, metaClassName, mfName, "");
		}

		/// <summary>
		/// Returns an empty string when the field cannot be found or when the resolver gives no
		/// path.
		/// </summary>
		public static string GetControlPath(string formType, string metaClassName, string mfName, string placeName)
		{
			// Dotted names such as "agg.field" are resolved to the aggregated field before the
			// lookup.
			MetaField mf = GetMetaField(metaClassName, mfName);
			if (mf == null) return "";
			string bf_MetaTypeName = CHelper.GetMetaTypeName(mf);

			// The resolver is keyed by the meta type name from CHelper together with the form
			// type, class, field and place.
			ResolvedPath path = ControlPathResolver.Current.Resolve(bf_MetaTypeName, formType, metaClassName, mfName, placeName);
			return (path != null) ? path.Path : "";
		}

        /// <summary>
        /// Gets the most suitable MetaField according to FormController Rules
        /// Mostly its Form Primitive should contain Native MetaField within ItemConfig, but some times 
        /// Form Primitive contains path to aggregated MetaField (for exa. Primitive with Source Tasks.PercentComplete is located 
        /// inside Task MetaClass).
        /// </summary>
        /// <param name="metaClassName">Name of the meta class.</param>
        /// <param name="mfName">Name of the mf.</param>
        /// <returns></returns>
        public static MetaField GetMetaField(string metaClassName, string mfName)
        {
            // take first name of MetaField
            string mfThisName = mfName;

            // take second part of MetaFied System Name (if possible)
            string mfDisplayableName = string.Empty;

            MetaField mfResult = null;
            // Lookups below use this class without a null check, so an unknown class name throws
            // on its Fields.
            MetaClass mcParentForm = MetaDataWrapper.GetMetaClassByName(metaClassName);
            MetaField mfDisplayable = null;

            // if Source Form Primitive displays field of aggregated class
            MetaClass mcDisplayableClass = null;

            // For "a.b", field "a" is found first. If it is an aggregation, field "b" of the class
            // it aggregates is returned. Otherwise "a" itself is returned. Parts after the second
            // are ignored.
            if (mfThisName.Contains("."))
            {
                // Empty parts are dropped, so "a..b" still splits into "a" and "b". A name such as
                // "a." leaves one part, and psnames[1] then throws.
                string[] psnames = mfName.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);

                mfThisName = psnames[0];
                mfDisplayableName = psnames[1];

                // Search order: the class itself, then its card owner, then the first of its cards
                // that has the field.
                if (mcParentForm.Fields.Contains(mfThisName))
                    mfResult = MetaDataWrapper.GetMetaFieldByName(mcParentForm, mfThisName);
                else if (mcParentForm.CardOwner != null && mcParentForm.CardOwner.Fields.Contains(mfThisName))
                    mfResult = MetaDataWrapper.GetMetaFieldByName(mcParentForm.CardOwner, mfThisName);
                else
                    foreach (MetaClass mc in mcParentForm.GetCards())
                        if (mc.Fields.Contains(mfThisName))
                        {
                            mfResult = MetaDataWrapper.GetMetaFieldByName(mc, mfThisName);
                            break;
                        }

                // The aggregated class is named by the field's "MetaClassName" attribute.
                if (mfResult != null && mfResult.IsAggregation)
                {
                    string mcName = mfResult.Attributes["MetaClassName"].ToString();
                    mcDisplayableClass = MetaDataWrapper.GetMetaClassByName(mcName);
                    mfDisplayable = MetaDataWrapper.GetMetaFieldByName(mcDisplayableClass, mfDisplayableName);
                }
            }
            else
            {
                // An undotted name is searched in the same order: the class, then its card owner,
                // then its cards.
                if (mcParentForm.Fields.Contains(mfThisName))
                    mfResult = MetaDataWrapper.GetMetaFieldByName(mcParentForm, mfThisName);
                else if (mcParentForm.CardOwner != null && mcParentForm.CardOwner.Fields.Contains(mfThisName))
                    mfResult = MetaDataWrapper.GetMetaFieldByName(mcParentForm.CardOwner, mfThisName);
                else
                    foreach (MetaClass mc in mcParentForm.GetCards())
                        if (mc.Fields.Contains(mfThisName))
                        {
                            mfResult = MetaDataWrapper.GetMetaFieldByName(mc, mfThisName);
                            break;
                        }
            }

            // Falls back to the first-part field when the second part is not found in the
            // aggregated class.
            return (mfDisplayable == null) ? mfResult : mfDisplayable;
        }

		#region Management
		/// <summary>
		/// Loads FormDocuments from first source where it is. If no files then adds default document.
		/// </summary>
		public static FormDocument LoadFormDocument(string metaClassName, string formName)
		{
			// For the five standard form types, a missing document is built, saved and loaded
			// again, so the returned instance is the stored one. Other names return whatever Load
			// gives, possibly null.
			FormDocument fDocument = FormDocument.Load(metaClassName, formName);
			// PublicEdit and custom form names are not in this list and are never auto-created.
			if (fDocument == null && (
                    formName == CreateFormType
                    || formName == BaseFormType
                    || formName == GeneralViewFormType
                    || formName == GeneralViewHistoryFormType
                    || formName == ShortViewFormType))
			{
				// The document is created with default columns "50%;*", width 100% and padding 5.
				fDocument = CreateFormDocument(metaClassName, formName);
				fDocument.Save();
				// Reloading after Save returns the document as Load provides it, not the instance
				// just built.
				fDocument = FormDocument.Load(metaClassName, formName);
			}
			return fDocument;
		}

		/// <summary>
		/// Rebuilds the document with its stored UI type. Only a document that has an Id is
		/// deleted.
		/// </summary>
		public static FormDocument ReCreateFormDocument(string metaClassName, string formName)
		{
            string metaUITypeId = formName;
			// metaUITypeId falls back to the form name when nothing is stored.
			FormDocument fDocument = FormDocument.Load(metaClassName, formName);
            if (fDocument != null)
            {
                metaUITypeId = fDocument.MetaUITypeId;
                // A document without an Id is not deleted, and is returned as loaded.
                if (fDocument.Id.HasValue)
                {
                    fDocument.Delete();
                    // If Load still finds a document after the delete, that document is returned
                    // instead of a freshly built one.
                    fDocument = FormDocument.Load(metaClassName, formName);
                }
            }
			// A fresh document is built only when no document is found at this point.
			if (fDocument == null)
			{
                fDocument = CreateFormDocument(metaClassName, formName, metaUITypeId);
				fDocument.Save();
				fDocument = FormDocument.Load(metaClassName, formName);
			}
			return fDocument;
		}
		/// <summary>
		/// Like the two-argument ReCreateFormDocument, but the caller fixes the UI type, columns
		/// and padding.
		/// </summary>
		public static FormDocument ReCreateFormDocument(string metaClassName, string formName, string metaUITypeId, string columns, int cellpadding)
		{
			FormDocument fDocument = FormDocument.Load(metaClassName, formName);
			if (fDocument != null)
			{
				if (fDocument.Id.HasValue)
				{
                    fDocument.Delete();
                    fDocument = FormDocument.Load(metaClassName, formName);
				}
				else
				{
					// A document without an Id is kept only if its columns and padding match the
					// request. For example, a stored "50%;*" with padding 5 is replaced when "*"
					// is requested.
					if(columns != fDocument.FormTable.Columns || cellpadding != fDocument.FormTable.CellPadding)
						fDocument = null;
				}
			}
			if (fDocument == null)
			{
                fDocument = CreateFormDocument(metaClassName, formName, metaUITypeId, columns, Unit.Percentage(100), cellpadding);
				fDocument.Save();
				fDocument = FormDocument.Load(metaClassName, formName);
			}
			return fDocument;
		}
		#endregion

		#region label/native label methods
		/// <summary>
		/// Returns the title of the last label whose code matches the current UI culture name,
		/// ignoring case.
		/// </summary>
		public static string GetCurrentCultureLabel(FormItem formItem)
		{
			string result = string.Empty;
			// The loop does not stop, so with two labels for one culture the later one wins.
			foreach (FormLabel flabel in formItem.Labels)
			{
                if (flabel.Code.Equals(Thread.CurrentThread.CurrentUICulture.Name, StringComparison.OrdinalIgnoreCase))
                    result = flabel.Title;
			}
			// If there is no match or the title is empty, the last non-empty title of any culture
			// is used. For example, labels en "Name" and de "" under culture de return "Name".
			// With no usable title the result is an empty string.
			if (String.IsNullOrEmpty(result))
			{
				foreach (FormLabel flabel in formItem.Labels)
				{
					if (!String.IsNullOrEmpty(flabel.Title))
						result = flabel.Title;
				}
			}
			return result;
		}
		#endregion

		#region Initialize Overvides

		/// <summary>
		/// Static flag, so the handlers are attached at most once per application domain.
		/// </summary>
		private static bool isInit = false;
		/// <summary>
		/// Synchronized on a static method locks on the type, so concurrent first calls cannot both
		/// pass the check and subscribe twice.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public static void Init()
		{
			// Later calls return here and do not attach a second set of handlers.
			if (isInit)
				return;

			// From here on, deleting a meta field or meta class also clears or deletes the form
			// documents stored for that class.
			Mediachase.BusinessFoundation.Data.Meta.Management.MetaClassManager.MetaFieldDeleting += new EventHandler<MetaFieldEventArgs>(MetaClassManager_MetaFieldDeleting);
			Mediachase.BusinessFoundation.Data.Meta.Management.MetaClassManager.MetaClassDeleting += new EventHandler<MetaClassEventArgs>(MetaClassManager_MetaClassDeleting);

			isInit = true;
        
		}
		
		/// <summary>
		/// Deletes every stored form document of the class being deleted.
		/// </summary>
		private static void MetaClassManager_MetaClassDeleting(object sender, MetaClassEventArgs e)
		{
			FormDocument[] fDocList = FormDocument.GetFormDocuments(e.MetaClass.Name);

			foreach (FormDocument fDoc in fDocList)
				fDoc.Delete();
		}

		/// <summary>
		/// Removes, from every stored document of the class, each MetaPrimitive item bound to the
		/// deleted field, then saves the documents that changed.
		/// </summary>
		private static void MetaClassManager_MetaFieldDeleting(object sender, MetaFieldEventArgs e)
		{
			FormDocument[] fDocList = FormDocument.GetFormDocuments(e.MetaClass.Name);

			foreach (FormDocument fDoc in fDocList)
			{
				// Items are collected first and removed afterwards, because removing inside the
				// foreach over Items would change the collection being enumerated.
				List<FormItem> itemsToDelete = new List<FormItem>();
				foreach (FormRow fRow in fDoc.FormTable.Rows)
				{
					foreach (FormCell fCell in fRow.Cells)
					{
						foreach (FormSection fSection in fCell.Sections)
						{
							if (fSection.Control != null && fSection.Control.Type.Equals(SmartTableLayoutType))
							{
								foreach (FormItem fItem in fSection.Control.Items)
								{
									if (fItem.Control != null && fItem.Control.Type.Equals(MetaPrimitiveControlType))
									{
										// The source must equal the field name exactly, so dotted
										// "aggregation.field" sources do not match.
										if (fItem.Control.Source.Equals(e.MetaField.Name))
											itemsToDelete.Add(fItem);
									}
								}
							}
						}
					}
				}

				// Only documents that actually lost items are saved. Each removal also closes any
				// grid row it leaves empty.
				if (itemsToDelete.Count > 0)
				{
					FormController fController = new FormController(fDoc);
					foreach (FormItem fItem in itemsToDelete)
					{
						fController.RemoveFormItem(fItem);
					}
					fDoc.Save();
				}
			}
		}

		#endregion
	}
}
