/*
 * Edits the value list for a text "in" filter condition. A label shows the first value plus a
 * count of the rest, and clicking it reveals a textarea for entering one value per line.
 * Confirming through the image button stores the split lines in view state, rebinds both controls
 * and bubbles the click to the parent.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Mediachase.BusinessFoundation;
using Mediachase.Ibn.Web.UI;

namespace Mediachase.UI.Web.Apps.MetaUIEntity.Primitives
{
	public class Text_Filter__In : System.Web.UI.UserControl, IConditionValue
	{
		protected HtmlGenericControl container;
		protected HtmlTextArea taText;
		protected ImageButton imgOk;
		protected Label lblText;

		#region Page_Load
		protected void Page_Load(object sender, System.EventArgs e)
		{
			container.Style.Add(HtmlTextWriterStyle.Display, "none");

			lblText.Style.Add(HtmlTextWriterStyle.Display, "inline");
			// Shows the element just before the label in the DOM and hides the label, so the
			// textarea must come directly before it in the markup.
			lblText.Attributes.Add("onclick", @"this.previousSibling.style.display = 'inline'; this.style.display = 'none';");

			// Gives the client focus handler a postback reference to imgOk, so client script can
			// submit the form through that button.
			taText.Attributes.Add("onfocus", String.Format(@"onfocusDefaultHandler(this, ""{0}"");", Page.ClientScript.GetPostBackEventReference(imgOk, String.Empty)));
			imgOk.Click += new ImageClickEventHandler(imgOk_Click);
		}
		#endregion


		#region GetValue
		private void GetValue()
		{
			this.container.Style.Add(HtmlTextWriterStyle.Display, "none");
			// Handles both CRLF and LF line breaks and drops blank lines, so "a\r\n\r\nb" becomes
			// {"a","b"}.
			this.Value = taText.Value.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
			BindFromValue();
		}
		#endregion

		#region BindFromValue
		private void BindFromValue()
		{
			// A null value is replaced by a single default "Text" entry.
			if (this.Value == null)
			{
				this.lblText.Text = "Text";
				this.Value = new string[] { "Text" };
				return;
			}

			string[] arrValue = (string[])this.Value;

			if (arrValue.Length == 0)
			{
				lblText.Text = "Text";
				this.taText.Value = string.Empty;
			}
			else if (arrValue.Length >= 1)
			{
				string first = arrValue.GetValue(0).ToString();
				lblText.Text = Server.HtmlEncode(first);
				this.taText.Value = first;
			}

			if (arrValue.Length > 1)
			{
				// The resource string is used as a format with {0}, so for three values the label
				// shows the first value and then the count 2.
				string more = String.Format(" ({0})", CHelper.GetResFileString("{Common:tFilterMore}"));
				this.lblText.Text += String.Format(more, arrValue.Length - 1);

				this.taText.Value = string.Empty;
				foreach (string item in arrValue)
				{
					this.taText.Value = this.taText.Value + item + "\r\n";
				}
			}
		}
		#endregion

		#region imgOk_Click
		private void imgOk_Click(object sender, ImageClickEventArgs e)
		{
			GetValue();
			RaiseBubbleEvent(this, e);
		}
		#endregion

		#region IConditionValue Members

		public void BindData(string expressionPlace, string expressionKey, FilterExpressionNode node, ConditionElement condition)
		{
			BindFromValue();
		}

		public object Value
		{
			// Stored in view state, so the value survives postbacks.
			get { return this.ViewState["_Value"]; }
			set { this.ViewState["_Value"] = value; }
		}

		#endregion
	}
}
