/*
 * Edits the minimum, maximum and default of a floating-point field, starting new fields at a 0 to
 * 100 range. BindData fills three text boxes, with fixed numbers for a new field or from a stored
 * field's attributes and default. FieldAttributes and GetDefaultValue later parse those same
 * boxes, so the boxes are the only state between the calls and binding comes first.
 */
namespace Mediachase.Ibn.Web.UI.MetaDataBase.Primitives
{
using System;

    public class FloatPercent_Manage : System.Web.UI.UserControl, Mediachase.BusinessFoundation.IManageControl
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
        /// Blank or whitespace-only text means no default and yields an empty string. Other text is
        /// parsed in the current culture and written in the invariant culture, so under a
        /// comma-decimal culture "12,5" is stored as "12.5".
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

                // A bound is added only when its box is not blank, and it is stored as a double,
                // not as text. Non-numeric text makes Double.Parse throw.
                if (txtMinValue.Text.Trim() != string.Empty)
                    attributes.Add("MinValue", Double.Parse(txtMinValue.Text));

                if (txtMaxValue.Text.Trim() != string.Empty)
                    attributes.Add("MaxValue", Double.Parse(txtMaxValue.Text));

				return attributes;
			}
		}

        public void BindData(Mediachase.BusinessFoundation.Data.Meta.Management.MetaClass mc, string FieldType)
        {
			double minValue = 0.0d;
			double maxValue = 100.0d;
			double defaultValue = 0.0d;

			// The "f" format follows the current culture, so under one with two decimal digits
			// 100.0 shows as "100.00", and Double.Parse reads it back the same way.
			txtMinValue.Text = minValue.ToString("f");
			txtMaxValue.Text = maxValue.ToString("f");
			txtDefaultValue.Text = defaultValue.ToString("f");
        }

        public void BindData(Mediachase.BusinessFoundation.Data.Meta.Management.MetaField mf)
        {
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("");

            if (mf.Attributes.ContainsKey("MinValue"))
				txtMinValue.Text = ((Double)mf.Attributes ["MinValue"]).ToString("f");
			else
				txtMinValue.Text = "";

            if (mf.Attributes.ContainsKey("MaxValue"))
				txtMaxValue.Text = ((Double) mf.Attributes ["MaxValue"]).ToString("f");
			else
				txtMaxValue.Text = "";

            // The stored string is not parsed here: DefaultValue.Evaluate supplies the value,
            // which is cast to double and shown in current-culture "f" form.
            if (mf.DefaultValue != string.Empty)
                txtDefaultValue.Text = ((Double)Mediachase.BusinessFoundation.Data.Meta.DefaultValue.Evaluate(mf)).ToString("f");
            else
                txtDefaultValue.Text = "";
        }
    }
}
