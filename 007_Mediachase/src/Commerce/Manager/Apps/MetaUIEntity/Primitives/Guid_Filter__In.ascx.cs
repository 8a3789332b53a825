/*
 * Lets a filter condition take a list of GUIDs. A label shows the current value; clicking it
 * reveals a text area, and the OK image button parses the text into a Guid array. The result goes
 * into Value, which is kept in ViewState so it survives postbacks, and BindFromValue renders that
 * array back into the label and text area.
 */
namespace Mediachase.Commerce.Manager.Apps.MetaUIEntity.Primitives
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    using Mediachase.Ibn;
    using Mediachase.BusinessFoundation.Data;

    using Mediachase.BusinessFoundation;
    using Mediachase.MetaDataPlus;
    using Mediachase.MetaDataPlus.Configurator;

    using Mediachase.Ibn.Web.UI;
    using Mediachase.Web.Console.Interfaces;

    public partial class Guid_Filter__In : System.Web.UI.UserControl, IConditionValue
    {
        #region Events
        protected void Page_Load(object sender, EventArgs e)
        {
			this.container.Style.Add(HtmlTextWriterStyle.Display, "none");
			this.lblText.Style.Add(HtmlTextWriterStyle.Display, "inline");
			// The page starts collapsed, with the container hidden and the label shown. The
			// label's client click shows its previous sibling element and hides the label itself.
			this.lblText.Attributes.Add("onclick", "this.previousSibling.style.display = 'inline'; this.style.display = 'none';");
			this.taText.Attributes.Add("onfocus", String.Format("onfocusDefaultHandler(this, \"{0}\");", Page.ClientScript.GetPostBackEventReference(this.imgOk, "")));
            // The handler is attached on every load, including postbacks, because the Click event
            // is only raised when the handler is attached.
            this.imgOk.Click += new ImageClickEventHandler(imgOk_Click);
            // Cleared on each request so that GetValue's error check only sees tokens parsed in
            // this postback.
            this.lblError.Text = String.Empty;
        }

        private void GetValue()
        {
			this.container.Style.Add(HtmlTextWriterStyle.Display, "none");
			// Tokens can be separated by newlines, semicolons, spaces or colons, and empty pieces
			// are dropped, so "a;b c" yields three tokens.
			string[] items = this.taText.Value.Split(new string[] { "\n", ";", " ", ":" }, StringSplitOptions.RemoveEmptyEntries);
            List<Guid> values = new List<Guid>();
            foreach (string item in items)
            {
                try
                {
                    values.Add(new Guid(item));
                }
                catch (System.FormatException)
				{
					// A bad token sets the error mark, but parsing goes on. Any error leaves Value
					// and the display unchanged.
					this.lblError.Text = "*";
				}
			}
            if (lblError.Text == String.Empty)
            {
                Value = values.ToArray();
                BindFromValue();
            }
        }

        private void BindFromValue()
        {
            if (Value == null)
            {
				this.lblText.Text = Guid.Empty.ToString();
                Value = new Guid[] { Guid.Empty };
            }
            else
            {
				var arrValue = (Guid[])Value;
				if (arrValue.Length == 0)
                {
					this.lblText.Text = Guid.Empty.ToString();
					this.taText.Value = lblText.Text;
                }
                else if (arrValue.Length >= 1)
                {
					var firstGuid = arrValue.First();
					this.lblText.Text = firstGuid.ToString();
					this.taText.Value = lblText.Text;
                }
                // For example, three GUIDs give the label the first GUID followed by the resource
                // text in parentheses, formatted with 2. The text area then lists all three GUIDs,
                // one per line.
                if (arrValue.Length > 1)
                {
                    string moreString = String.Format(" ({0})", CHelper.GetResFileString("{Common:tFilterMore}"));
					this.lblText.Text += String.Format(moreString, arrValue.Length - 1);
                    this.taText.Value = String.Empty;
                    foreach (Guid item in arrValue)
                    {
						this.taText.Value += item.ToString() + "\r\n";
                    }
                }
            }
        }

        private void imgOk_Click(object sender, ImageClickEventArgs e)
        {
            GetValue();
            // The event bubbles to the parent whether or not parsing succeeded.
            RaiseBubbleEvent(this, e);
        }
        #endregion

        #region IConditionValue Members

        /// <summary>
        /// The parameters are ignored, and the control renders only from the stored Value.
        /// </summary>
        public void BindData(string expressionPlace, string expressionKey, FilterExpressionNode node, ConditionElement condition)
        {
            BindFromValue();
        }

        public object Value
        {
            get
            {
                return ViewState["_Value"];
            }
            set
            {
                ViewState["_Value"] = value;
            }
        }

        #endregion
    }
}
