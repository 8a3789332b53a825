/*
 * Edits an "in list" condition over whole numbers. A label shows the first number plus a count of
 * the rest, and clicking it reveals a text area with one number per line and an OK image button.
 * Clicking OK runs GetValue, which parses each line into an int array, stores it in view state and
 * rebinds the label and text area, then bubbles the click to the parent. BindData re-renders the
 * stored Value, and lblError is cleared on every load so a failed parse marks only the request it
 * happened in.
 */
using System;
using System.Data;
using System.Collections.Generic;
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
    public partial class Duration_Filter__In : System.Web.UI.UserControl, IConditionValue
    {
        #region PageLoad
        protected void Page_Load(object sender, EventArgs e)
        {
            container.Style.Add(HtmlTextWriterStyle.Display, "none");
            lblText.Style.Add(HtmlTextWriterStyle.Display, "inline");
            lblText.Attributes.Add("onclick", "this.previousSibling.style.display = 'inline'; this.style.display = 'none';");
            // Focusing the text area hands the client handler the postback script of imgOk, not of
            // the text area, so the submit arrives as the OK button's Click.
            taText.Attributes.Add("onfocus", string.Format("onfocusDefaultHandler(this, \"{0}\");", Page.ClientScript.GetPostBackEventReference(imgOk, "")));
            imgOk.Click += new System.Web.UI.ImageClickEventHandler(imgOk_Click);
            lblError.Text = string.Empty;
        }

        #endregion

        #region GetValue
        /// <summary>
        /// Gets the value.
        /// </summary>
        private void GetValue()
        {
            container.Style.Add(HtmlTextWriterStyle.Display, "none");

            // Lines are split on "\n" only, so a "\r" can remain at a line end, but int.TryParse
            // with its default style accepts trailing white space, so "5\r" still parses as 5;
            // blank lines are dropped.
            string[] val = taText.Value.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);

            List<int> ret = new List<int>();

            int parsedValue = 0;
            foreach (string v in val)
            {
                // A bad line sets the "*" marker and the loop goes on; the marker then blocks the
                // commit below, so "1\nx\n3" leaves the old Value and text in place.
                if (int.TryParse(v, out parsedValue))
                    ret.Add(parsedValue);
                else
                    lblError.Text = "*";
            }

            if (lblError.Text == string.Empty)
            {
                Value = ret.ToArray();
                BindFromValue();
            }
        }

        #endregion

        #region BindFromValue
        private void BindFromValue()
        {
            // With nothing stored, the label shows 0 and Value becomes the one-element array {0};
            // the text area is left as posted.
            if (Value == null)
            {
                lblText.Text = "0";
                Value = new int[1];
                return;
            }
            int[] val = (int[])Value;
            if (val.Length == 0)
            {
                lblText.Text = "0";
                taText.Value = string.Empty;
            }
            else if (val.Length >= 1)
            {
                lblText.Text = val.GetValue(0).ToString();
                taText.Value = lblText.Text;
            }
            // For more than one value, the label gets a suffix built from the tFilterMore
            // resource, used as a format string with the count of extra values (3 values give 2).
            // The text area is rebuilt with every value, the first included, each on its own line.
            if (val.Length > 1)
            {
                string s = string.Format(" ({0})", CHelper.GetResFileString("{Common:tFilterMore}"));
                lblText.Text += string.Format(s, val.Length - 1);

                taText.Value = string.Empty;

                foreach (int v in val)
                    taText.Value += v.ToString() + "\r\n";
            }
        }
        #endregion

        #region imgOk_Click
        void imgOk_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            GetValue();
            RaiseBubbleEvent(this, e);
        }
        #endregion

        #region BindData
        public void BindData(string expressionPlace, string expressionKey, FilterExpressionNode node, ConditionElement condition)
        {
            BindFromValue();
        }
        #endregion

        #region IConditionValue Members
        /// <summary>
        /// Gets the value.
        /// </summary>
        public object Value
        {
            // Stored in view state under "_Value" as an int array, so it survives postbacks.
            get { return ViewState["_Value"]; }
            set { ViewState["_Value"] = value; }
        }

        #endregion
    }
}
