/*
 * Edits a between condition over two decimal numbers. Two labels joined by a localized "and"
 * become two text boxes when clicked. BindData pulls Scale and Precision from the filtered meta
 * field, then renders the stored pair. Each TextChanged handler parses both boxes with the current
 * culture and, when both succeed, stores a double pair in view state and bubbles the event; on
 * failure it shows the "*" marker. Every handler run ends in BindFromValue, which refills labels
 * and boxes from Value with Scale decimals.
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

namespace Mediachase.UI.Web.Apps.MetaUIEntity.Primitives
{
    public partial class Float_Filter__Between : System.Web.UI.UserControl, IConditionValue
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
                // Decimal places used for display and for cutting typed input; 2 until a value is
                // stored in view state.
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
                // Defaults to 6 when no Precision is stored in view state.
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
            textContainer.Style.Add(HtmlTextWriterStyle.Display, "inline");
            // Clicking the text shows the DOM node just before the text container and hides the
            // container.
            textContainer.Attributes.Add("onclick", "this.previousSibling.style.display = 'inline'; this.style.display = 'none';");
            tbText1.Attributes.Add("onfocus", string.Format("onfocusDefaultHandler(this, \"{0}\");", Page.ClientScript.GetPostBackEventReference(tbText1, "")));
            tbText2.Attributes.Add("onfocus", string.Format("onfocusDefaultHandler(this, \"{0}\");", Page.ClientScript.GetPostBackEventReference(tbText2, "")));
            tbText1.TextChanged += new System.EventHandler(this.tbText1_TextChanged);
            tbText2.TextChanged += new System.EventHandler(this.tbText2_TextChanged);
            lblAnd.Text = CHelper.GetResFileString("{Common:tFilterAnd}");
            // Cleared on every load so the marker only reports a failure from the current
            // postback.
            lblError.Text = string.Empty;
        }

        #endregion

        #region tbText2_TextChanged
        void tbText2_TextChanged(object sender, System.EventArgs e)
        {
            double ret = 0;

            // Both boxes are read as typed, with no truncation, and both must parse before the
            // pair is stored. The && short-circuits, so a bad first box skips parsing the second.
            if (double.TryParse(tbText1.Text, out ret) && double.TryParse(tbText2.Text, out ret))
            {
                lblError.Text = string.Empty;

                Value = new double[] { Convert.ToDouble(tbText1.Text), Convert.ToDouble(tbText2.Text) };
                RaiseBubbleEvent(this, e);
            }
            else
                lblError.Text = "*";
            // Runs on both branches, so after a failed parse the boxes show the previously stored
            // pair again.
            BindFromValue();
        }

        #endregion

        #region tbText1_TextChanged
        void tbText1_TextChanged(object sender, System.EventArgs e)
        {
            CultureInfo ci = CultureInfo.CurrentCulture;
            double ret = 0;
            // Before parsing, each box is cut Scale digits past the current culture's separator.
            // With Scale 2, "7.999" has the separator at 1, keeps 1+2+1=4 characters and becomes
            // "7.99", not 8.00.
            int index = tbText1.Text.IndexOf(ci.NumberFormat.NumberDecimalSeparator);
            string text1 = tbText1.Text;
            string text2 = tbText2.Text;

            if (index >= 0)
            {
                text1 = text1.Substring(0, Math.Min(text1.Length, index + Scale + 1));
            }

            index = tbText2.Text.IndexOf(ci.NumberFormat.NumberDecimalSeparator);
            if (index >= 0)
            {
                text2 = text2.Substring(0, Math.Min(text2.Length, index + Scale + 1));
            }

            // The stored pair is built from the truncated strings, so Value and the redisplayed
            // boxes agree on Scale digits.
            if (double.TryParse(text1, out ret) && double.TryParse(text2, out ret))
            {
                lblError.Text = string.Empty;

                Value = new double[] { Convert.ToDouble(text1), Convert.ToDouble(text2) };
                RaiseBubbleEvent(this, e);
            }
            else
                lblError.Text = "*";
            BindFromValue();
        }

        #endregion

        #region BindFromValue
        private void BindFromValue()
        {
            if (Value == null)
            {
                // With no stored pair yet, both labels show a zero and Value becomes {0.0, 0.0},
                // leaving the boxes untouched.
                lblText.Text = "0.0%";
                lblText2.Text = "0.0%";
                Value = new double[2];
            }
            else
            {
                double[] val = (double[])Value;
                // Each number is formatted with "F" plus Scale in the current culture; the label
                // adds a "%" sign while the box does not, so 5 with Scale 2 gives "5.00%" and
                // "5.00".
                lblText.Text = ((double)val.GetValue(0)).ToString(string.Format("F{0}", Scale), CultureInfo.CurrentCulture) + "%";
                tbText1.Text = ((double)val.GetValue(0)).ToString(string.Format("F{0}", Scale), CultureInfo.CurrentCulture);

                lblText2.Text = ((double)val.GetValue(1)).ToString(string.Format("F{0}", Scale), CultureInfo.CurrentCulture) + "%";
                tbText2.Text = ((double)val.GetValue(1)).ToString(string.Format("F{0}", Scale), CultureInfo.CurrentCulture);
            }
        }
        #endregion

        #region BindData
        public void BindData(string expressionPlace, string expressionKey, FilterExpressionNode node, ConditionElement condition)
        {
            // The field is looked up by the id that MetaViewGroupUtil derives from expressionPlace
            // and by node.Key cut at its first '-'. Only when both Precision and Scale attributes
            // exist are they copied into view state; Scale must be set before BindFromValue
            // formats the numbers.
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
            // A double[2] pair (from, to) kept in view state under "_Value".
            get { return ViewState["_Value"]; }
            set { ViewState["_Value"] = value; }
        }
        #endregion
    }
}
