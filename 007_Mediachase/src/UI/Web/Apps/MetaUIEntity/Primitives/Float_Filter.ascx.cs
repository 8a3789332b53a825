/*
 * Edits a single decimal-number condition: a label shows the current number, and clicking it
 * reveals a text box. BindData takes Scale and Precision from the filtered meta field and renders
 * the stored number. The box's TextChanged handler truncates the input to Scale decimals and, if
 * it parses, stores the double in view state and bubbles the event; otherwise it sets the "*"
 * marker. In both cases it re-renders from Value.
 */
using System;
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
    public partial class Float_Filter : System.Web.UI.UserControl, IConditionValue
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
                // Decimal places for display and for input truncation; 2 unless a value has been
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
                // 6 unless a Precision has been stored in view state.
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
            tbText1.Attributes.Add("onfocus", string.Format("onfocusDefaultHandler(this, \"{0}\");", Page.ClientScript.GetPostBackEventReference(tbText1, "")));
            // Attached on every load because handlers are not kept between requests; on a postback
            // TextChanged fires after Load, so the handler is ready.
            tbText1.TextChanged += new System.EventHandler(this.tbText1_TextChanged);
            lblError.Text = string.Empty;
        }

        #endregion

        #region tbText1_TextChanged
        void tbText1_TextChanged(object sender, System.EventArgs e)
        {
            CultureInfo ci = CultureInfo.CurrentCulture;
            double ret = 0;
            // Input is cut Scale digits past the current culture's decimal separator, truncating
            // without rounding. With Scale 3, "0.98765" has the separator at 1, keeps 1+3+1=5
            // characters and becomes "0.987".
            int index = tbText1.Text.IndexOf(ci.NumberFormat.NumberDecimalSeparator);
            string text1 = tbText1.Text;

            if (index >= 0)
            {
                text1 = text1.Substring(0, Math.Min(text1.Length, index + Scale + 1));
            }

            // On a parse failure Value is left unchanged, and the BindFromValue call below writes
            // that old number back into the box.
            if (double.TryParse(text1, out ret))
            {
                lblError.Text = string.Empty;

                Value = ret;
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
            // First render: the label shows 0.0 and Value becomes the int 0, which the branch
            // below also handles because it reparses Value from its string form.
            if (Value == null)
            {
                lblText.Text = "0.0";
                Value = 0;
            }
            else
            {
                // Value may hold a double or that int 0, so it is parsed from its string. The
                // label gains a "%" sign, while the box gets only the number with Scale decimals.
                double val = double.Parse(Value.ToString());
                lblText.Text = val.ToString(string.Format("F{0}", Scale), CultureInfo.CurrentCulture) + "%";
                tbText1.Text = val.ToString(string.Format("F{0}", Scale), CultureInfo.CurrentCulture);
            }
        }
        #endregion

        #region BindData
        public void BindData(string expressionPlace, string expressionKey, FilterExpressionNode node, ConditionElement condition)
        {
            // The field lookup uses the id derived from expressionPlace and node.Key up to its
            // first '-'; both attributes must be present for either to be taken.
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
            // A boxed number kept in view state under "_Value".
            get { return ViewState["_Value"]; }
            set { ViewState["_Value"] = value; }
        }

        #endregion
    }
}
