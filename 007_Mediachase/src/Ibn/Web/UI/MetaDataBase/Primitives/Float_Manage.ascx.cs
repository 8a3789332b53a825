/*
 * Edits the minimum, maximum and default of a floating-point field, starting new fields at a range
 * of minus to plus 10^12. BindData fills three text boxes, with fixed numbers for a new field or
 * from a stored field's attributes and default. FieldAttributes and GetDefaultValue parse the same
 * boxes afterwards, so these boxes are the only shared state and binding precedes reading.
 */
namespace Mediachase.Ibn.Web.UI.MetaDataBase.Primitives
{
using System;

    public class Float_Manage : System.Web.UI.UserControl, Mediachase.BusinessFoundation.IManageControl
    {
        protected System.Web.UI.WebControls.Literal Literal1;
        protected System.Web.UI.WebControls.TextBox txtMinValue;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfvMinValue;
        protected System.Web.UI.WebControls.Literal Literal2;
        protected System.Web.UI.WebControls.TextBox txtMaxValue;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfvMaxValue;
        protected System.Web.UI.WebControls.CompareValidator cvMaxValue;
        protected System.Web.UI.WebControls.Literal Literal3;
        protected System.Web.UI.WebControls.TextBox txtDefaultValue;
        protected System.Web.UI.WebControls.CompareValidator cvDefaultValueMin;
        protected System.Web.UI.WebControls.CompareValidator cvDefaultValueMax;

        protected void Page_Load(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Whitespace-only or empty text gives an empty string, meaning no default. Otherwise the
        /// current-culture text is re-emitted in invariant form, so "3,25" under a comma-decimal
        /// culture becomes "3.25".
        /// </summary>
        public string GetDefaultValue(bool AllowNulls)
        {
            if (txtDefaultValue.Text.Trim() == string.Empty)
                return string.Empty;

            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("");
            return Double.Parse(txtDefaultValue.Text).ToString(ci);
        }

        public Mediachase.BusinessFoundation.Data.Meta.Management.AttributeCollection FieldAttributes 
		{
			get 
			{
                System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("");

				Mediachase.BusinessFoundation.Data.Meta.Management.AttributeCollection attributes = new Mediachase.BusinessFoundation.Data.Meta.Management.AttributeCollection ();

                // Each bound is optional: a blank box adds no attribute, and filled boxes are
                // stored as doubles. Text Double.Parse cannot read throws.
                if (txtMinValue.Text.Trim() != string.Empty)
                    attributes.Add("MinValue", Double.Parse(txtMinValue.Text));

                if (txtMaxValue.Text.Trim() != string.Empty)
                    attributes.Add("MaxValue", Double.Parse(txtMaxValue.Text));

				return attributes;
			}
		}

        public void BindData(Mediachase.BusinessFoundation.Data.Meta.Management.MetaClass mc, string FieldType)
        {
			// Under a culture with two "f" digits, the maximum shows as "1000000000000.00" and the
			// default as "0.00", text that Double.Parse accepts back.
			double minValue = -1000000000000;
			double maxValue = 1000000000000;
			double defaultValue = 0;

			txtMinValue.Text = minValue.ToString("f");
			txtMaxValue.Text = maxValue.ToString("f");
			txtDefaultValue.Text = defaultValue.ToString("f");
        }

        public void BindData(Mediachase.BusinessFoundation.Data.Meta.Management.MetaField mf)
        {
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("");

            // A missing attribute clears its box, so FieldAttributes will then omit that bound.
            if (mf.Attributes.ContainsKey("MinValue"))
				txtMinValue.Text = ((Double)mf.Attributes ["MinValue"]).ToString("f");
			else
				txtMinValue.Text = "";

            if (mf.Attributes.ContainsKey("MaxValue"))
				txtMaxValue.Text = ((Double) mf.Attributes ["MaxValue"]).ToString("f");
			else
				txtMaxValue.Text = "";

            // The value comes from DefaultValue.Evaluate, not from the stored string, and is cast
            // to double before formatting.
            if (mf.DefaultValue != string.Empty)
                txtDefaultValue.Text = ((Double)Mediachase.BusinessFoundation.Data.Meta.DefaultValue.Evaluate(mf)).ToString("f");
            else
                txtDefaultValue.Text = "";
        }

    }
}
