using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mediachase.Web.Console.Config;

namespace Mediachase.Web.Console.Controls
{
	/// <summary>
	/// The templates of a list view from its view's columns: the layout is a table whose header
	/// holds the columns' headings, and an item is a row of the columns' data fields.
	/// </summary>
	public class ViewColumnsTemplate : ITemplate
	{
		/// <summary>
		/// The id of the place the list view puts its items in.
		/// </summary>
		public const string ItemPlaceholderId = "itemPlaceholder";

		private readonly List<ViewColumn> _columns;
		private readonly bool _layout;

		/// <summary>
		/// Initializes a new instance of the <see cref="ViewColumnsTemplate"/> class: the layout
		/// template when <paramref name="layout"/> is true, else the item template.
		/// </summary>
		public ViewColumnsTemplate(List<ViewColumn> columns, bool layout)
		{
			_columns = columns;
			_layout = layout;
		}

		/// <summary>
		/// Adds the template's controls to the container.
		/// </summary>
		public void InstantiateIn(Control container)
		{
			if (_layout)
			{
				container.Controls.Add(new LiteralControl("<table><tr>"));
				foreach (ViewColumn column in _columns)
					container.Controls.Add(new LiteralControl("<th>" + HttpUtility.HtmlEncode(column.HeadingText) + "</th>"));
				container.Controls.Add(new LiteralControl("</tr>"));
				PlaceHolder items = new PlaceHolder();
				items.ID = ItemPlaceholderId;
				container.Controls.Add(items);
				container.Controls.Add(new LiteralControl("</table>"));
				return;
			}

			container.Controls.Add(new LiteralControl("<tr>"));
			foreach (ViewColumn column in _columns)
			{
				string field = column.DataField;
				Literal cell = new Literal();
				cell.DataBinding += delegate(object sender, EventArgs e)
				{
					object item = DataBinder.GetDataItem(cell.NamingContainer);
					object value = String.IsNullOrEmpty(field) || item == null ? null : DataBinder.Eval(item, field);
					cell.Text = "<td>" + HttpUtility.HtmlEncode(Convert.ToString(value)) + "</td>";
				};
				container.Controls.Add(cell);
			}
			container.Controls.Add(new LiteralControl("</tr>"));
		}
	}
}
