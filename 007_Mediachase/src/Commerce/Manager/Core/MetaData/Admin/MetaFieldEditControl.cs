using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls;
using Mediachase.MetaDataPlus.Configurator;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Common;

namespace Mediachase.Commerce.Manager.Core.MetaData.Admin
{
	/// <summary>
	/// The meta-field editor that the catalog and order admin pages embed. It works in the meta-data context that
	/// the host page sets (<see cref="BaseUserControl.MDContext"/>): saving creates the field in the query string's
	/// "FieldNamespace" (or, with a positive "id", takes that existing field) and adds it to the meta class whose id
	/// the query string's "class" gives.
	/// </summary>
	public class MetaFieldEditControl : CoreBaseUserControl
	{
		// A field's name becomes a column of its classes' tables.
		private static readonly Regex FieldNameRegex = new Regex("^[A-Za-z][A-Za-z0-9_]*$");

		protected TextBox tbName;
		protected TextBox tbFriendlyName;
		protected TextBox tbDescription;
		protected DropDownList ddlDataType;
		protected TextBox tbLength;
		protected CheckBox chkAllowNulls;

		/// <summary>
		/// Gets the id of the field being edited; not positive when a field is created.
		/// </summary>
		public int ObjectId
		{
			get { return ManagementHelper.GetIntFromQueryString("id"); }
		}

		/// <summary>
		/// Gets the id of the meta class that the field is added to.
		/// </summary>
		public int MetaClassId
		{
			get { return ManagementHelper.GetIntFromQueryString("class"); }
		}

		/// <summary>
		/// Gets the namespace that a new field is created in.
		/// </summary>
		public string FieldNamespace
		{
			get { return ManagementHelper.GetValueFromQueryString("FieldNamespace", string.Empty); }
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			if (!IsPostBack)
			{
				ddlDataType.DataSource = Enum.GetNames(typeof(MetaDataType));
				ddlDataType.DataBind();
			}
		}

		/// <summary>
		/// Saves the field: creates it (or loads the edited one) and adds it to the meta class.
		/// </summary>
		protected void SaveButton_Click(object sender, EventArgs e)
		{
			MetaField field;
			if (ObjectId > 0)
			{
				field = MetaField.Load(MDContext, ObjectId);
			}
			else
			{
				string name = tbName.Text.Trim();
				if (!FieldNameRegex.IsMatch(name))
					throw new ArgumentException(String.Format("'{0}' is not a valid meta field name.", name));
				if (MetaField.Load(MDContext, name) != null)
					throw new ArgumentException(String.Format("A meta field named '{0}' already exists.", name));

				int length;
				Int32.TryParse(tbLength.Text, out length);
				string friendlyName = tbFriendlyName.Text.Trim();
				field = MetaField.Create(MDContext, FieldNamespace, name, friendlyName.Length > 0 ? friendlyName : name, tbDescription.Text,
					(MetaDataType)Enum.Parse(typeof(MetaDataType), ddlDataType.SelectedValue), length, chkAllowNulls.Checked, false, false, false);
			}

			MetaClass metaClass = MetaClass.Load(MDContext, MetaClassId);
			if (field != null && metaClass != null && !metaClass.MetaFields.Any(f => f.Id == field.Id))
				metaClass.AddField(field);
		}
	}
}
