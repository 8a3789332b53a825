/*
 * Edits an organization's parent reference through an entity drop-down. BindData must run first:
 * it records the referenced class in ViewState, and the Value setter needs that class to configure
 * the drop-down. The setter also preselects a container passed in the request. On validation, a
 * required field rejects an empty choice. When the query string names the organization being
 * edited, Organization.CheckParentOrganizationValid decides whether the chosen parent is allowed.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.Commerce.Customers;
using Mediachase.Ibn.Web.UI.MetaUIEntity.Modules;

namespace Mediachase.Commerce.Manager.Apps.MetaDataBase.MetaUI.Primitives
{
	public class Reference_Edit_Organization_ParentId : System.Web.UI.UserControl, IEditControl
	{
		protected HtmlTable tblEntity;
		protected EntityDropDown refObjects;
		protected CustomValidator vldCustomEntity;

		/// <summary>
		/// An empty or missing ObjectId in the query string gives PrimaryKeyId.Empty, which means
		/// no organization is being edited yet.
		/// </summary>
		private PrimaryKeyId OrganizationId 
		{
			get
			{
				PrimaryKeyId pk = PrimaryKeyId.Empty;
				string id = this.Request.QueryString["ObjectId"];
				if (!String.IsNullOrEmpty(id))
					pk = (PrimaryKeyId.Parse(id));

				return pk;
			}
		}
		

		protected void Page_Load(object sender, EventArgs e)
		{
		}
		
		protected override void LoadViewState(object savedState)
		{
			base.LoadViewState(savedState);
		}

		protected void vldCustom_ServerValidate(object source, ServerValidateEventArgs args)
		{
			// When nulls are allowed and the value is empty, args.IsValid keeps its default and
			// validation passes.
			if (!this.AllowNulls)
			{
				if (this.Value == null)
				{
					args.IsValid = false;
					return;
				}
			}

			// The parent check runs only for an existing organization with a chosen parent; new
			// organizations skip it.
			if (OrganizationId != PrimaryKeyId.Empty && Value != null)
			{
				PrimaryKeyId parsedValue = (PrimaryKeyId)Value;
				args.IsValid = Organization.CheckParentOrganizationValid(OrganizationId, parsedValue);
			}
		}
		
		#region IEditControl Members

		public object Value
		{
			get
			{
				// An empty selection is reported as null, so callers see "no parent" rather than
				// PrimaryKeyId.Empty.
				return ((PrimaryKeyId)this.refObjects.ObjectId == PrimaryKeyId.Empty ? null : this.refObjects.ObjectId);
			}
			set
			{
				// Assigning null leaves the current selection unchanged instead of clearing it.
				if (value != null)
				{
					PrimaryKeyId id = PrimaryKeyId.Parse(value.ToString());
					// This throws if BindData has not yet stored ReferencedClass in ViewState.
					this.refObjects.ObjectType = this.ViewState["ReferencedClass"].ToString();
					this.refObjects.ObjectId = id;
				}
			}
		}

		/// <summary>
		/// ShowLabel, Label, RowCount and LabelWidth return fixed values and ignore assignments.
		/// </summary>
		public bool ShowLabel
		{
			get
			{
				return true;
			}
			set
			{ }
		}

		public string Label
		{
			get
			{
				return "";
			}
			set
			{ }
		}

		public bool AllowNulls
		{
			get
			{
				// An unset ViewState entry counts as false, so nulls are disallowed by default.
				return ((this.ViewState["AllowNulls"] != null) && ((bool)this.ViewState["AllowNulls"]));
			}
			set
			{
				this.ViewState["AllowNulls"] = value;
			}
		}

		public int RowCount
		{
			get
			{
				return 1;
			}
			set
			{ }
		}

		public bool ReadOnly
		{
			get
			{
				return this.refObjects.ReadOnly;
			}
			set
			{
				this.refObjects.ReadOnly = value;
			}
		}

		public string LabelWidth
		{
			get
			{
				return "";
			}
			set
			{ }
		}

		public void BindData(MetaField field)
		{
			// The field's MetaClassName attribute must be present, or this throws.
			string refClass = field.Attributes["MetaClassName"].ToString();

			this.ViewState["ReferencedClass"] = refClass;
			this.refObjects.ObjectTypes = refClass;

			if (this.Request["ContainerFieldName"] != null)
			{
				// The container id is applied only when the request's ContainerFieldName matches
				// this field and a ContainerId is also given.
				if (field.Name == this.Request["ContainerFieldName"] && this.Request["ContainerId"] != null)
				{
					// Setting Value here depends on ReferencedClass having been stored just above.
					this.Value = PrimaryKeyId.Parse(this.Request["ContainerId"]);
				}
			}
		}

		public string FieldName
		{
			get
			{
				// Falls back to an empty name when none was stored.
				if (this.ViewState["FieldName"] != null)
				{
					return this.ViewState["FieldName"].ToString();
				}
				else
				{
					return "";
				}
			}
			set
			{
				this.ViewState["FieldName"] = value;
			}
		}

		public short TabIndex
		{
			set
			{ }
		}

		#endregion
	}
}
