using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// The table layout of form sections: a table whose rows are given as column spans
	/// ("1;1", "2"), with the sections of each cell stacked in item order, each in a
	/// <see cref="TableLayoutItem"/>. Bound to <see cref="TableLayoutDataItem"/>s.
	/// </summary>
	public class TableLayout : CompositeDataBoundControl
	{
		private const string _itemAttributeUidName = "mc_tableitem_uid";
		private const string _itemAttributeClassName = "mc_tableitem_class";
		private const string _itemAttributeNonSelectableName = "mc_tableitem_noneselect";

		private ITemplate _itemTemplate;
		private TableStyle _tableLayoutStyle = new TableStyle();

		public event ItemCreatedEventHandler ItemCreated;

		public delegate void ItemCreatedEventHandler(TableLayoutItemEventArgs e);

		protected virtual void OnItemCreated(TableLayoutItemEventArgs e)
		{
			if (ItemCreated != null)
				ItemCreated(e);
		}

		[PersistenceMode(PersistenceMode.InnerProperty), Browsable(false), DefaultValue(null), TemplateContainer(typeof(TableLayoutItem))]
		public ITemplate ItemTemplate
		{
			get { return _itemTemplate; }
			set { _itemTemplate = value; }
		}

		/// <summary>
		/// Gets or sets the client id of the table, for the layout extender.
		/// </summary>
		public string TableContainer
		{
			get { return ViewState[ID + "_TableContainer"] != null ? ViewState[ID + "_TableContainer"].ToString() : string.Empty; }
			set { ViewState[ID + "_TableContainer"] = value; }
		}

		public int TableLayoutCellPadding { get; set; }

		public TableLayoutModeType TableLayoutMode { get; set; }

		public TableStyle TableLayoutStyle
		{
			get { return _tableLayoutStyle; }
			set { _tableLayoutStyle = value; }
		}

		/// <summary>
		/// Gets or sets the CSS class of the cells in designer mode.
		/// </summary>
		public string DesignCellCssClass
		{
			get { return ViewState[ID + "_DesignCellCssClass"] != null ? ViewState[ID + "_DesignCellCssClass"].ToString() : string.Empty; }
			set { ViewState[ID + "_DesignCellCssClass"] = value; }
		}

		/// <summary>
		/// Gets or sets the CSS class of the sections in designer mode.
		/// </summary>
		public string DesignItemCssClass
		{
			get { return ViewState[ID + "_DesignItemCssClass"] != null ? ViewState[ID + "_DesignItemCssClass"].ToString() : string.Empty; }
			set { ViewState[ID + "_DesignItemCssClass"] = value; }
		}

		/// <summary>
		/// Gets or sets the column widths (an empty unit leaves the width to the browser).
		/// </summary>
		public List<Unit> TableLayoutColumns
		{
			get { return ViewState[ID + "_Columns"] as List<Unit> ?? new List<Unit>(); }
			set { ViewState[ID + "_Columns"] = value; }
		}

		/// <summary>
		/// Gets or sets the rows, each the ';'-separated column spans of its cells.
		/// </summary>
		public List<string> TableLayoutRows
		{
			get { return ViewState[ID + "_Rows"] as List<string> ?? new List<string>(); }
			set { ViewState[ID + "_Rows"] = value; }
		}

		protected override int CreateChildControls(IEnumerable dataSource, bool dataBinding)
		{
			Controls.Clear();
			// The source is kept in view state so the sections are rebuilt on postback.
			if (dataBinding)
				ViewState[ID + "_source"] = dataSource;
			else
				dataSource = (IEnumerable)ViewState[ID + "_source"];

			if (dataSource == null)
				return 0;

			Table table = new Table();
			table.ID = ID + "_Container";
			table.Attributes.Add(_itemAttributeNonSelectableName, "1");
			Controls.Add(table);
			TableContainer = ClientID;
			table.ApplyStyle(TableLayoutStyle);

			List<Unit> columns = TableLayoutColumns;
			List<string> rows = TableLayoutRows;
			TableCell[,] cells = new TableCell[rows.Count, Math.Max(columns.Count, 1)];
			for (int i = 0; i < rows.Count; i++)
			{
				TableRow row = new TableRow();
				int column = 0;
				string[] spans = rows[i].Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
				for (int j = 0; j < spans.Length; j++)
				{
					TableCell cell = new TableCell();
					cell.VerticalAlign = VerticalAlign.Top;
					int colSpan = int.Parse(spans[j]);
					if (colSpan > 1)
						cell.ColumnSpan = colSpan;
					if (colSpan == 1 && column < columns.Count && !columns[column].IsEmpty)
						cell.Width = columns[column];
					if (TableLayoutCellPadding > 0)
						cell.Style.Add("padding", string.Format("{0}px", TableLayoutCellPadding));
					if (TableLayoutMode == TableLayoutModeType.Designer && !string.IsNullOrEmpty(DesignCellCssClass))
						cell.CssClass = DesignCellCssClass;
					if (j < cells.GetLength(1))
						cells[i, j] = cell;
					row.Cells.Add(cell);
					column += colSpan;
				}
				table.Rows.Add(row);
			}

			// Sections go into their cell in item order.
			List<TableLayoutDataItem> items = new List<TableLayoutDataItem>();
			foreach (object item in dataSource)
				items.Add((TableLayoutDataItem)item);
			items.Sort(delegate(TableLayoutDataItem x, TableLayoutDataItem y) { return x.ItemIndex.CompareTo(y.ItemIndex); });

			int itemCounter = 0;
			foreach (TableLayoutDataItem dataItem in items)
			{
				int i = dataItem.RowIndex - 1;
				int j = dataItem.CellIndex - 1;
				if (i < 0 || j < 0 || i >= cells.GetLength(0) || j >= cells.GetLength(1) || cells[i, j] == null)
					continue;

				Panel container = new Panel();
				container.ID = string.Format("{0}_{1}", table.ID, dataItem.Uid.ToString("N"));
				container.Attributes.Add(_itemAttributeUidName, dataItem.Uid.ToString());
				container.Attributes.Add(_itemAttributeClassName, "TableLayout");
				if (TableLayoutMode == TableLayoutModeType.Designer && !string.IsNullOrEmpty(DesignItemCssClass))
					container.CssClass = DesignItemCssClass;
				cells[i, j].Controls.Add(container);

				TableLayoutItem layoutItem = new TableLayoutItem(itemCounter, dataItem.Uid, dataItem.Title);
				if (ItemTemplate == null)
					ItemTemplate = new TableLayoutDefaultTemplate();
				ItemTemplate.InstantiateIn(layoutItem);
				if (dataBinding)
					layoutItem.DataItem = dataItem;
				container.Controls.Add(layoutItem);
				OnItemCreated(new TableLayoutItemEventArgs(layoutItem));
				if (dataBinding)
				{
					layoutItem.DataBind();
					layoutItem.DataItem = null;
				}
				itemCounter++;
			}
			return itemCounter;
		}
	}
}
