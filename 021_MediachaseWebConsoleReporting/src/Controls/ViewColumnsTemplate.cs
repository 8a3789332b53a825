using System;
using System.Collections.Generic;
using System.Text;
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
				// The hidden field that posts the checked rows' keys, and the heading of the rows' check boxes.
				Literal checkedItems = new Literal();
				checkedItems.PreRender += delegate(object sender, EventArgs e)
				{
					CalretecListView listView = FindListView(checkedItems);
					string name = listView == null ? String.Empty : listView.ClientID + CalretecListView.CheckedItemsFieldSuffix;
					checkedItems.Text = "<input type=\"hidden\" id=\"" + name + "\" name=\"" + name + "\" value=\"\" /><table><tr><th></th>";
				};
				container.Controls.Add(checkedItems);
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
			// A check box with the row's key (the values of the list's key columns), which the box adds to or takes
			// from the list's checked-items field.
			Literal check = new Literal();
			check.DataBinding += delegate(object sender, EventArgs e)
			{
				CalretecListView listView = FindListView(check);
				object item = DataBinder.GetDataItem(check.NamingContainer);
				string[] keys = listView == null ? null : CalretecListView.GetPrimaryKeyIdStringItems(listView.PrimaryKeyId);
				if (keys == null || item == null)
				{
					check.Text = "<td></td>";
					return;
				}
				string[] values = Array.ConvertAll(keys, key => Convert.ToString(DataBinder.Eval(item, key)));
				check.Text = "<td><input type=\"checkbox\" value=\"" + HttpUtility.HtmlAttributeEncode(CalretecListView.MakePrimaryKeyIdString(values))
					+ "\" onclick=\"var f=document.getElementById('" + listView.ClientID + CalretecListView.CheckedItemsFieldSuffix
					+ "');f.value=this.checked?f.value+this.value+';':f.value.split(this.value+';').join('');\" /></td>";
			};
			container.Controls.Add(check);
			foreach (ViewColumn column in _columns)
			{
				if (!String.IsNullOrEmpty(column.TemplateUrl))
				{
					// A template column: its user control, given the row's data item, fills the cell.
					string templateUrl = column.TemplateUrl;
					System.Web.UI.HtmlControls.HtmlTableCell templateCell = new System.Web.UI.HtmlControls.HtmlTableCell();
					templateCell.DataBinding += delegate(object sender, EventArgs e)
					{
						Page page = templateCell.Page ?? (Page)HttpContext.Current.Handler;
						Control template = page.LoadControl(templateUrl);
						Mediachase.Web.Console.Interfaces.ICalretecListViewTemplate rowTemplate = template as Mediachase.Web.Console.Interfaces.ICalretecListViewTemplate;
						if (rowTemplate != null)
							rowTemplate.DataItem = DataBinder.GetDataItem(templateCell.NamingContainer);
						templateCell.Controls.Clear();
						templateCell.Controls.Add(template);
					};
					container.Controls.Add(templateCell);
					continue;
				}
				if (column.ActionItems.Length > 0)
				{
					// An action column: a link for each of its commands, which the page's command manager runs with the row's
					// fields that the command names (its commandParameters); a command that its enable rule refuses is left out.
					Mediachase.BusinessFoundation.XmlObjectModel.Item[] actions = column.ActionItems;
					Literal actionCell = new Literal();
					actionCell.DataBinding += delegate(object sender, EventArgs e)
					{
						CalretecListView listView = FindListView(actionCell);
						object item = DataBinder.GetDataItem(actionCell.NamingContainer);
						StringBuilder links = new StringBuilder("<td>");
						foreach (var action in actions)
						{
							var arguments = new Dictionary<string, string>();
							foreach (string name in (action.commandParameters ?? String.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
								arguments[name.Trim()] = Convert.ToString(DataBinder.Eval(item, name.Trim()));
							bool enabled;
							string script = Mediachase.BusinessFoundation.CommandManager.GetCurrent(actionCell.Page).AddCommand(listView.ClassName, listView.ViewId,
								listView.PlaceName, new Mediachase.BusinessFoundation.CommandParameters(action.commandName, arguments), out enabled);
							if (enabled)
								links.Append("<a href=\"#\" onclick=\"" + HttpUtility.HtmlAttributeEncode(script + "return false;") + "\">" + HttpUtility.HtmlEncode(action.toolTip) + "</a> ");
						}
						actionCell.Text = links.Append("</td>").ToString();
					};
					container.Controls.Add(actionCell);
					continue;
				}
				string field = column.DataField;
				ViewColumn linked = column;
				Literal cell = new Literal();
				cell.DataBinding += delegate(object sender, EventArgs e)
				{
					object item = DataBinder.GetDataItem(cell.NamingContainer);
					object value = String.IsNullOrEmpty(field) || item == null ? null : DataBinder.Eval(item, field);
					string text = HttpUtility.HtmlEncode(String.IsNullOrEmpty(linked.FormatString) || value == null ? Convert.ToString(value) : String.Format(linked.FormatString, value));
					// A column with a navigate URL links its text to the URL formatted with the row's fields.
					if (!String.IsNullOrEmpty(linked.NavigateUrlFormatString) && item != null)
					{
						object[] fields = Array.ConvertAll((linked.NavigateUrlFields ?? String.Empty).Split(','), f => DataBinder.Eval(item, f.Trim()));
						text = "<a href=\"" + HttpUtility.HtmlAttributeEncode(VirtualPathUtility.ToAbsolute(String.Format(linked.NavigateUrlFormatString, fields))) + "\">" + text + "</a>";
					}
					cell.Text = "<td>" + text + "</td>";
				};
				container.Controls.Add(cell);
			}
			container.Controls.Add(new LiteralControl("</tr>"));
		}
	
		private static CalretecListView FindListView(Control control)
		{
			while (control != null && !(control is CalretecListView))
				control = control.Parent;
			return (CalretecListView)control;
		}
	}
}
