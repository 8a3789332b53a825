/*
 * Lets the user pick a contact for a new order inside a frame form, or shows a preselected one.
 * When the query string carries a non-empty CustomerId, BindData hides the contact dropdown,
 * stores that id in it and shows the contact's name in a label instead. The custom validator
 * requires a non-empty contact id only while the dropdown is visible. SaveControlValues passes the
 * chosen contact id and the order class on to the next step.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.Commerce.Shared;
using Mediachase.Ibn.Web.UI.MetaUIEntity.Modules;
using Mediachase.Web.Console.Common;
using Mediachase.Web.Console.Interfaces;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	public partial class OrderSelectCustomerSite : UserControl, IFrameFormControl
	{
		#region Consts
		/// <summary>
		/// The same key reads the query string and names the contact entry in SaveControlValues.
		/// </summary>
		const string _CustomerIdQSKey = "CustomerId";
		const string _Class = "Class";
		#endregion

		#region Properties
		/// <summary>
		/// Gets the customer id.
		/// </summary>
		/// <value>The customer id.</value>
		public Guid CustomerId
		{
			get
			{
				return ManagementHelper.GetGuidFromQueryString(_CustomerIdQSKey);
			}
		}

		/// <summary>
		/// Gets the class.
		/// </summary>
		/// <value>The class.</value>
		public string Class
		{
			get
			{
				// Falls back to "PurchaseOrder" when the query string has no Class value;
				// SaveControlValues passes it on unchanged.
				return ManagementHelper.GetValueFromQueryString(_Class, "PurchaseOrder");
			}
		}
		#endregion
		#region Events
		protected void Page_Load(object sender, EventArgs e)
		{
			Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "ordercss", "<link type=\"text/css\" rel=\"stylesheet\" href=\"" + CommerceHelper.GetAbsolutePath("~/Apps/Shell/Styles/css/order.css") + "\" />");

			// The handler is attached on every load, postbacks included, so server validation can
			// run whenever the form is posted.
			ctrlValidator.ServerValidate += new ServerValidateEventHandler(ctrlValidator_ServerValidate);
		}

		void ctrlValidator_ServerValidate(object source, ServerValidateEventArgs args)
		{
			// Valid only when the dropdown's ObjectId parses to a non-empty key, meaning a contact
			// was picked.
			args.IsValid = PrimaryKeyId.Parse(refObjects.ObjectId.ToString()) != PrimaryKeyId.Empty;
			// A hidden dropdown means the customer came from the query string, so the check is
			// skipped.
			if (!refObjects.Visible)
			{
				args.IsValid = true;
			}
		}

		private void BindData()
		{
			refObjects.ObjectTypes = "Contact";
			refObjects.ObjectType = "Contact";

			refObjects.DataBind();

			// Storing the id in the hidden dropdown lets SaveControlValues return it as if the
			// user had picked it.
			if (CustomerId != Guid.Empty)
			{
				refObjects.Visible = false;
				refObjects.ObjectId = CustomerId;
				lblCustomer.Visible = true;
				lblCustomer.Text = ManagementHelper.GetContactName(CustomerId);
			}
		}
		#endregion

		#region IFrameFormControl
		/// <summary>
		/// Gets the validation group.
		/// </summary>
		/// <value>The validation group.</value>
		public string ValidationGroup
		{
			get { return "SelectPreOrder"; }
		}

		/// <summary>
		/// Loads the control values.
		/// </summary>
		/// <param name="sender">The sender.</param>
		public void LoadControlValues(object sender)
		{
			// The dropdown keeps its state across postbacks, so it is bound only on the first
			// request.
			if (!IsPostBack)
			{
				BindData();
			}

		}

		/// <summary>
		/// Saves the control values.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <returns></returns>
		public IDictionary<string, string> SaveControlValues(object sender)
		{
			// SiteId is always sent as an empty string.
			return
				new Dictionary<string, string>
					{
						{"SiteId", string.Empty},
						{_CustomerIdQSKey, refObjects.ObjectId.ToString() },
						{_Class, Class }
					};
		}
		#endregion

	}
}
