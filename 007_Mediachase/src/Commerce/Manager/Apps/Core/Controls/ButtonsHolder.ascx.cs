/*
 * Renders a configurable set of HTML buttons into a placeholder. Button definitions come from the
 * BusinessFoundation object model when it supplies a button list, and otherwise from the XML
 * structure selected by the class, view and place names. Settings are kept in ViewState so they
 * survive postbacks. BindHolder runs on every Load and again in PreRender on postbacks, clearing
 * and rebuilding the placeholder each time. Both sources go through the same steps: read
 * attributes, apply defaults, register the click command with the page's CommandManager, disable
 * or drop the button by permission, then wrap each button in a padded span or div or lay them all
 * out in a fixed-column table.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml.XPath;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.XmlObjectModel;
using XmlBuilder = Mediachase.BusinessFoundation.XmlBuilder;
using Mediachase.Ibn.Web.UI;

namespace Mediachase.Commerce.Manager.Apps.Core.Controls
{
	public class ButtonsHolder : UserControl
	{
		/// <summary>
		/// Selects which structure BindHolder loads; the value is stored in ViewState and parsed
		/// back by name.
		/// </summary>
		public enum Mode
		{
			MetaView = 1,
			ListViewUI = 2
		}

		/// <summary>
		/// Container that BindHolder empties and refills with the wrapped buttons or the button
		/// table on each bind.
		/// </summary>
		protected PlaceHolder btnHolder;

		#region string ClassName
		/// <summary>
		/// Gets or sets the name of the class.
		/// </summary>
		/// <value>The name of the class.</value>
		public string ClassName
		{
			// An unset value reads back as an empty string rather than null; ViewName, PlaceName,
			// Title and ContainerId follow the same pattern.
			get
			{
				String retVal = String.Empty;
				if (ViewState["ClassName"] != null)
				{
					retVal = ViewState["ClassName"].ToString();
				}
				return retVal;
			}
			set
			{
				ViewState["ClassName"] = value;
			}
		}
		#endregion

		#region string ViewName
		/// <summary>
		/// Gets or sets the name of the view.
		/// </summary>
		/// <value>The name of the view.</value>
		public string ViewName
		{
			get
			{
				String retVal = String.Empty;
				if (ViewState["ViewName"] != null)
				{
					retVal = ViewState["ViewName"].ToString();
				}
				return retVal;
			}
			set
			{
				ViewState["ViewName"] = value;
			}
		}
		#endregion

		#region string PlaceName
		/// <summary>
		/// Gets or sets the name of the place.
		/// </summary>
		/// <value>The name of the place.</value>
		public string PlaceName
		{
			get
			{
				String retVal = String.Empty;
				if (ViewState["PlaceName"] != null)
				{
					retVal = ViewState["PlaceName"].ToString();
				}
				return retVal;
			}
			set
			{
				ViewState["PlaceName"] = value;
			}
		}
		#endregion

		#region Mode HolderMode
		/// <summary>
		/// Defaults to MetaView when never set; otherwise the stored value's text is parsed back
		/// into the enum.
		/// </summary>
		public Mode HolderMode
		{
			get
			{
				Mode mode = Mode.MetaView;
				if (ViewState["HolderMode"] != null)
				{
					mode = (Mode)Enum.Parse(typeof(Mode), ViewState["HolderMode"].ToString());
				}
				return mode;
			}
			set { ViewState["HolderMode"] = value; }
		}
		#endregion

		/// <summary>
		/// Used only when ColumnsCount has no value: Horizontal wraps each button in a span, and
		/// Vertical, the default, wraps it in a div.
		/// </summary>
		public RepeatDirection Direction
		{
			get
			{
				RepeatDirection retVal = RepeatDirection.Vertical;
				if (ViewState["Direction"] != null)
				{
					retVal = (RepeatDirection)Enum.Parse(typeof(RepeatDirection), ViewState["Direction"].ToString());
				}
				return retVal;
			}
			set
			{
				ViewState["Direction"] = value;
			}
		}

		/// <summary>
		/// When set, buttons go into a table with this many columns instead of span or div
		/// wrappers; null, the default, selects the wrapper layout.
		/// </summary>
		public int? ColumnsCount
		{
			get
			{
				int? retVal = null;
				if (ViewState["ColumnsCount"] != null)
				{
					retVal = Convert.ToInt32(ViewState["ColumnsCount"]);
				}
				return retVal;
			}
			set
			{
				ViewState["ColumnsCount"] = value;
			}
		}

		public string Title
		{
			get
			{
				String retVal = String.Empty;
				if (ViewState["Title"] != null)
				{
					retVal = ViewState["Title"].ToString();
				}
				return retVal;
			}
			set
			{
				ViewState["Title"] = value;
			}
		}

		/// <summary>
		/// Passed to every registered command as its ContainerId argument, alongside the button's
		/// permissions.
		/// </summary>
		public string ContainerId
		{
			get
			{
				String retVal = String.Empty;
				if (ViewState["ContainerId"] != null)
				{
					retVal = ViewState["ContainerId"].ToString();
				}
				return retVal;
			}
			set
			{
				ViewState["ContainerId"] = value;
			}
		}

		public bool ShowTitle
		{
			get
			{
				bool retVal = false;
				if (ViewState["ShowTitle"] != null)
				{
					retVal = (bool)ViewState["ShowTitle"];
				}
				return retVal;
			}
			set
			{
				ViewState["ShowTitle"] = value;
			}
		}

		#region Page_Load
		/// <summary>
		/// Buttons are dynamic controls, so they have to be rebuilt on every request, including the
		/// first.
		/// </summary>
		protected void Page_Load(object sender, EventArgs e)
		{
			BindHolder();
		}
		#endregion

		#region Page_PreRender
		protected void Page_PreRender(object sender, EventArgs e)
		{
			// Event handlers run between Load and PreRender, so rebuilding here lets property
			// changes they make show in the output; BindHolder clears the placeholder first, so
			// this second pass does not duplicate buttons.
			if (IsPostBack)
				BindHolder();
		}
		#endregion

		#region BindHolder
		private void BindHolder()
		{
			if (btnHolder.Controls.Count > 0)
				btnHolder.Controls.Clear();

			IXPathNavigable doc;
			Selector selector = new Selector(ClassName, ViewName, PlaceName);
			// MetaView reads the meta view map structure; any other mode reads the list view
			// structure.
			if (HolderMode == Mode.MetaView)
				doc = XmlBuilder.GetXml(StructureType.MetaViewMap, selector);
			else
				doc = XmlBuilder.GetXml(StructureType.ListView, selector);
			// An object-model set whose Button list is non-null takes precedence over the XML; an
			// empty list still takes this branch and renders no buttons.
			ButtonSet buttonSetOM = Mediachase.BusinessFoundation.XmlObjectModel.XmlModelHelper.GetButtonSet(ViewName, ClassName, PlaceName);
			// render button from OM
			if (buttonSetOM != null && buttonSetOM.Button != null)
			{
				List<HtmlControl> buttons = GetButtonsFromOM(buttonSetOM);
				if (ColumnsCount.HasValue)
				{
					btnHolder.Controls.Add(RenderTableForButtons(buttons, ColumnsCount.Value));
				}
				else
				{
					foreach (var item in buttons)
					{
						btnHolder.Controls.Add(RenderButton(item, Direction));
					}
				}
			}
			else // render button from XML
			{
				// HolderMode formats as its enum name, so the path becomes "MetaView/ButtonSet" or
				// "ListViewUI/ButtonSet".
				string selectButtonsXPath = string.Format(CultureInfo.InvariantCulture, "{0}/ButtonSet", HolderMode);
				XPathNavigator buttonset = doc.CreateNavigator().SelectSingleNode(selectButtonsXPath);

				#region RenderButtons

				// The sequence is produced lazily, so attribute reading and command registration
				// happen only as the table builder or the loop below enumerates it.
				IEnumerable<HtmlControl> buttons = GetButtonsFromXml(buttonset);
				if (ColumnsCount.HasValue)
				{
					btnHolder.Controls.Add(RenderTableForButtons(buttons, ColumnsCount.Value));
				}
				else
				{
					foreach (var item in buttons)
					{
						btnHolder.Controls.Add(RenderButton(item, Direction));
					}
				}

				#endregion
			}
		}
		#endregion

		#region GetButtonsFromOM
		/// <summary>
		/// Turns each object-model button into an HtmlButton. Missing text fields become empty
		/// strings and a missing id throws NotSupportedException. Buttons the user lacks permission
		/// for are either disabled or omitted, depending on disableMode.
		/// </summary>
		private List<HtmlControl> GetButtonsFromOM(ButtonSet buttonSet)
		{
			List<HtmlControl> listOfButtons = new List<HtmlControl>();
			foreach (Mediachase.BusinessFoundation.XmlObjectModel.Button currentButton in buttonSet.Button)
			{
				string id = string.IsNullOrEmpty(currentButton.id) ? string.Empty : currentButton.id;
				string caption = string.IsNullOrEmpty(currentButton.text) ? string.Empty : currentButton.text;
				string cssClass = string.IsNullOrEmpty(currentButton.cssClass) ? string.Empty : currentButton.cssClass;
				string commandId = string.IsNullOrEmpty(currentButton.commandName) ? string.Empty : currentButton.commandName;
				string tooltip = string.IsNullOrEmpty(currentButton.tooltip) ? string.Empty : currentButton.tooltip;
				string permissions = string.IsNullOrEmpty(currentButton.permissions) ? string.Empty : currentButton.permissions;
				string width = string.IsNullOrEmpty(currentButton.width) ? string.Empty : currentButton.width;
				string disableMode = string.IsNullOrEmpty(currentButton.disableMode) ? string.Empty : currentButton.disableMode;
				string imageUrl = string.IsNullOrEmpty(currentButton.imageUrl) ? string.Empty : currentButton.imageUrl;

				// Width defaults to 120px, and a bare number gets a px suffix, e.g. "90" becomes
				// "90px".
				if (string.IsNullOrEmpty(width)) width = "120px";
				if (!width.EndsWith("px")) width = width + "px";

				if (string.IsNullOrEmpty(id))
				{
					throw new NotSupportedException("Unknown [id] for button!");
				}
				HtmlControl button = new HtmlButton();
				// The caption is resolved through the resource helper; when an image URL is given,
				// a 16x16 icon, resolved against the application root, is placed before it.
				caption = CHelper.GetResFileString(caption);
				if (string.IsNullOrEmpty(imageUrl))
				{
					(button as HtmlButton).InnerHtml = caption;
				}
				else
				{
					(button as HtmlButton).InnerHtml = string.Format("<img src='{0}' border='0' width='16' height='16' align='absMiddle'>&nbsp;{1}", Page.ResolveUrl(imageUrl), caption);
				}

				button.ID = id;
				button.Attributes.Add("class", cssClass);
				button.Attributes.Add("title", tooltip);
				button.Style.Add(HtmlTextWriterStyle.Width, width);

				#region AddClickFunctionality(from commandId)

				System.Collections.Generic.Dictionary<string, string> argsDictionary = new System.Collections.Generic.Dictionary<string, string>();
				argsDictionary.Add("permissions", permissions);
				argsDictionary.Add("ContainerId", ContainerId);
				// The command carries the button's permissions string and this control's
				// ContainerId as its arguments.
				CommandParameters cmdPars = new CommandParameters(commandId);
				cmdPars.CommandArguments = argsDictionary;

				// A button without a command keeps hasPermissions true and gets no onclick;
				// otherwise AddCommand returns the client script and reports through the out value
				// whether the user may run it.
				bool hasPermissions = true;
				if (commandId != string.Empty)
				{
					string clickCommandRowValue = Mediachase.BusinessFoundation.CommandManager.GetCurrent(Page).AddCommand(
						ClassName, ViewName, PlaceName, cmdPars, out hasPermissions);

					// Doubled braces are literal, so a script S yields javascript:{Sreturn
					// false;}, which cancels the button's default action after S runs.
					button.Attributes.Add("onclick", string.Format("javascript:{{{0}return false;}}", clickCommandRowValue));
				}

				#endregion

				#region AddClickFunctionality (from disableMode)

				bool needDisable = false;

				// bool.Parse accepts only true or false text (case-insensitive); any other
				// non-empty value throws FormatException.
				if (!string.IsNullOrEmpty(disableMode) && bool.Parse(disableMode))
				{
					needDisable = true;
				}
				// Outcomes: a permitted button is added enabled; an unpermitted one is added
				// disabled when disableMode is true, and skipped entirely when disableMode is
				// false or absent.
				if (hasPermissions || needDisable)
				{
					if (needDisable && !hasPermissions)
					{
						button.Disabled = true;
					}
				}					
				else
				{
					if (!hasPermissions && !needDisable)
						continue;
				}					

				listOfButtons.Add(button);

				#endregion
			}
			return listOfButtons;
		}
		#endregion

		#region GetButtonsFromXml
		/// <summary>
		/// Iterator counterpart of GetButtonsFromOM that reads the same attributes from each child
		/// of the ButtonSet node and yields buttons one at a time; a child whose name is not Button
		/// throws NotSupportedException.
		/// </summary>
		private IEnumerable<HtmlControl> GetButtonsFromXml(XPathNavigator node)
		{
			XPathNodeIterator buttons = node.SelectChildren(string.Empty, string.Empty);
			while (buttons.MoveNext())
			{
				XPathNavigator currentButton = buttons.Current;
				// GetAttribute returns an empty string for a missing attribute, so the defaults
				// and checks below behave the same as for object-model buttons.
				string id = currentButton.GetAttribute("id", string.Empty);
				string caption = currentButton.GetAttribute("text", string.Empty);
				string cssClass = currentButton.GetAttribute("cssClass", string.Empty);
				string commandId = currentButton.GetAttribute("commandName", string.Empty);
				string tooltip = currentButton.GetAttribute("tooltip", string.Empty);
				string permissions = currentButton.GetAttribute("permissions", string.Empty);
				string width = currentButton.GetAttribute("width", string.Empty);
				string disableMode = currentButton.GetAttribute("disableMode", string.Empty);
				string imageUrl = currentButton.GetAttribute("imageUrl", string.Empty);

				if (string.IsNullOrEmpty(width)) width = "120px";
				if (!width.EndsWith("px")) width = width + "px";

				if (string.IsNullOrEmpty(id))
				{
					throw new NotSupportedException("Unknown [id] for button!");
				}
				HtmlControl button = null;
				// BUTTON
				if (currentButton.Name == "Button")
				{
					button = new HtmlButton();
					caption = CHelper.GetResFileString(caption);
					if (string.IsNullOrEmpty(imageUrl))
					{
						(button as HtmlButton).InnerHtml = caption;
					}
					else
					{
						(button as HtmlButton).InnerHtml = string.Format("<img src='{0}' border='0' width='16' height='16' align='absMiddle'>&nbsp;{1}", Page.ResolveUrl(imageUrl), caption);
					}
				}
				else
				{
					throw new NotSupportedException(string.Format("Unknown nodeType: {0}", node.Name));
				}
				if (button != null)
				{
					button.ID = id;
					button.Attributes.Add("class", cssClass);
					button.Attributes.Add("title", tooltip);
					button.Style.Add(HtmlTextWriterStyle.Width, width);

					#region AddClickFunctionality(from commandId)

					System.Collections.Generic.Dictionary<string, string> argsDictionary = new System.Collections.Generic.Dictionary<string, string>();
					argsDictionary.Add("permissions", permissions);
					argsDictionary.Add("ContainerId", ContainerId);
					CommandParameters cmdPars = new CommandParameters(commandId);
					cmdPars.CommandArguments = argsDictionary;

					bool hasPermissions = true;
					if (commandId != string.Empty)
					{
						string clickCommandRowValue = Mediachase.BusinessFoundation.CommandManager.GetCurrent(Page).AddCommand(
							ClassName, ViewName, PlaceName, cmdPars, out hasPermissions);

						button.Attributes.Add("onclick", string.Format("javascript:{{{0}return false;}}", clickCommandRowValue));
					}

					#endregion

					#region AddClickFunctionality (from disableMode)

					bool needDisable = false;

					if (!string.IsNullOrEmpty(disableMode) && bool.Parse(disableMode))
					{
						needDisable = true;
					}
					if (hasPermissions || needDisable)
					{
						if (needDisable && !hasPermissions)
						{
							button.Disabled = true;
						}
					}					
					else
					{
						if (!hasPermissions && !needDisable)
							continue;
					}					

					// Only buttons that pass the permission check are yielded.
					yield return button;

					#endregion
				}
			}
		}
		#endregion

		/// <summary>
		/// Wraps a button in a 5px-padded span, which flows inline, for Horizontal, or in a div,
		/// which stacks, otherwise.
		/// </summary>
		private static HtmlControl RenderButton(HtmlControl button, RepeatDirection direction)
		{
			HtmlControl ret;
			if (direction == RepeatDirection.Horizontal)
				ret = new HtmlGenericControl("span");
			else
				ret = new HtmlGenericControl("div");
			ret.Style.Add(HtmlTextWriterStyle.Padding, "5px");
			ret.Controls.Add(button);
			return ret;
		}

		private static HtmlTable RenderTableForButtons(IEnumerable<HtmlControl> buttons, int columnNum)
		{
			HtmlTable table = new HtmlTable();
			// Ceiling division: 7 buttons in 3 columns gives (7 + 2) / 3 = 3 rows holding 3, 3 and
			// 1 buttons; no buttons gives no rows, and a column count of 0 throws
			// DivideByZeroException.
			var rowNum = (buttons.Count() + columnNum - 1) / columnNum;
			for (int index = 0; index < rowNum; index++)
			{
				HtmlTableRow row = new HtmlTableRow();
				// Each row takes the next columnNum buttons in order, so only the last row can
				// have fewer cells.
				var renderButtons = buttons.Skip(index * columnNum).Take(columnNum);
				foreach (var button in renderButtons)
				{
					HtmlTableCell cell = new HtmlTableCell();
					cell.Controls.Add(button);
					row.Cells.Add(cell);
				}
				table.Rows.Add(row);
			}
			return table;
		}
	}
}
