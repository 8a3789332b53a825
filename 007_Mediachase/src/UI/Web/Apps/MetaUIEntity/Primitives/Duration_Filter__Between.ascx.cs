/*
 * Edits a between condition over two whole numbers for a filter, shown as a read-only "a and b"
 * text that turns into two text boxes when clicked. Page_Load hides the editor, wires client
 * script and hooks both TextChanged events on every request. Either change handler reads both
 * boxes through GetValue, which stores an int pair in view state and lets BindFromValue copy it
 * back to the boxes and labels, and then bubbles the event to the parent. BindData, called by the
 * host, only renders whatever Value already holds.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Mediachase.Ibn.Web.UI;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Core;
using Mediachase.BusinessFoundation;

namespace Mediachase.UI.Web.Apps.MetaUIEntity.Primitives
{
    public partial class Duration_Filter__Between : System.Web.UI.UserControl, IConditionValue
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // The editor is hidden on every request, postbacks included, so after an edit the
            // control falls back to its text form.
            container.Style.Add(HtmlTextWriterStyle.Display, "none");
            textContainer.Style.Add(HtmlTextWriterStyle.Display, "inline");
            // Clicking the text shows the DOM node just before it and hides the text itself.
            textContainer.Attributes.Add("onclick", "this.previousSibling.style.display = 'inline'; this.style.display = 'none';");
            tbText1.Attributes.Add("onfocus", string.Format("onfocusDefaultHandler(this, \"{0}\");", Page.ClientScript.GetPostBackEventReference(tbText1, "")));
            tbText2.Attributes.Add("onfocus", string.Format("onfocusDefaultHandler(this, \"{0}\");", Page.ClientScript.GetPostBackEventReference(tbText2, "")));
            // Handlers are attached on every load because event wiring is not kept between
            // requests; ASP.NET raises TextChanged after Load, so they are in place in time.
            tbText1.TextChanged += new System.EventHandler(this.tbText1_TextChanged);
            tbText2.TextChanged += new System.EventHandler(this.tbText2_TextChanged);
            lblAnd.Text = CHelper.GetResFileString("{Common:tFilterAnd}");
        }

        void tbText2_TextChanged(object sender, System.EventArgs e)
        {
            GetValue();
            RaiseBubbleEvent(this, e);
        }

        void tbText1_TextChanged(object sender, System.EventArgs e)
        {
            GetValue();
            RaiseBubbleEvent(this, e);
        }

        private void GetValue()
        {
            container.Style.Add(HtmlTextWriterStyle.Display, "none");

            // An empty box counts as 0, and any other text goes to Convert.ToInt32 under the
            // current culture, so "12" and "" give {12, 0}.
            Value = new int[] { string.IsNullOrEmpty(tbText1.Text) ? 0 : Convert.ToInt32(tbText1.Text), string.IsNullOrEmpty(tbText2.Text) ? 0 : Convert.ToInt32(tbText2.Text) };
            BindFromValue();
        }

        private void BindFromValue()
        {
            // With nothing stored, both boxes read 0 and Value becomes {0, 0}, so later reads see
            // an int pair.
            if (Value == null)
            {
                tbText1.Text = "0";
                tbText2.Text = "0";
                Value = new int[2];
            }
            else
            {
                int[] val = (int[])Value;
                // A one-element array only updates the first box, and an array whose length is not
                // two leaves the second box as it was.
                if (val.Length >= 1)
                    tbText1.Text = val.GetValue(0).ToString();
                if (val.Length == 2)
                    tbText2.Text = val.GetValue(1).ToString();
            }

            lblText.Text = tbText1.Text;
            lblText2.Text = tbText2.Text;
        }

        /// <summary>
        /// Binds the data.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="condition">The condition.</param>
        public void BindData(string expressionPlace, string expressionKey, FilterExpressionNode node, ConditionElement condition)
        {
            BindFromValue();
        }

        #region IConditionValue Members

        /// <summary>
        /// Gets the value.
        /// </summary>
        public object Value
        {
            // Kept in view state under "_Value" so the pair survives postbacks; it is null until
            // first bound.
            get { return ViewState["_Value"]; }
            set { ViewState["_Value"] = value; }
        }
        #endregion
    }
}
