/*
 * Edits an "in list" condition over text values. A label shows the first entry and a count of the
 * others, and clicking it reveals a text area with one entry per line and an OK image button. The
 * OK click runs GetValue, which splits the text into a string array kept in view state and rebinds
 * the label and text area, then bubbles the click to the parent. Entries are kept as typed, with
 * no parsing, and BindData just renders the stored Value.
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
    public partial class EMail_Filter__In : System.Web.UI.UserControl, IConditionValue
    {
        #region PageLoad
        protected void Page_Load(object sender, EventArgs e)
        {
            container.Style.Add(HtmlTextWriterStyle.Display, "none");
            lblText.Style.Add(HtmlTextWriterStyle.Display, "inline");
            lblText.Attributes.Add("onclick", "this.previousSibling.style.display = 'inline'; this.style.display = 'none';");
            taText.Attributes.Add("onfocus", string.Format("onfocusDefaultHandler(this, \"{0}\");", Page.ClientScript.GetPostBackEventReference(imgOk, "")));
            imgOk.Click += new System.Web.UI.ImageClickEventHandler(imgOk_Click);
        }

        #endregion

        #region GetValue
        /// <summary>
        /// Gets the value.
        /// </summary>
        private void GetValue()
        {
            container.Style.Add(HtmlTextWriterStyle.Display, "none");

            // Lines are split on both "\r\n" and "\n" line breaks, so no item keeps a trailing
            // "\r".
            Value = taText.Value.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            // Rebinding at once turns the posted text into the label summary; a text area holding
            // only blank lines yields an empty array rather than null.
            BindFromValue();
        }

        #endregion

        #region BindFromValue
        private void BindFromValue()
        {
            if (Value == null)
            {
                // With nothing stored, the label shows the literal "Text" and Value becomes a
                // one-element array holding that same word.
                lblText.Text = "Text";
                Value = new string[1] { "Text" };
                return;
            }
            string[] val = (string[])Value;
            if (val.Length == 0)
            {
                lblText.Text = "Text";
                taText.Value = string.Empty;
            }
            else if (val.Length >= 1)
            {
                // Only the label text is HTML-encoded, because a Label renders its Text as markup;
                // the text area receives the raw entry.
                lblText.Text = HttpUtility.HtmlEncode(val.GetValue(0).ToString());
                taText.Value = val.GetValue(0).ToString();
            }
            // With several entries, the label gains a tFilterMore suffix filled with the number of
            // extra entries (four entries give 3), and the text area lists every entry on its own
            // line ending in "\r\n".
            if (val.Length > 1)
            {
                string s = string.Format(" ({0})", CHelper.GetResFileString("{Common:tFilterMore}"));
                lblText.Text += string.Format(s, val.Length - 1);

                taText.Value = string.Empty;

                foreach (string v in val)
                    taText.Value += v + "\r\n";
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
            // Stored in view state under "_Value" as a string array.
            get { return ViewState["_Value"]; }
            set { ViewState["_Value"] = value; }
        }
        #endregion
    }
}
