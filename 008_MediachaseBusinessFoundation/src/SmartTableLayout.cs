using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Collections.Generic;
using System.Security.Permissions;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Admin Smart Table Layout Class
	/// </summary>
	public class SmartTableLayout : CompositeDataBoundControl 
	{
		#region const

		private const string _itemAttributeUidName = "mc_tableitem_uid";
		private const string _itemAttributeClassName = "mc_tableitem_class";
		private const string _itemAttributeNonSelectableName = "mc_tableitem_noneselect";

		#endregion

		#region TableLayoutMode

		private TableLayoutModeType _tableLayoutMode;

		#endregion

		#region TableLayoutCellPadding

		private int _tableLayoutCellPadding;

		#endregion

		#region ItemTemplate

		private ITemplate _itemTemplate;

		#endregion

		#region TableLayoutStyle

		private TableStyle _tableLayoutStyle = new TableStyle();

		#endregion

		#region events

		public event ItemCreatedEventHandler ItemCreated;

		protected virtual void OnItemCreated(SmartTableLayoutItemEventArgs e)
		{
			if (ItemCreated != null)
				ItemCreated(e);
		}

		#endregion

		#region properties

		/// <summary>
		/// Gets or sets the item template.
		/// </summary>
		/// <value>The item template.</value>
		[
		PersistenceMode(PersistenceMode.InnerProperty),
		Browsable(false),
		DefaultValue(null),
		TemplateContainer(typeof(SmartTableLayoutItem))
		]
		public ITemplate ItemTemplate
		{
			get { return _itemTemplate; }
			set { _itemTemplate = value; }
		}

		/// <summary>
		/// Gets or sets the table container.
		/// </summary>
		/// <value>The table container.</value>
		public string TableContainer
		{
			get
			{
				if (ViewState[ID+"_TableContainer"] != null)
                    return ViewState[ID + "_TableContainer"].ToString();
				else
					return string.Empty;
			}
			set
			{
				ViewState[ID + "_TableContainer"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the table layout cell padding.
		/// </summary>
		/// <value>The table layout cell padding.</value>
		public int TableLayoutCellPadding
		{
			get
			{
				return _tableLayoutCellPadding;
			}
			set
			{
				_tableLayoutCellPadding = value;
			}
		}

		/// <summary>
		/// Gets or sets the table style.
		/// </summary>
		/// <value>The table style.</value>
		[
		PersistenceMode(PersistenceMode.InnerProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		NotifyParentProperty(true)
		]
		public TableStyle TableLayoutStyle
		{
			get
			{
				return _tableLayoutStyle;
			}
			set
			{
				_tableLayoutStyle = value;
			}
		}

		/// <summary>
		/// Gets or sets the design item CSS class.
		/// </summary>
		/// <value>The design item CSS class.</value>
		public string DesignItemCssClass
		{
			get
			{
				if (ViewState[ID + "_DesignItemCssClass"] != null)
                    return ViewState[ID + "_DesignItemCssClass"].ToString();
				else
					return "";
			}
			set
			{
				ViewState[ID + "_DesignItemCssClass"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the table layout mode.
		/// </summary>
		/// <value>The table layout mode.</value>
		public TableLayoutModeType TableLayoutMode
		{
			get { return _tableLayoutMode; }
			set { _tableLayoutMode = value; }
		}

        /// <summary>
        /// Smarts the table layout columns.
        /// </summary>
        /// <value>The smart table layout columns.</value>
        public List<Unit> SmartTableLayoutColumns
        {
            get
            {
                if (ViewState[ID + "_Columns"] == null)
                {
                    List<Unit> widthDef = new List<Unit>();
                    Unit width1 = new Unit(50, UnitType.Percentage);
                    widthDef.Add(width1);
                    Unit width2 = new Unit(50, UnitType.Percentage);
                    widthDef.Add(width2);
                    ViewState[ID + "_Columns"] = widthDef;
                }
                return (List<Unit>)ViewState[ID + "_Columns"];
            }
            set
            {
                ViewState[ID + "_Columns"] = value;
            }
        }

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="SmartTableLayout"/> class.
		/// </summary>
		public SmartTableLayout()
		{
           
		}

		#region CreateChildControls

		/// <summary>
		/// Creates the child controls.
		/// </summary>
		/// <param name="dataSource">The data source.</param>
		/// <param name="dataBinding">if set to <c>true</c> [data binding].</param>
		/// <returns></returns>
		protected override int CreateChildControls(IEnumerable dataSource, bool dataBinding)
		{
			// Clearing first keeps a rebind or a postback rebuild from stacking a second table on
			// top of the first.
			Controls.Clear();

			// store data source in viewstate
			if (dataBinding)
				ViewState[ID + "_source"] = dataSource;
			else
				dataSource = (IEnumerable)ViewState[ID + "_source"];

			// On postback the source comes back from view state, so the bound items must be
			// serializable, as SmartTableLayoutDataItem is.
			return CreateControlHierarchy(dataSource, dataBinding);
		}

		/// <summary>
		/// Creates the control hierarchy.
		/// </summary>
		/// <param name="dataSource">The data source.</param>
		/// <param name="dataBinding">if set to <c>true</c> [data binding].</param>
		/// <returns></returns>
		private int CreateControlHierarchy(IEnumerable dataSource, bool dataBinding)
		{
			// A null source, or none in view state, renders nothing and reports zero items.
			if (dataSource != null)
			{
				Table table = new Table();
				table.ID = ID + "_Container";
				table.Attributes.Add(_itemAttributeNonSelectableName, "1");
				Controls.Add(table);
				// The control's client id is recorded here so the container is known once the
				// table exists.
				TableContainer = ClientID;

				//apply style to data grid table
				table.ApplyStyle(TableLayoutStyle);

				// The row count is the lowest row any item reaches, e.g. an item at RowIndex 3
				// with RowSpan 2 needs 4 rows.
				int rowsCount = GetRowsCount(dataSource);

                // In designer mode an empty layout still gets one row so there is somewhere to
                // drop the first block.
                if (TableLayoutMode == TableLayoutModeType.Designer && rowsCount == 0)
                    rowsCount++;

				for (int i = 0; i < rowsCount; i++)
				{
					TableRow row = new TableRow();

					// Every row gets one cell per column; spans are made by hiding cells later,
					// never by leaving them out, so Cells[index] stays aligned with the column.
					for (int j = 0; j < SmartTableLayoutColumns.Count; j++)
					{
						TableCell cell = new TableCell();
						if (TableLayoutMode == TableLayoutModeType.Designer)
						{
							if (!string.IsNullOrEmpty(DesignItemCssClass))
								cell.CssClass = DesignItemCssClass;

							cell.Text = "&nbsp;";
						}

						// An empty Unit leaves the cell width to the browser.
						if (!SmartTableLayoutColumns[j].IsEmpty)
							cell.Width = SmartTableLayoutColumns[j];

						if (TableLayoutCellPadding > 0)
							cell.Style.Add("padding", string.Format("{0}px", TableLayoutCellPadding));

						row.Cells.Add(cell);
					}

					table.Rows.Add(row);
				}

				// The matrix is 0-based while RowIndex and ItemIndex are 1-based, hence the "- 1"
				// on every access. An item reaching past rowsCount or the column count throws
				// IndexOutOfRangeException.
				Guid[,] matrix = new Guid[rowsCount, SmartTableLayoutColumns.Count];

				IEnumerator etor = dataSource.GetEnumerator();
				int itemCounter = 0;
				while (etor.MoveNext())
				{
					// Each data item must expose Uid, Title, RowIndex, ItemIndex, RowSpan and
					// ColSpan; a missing member or a value of another type throws here.
					Guid uid = (Guid)DataBinder.Eval(etor.Current, "Uid");
					string title = DataBinder.Eval(etor.Current, "Title").ToString();
					int rowIndex = (int)DataBinder.Eval(etor.Current, "RowIndex");
					int itemIndex = (int)DataBinder.Eval(etor.Current, "ItemIndex");
					int rowSpan = (int)DataBinder.Eval(etor.Current, "RowSpan");
					int colSpan = (int)DataBinder.Eval(etor.Current, "ColSpan");

					bool canFill = true;
					// Every cell the item would cover is checked before any is claimed, so an
					// overlapping item leaves no partial marks.
					for (int i = rowIndex; i < rowIndex + rowSpan; i++)
					{
						for (int j = itemIndex; j < itemIndex + colSpan; j++)
						{
							if (matrix[i - 1, j - 1] != Guid.Empty)
							{
								canFill = false;
							}
						}
					}

					// The first overlapping item stops the whole loop, so it and every item after
					// it are not rendered or counted.
					if (canFill == false)
						break;

					for (int i = rowIndex; i < rowIndex + rowSpan; i++)
					{
						for (int j = itemIndex; j < itemIndex + colSpan; j++)
						{
							matrix[i - 1, j - 1] = uid;
						}
					}

					// The top-left cell of the span holds the item; the other covered cells are
					// hidden so the row and column spans line up.
					TableCell cContainer = table.Rows[rowIndex - 1].Cells[itemIndex - 1];

					if (rowSpan > 1)
						cContainer.VerticalAlign = VerticalAlign.Top;

					if ((colSpan > 1) || (rowSpan > 1))
					{
						// This hides the cells right and below that are off both the first row and
						// the first column; the two loops after it hide the rest of the first row
						// and first column.
						for (int i = 1; i < rowSpan; i++)
						{
							for (int j = 1; j < colSpan; j++)
							{
								table.Rows[rowIndex - 1 + i].Cells[itemIndex - 1 + j].Visible = false;
							}
						}
					}

					if (colSpan > 1)
					{
						cContainer.ColumnSpan = colSpan;
						for (int j = 1; j < colSpan; j++)
						{
							table.Rows[rowIndex - 1].Cells[itemIndex - 1 + j].Visible = false;
						}
					}

					if (rowSpan > 1)
					{

						cContainer.RowSpan = rowSpan;
						for (int i = 1; i < rowSpan; i++)
						{
							table.Rows[rowIndex - 1 + i].Cells[itemIndex - 1].Visible = false;
						}
					}

					cContainer.Attributes.Add(_itemAttributeUidName, uid.ToString());
					cContainer.Attributes.Add(_itemAttributeClassName, "SmartTableLayout");
					// The cell ID is built from the table ID and the Uid, so it stays stable
					// across postbacks as long as the Uid does.
					cContainer.ID = string.Format("{0}_{1}", table.ID, uid.ToString("N"));

					CreateItem(itemCounter, uid, title, cContainer, dataBinding, etor.Current);

					itemCounter++;
				}

				// The return value is the number of items placed, which can be fewer than the
				// source holds if an overlap stopped the loop.
				return itemCounter;
			}
			return 0;
		}

        /// <summary>
        /// Override this to supply a derived item type; the private overload still runs the
        /// template and the event on whatever is returned.
        /// </summary>
        protected virtual SmartTableLayoutItem CreateItem(int itemIndex, Guid uid, string title)
        {
            return new SmartTableLayoutItem(itemIndex, uid, title);
        }


		/// <summary>
		/// Creates the item.
		/// </summary>
		/// <param name="itemIndex">Index of the item.</param>
		/// <param name="title">The title.</param>
		/// <param name="containerCell">The container cell.</param>
		/// <param name="dataBind">if set to <c>true</c> [data bind].</param>
		/// <param name="dataItem">The data item.</param>
		/// <returns></returns>
		private SmartTableLayoutItem CreateItem(
            int itemIndex,
            Guid uid,
			string title,
			TableCell containerCell,
			bool dataBind,
			object dataItem)
		{
			// The template is instantiated before the item joins the cell, and the ItemCreated
			// event is raised only after it has joined, so handlers can reach the template's child
			// controls.
			SmartTableLayoutItem item = CreateItem(itemIndex, uid, title);

			SmartTableLayoutItemEventArgs e = new SmartTableLayoutItemEventArgs(item);
			InitializeItem(item);

			if (dataBind)
				item.DataItem = dataItem;

			containerCell.Controls.Add(item);

			OnItemCreated(e);


			if (dataBind)
			{
				// Binding happens after ItemCreated so handlers can still change controls first.
				// DataItem is cleared afterwards so the container does not keep the source object.
				item.DataBind();
				item.DataItem = null;
			}

			return item;
		}

		/// <summary>
		/// Initializes the item.
		/// </summary>
		/// <param name="item">The item.</param>
		protected virtual void InitializeItem(SmartTableLayoutItem item)
		{
			// Without a template the default one is assigned and kept for later items.
			if (ItemTemplate == null) ItemTemplate = new TableLayoutDefaultTemplate();

			if (_itemTemplate != null)
				_itemTemplate.InstantiateIn(item);
		}

        /// <summary>
        /// Gets the rows count.
        /// </summary>
        /// <param name="dataSource">The data source.</param>
        /// <returns></returns>
        private static int GetRowsCount(IEnumerable dataSource)
        {
            int rowsCounter = 0;

            IEnumerator etor = dataSource.GetEnumerator();
            while (etor.MoveNext())
            {
                // Null entries are skipped here; the render loop still evaluates them and will
                // throw.
                if (etor.Current != null)
                {
                    int rowIndex = (int)DataBinder.Eval(etor.Current, "RowIndex");
                    int rowSpan = (int)DataBinder.Eval(etor.Current, "RowSpan");

                    // The row count is the largest last row, RowIndex + RowSpan - 1, over all
                    // items, and 0 for an empty source.
                    if (rowIndex + rowSpan - 1 > rowsCounter)
                        rowsCounter = rowIndex + rowSpan - 1;
                }
            }

            return rowsCounter;
        }

		#endregion

		public delegate void ItemCreatedEventHandler(SmartTableLayoutItemEventArgs e);
	}
}
