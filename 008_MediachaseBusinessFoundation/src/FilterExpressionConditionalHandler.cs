/*
 * Edits the value of a single filter condition, showing it as a clickable label that swaps to a
 * hidden editor in the browser. CreateChildControls picks the editor by Element.Type: a text box,
 * a drop-down list, a multi-select list box, or a user control loaded from a path. It adds each
 * editor just before its label, because the label's click script reveals the element before it.
 * The current value is kept in ViewState through Value. The change handlers attached in OnLoad,
 * and events bubbled up from a custom control, write each edit back into Value and the label text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.Adapters;
using System.Web.UI.WebControls;
using Mediachase.BusinessFoundation.Core.Business;
namespace Mediachase.BusinessFoundation
{
	public class FilterExpressionConditionalHandler : WebControl
	{


		private FilterExpressionBuilder _controlContainer = null;
		protected TextBox tbValue = null;
		protected DropDownList ddSingleSelect = null;
		protected ListBox ddMultipleSelect = null;
		protected RegularExpressionValidator intValidator = null;

		protected Label lblValue = null;

		protected System.Web.UI.Control customControl = null;

		#region Properties
		/// <summary>
		/// The getter throws when nothing is stored, so the constructor must set it before
		/// CreateChildControls reads Element.Type.
		/// </summary>
		public ConditionElement Element
		{
			get
			{
				if (this.ViewState["Element"] == null)
					throw new InvalidOperationException("No value for ViewState Key 'Element'");

				return (ConditionElement)(this.ViewState["Element"]);
			}
			set
			{
				this.ViewState["Element"] = value;
			}
		}

		public FilterExpressionNode NodeElement
		{
			get
			{
				if (this.ViewState["NodeElement"] == null)
					throw new InvalidOperationException("No value for ViewState Key 'NodeElement'");

				return (FilterExpressionNode)(this.ViewState["NodeElement"]);
			}
			set
			{
				this.ViewState["NodeElement"] = value;
			}
		}

		/// <summary>
		/// Holds the condition value across postbacks. Its type varies: an int or a string for
		/// Integer, a string for Text, a key string for SingleSelect, a string[] of keys for
		/// MultiSelect, and whatever the custom control returns for Custom.
		/// </summary>
		public object Value
		{
			get
			{
				if (this.ViewState["_value"] == null)
					return null;
				return this.ViewState["_value"];
			}
			set
			{
				this.ViewState["_value"] = value;
			}
		}

		private FilterExpressionBuilder ControlContainer
		{
			get { return _controlContainer; }
			set { _controlContainer = value; }
		}
		#endregion

		public FilterExpressionConditionalHandler(ConditionElement Element, FilterExpressionNode Node, FilterExpressionBuilder Container)
		{
			this.Element = Element;
			this.NodeElement = Node;
			this.ControlContainer = Container;
		}

		/// <summary>
		/// Each branch adds the editor to Controls before lblValue, because the label's onclick
		/// script relies on previousSibling being the editor.
		/// </summary>
		protected override void CreateChildControls()
		{
			lblValue = new Label();
			lblValue.Attributes.Add("onclick", "this.previousSibling.style.display = 'inline'; this.style.display = 'none';");
			lblValue.CssClass = "dropLabel";

			switch (Element.Type)
			{
				case ConditionElementType.Integer:
					tbValue = new TextBox();
					tbValue.ID = "tbValue_Integer";
					tbValue.CssClass = "dropLabelText";
					tbValue.Attributes.Add("changeVisibility", "1");
					tbValue.Style.Add(HtmlTextWriterStyle.Display, "none");
					tbValue.AutoPostBack = true;

					// Inspect for NaN
					int v = 0;
					// Normalises the value for the integer editor: null becomes 0, and text that
					// int.TryParse rejects also becomes 0. For example, "abc" becomes 0 and "42"
					// is kept.
					if (this.Value == null)
						this.Value = 0;

					if (!int.TryParse(this.Value.ToString(), out v))
						this.Value = 0;

					if (this.Value != null)
					{
						tbValue.Text = this.Value.ToString();
					}
					Controls.Add(tbValue);

					// On blur, the script runs client validation for the "intValidator" group and
					// posts back only if validation passes; the validator below joins that group.
					tbValue.Attributes.Add("onblur", String.Format("if (Page_ClientValidate('intValidator')) {{ {0}; }}", this.Page.ClientScript.GetPostBackEventReference(tbValue, String.Empty)));

					if (this.Value == null)
					{
						lblValue.Text = "0";
						this.Value = 0;
					}
					else
					{
						lblValue.Text = this.Value.ToString();
					}
					lblValue.ID = "lblValue_Integer";
					Controls.Add(lblValue);

					intValidator = new RegularExpressionValidator();
					intValidator.ControlToValidate = "tbValue_Integer";
					intValidator.ErrorMessage = "*";
					intValidator.ValidationGroup = "intValidator";
					// The validator must match the whole value, so "12" passes while "-3" or "1.5"
					// fail and block the postback from onblur.
					intValidator.ValidationExpression = "[0-9]+";

					Controls.Add(intValidator);
					break;
				case ConditionElementType.MultiSelect:
					lblValue.Attributes.Remove("onclick");
					// The same reveal script as the other labels, but it also positions the list
					// box absolutely, so the four-row list floats over the layout.
					lblValue.Attributes.Add("onclick", "this.previousSibling.style.display = 'inline'; this.previousSibling.style.position = 'absolute'; this.style.display = 'none';");

					ddMultipleSelect = new ListBox();
					ddMultipleSelect.ID = "ddMultipleSelect";
					ddMultipleSelect.DataSource = Element.Items;
					ddMultipleSelect.DataTextField = "Name";
					ddMultipleSelect.DataValueField = "Key";
					ddMultipleSelect.DataBind();
					ddMultipleSelect.Attributes.Add("size", "4");
					ddMultipleSelect.Style.Add(HtmlTextWriterStyle.Display, "none");
					ddMultipleSelect.Attributes.Add("changeVisibility", "1");
					ddMultipleSelect.SelectionMode = ListSelectionMode.Multiple;

					Controls.Add(ddMultipleSelect);
					// The list box has no AutoPostBack, so its selection reaches the server only
					// when it loses focus.
					ddMultipleSelect.Attributes.Add("onblur", this.Page.ClientScript.GetPostBackEventReference(ddMultipleSelect, String.Empty));
					// Restores a saved selection: each item is selected exactly when its key is in
					// the stored array, and the label is then rebuilt from that list.
					if (Value != null && Value is string[])
					{
						List<string> listValues = new List<string>();
						foreach (string val in (string[])Value)
						{
							listValues.Add(val);
						}
						ddMultipleSelect.SelectedIndex = 0;
						foreach (ListItem item in ddMultipleSelect.Items)
						{
							if (listValues.Contains(item.Value))
							{
								item.Selected = true;
							}
							else
							{
								item.Selected = false;
							}
						}

						BindLabelForMultiple(listValues);
					}
					else if (ddMultipleSelect.Items.Count > 0)
					{
						List<string> items = new List<string>();
						items.Add(ddMultipleSelect.Items[0].Value);
						Value = items.ToArray();
						lblValue.Text = ddMultipleSelect.Items[0].Text;
					}
					lblValue.ID = "lblValue_SingleSelect";
					Controls.Add(lblValue);
					break;
				case ConditionElementType.SingleSelect:

					ddSingleSelect = new DropDownList();
					ddSingleSelect.ID = "ddSingleSelect";
					ddSingleSelect.AutoPostBack = true;
					ddSingleSelect.DataSource = Element.Items;
					ddSingleSelect.DataTextField = "Name";
					ddSingleSelect.DataValueField = "Key";
					ddSingleSelect.DataBind();
					ddSingleSelect.Style.Add(HtmlTextWriterStyle.Display, "none");
					ddSingleSelect.Attributes.Add("changeVisibility", "1");

					Controls.Add(ddSingleSelect);
					// Matches by comparing Value.ToString() with each item key. If no key matches,
					// every item is deselected and the label keeps no text.
					if (Value != null)
					{
						ddSingleSelect.SelectedIndex = 0;
						foreach (ListItem item in ddSingleSelect.Items)
						{
							item.Selected = false;
							if (item.Value == Value.ToString())
							{
								item.Selected = true;
								lblValue.Text = item.Text;
							}
						}
					}
					else if (ddSingleSelect.Items.Count > 0)
					{
						Value = ddSingleSelect.Items[0].Value;
						lblValue.Text = ddSingleSelect.Items[0].Text;
					}
					lblValue.ID = "lblValue_SingleSelect";
					Controls.Add(lblValue);
					break;
				case ConditionElementType.Text:
					tbValue = new TextBox();
					tbValue.ID = "tbValue_Text";
					tbValue.CssClass = "dropLabelText";
					tbValue.Attributes.Add("changeVisibility", "1");
					tbValue.Style.Add(HtmlTextWriterStyle.Display, "none");
					tbValue.AutoPostBack = true;

					if (this.Value != null)
					{
						tbValue.Text = this.Value.ToString();
					}
					Controls.Add(tbValue);

					tbValue.Attributes.Add("onblur", this.Page.ClientScript.GetPostBackEventReference(tbValue, String.Empty));

					// A new text condition starts with the literal value "Text", shown in the
					// label as well.
					if (this.Value == null)
					{
						lblValue.Text = "Text";
						this.Value = "Text";
					}
					else
					{
						lblValue.Text = this.Value.ToString();
					}
					lblValue.ID = "lblValue_Text";
					Controls.Add(lblValue);
					break;
				case ConditionElementType.Custom:
					lblValue.Visible = false;
					// IsNull and IsNotNull keys, or a missing control path, produce no editor. The
					// label was hidden just above, so nothing renders.
					if (Element.Key == "IsNull" || Element.Key == "IsNotNull" || string.IsNullOrEmpty(Element.CustomControlPath))
					{
						break;
					}

					// Loading goes through the container's Page, so ControlContainer and its Page
					// must be available when child controls are created.
					customControl = ControlContainer.Page.LoadControl(Element.CustomControlPath);
					if (customControl is Mediachase.BusinessFoundation.IConditionValue)
					{
						customControl.ID = this.ID + "_customControl";

						if (this.Value != null)
						{
							((IConditionValue)customControl).Value = this.Value;
						}

						// The control is added before BindData and seeded with any saved value.
						// Value is read back afterwards, so it holds whatever the control settled
						// on during binding.
						Controls.Add(customControl);
						((IConditionValue)customControl).BindData(this.ControlContainer.ExpressionPlace, this.ControlContainer.ExpressionKey, NodeElement, Element);
						Value = ((IConditionValue)customControl).Value;
					}
					else
						throw new ArgumentException(String.Format("Primitive '{0}' must implement IConditionValue ", this.Element.CustomControlPath));

					break;
				case ConditionElementType.Boolean:
				case ConditionElementType.IsNull:
				case ConditionElementType.IsNotNull:
					break;

			}
		}

		/// <summary>
		/// EnsureChildControls makes the editor fields exist before handlers are attached. Only the
		/// editor built for this Element.Type is non-null, and on postback its change event fires
		/// after Load.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			EnsureChildControls();
			if (tbValue != null)
			{
				tbValue.TextChanged += new EventHandler(tbValue_TextChanged);
			}

			if (ddSingleSelect != null)
			{
				ddSingleSelect.SelectedIndexChanged += new EventHandler(ddSingleSelect_SelectedIndexChanged);
			}

			if (ddMultipleSelect != null)
			{
				ddMultipleSelect.SelectedIndexChanged += new EventHandler(ddMultipleSelect_SelectedIndexChanged);
			}
		}

		/// <summary>
		/// A bubbled event from the custom editor copies its value into Value and returns true to
		/// stop further bubbling. Events from any other source continue upward.
		/// </summary>
		protected override bool OnBubbleEvent(object source, EventArgs args)
		{
			if (source is IConditionValue)
			{
				this.Value = ((IConditionValue)source).Value;
				return true;
			}
			return false;
		}

		protected override void OnPreRender(EventArgs e)
		{
		}

		/// <summary>
		/// Collects the keys of all selected items in list order, updates the label, and stores
		/// them as a string[] in Value.
		/// </summary>
		private void ddMultipleSelect_SelectedIndexChanged(object sender, EventArgs e)
		{
			List<string> items = new List<string>();
			foreach (ListItem s in ddMultipleSelect.Items)
			{
				if (s.Selected)
				{
					items.Add(s.Value);
				}
			}

			BindLabelForMultiple(items);
			Value = items.ToArray();
		}

		/// <summary>
		/// Shows the text of the item whose key is first in the list. When more are chosen, it adds
		/// a count of the rest. For example, three keys where the first is "Open" give "Open (2 "
		/// plus the More resource and "...)". It requires ddMultipleSelect to exist.
		/// </summary>
		private void BindLabelForMultiple(List<string> items)
		{
			if (items.Count == 0)
			{
				lblValue.Text = GlobalResource.GetString("{IbnFramework.Filter:NoRecords}");
			}
			else if (items.Count >= 1)
			{
				foreach (ListItem li in ddMultipleSelect.Items)
				{
					if (li.Value == items[0])
					{
						lblValue.Text = li.Text;
					}
				}
			}

			if (items.Count > 1)
			{
				lblValue.Text = lblValue.Text + String.Format(" ({0} {1}...)", items.Count - 1, GlobalResource.GetString("{IbnFramework.Filter:More}"));
			}
		}

		/// <summary>
		/// Stores the chosen item's key as Value and shows its display text in the label.
		/// </summary>
		private void ddSingleSelect_SelectedIndexChanged(object sender, EventArgs e)
		{
			lblValue.Text = ddSingleSelect.SelectedItem.Text;
			Value = ddSingleSelect.SelectedItem.Value;
		}

		/// <summary>
		/// Stores the raw text as a string, so an Integer condition holds a string after editing;
		/// CreateChildControls parses it again on the next build.
		/// </summary>
		private void tbValue_TextChanged(object sender, EventArgs e)
		{
			Value = tbValue.Text;
			lblValue.Text = tbValue.Text;
		}
	}
}
