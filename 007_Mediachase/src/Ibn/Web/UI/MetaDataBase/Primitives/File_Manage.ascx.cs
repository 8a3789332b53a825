/*
 * Edits one setting of a file field: a regular-expression pattern kept under the NameRegexPattern
 * attribute. BindData(mf) fills the text box from a stored field, and FieldAttributes reads it
 * back into a new collection on each get, so the box is the only state shared between them.
 */
namespace Mediachase.Ibn.Web.UI.MetaDataBase.Primitives
{
using System;

    public class File_Manage : System.Web.UI.UserControl, Mediachase.BusinessFoundation.IManageControl
    {
        protected System.Web.UI.WebControls.Literal Literal1;
        protected System.Web.UI.WebControls.TextBox txtRegexPattern;

        protected void Page_Load(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Gives no default value, whatever AllowNulls says.
        /// </summary>
        public string GetDefaultValue(bool AllowNulls)
        {
            return null;
        }

        public Mediachase.BusinessFoundation.Data.Meta.Management.AttributeCollection FieldAttributes 
		{
			get 
			{
				Mediachase.BusinessFoundation.Data.Meta.Management.AttributeCollection attributes = new Mediachase.BusinessFoundation.Data.Meta.Management.AttributeCollection ();

                attributes.Add ("NameRegexPattern", txtRegexPattern.Text);

				return attributes;
			}
		}

        /// <summary>
        /// A new field leaves the pattern box as the markup sets it.
        /// </summary>
        public void BindData(Mediachase.BusinessFoundation.Data.Meta.Management.MetaClass mc, string FieldType)
        {
        }

        public void BindData(Mediachase.BusinessFoundation.Data.Meta.Management.MetaField mf)
        {
            txtRegexPattern.Text = mf.Attributes ["NameRegexPattern"].ToString();
        }
    }
}
