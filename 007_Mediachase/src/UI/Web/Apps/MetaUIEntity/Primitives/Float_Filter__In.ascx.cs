/*
 * Edits an "in list" condition over decimal numbers. A label shows the first value with Scale
 * decimals and a count of the rest, and clicking it reveals a text area with one number per line
 * and an OK image button. BindData sets Scale and Precision from the filtered meta field and
 * renders the stored array. The OK click runs GetValue, which truncates and parses each line,
 * commits the whole double array to view state only if every line parsed, rebinds, and then
 * bubbles the click to the parent.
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
using System.Globalization;
using System.Collections.Generic;

namespace Mediachase.UI.Web.Apps.MetaUIEntity.Primitives
{
    public partial class Float_Filter__In : System.Web.UI.UserControl, IConditionValue
    {
        #region Scale
        /// <summary>
        /// Gets or sets the scale.
        /// </summary>
        /// <value>The scale.</value>
        int Scale
        {
            get
            {
                if (ViewState["_Scale"] == null)
                    return 2;
                else
                    return Convert.ToInt32(ViewState["_Scale"].ToString(), CultureInfo.InvariantCulture);
            }
            set
            {
                ViewState["_Scale"] = value;
            }
        }

        #endregion

        #region Precision
        /// <summary>
        /// Gets or sets the precision.
        /// </summary>
        /// <value>The precision.</value>
        int Precision
        {
            get
            {
                if (ViewState["Precision"] == null)
                    return 6;
                else
                    return Convert.ToInt32(ViewState["Precision"].ToString(), CultureInfo.InvariantCulture);
            }
            set
            {
                ViewState["Precision"] = value;
            }
        }

        #endregion

        #region PageLoad
        protected void Page_Load(object sender, EventArgs e)
        {
            container.Style.Add(HtmlTextWriterStyle.Display, "none");
            lblText.Style.Add(HtmlTextWriterStyle.Display, "inline");
            lblText.Attributes.Add("onclick", "this.previousSibling.style.display = 'inline'; this.style.display = 'none';");
            // Focus hands the client handler the postback script of imgOk, so submitting the list
            // arrives as the OK button's Click.
            taText.Attributes.Add("onfocus", string.Format("onfocusDefaultHandler(this, \"{0}\");", Page.ClientScript.GetPostBackEventReference(imgOk, "")));
            imgOk.Click += new System.Web.UI.ImageClickEventHandler(imgOk_Click);
            // Cleared on each load because GetValue uses an empty marker as its signal that every
            // line parsed.
            lblError.Text = string.Empty;
        }

        #endregion

        #region GetValue
        /// <summary>
        /// Gets the value.
        /// </summary>
        private void GetValue()
        {
            CultureInfo ci = CultureInfo.CurrentCulture;

            container.Style.Add(HtmlTextWriterStyle.Display, "none");

            // Lines are split on "\n" only and blank lines dropped; a leftover "\r" is accepted
            // because double.TryParse with its default style allows trailing white space.
            string[] val = taText.Value.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);

            List<double> ret = new List<double>();
            double parsedValue = 0;

            foreach (string v in val)
            {
                // Each line is cut Scale digits past the current culture's separator. With Scale
                // 2, "1.005\r" has the separator at 1, keeps 4 characters and parses as "1.00".
                int index = v.IndexOf(ci.NumberFormat.NumberDecimalSeparator);
                string vv = v;
                if (index >= 0)
                {
                    vv = vv.Substring(0, Math.Min(vv.Length, index + Scale + 1));
                }
                // A bad line sets "*" but parsing continues, so the marker records that at least
                // one line failed.
                if (double.TryParse(vv, out parsedValue))
                    ret.Add(parsedValue);
                else
                    lblError.Text = "*";
            }

            // Any failed line leaves Value and the display as they were, so "2\nabc" changes
            // nothing.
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
            if (Value == null)
            {
                // With nothing stored, the label shows 0.0 and Value becomes {0.0}; the method
                // returns without touching the text area.
                lblText.Text = "0.0";
                Value = new double[1];
                return;
            }
            double[] val = (double[])Value;
            if (val.Length == 0)
            {
                lblText.Text = "0.0";
                taText.Value = string.Empty;
            }
            else if (val.Length >= 1)
            {
                double firstValue = (double)val.GetValue(0);
                // Only the first value is formatted with Scale decimals for the label, and in the
                // single-value case the text area copies that same text.
                lblText.Text = firstValue.ToString(string.Format("F{0}", Scale), CultureInfo.CurrentCulture);
                taText.Value = lblText.Text;
            }
            if (val.Length > 1)
            {
                string s = string.Format(" ({0})", CHelper.GetResFileString("{Common:tFilterMore}"));
                // The tFilterMore resource is used as a format string with the number of extra
                // values, so three values give 2.
                lblText.Text += string.Format(s, val.Length - 1);

                taText.Value = string.Empty;

                // The text area is rebuilt from all values using plain ToString, not Scale, so 2.5
                // with Scale 2 appears as "2.50" in the label but "2.5" here.
                foreach (double v in val)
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
            // The field lookup uses the id derived from expressionPlace and node.Key before its
            // first '-'; Scale and Precision change only when both attributes are present.
            Mediachase.BusinessFoundation.Data.Meta.Management.MetaField field = MetaDataWrapper.GetMetaFieldByName(MetaViewGroupUtil.GetIdFromUniqueKey(expressionPlace), node.Key.Split(new char[] { '-' })[0]);
            if (field.Attributes["Precision"] != null && field.Attributes["Scale"] != null)
            {
                Scale = Convert.ToInt32((field.Attributes["Scale"]).ToString(), CultureInfo.InvariantCulture);
                Precision = Convert.ToInt32((field.Attributes["Precision"]).ToString(), CultureInfo.InvariantCulture);
            }
            BindFromValue();
        }
        #endregion

        #region IConditionValue Members
        /// <summary>
        /// Gets the value.
        /// </summary>
        public object Value
        {
            // A double array kept in view state under "_Value".
            get { return ViewState["_Value"]; }
            set { ViewState["_Value"] = value; }
        }
        #endregion
    }
}
