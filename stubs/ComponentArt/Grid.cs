// Stand-in for ComponentArt's Grid web control: binds rows from a data source (data tables,
// views and lists of objects, read by column name or property path), renders them as an HTML
// table, keeps them in view state across postbacks, and raises NeedDataSource/NeedRebind when a
// postback asks it to rebind and DeleteCommand when a postback deletes a row ("delete:<index>").
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ComponentArt.Web.UI
{
	/// <summary>
	/// Handles a grid event that concerns one row.
	/// </summary>
	public delegate void GridItemEventHandler(object sender, GridItemEventArgs e);

	/// <summary>
	/// The data of a grid event that concerns one row.
	/// </summary>
	public class GridItemEventArgs : EventArgs
	{
		/// <summary>Initializes a new instance with the row.</summary>
		public GridItemEventArgs(GridItem item)
		{
			Item = item;
		}

		/// <summary>Gets the row.</summary>
		public GridItem Item { get; private set; }
	}

	/// <summary>
	/// A row of a grid: its values by column name.
	/// </summary>
	[Serializable]
	public class GridItem
	{
		private readonly Dictionary<string, object> _values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		/// <summary>Gets or sets the value of the column; null for a column the row lacks.</summary>
		public object this[string column]
		{
			get
			{
				object value;
				return _values.TryGetValue(column, out value) ? value : null;
			}
			set { _values[column] = value; }
		}

		internal IEnumerable<string> Columns
		{
			get { return _values.Keys; }
		}

		/// <summary>
		/// Builds a row from a data row, a data row view or an object whose properties (and
		/// dotted property paths of the given columns) give the values.
		/// </summary>
		internal static GridItem From(object dataItem, IEnumerable<string> columns)
		{
			GridItem item = new GridItem();
			DataRowView view = dataItem as DataRowView;
			DataRow row = view != null ? view.Row : dataItem as DataRow;
			if (row != null)
			{
				foreach (DataColumn column in row.Table.Columns)
					item[column.ColumnName] = row[column] == DBNull.Value ? null : row[column];
				return item;
			}
			foreach (System.ComponentModel.PropertyDescriptor property in System.ComponentModel.TypeDescriptor.GetProperties(dataItem))
			{
				if (property.PropertyType.IsPrimitive || property.PropertyType.IsEnum || property.PropertyType == typeof(string) || property.PropertyType == typeof(decimal) || property.PropertyType == typeof(DateTime) || property.PropertyType == typeof(Guid))
					item[property.Name] = property.GetValue(dataItem);
			}
			foreach (string column in columns)
			{
				if (column.IndexOf('.') > 0)
					item[column] = DataBinder.Eval(dataItem, column);
			}
			return item;
		}
	}

	/// <summary>
	/// The container a server template of a grid cell is instantiated in; gives the template its row.
	/// </summary>
	public class GridServerTemplateContainer : Control, INamingContainer
	{
		/// <summary>Initializes a new instance with the row.</summary>
		public GridServerTemplateContainer(GridItem dataItem)
		{
			DataItem = dataItem;
		}

		/// <summary>Gets the row the template shows.</summary>
		public GridItem DataItem { get; private set; }
	}

	/// <summary>
	/// A client-side template of a grid or combo box: markup the browser fills in.
	/// </summary>
	[ParseChildren(false)]
	public class ClientTemplate : Control
	{
		/// <summary>Gets or sets the template's markup.</summary>
		public string Text { get; set; }
	}

	/// <summary>
	/// A grid of rows.
	/// </summary>
	public class Grid : WebControl, IPostBackEventHandler
	{
		private object _dataSource;

		/// <summary>Initializes a new instance of the grid.</summary>
		public Grid() : base(HtmlTextWriterTag.Table)
		{
		}

		/// <summary>Gets or sets the data source the next DataBind reads.</summary>
		public object DataSource
		{
			get { return _dataSource; }
			set { _dataSource = value; }
		}

		/// <summary>Gets or sets the columns shown, in order; all of the first row's when empty.</summary>
		public List<string> Columns
		{
			get
			{
				List<string> columns = ViewState["Columns"] as List<string>;
				if (columns == null)
					ViewState["Columns"] = columns = new List<string>();
				return columns;
			}
		}

		/// <summary>Gets the rows, kept across postbacks.</summary>
		public List<GridItem> Items
		{
			get
			{
				List<GridItem> items = ViewState["Items"] as List<GridItem>;
				if (items == null)
					ViewState["Items"] = items = new List<GridItem>();
				return items;
			}
		}

		/// <summary>Raised when a postback needs the data source again.</summary>
		public event EventHandler NeedDataSource;

		/// <summary>Raised after NeedDataSource, for the page to bind the grid again.</summary>
		public event EventHandler NeedRebind;

		/// <summary>Raised when a postback deletes a row; the row is gone from Items after.</summary>
		public event GridItemEventHandler DeleteCommand;

		/// <summary>
		/// Reads the rows of the data source.
		/// </summary>
		public override void DataBind()
		{
			OnDataBinding(EventArgs.Empty);
			Items.Clear();
			IEnumerable source = _dataSource as IEnumerable;
			DataTable table = _dataSource as DataTable;
			if (table != null)
				source = table.DefaultView;
			DataSet set = _dataSource as DataSet;
			if (set != null && set.Tables.Count > 0)
				source = set.Tables[0].DefaultView;
			if (source != null)
			{
				foreach (object dataItem in source)
					Items.Add(GridItem.From(dataItem, Columns));
			}
		}

		/// <summary>
		/// Handles the grid's postbacks: "delete:&lt;index&gt;" deletes a row, "rebind" asks for
		/// the data again.
		/// </summary>
		public void RaisePostBackEvent(string eventArgument)
		{
			if (String.IsNullOrEmpty(eventArgument))
				return;
			if (eventArgument.StartsWith("delete:", StringComparison.Ordinal))
			{
				int index = Int32.Parse(eventArgument.Substring(7), CultureInfo.InvariantCulture);
				GridItem item = Items[index];
				if (DeleteCommand != null)
					DeleteCommand(this, new GridItemEventArgs(item));
				Items.RemoveAt(index);
			}
			else if (eventArgument == "rebind")
			{
				if (NeedDataSource != null)
					NeedDataSource(this, EventArgs.Empty);
				if (NeedRebind != null)
					NeedRebind(this, EventArgs.Empty);
			}
		}

		/// <inheritdoc />
		protected override void RenderContents(HtmlTextWriter writer)
		{
			List<string> columns = new List<string>(Columns);
			if (columns.Count == 0 && Items.Count > 0)
				columns.AddRange(Items[0].Columns);
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);
			foreach (string column in columns)
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Th);
				writer.WriteEncodedText(column);
				writer.RenderEndTag();
			}
			writer.RenderEndTag();
			foreach (GridItem item in Items)
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Tr);
				foreach (string column in columns)
				{
					writer.RenderBeginTag(HtmlTextWriterTag.Td);
					writer.WriteEncodedText(Convert.ToString(item[column], CultureInfo.CurrentCulture));
					writer.RenderEndTag();
				}
				writer.RenderEndTag();
			}
		}
	}
}
