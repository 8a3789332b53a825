/*
 * Lets the user configure a back-reference meta field by choosing one reference field from those
 * that mc.FindReferencesWithoutBack returns. BindData(MetaClass, ...) fills the drop-down with
 * "Class (Field)" text and "Class,Field" values. FieldAttributes splits the selected value back
 * into MetaClassName and MetaFieldName. When an existing field is edited, BindData(MetaField)
 * shows only its stored pair and locks the list.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using AttributeCollection = Mediachase.BusinessFoundation.Data.Meta.Management.AttributeCollection;

namespace Mediachase.Ibn.Web.UI.MetaDataBase.Primitives
{
	public partial class BackReference_Manage : System.Web.UI.UserControl, IManageControl
	{
		protected void Page_Load(object sender, EventArgs e)
		{
		}
        #region IManageControl Members

        /// <summary>
        /// A back reference has no default value, so null is returned whatever AllowNulls is.
        /// </summary>
        public string GetDefaultValue(bool AllowNulls)
        {
            return null;
        }

        public AttributeCollection FieldAttributes
        {
            get
            {
                // Relies on the comma that BindData writes: for example, "Contact,Owner" yields
                // items "Contact" and "Owner".
                var items = ddlClass.SelectedValue.Split(',');
                var collection = new AttributeCollection();
                collection.Add("MetaClassName", items[0]);
                collection.Add("MetaFieldName", items[1]);

                return collection;
            }
        }
        public void BindData(MetaClass mc, string FieldType)
        {
            foreach (var field in mc.FindReferencesWithoutBack())
            {
                var metaClassName = field.MetaClass.Name;
                var metaFieldName = field.Name;
                ddlClass.Items.Add(new ListItem(string.Format("{0} ({1})", metaClassName, metaFieldName),
                    string.Format("{0},{1}", metaClassName, metaFieldName)));
            }
        }

        public void BindData(MetaField mf)
        {
            var metaClassName = mf.Attributes["MetaClassName"].ToString();
            var metaFieldName = mf.Attributes["MetaFieldName"].ToString();
            ddlClass.Items.Add(new ListItem(string.Format("{0} ({1})", metaClassName, metaFieldName),
                    string.Format("{0},{1}", metaClassName, metaFieldName)));
            // Disabling the list leaves the stored pair as the only value that FieldAttributes can
            // return.
            ddlClass.Enabled = false;
        }
        #endregion
    }
}
